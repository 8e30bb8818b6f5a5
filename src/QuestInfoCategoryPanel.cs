/*
 * Shows the ope and challenge category markers for a quest, collapsing the whole panel when
 * neither applies.
 */
using Beltelio;
using Niku.Models.Data;
using UnityEngine;
using Beltelio.Scene;

public class QuestInfoCategoryPanel : MonoBehaviour {

	[SerializeField]
	UITable table;

	/// <summary>
	/// オペ用クエスト
	/// </summary>
	[SerializeField]
	UISprite opeSprite;

	/// <summary>
	/// チャレンジ用クエスト
	/// </summary>
	[SerializeField]
	GameObject challangeGameObject;

	public UISprite OpeWidget { get { return opeSprite; } }

	public bool IsShowCategory {
		get;
		private set;
	}

	/// <summary>
	/// カテゴリの表示をセットアップする
	/// </summary>
	public void SetCategory(bool isOpe, bool isChallenge) {

		this.IsShowCategory = isOpe || isChallenge;

		if(this.IsShowCategory) {
			// Collapsing uses a y scale of 0, so the object stays active; this line restores full
			// size.
			transform.localScale = Vector3.one;
			opeSprite.GetParent().SetActive(isOpe);
			challangeGameObject.SetActive(isChallenge);
			// Re-lays out the table after its children were toggled.
			table.Reposition();
		} else {
			transform.localScale = new Vector3(1, 0, 1);
		}
	}
}
