/*
 * A confirm window that lets the player choose how many upgraded materials to make from one
 * material. Each upgraded unit costs upgradeAmount base units. InitWithParam reads the owned
 * amount and the cost, starts the selection at zero and refreshes the display. The increase and
 * decrease buttons change the selection within its limits, and every change redraws the labels and
 * button states. Pressing OK with a nonzero selection calls the caller's callback with the
 * material and the selected count, but only after the window has closed.
 */
using System;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public class MaterialEvolutionConfirmWindowScene : WindowSceneRoot
{
	[SerializeField]
	private MaterialIcon baseMaterialIcon;
	[SerializeField]
	private MaterialIcon upgradeMaterialIcon;
	[SerializeField]
	private UILabel messageLabel;
	[SerializeField]
	private UILabel baseAmountLabel;
	[SerializeField]
	private UILabel upgradeAmountLabel;
	[SerializeField]
	private UILabel currentAmountLabel;
	[SerializeField]
	private UISprite okButtonSprite;
	[SerializeField]
	private UISprite increaseButtonSprite;
	[SerializeField]
	private UISprite decreaseButtonSprite;

	/// <summary>
	/// Number of upgraded units chosen, kept between 0 and 99 by the button handlers.
	/// </summary>
	private int currentSelectedAmount;			// 現在の選択アイテム数
	/// <summary>
	/// Base material owned, copied from the player data when the window opens.
	/// </summary>
	private int currentMaterialAmount;			// アイテム現在数
	/// <summary>
	/// Base units consumed per upgraded unit.
	/// </summary>
	private int upgradeAmount;					// アップグレード用アイテム数

	private class SceneParams : WindowSceneRoot.SceneParamsBase
	{
		public PlayerMaterialData playerMaterialData;
		public Action<MaterialData, int> onClickOkButton;
	}

	private SceneParams sceneParams{ get{ return (SceneParams)_sceneParamsBase; } set{ _sceneParamsBase = value; } }

	/// <summary>
	/// 選択されたアイテム数で進化できるかどうか
	/// </summary>
	/// <value><c>true</c> if this instance is can upgrade; otherwise, <c>false</c>.</value>
	private bool isCanUpgrade
	{
		get { return (currentSelectedAmount != 0); }
	}

	/// <summary>
	/// アイテム増加上限
	/// </summary>
	/// <value><c>true</c> if isIncreaseLimit; otherwise, <c>false</c>.</value>
	private bool isIncreaseLimit
	{
		// The selection is capped at 99 whatever the stock allows.
		get{ return currentSelectedAmount >= 99;}
	}

	/// <summary>
	/// 増加ボタンが押せるかどうか
	/// </summary>
	/// <value><c>true</c> if this instance can increase; otherwise, <c>false</c>.</value>
	private bool isCanIncrease
	{
		// The next step is allowed only if the stock covers the cost of the selection plus one.
		// For example, with a cost of 5 and 12 owned, going from 1 to 2 needs 10 (allowed), but
		// going from 2 to 3 needs 15 (refused). With a cost of 0, only the 99 cap applies.
		get{ return currentMaterialAmount >= (currentSelectedAmount + 1) * upgradeAmount && !isIncreaseLimit; }
	}

	/// <summary>
	/// 減算ボタンが押せるかどうか
	/// </summary>
	/// <value><c>true</c> if this instance is can decrease; otherwise, <c>false</c>.</value>
	private bool isCanDecrease
	{
		get { return currentSelectedAmount > 0; }
	}
	
	//==================================================
	//BackKey

	protected override void BackKeyAction()
	{
		OnClickCancelButton();
	}
	
	//==================================================
	
	public static bool existsActive
	{
		get{ return sceneManager.IsActive<MaterialEvolutionConfirmWindowScene>(); }
	}

	//==================================================
	//Init
	
	public override void InitWithParam (object sceneParams)
	{
		// The cast fails if the object passed in is not this window's SceneParams, which is what
		// Open creates.
		this.sceneParams = (SceneParams)sceneParams;
		
		MaterialData materialData = this.sceneParams.playerMaterialData.materialData;
		this.upgradeAmount = materialData.upgradeAmount;
		this.currentMaterialAmount = this.sceneParams.playerMaterialData.amount;
		this.currentSelectedAmount = 0;
		
		this.baseMaterialIcon.SetMaterialData(materialData);
		this.upgradeMaterialIcon.SetMaterialData(materialData.upgradedMaterialData);
		
		// The message names the base material, the cost per exchange and the upgraded material.
		this.messageLabel.text = string.Format("{0}{1}個につき\n{2}1個と\n交換します。", materialData.name, this.upgradeAmount, materialData.upgradedMaterialData.name);

		UpdateCountDisplay();
	}

	public static void Open(PlayerMaterialData playerMaterialData, Action<MaterialData, int> onClickOkButton)
	{
		var sceneParams = new SceneParams();
		sceneParams.playerMaterialData = playerMaterialData;
		sceneParams.onClickOkButton = onClickOkButton;
		// Delayed button events are always requested for this window.
		sceneParams.isDelayButtonEvent = true;

		sceneManager.AddScene<MaterialEvolutionConfirmWindowScene>(null, sceneParams);
	}

	/// <summary>
	/// 相関して動く表示を更新する。
	/// </summary>
	public void UpdateCountDisplay()
	{
		// The base label shows the total cost, so 3 selected at a cost of 5 shows 15.
		baseAmountLabel.text = (this.upgradeAmount * currentSelectedAmount).ToString();
		currentAmountLabel.text = currentSelectedAmount.ToString() + "個";
		upgradeAmountLabel.text = currentSelectedAmount.ToString();
		// The OK sprite and the button alphas only signal state. The click handlers check the same
		// conditions again.
		okButtonSprite.spriteName = isCanUpgrade ? "btn_red_l_bg" : "btn_bgOff";
		increaseButtonSprite.alpha = isCanIncrease ? 1.0f : 0.5f;
		decreaseButtonSprite.alpha = isCanDecrease ? 1.0f : 0.5f;
	}
		
	//==================================================
	//Event
	
	public void OnClickOkButton()
	{
		if (!isCanUpgrade)
		{
			return;
		}

		// The callback is deferred into onCloseAction, so it runs as part of closing with the
		// count selected at the moment OK was pressed.
		onCloseAction = () =>
		{
			sceneParams.onClickOkButton(sceneParams.playerMaterialData.materialData, currentSelectedAmount);
		};

		Close();
	}

	/// <summary>
	/// Close ボタンを押したとき
	/// </summary>
	public void OnClickCancelButton()
	{
		// Clearing onCloseAction means a cancelled window never triggers the upgrade callback.
		onCloseAction = null;
		Close();
	}

	public void OnClickIncreaseButton()
	{
		if (isCanIncrease)
		{
			++currentSelectedAmount;
			UpdateCountDisplay();
		}
	}

	public void OnClickDecreaseButton()
	{
		if (isCanDecrease)
		{
			--currentSelectedAmount;
			UpdateCountDisplay();
		}
	}
}
