/*
 * Lists the player's materials, one icon per entry, and starts the exchange flow from there.
 * Clicking a material that can evolve opens the confirm window with CallMaterialUpgrade as its OK
 * callback. That callback sends the upgrade request to the service. When the response arrives, the
 * icons are refreshed and the result window opens for the upgraded material.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;
using Niku.Models.Data;

public class MaterialListPageScene : PageSceneRoot
{
	[SerializeField]
	private List<PlayerMaterialIcon> materialIconList;

	public override string pageCode
	{
		get { return "ksa-a001"; }
	}
	
	public override string pageTitle
	{
		get { return "覚醒素材"; }
	}
	
	public override void Awake()
	{
		// Click handlers are attached before base.Awake runs.
		materialIconList.ForEach(aIcon => aIcon.onClick = OnClickMaterialIcon);

		base.Awake();
	}
	
	public override void InitAsync(Action onComplete)
	{
		// The icons are filled before the base initialization reports completion.
		ReloadMaterialDataList();
		
		base.InitAsync(onComplete);
	}

	/// <summary>
	/// プレイヤー素材リストをリロードする。
	/// </summary>
	private void ReloadMaterialDataList()
	{
		List<PlayerMaterialData> playerMaterialDataList = PlayerMaterialData.GetDataList();
		for (int i = 0; i < materialIconList.Count; ++i)
		{
			PlayerMaterialIcon materialIcon = materialIconList[i];
			// The data list is read by the same index as the icon list. It must hold at least as
			// many entries as there are icons, or the indexer throws.
			PlayerMaterialData playerMaterialData = playerMaterialDataList[i];

			materialIcon.SetPlayerMaterialData(playerMaterialData, true);
		}
	}

	/// <summary>
	/// 素材進化確認ウィンドウを表示する。
	/// </summary>
	private void ShowMaterialEvolutionConfirmWindow(PlayerMaterialData playerMaterialData)
	{
		MaterialEvolutionConfirmWindowScene.Open(playerMaterialData, CallMaterialUpgrade);
	}

	/// <summary>
	/// 素材進化（素材アップグレード）を呼ぶ。
	/// </summary>
	/// <param name="materialData">Material data.</param>
	private void CallMaterialUpgrade(MaterialData materialData, int exchangeCount)
	{
		Debug.Log(name + "#CallMaterialUpgrade -in-");

		// The request sends the base material's id and the number of exchanges. Everything after
		// it happens only in the response callback.
		Niku.Service.DeckServiceGenerated.New().MaterialUpgrade(materialData.id, exchangeCount,
			response =>
			{
				ReloadMaterialDataList();

				// 素材進化結果ウィンドウを表示する。
				MaterialData upgradedMaterialData = materialData.upgradedMaterialData;
				// The result window shows the upgraded material with the exchange count, so 3
				// exchanges report 3 upgraded units gained.
				MaterialEvolutionResultWindowScene.Open(upgradedMaterialData, exchangeCount);
			}
		);
	}

	//==================================================
	//Event

	/// <summary>
	/// 素材アイコンがクリックされた
	/// </summary>
	public void OnClickMaterialIcon(PlayerMaterialData playerMaterialData)
	{
		Debug.Log(name + "#OnClickMaterialIcon playerMaterialData=" + playerMaterialData.materialData.name);

		// Materials that cannot evolve ignore the click.
		if (playerMaterialData.canEvolute)
		{
			ShowMaterialEvolutionConfirmWindow(playerMaterialData);
		}
	}
}
