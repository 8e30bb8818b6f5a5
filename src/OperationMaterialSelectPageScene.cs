/*
 * Page that lists the material heroes for an equipment material and returns the hero the player
 * picks through a callback. InitWithParam stores the SceneParam, and InitAsync clears the cached
 * list so the next read rebuilds it from that param. Protected heroes are shown heavily masked.
 * Only icons in the default state can be picked; picking one calls the callback with the material,
 * the hero chosen earlier and the picked hero, then goes back a page.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;

public class OperationMaterialSelectPageScene : AbstractHeroNoSortGridPageScene
{
	/// <summary>
	/// Carries the material, the hero the material is for, and the callback that receives both plus
	/// the picked hero.
	/// </summary>
	public class SceneParam
	{
		public EquipmentMaterialData materialData;
		public PlayerHeroData selectedPlayerHeroData;
		public System.Action<EquipmentMaterialData, PlayerHeroData, PlayerHeroData> onMaterialHeroSelected;
		
		public static SceneParam Create(
			EquipmentMaterialData materialData,
			PlayerHeroData selectedPlayerHeroData,
			System.Action<EquipmentMaterialData, PlayerHeroData, PlayerHeroData> onMaterialHeroSelected)
		{
			return new SceneParam()
			{
				materialData = materialData,
				selectedPlayerHeroData = selectedPlayerHeroData,
				onMaterialHeroSelected = onMaterialHeroSelected
			};
		}
	}

	/// <summary>
	/// Null until InitWithParam runs; while null, the hero list builds as empty.
	/// </summary>
	private SceneParam sceneParam = null;
	
	private	List<PlayerHeroData> _ownedMaterialHeroDataList;
	
	// override
	public override string pageCode { get { return "ope-a005"; } }
	public override System.Type defaultGroupScene { get { return typeof(HeroGroupScene); } }
	public override System.Type defaultTransitionSource { get { return typeof(OperationConfirmPageScene); } }
	public override string pageTitle { get { return "素材選択"; } }
	protected override List<PlayerHeroData> filteredPlayerHeroData { get { return ownedMaterialHeroDataList; } }
	
	public override void SlideIn(System.Action onComplete = null)
	{
		base.SlideIn(onComplete);
		
		// Force reset scroll position.
		heroGridContainer.scrollView.ResetPosition();
		// Shows the vertical scrollbar again after the scroll position is forced back to the
		// start.
		heroGridContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Built lazily and cached. OrderBy and ToList make a new list sorted ascending by kizuna, so
	/// the lowest-bond heroes come first and the material data's own list keeps its order.
	/// </summary>
	private List<PlayerHeroData> ownedMaterialHeroDataList
	{
		get
		{
			if (_ownedMaterialHeroDataList == null)
			{
				List<PlayerHeroData> list = new List<PlayerHeroData>();
				if (sceneParam != null) {
					list = sceneParam.materialData.playerHeroCostList;
					list = list.OrderBy(f => f.kizuna).ToList();
				}
				_ownedMaterialHeroDataList = list;
			}
			return _ownedMaterialHeroDataList;
		}
	}
	
	private HeroAwakeSectionData heroAwakeSectionData {
		get { return SceneRoot.sectionDataManager.heroAwakeSectionData; }
	}

	public override void InitWithParam(System.Object sceneParam) 
	{
		base.InitWithParam(sceneParam);
		this.sceneParam = (SceneParam)sceneParam;
	}
	
	/// <summary>
	/// Clearing the cache first means a revisit builds the list from the current param instead of
	/// reusing the previous one.
	/// </summary>
	public override void InitAsync(System.Action onComplete)
	{
		// Reset cache.
		_ownedMaterialHeroDataList = null;
		
		base.InitAsync(onComplete);
	}
	
	protected override void UpdatePlayerHeroGridIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		base.UpdatePlayerHeroGridIcon(playerHeroGridIcon);
		
		if (playerHeroGridIcon.playerHeroData.isProtected)
			playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.MaskedHeavy);
		
		heroGridContainer.TableScrollBarReload();
	}

	protected override void OnClickHeroIcon(PlayerHeroGridIcon playerHeroGridIcon) 
	{
		// Icons in any other state, such as masked protected heroes, ignore the click.
		if (playerHeroGridIcon.state == PlayerHeroGridIcon.State.Default) {
			sceneParam.onMaterialHeroSelected.Call(sceneParam.materialData, sceneParam.selectedPlayerHeroData, playerHeroGridIcon.playerHeroData);
			BackPageScene ();
		}
	}

	protected override void UpdateHeroCountLabel()
	{
		if (heroCountLabel != null)
		{
			int ownedCount     = ownedMaterialHeroDataList.Count;
			int ownedCapacity = SceneRoot.playerDataManager.playerData.heroCapacity;
			heroCountLabel.text = ownedCount + " / " + ownedCapacity;
			// The count turns red when the listed heroes exceed the player's hero capacity, e.g.
			// "12 / 10".
			heroCountLabel.color = (ownedCount > ownedCapacity) ? Color.red : Color.white;
		}
	}
}
