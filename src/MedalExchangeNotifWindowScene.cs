/*
 * Shows the result window after a medal exchange, naming the item and amount gained and playing a
 * sound effect on initialisation. Open wraps the item data into SceneParams for the scene manager,
 * which passes them to InitWithParam, and the Yes button only closes the window.
 */
using Niku.Models.Data;
using UnityEngine;

public class MedalExchangeNotifWindowScene : WindowSceneRoot
{
	public class SceneParams : WindowSceneRoot.SceneParamsBase
	{
		public MedalExchangeItemData medalExchangeItemData;
	}

	[SerializeField]
	protected MedalExchangeIcon medalExchangeIcon;

	[SerializeField]
	private UILabel medalExchangeTextLabel;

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

	public override void InitWithParam(object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;
		MedalExchangeItemData medalExchangeItemData = this.sceneParams.medalExchangeItemData;
		medalExchangeIcon.SetMedalExchangeItemData(medalExchangeItemData);
		// Uses the same item name and amount-and-unit text as the confirmation message, followed
		// by a line saying it was obtained.
		string text = string.Format("{0}{1}\nを獲得しました！", medalExchangeItemData.name, medalExchangeItemData.itemAmountAndUnit);
		medalExchangeTextLabel.text = text;
		// The sound plays each time the window is initialised, so every exchange result is heard.
		SoundManagerUI.Instance.PlaySE(SeId.SE_136);
	}

	public static void Open(MedalExchangeItemData medalExchangeItemData)
	{
		SceneParams sceneParams = new SceneParams();
		sceneParams.medalExchangeItemData = medalExchangeItemData;
		SceneRoot.sceneManager.AddScene<MedalExchangeNotifWindowScene>(null, sceneParams);
	}

	public void OnButtonYesClick()
	{
		Close();
	}
}
