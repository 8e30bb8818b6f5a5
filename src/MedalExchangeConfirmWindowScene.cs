/*
 * Shows a confirmation window for trading medals for an item and, once the player confirms,
 * performs the exchange through the medal exchange service. Open packs the item, medal type and
 * success callback into SceneParams and adds the window through the scene manager, which later
 * hands those params to InitWithParam to fill the icons and labels. A Yes click sends the exchange
 * request, and only its success callback is handled here. That callback sets onCloseAction so the
 * caller's callback and the result window run after this window has closed. No and the back key
 * close the window without any follow-up.
 */
using Niku.Models;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using UnityEngine;
using Valtetec.Service;

public class MedalExchangeConfirmWindowScene : WindowSceneRoot
{
	public class SceneParams : WindowSceneRoot.SceneParamsBase
	{
		public MedalExchangeItemData medalExchangeItemData;

		/// <summary>
		/// Defaults to Kin when params are built without setting it, although Open always sets it.
		/// </summary>
		public MedalExchangeData.MedalType medalExchangeType = MedalExchangeData.MedalType.Kin;

		public System.Action onExchangeSuccess;
	}

	[SerializeField]
	protected MedalExchangeIcon medalExchangeIcon;

	[SerializeField]
	protected UITexture medalIcon;

	[SerializeField]
	protected UILabel medalExchangeTitleLabel;

	[SerializeField]
	private UILabel medalExchangeTextLabel;

	/// <summary>
	/// Typed view over the params stored on the base class; the cast throws if the stored object is
	/// a different params type.
	/// </summary>
	private SceneParams sceneParams
	{
		get
		{
			return (SceneParams)_sceneParamsBase;
		}
		set
		{
			_sceneParamsBase = value;
		}
	}

	protected override void BackKeyAction()
	{
		OnButtonNoClick();
	}

	public override void InitWithParam(object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;
		MedalExchangeItemData medalExchangeItemData = this.sceneParams.medalExchangeItemData;
		MedalData dataById = MedalData.GetDataById(medalExchangeItemData.medalId);
		medalIcon.SetMedalIconTextures(medalExchangeItemData.medalId);
		medalExchangeIcon.SetMedalExchangeItemData(medalExchangeItemData);
		// Any type other than Niku, including the default Kin, gets the KIN title.
		string text = (this.sceneParams.medalExchangeType == MedalExchangeData.MedalType.Niku) ? "NIKUメダル交換" : "KINメダル交換";
		medalExchangeTitleLabel.text = text;
		// The message joins the medal's name and count with the item's name and its
		// amount-and-unit text, split over two lines.
		medalExchangeTextLabel.text = string.Format("{0}{1}枚と、\n{2}{3}を交換します。", dataById.name, medalExchangeItemData.medalAmount, medalExchangeItemData.name, medalExchangeItemData.itemAmountAndUnit);
	}

	public static void Open(MedalExchangeItemData medalExchangeItemData, MedalExchangeData.MedalType medalExchangeType, System.Action onExchangeSuccess)
	{
		SceneParams sceneParams = new SceneParams();
		sceneParams.medalExchangeItemData = medalExchangeItemData;
		sceneParams.medalExchangeType = medalExchangeType;
		sceneParams.onExchangeSuccess = onExchangeSuccess;
		SceneRoot.sceneManager.AddScene<MedalExchangeConfirmWindowScene>(null, sceneParams);
	}

	public void OnButtonYesClick()
	{
		MedalExchangeServiceGenerated.New().MedalExchange(sceneParams.medalExchangeItemData.id, delegate(MedalExchangeResponse response)
		{
			sceneParams.isDelayButtonEvent = true;
			// The follow-up is stored before Close, so the caller's callback and the notification
			// window open only once this window has closed.
			onCloseAction = delegate
			{
				sceneParams.onExchangeSuccess.Call();
				MedalExchangeNotifWindowScene.Open(sceneParams.medalExchangeItemData);
			};
			Close();
		});
	}

	public void OnButtonNoClick()
	{
		// Clearing the delay flag and onCloseAction means closing without an exchange runs no
		// follow-up action.
		sceneParams.isDelayButtonEvent = false;
		onCloseAction = null;
		Close();
	}
}
