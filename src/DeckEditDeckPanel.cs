/*
 * Shows one deck's heroes as a fixed row of grid icons and lets the user rearrange them in two
 * taps. The first tap on an icon records the picked hero. The second tap swaps two deck heroes,
 * moves a hero between the deck and outside, or changes the pick. SetPlayerDeckData fills the
 * icons from the deck by position and builds the tag entries; SelectIcon rebuilds them after every
 * second tap. isEdited and GetEditedDeckData read hero ids straight from the icons in slot order,
 * so they reflect whatever the icons hold. The list of heroes that can become tag partners is
 * cached and dropped in OnDisable.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class DeckEditDeckPanel : BaseScript
{
	/// <summary>
	/// One entry per deck icon whose hero has a nonzero tagSpecialData.baseEvolutionHeroId.
	/// playerHeroIds holds the ids of candidate heroes sharing that base id. isReady is written
	/// only by SetFlashingTagMembers.
	/// </summary>
	public class TagMembers
	{
		public bool isReady	;
		public PlayerHeroGridIcon heroGridIcon;
		public List<long> playerHeroIds = new List<long>();
	}

	public PlayerDeckData originalPlayerDeckData { get; private set; }
	public PlayerHeroData pickedPlayerHeroData { get; set; }
	/// <summary>
	/// Looked up by id on every read. It is null when nothing is picked, and also when the picked
	/// hero is in none of the deck icons.
	/// </summary>
	private PlayerHeroGridIcon pickedIcon {
		get {
			if(pickedPlayerHeroData == null) { return null; }
			return playerHeroGridIconList.Find(aIcon => aIcon.playerHeroData.id == pickedPlayerHeroData.id);
		}
	}
	[SerializeField] private List<PlayerHeroGridIcon> playerHeroGridIconList;

	private List<PlayerHeroData> _tagPotentialHeroList = null; // 仲間になる可能性のあるデータ
	/// <summary>
	/// Built once from PlayerHeroData.GetDataList(), keeping only heroes whose tagSpecialData is
	/// not marked null. It is reused until OnDisable clears it.
	/// </summary>
	private List<PlayerHeroData> tagPotentialHeroList { // 仲間になる可能性のあるデータ
		get {
			if(_tagPotentialHeroList == null) {
				_tagPotentialHeroList = PlayerHeroData.GetDataList().FindAll(delegate(PlayerHeroData aData) { return (aData.tagSpecialData.isNull == false); });

			}
			return _tagPotentialHeroList;
		}
	}

	public List<TagMembers> tagMembers = new List<TagMembers>(); // 現在のタグメンバーと、タグメンバーになる用意のあるhero

	//==============================================

	public DeckEditDeckPanel()
	{
		pickedPlayerHeroData = null;
	}

	public override void OnDisable()
	{		
		base.OnDisable();

		// Clearing the cache makes the next RefreshTagMembers rebuild the candidate list from
		// current data.
		_tagPotentialHeroList = null;
	}

	/// <summary>
	/// ヒーローをタッチ/クリックした時の処理設定
	/// </summary>
	public void SetOnClickIcon(Action<PlayerHeroGridIcon> onClickIcon)
	{
		// Every icon gets the same callback and passes itself to it, so the caller can tell which
		// icon was tapped.
		playerHeroGridIconList.ForEach(delegate(PlayerHeroGridIcon aIcon) {
			aIcon.onClickIcon = onClickIcon;
		});
	}

	/// <summary>
	/// playerDeckData をセットしてヒーロー表示を更新
	/// </summary>
	/// <param name="playerDeckData"></param>
	public void SetPlayerDeckData(PlayerDeckData playerDeckData)
	{
		originalPlayerDeckData = playerDeckData;

		// Icons and deck heroes are matched by index, so the deck list must have at least as many
		// entries as there are icons; extra entries are ignored.
		List<PlayerHeroData> playerHeroDataList = originalPlayerDeckData.playerHeroList;
		for(int i = 0; i < playerHeroGridIconList.Count; i++) {
			PlayerHeroGridIcon playerHeroGridIcon = playerHeroGridIconList[i];
			PlayerHeroData playerHeroData = playerHeroDataList[i];
			playerHeroGridIcon.SetPlayerHeroData(playerHeroData);
			playerHeroGridIcon.SetUsing(false);
			playerHeroGridIcon.SetSortParameter(SortParameter.Level, LevelParameterPanel.MainLabelShowType.Level);
		}

		RefreshTagMembers();
	}



	//==========================================
	/// <summary>
	/// 現在のデッキのメンバーから、タグメンバーを割り出す
	/// </summary>
	private void RefreshTagMembers()
	{
		tagMembers.Clear();
		for(int i = 0; i < playerHeroGridIconList.Count; i++) {
			// An id of 0 means the hero has no tag, and no entry is added. This is why tagMembers
			// can be shorter than the icon list and its indices need not match icon indices.
			int  baseHeroID = playerHeroGridIconList[i].playerHeroData.tagSpecialData.baseEvolutionHeroId;
			if(baseHeroID == 0) { continue; } // タグ作った親が自分か自分以外か判定

			// Candidates are matched on their own baseEvolutionHeroId, not on their
			// tagSpecialData.
			List<PlayerHeroData> checkMemberList = tagPotentialHeroList.FindAll(delegate(PlayerHeroData aData) { return (aData.baseEvolutionHeroId == baseHeroID); });
			
			TagMembers tagMembersData = new TagMembers();
			tagMembersData.heroGridIcon = playerHeroGridIconList[i];

			// An empty match still adds an entry, with an empty playerHeroIds.
			if(checkMemberList.Count > 0) {
				for(int j = 0; j < checkMemberList.Count; j++) {
					tagMembersData.playerHeroIds.Add(checkMemberList[j].id);
				}
			}
			
			tagMembers.Add(tagMembersData);
		}

	}
	private void SetFlashingTagMembers()
	{
		Debug.LogWarning("SetFlashingTagMembers");

		// 0 stands for "nothing picked", so onIcon stays false unless an icon's hero id is itself
		// 0.
		long currentPlayerHeroID = (pickedPlayerHeroData != null) ? pickedPlayerHeroData.id : 0;

		for(int i = 0; i < tagMembers.Count; i++) {
			if(tagMembers[i].heroGridIcon != null) {

				long heroID = tagMembers[i].heroGridIcon.playerHeroData.id;
				bool onIcon = (currentPlayerHeroID == heroID);

				// True when any entry, this one included, lists this icon's hero as a candidate,
				// meaning that partner is already in the deck.
				tagMembers[i].isReady = tagMembers.Exists(delegate(TagMembers aData) { return (aData.playerHeroIds.Contains(heroID)); });
				// Example: an entry with two candidate ids, on an unpicked icon, whose hero no
				// entry lists, gives isFlashing true.
				bool  isFlashing = (tagMembers[i].playerHeroIds.Count > 0 && onIcon == false && tagMembers[i].isReady == false);
				tagMembers[i].heroGridIcon.SetFlashing(isFlashing);
			}
		}
	}

	//==============================================
	private void SetPickedPlayerHeroData(PlayerHeroData pickedPlayerHeroData)
	{
		this.pickedPlayerHeroData = pickedPlayerHeroData;
		// Only the icon holding the picked hero's id gets Picked; every other icon is reset to
		// Default. A null pick resets all icons.
		if(pickedPlayerHeroData != null) {
			foreach(PlayerHeroGridIcon playerHeroGridIcon in playerHeroGridIconList) {
				bool isPikced = (playerHeroGridIcon.playerHeroData.id == this.pickedPlayerHeroData.id);
				if(isPikced) {
					playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.Picked);
				} else {
					playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.Default);
				}
			}
		} else {
			for(int i = 0; i < playerHeroGridIconList.Count; i++) {
				playerHeroGridIconList[i].SetState(PlayerHeroGridIcon.State.Default);
			}
		}
	}

	/// <summary>
	/// 初回選択アイコン決定
	/// </summary>
	/// <param name="index">Index.</param>
	public void InitSelectIcon(int index)
	{
		// A negative index starts with no pick. Any other index must be below the icon count.
		PlayerHeroData playerHeroData = (index >= 0) ? playerHeroGridIconList[index].playerHeroData : null;
		SetPickedPlayerHeroData(playerHeroData);
	}

	public void SelectIcon(PlayerHeroGridIcon selectedIcon)
	{

		// 括弧で囲む超人化は不可
		if(selectedIcon.state == PlayerHeroGridIcon.State.MaskedHeavy) {
			return;
		}

		if(pickedPlayerHeroData == null) {
			SetPickedPlayerHeroData(selectedIcon.playerHeroData);
		} else {
			// どちらもデッキ内の場合は交換
			if(IsInDeck(pickedPlayerHeroData) && IsInDeck(selectedIcon.playerHeroData)) {
				// The picked icon is cached before the swap. Once selectedIcon holds the picked
				// hero, two icons share that id and the id lookup in pickedIcon could return
				// either one.
				PlayerHeroGridIcon pickedIconCache = pickedIcon;
				PlayerHeroData playerHeroDataCache = selectedIcon.playerHeroData;
				// アイコン更新
				selectedIcon.SetPlayerHeroData(pickedPlayerHeroData);
				pickedIconCache.SetPlayerHeroData(playerHeroDataCache);

				SetPickedPlayerHeroData(null);
			// どちらもデッキ外の場合はセレクト
			} else if(!IsInDeck(pickedPlayerHeroData) && !IsInDeck(selectedIcon.playerHeroData)) {
				// 同じアイコンを再度タッチした場合は deselect
				if(pickedIcon == selectedIcon) {
					SetPickedPlayerHeroData(null);
				} else {
					SetPickedPlayerHeroData(selectedIcon.playerHeroData);
				}
			// どちらかがデッキ内でどちらかがデッキ外の場合は無条件で置き換える
			} else {
				PlayerHeroGridIcon playerHeroGridIconWillBeReplaced;
				PlayerHeroData playerHeroDataForReplacing;
				// The icon on the deck side receives the hero from outside the deck. Example:
				// picked deck hero A in slot 2, then tapped outside hero B, leaves slot 2 showing
				// B.
				if(IsInDeck(pickedPlayerHeroData)) {
					playerHeroGridIconWillBeReplaced = pickedIcon;
					playerHeroDataForReplacing = selectedIcon.playerHeroData;
				} else {
					playerHeroGridIconWillBeReplaced = selectedIcon;
					playerHeroDataForReplacing = pickedPlayerHeroData;
				}
				// アイコン更新
				playerHeroGridIconWillBeReplaced.SetPlayerHeroData(playerHeroDataForReplacing);
				SetPickedPlayerHeroData(null);
			}

			// Tag entries are recomputed from the new icon contents after any second tap,
			// whichever branch ran.
			RefreshTagMembers();

			// using のハイライトオフ
			playerHeroGridIconList.ForEach(delegate(PlayerHeroGridIcon aIcon) { aIcon.SetUsing(false); });
		}
	}

	public bool IsInDeck(PlayerHeroData playerHeroData)
	{
		// Matches by id only. A null argument throws, since its id is read.
		bool result = playerHeroGridIconList.Exists(delegate(PlayerHeroGridIcon aIcon) {
			return aIcon.playerHeroData.id == playerHeroData.id;
		});
		return result;
	}

	public bool IsPickedPlayerHero(PlayerHeroData playerHeroData)
	{
		// A null on either side counts as "not picked".
		if(pickedPlayerHeroData == null || playerHeroData == null) { return false; }
		return (pickedPlayerHeroData.id == playerHeroData.id);
	}

	public bool IsTagPartnerExists(PlayerHeroData playerHeroData)
	{
		if(playerHeroData == null) { return false; }
		
		long  heroID = playerHeroData.id;
		
		for(int i = 0; i < tagMembers.Count; i++) {
			// RefreshTagMembers creates entries with isReady false, so until SetFlashingTagMembers
			// runs, every entry is checked.
			if(tagMembers[i].isReady) { continue; }
			if(tagMembers[i].playerHeroIds.Contains(heroID)) {
				return true;
			}
		}
		
		return false;
	}

	public bool isEdited
	{
		get {
			bool result = false;
			for(int i = 0; i < playerHeroGridIconList.Count; i++) {
				// Compares slot by slot, so merely swapping two heroes counts as edited. The
				// original id list must be at least as long as the icon list.
				if(originalPlayerDeckData.playerHeroIds[i] != playerHeroGridIconList[i].playerHeroData.id) {
					result = true;
					break;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// 現在のデッキ内のヒーローのリストを取得
	/// </summary>
	public PlayerDeckData GetEditedDeckData()
	{
		// The new deck keeps the original deck id and lists hero ids in icon order.
		PlayerDeckData playerDeckData = new PlayerDeckData();
		playerDeckData.id = originalPlayerDeckData.id;
		playerHeroGridIconList.ForEach(delegate(PlayerHeroGridIcon aIcon) {
			playerDeckData.playerHeroIds.Add(aIcon.playerHeroData.id);
		});
		return playerDeckData;
	}
}
