/*
 * Shows one shelf row of book items. SetUp reads an ItemParam holding this shelf's comics and
 * fills the book slots in order. It also stores the shelf's pointTransform back into the param so
 * the scene can read the shelf's height. Clicks on a book go to the param's callback together with
 * this shelf. SetPanelDepth raises or lowers this panel along with the shelves listed as above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using UnityEngine;

public class BookShelfListItem : ListItemBase {

	[SerializeField]
	List<BookItem> bookItems;

	[SerializeField]
	public UIPanel panel;

	[SerializeField]
	Transform pointTransform;

	/// <summary>
	/// Built by the scene for each shelf. columnIndex is the shelf's row number, and
	/// isHideDefaultComic decides what empty slots show.
	/// </summary>
	public class ItemParam {
		public List<ComicData> comicData;

		public Transform transform;

		public int columnIndex = -1;

		public bool isHideDefaultComic;

		public Action<BookShelfListItem, BookItem> onClickBookItem;

		/// <summary>
		/// Up to three preceding shelves whose panel depth follows this one's.
		/// </summary>
		public List<BookShelfListItem> upperBookShelf;

		public ItemParam(List<ComicData> comicData, int index, Action<BookShelfListItem, BookItem> onClickBookItem, bool isHideDefaultComic, List<BookShelfListItem> upperBookShelf) {
			this.comicData = comicData;
			this.columnIndex = index;
			this.onClickBookItem = onClickBookItem;
			this.isHideDefaultComic = isHideDefaultComic;
			this.upperBookShelf = upperBookShelf;
		}
	}

	ItemParam itemParam;



	/// <summary>
	/// セットアップ
	/// </summary>
	public override void SetUp(ListItemParam listItemParam) {
		base.SetUp(listItemParam);

		itemParam = (ItemParam)listItemParam.itemValue;
		// The scene uses this transform's position.y as the target height when opening this shelf.
		itemParam.transform = pointTransform;

		var comicDataList = itemParam.comicData;

		int startIndex = itemParam.columnIndex * 4;
		// Slot i takes comic i. With three comics and four slots, slot 3 is hidden when
		// isHideDefaultComic is set and otherwise shows a default comic.
		for (int i = 0; i < bookItems.Count; i++) {
			if (i < comicDataList.Count) {
				SetComicData(bookItems[i], comicDataList[i]);
			} else if (itemParam.isHideDefaultComic) {
				Debug.LogWarning("bookItems[i].gameObject.SetActive(false);");
				bookItems[i].gameObject.SetActive(false);
			} else {
				SetDefaultComicData(bookItems[i]);
			}
		}

		ResetHighLight();
	}


	/// <summary>
	/// ComicDataから必要な情報を抽出してセットアップを行う
	/// </summary>
	void SetComicData(BookItem bookItem, ComicData comicData) {
		bookItem.SetComicData(comicData);
	}


	/// <summary>
	/// デフォルトコミックのセットアップを行う
	/// </summary>
	void SetDefaultComicData(BookItem bookItem) {
		bookItem.SetDefaultComic();
	}


	/// <summary>
	/// 同じIDが含まれていないかどうかを調べる
	/// </summary>
	public bool isExistsComicId(int comicId) {
		// True when any slot's comic has the given id.
		return bookItems.Exists(anItem => anItem.comicData.id == comicId);
	}


	/// <summary>
	/// 指定のバナーを取得する
	/// </summary>
	public BookItem GetBookItemByComicId(int comicId) {
		// Returns null when no slot holds the id.
		return bookItems.Find(anItem => anItem.comicData.id == comicId);
	}


	/// <summary>
	/// BookShelfのパネルの深度を変更する
	/// </summary>
	public void SetPanelDepth(bool isToFront) {
		// Front depth is 30 and back depth is 10, applied to this panel and every upper shelf.
		int depth = isToFront ? 30 : 10;
		panel.depth = depth;

		itemParam.upperBookShelf.ForEach(aShelf => {
			aShelf.panel.depth = depth;
		});
	}


	/// <summary>
	/// ハイライトの表示をリセットする
	/// </summary>
	public void ResetHighLight() {
		bookItems.ForEach(anItem => {
			anItem.ShowHighLight(false);
		});
	}


	/// <summary>
	/// 本棚のBookをクリックした際の挙動
	/// </summary>
	public void OnClickBookItem(BookItem bookItem) {
		// Passes this shelf along so the receiver can read its ItemParam.
		itemParam.onClickBookItem.Invoke(this, bookItem);
	}
}
