/*
 * Groups debug-screen page objects and shows one at a time with an "n/total" label. The page index
 * is saved in PlayerPrefsX and wraps at either end. The content root starts hidden in Awake and is
 * toggled only by two clicks within 0.3 seconds while Config.isDebug is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Scene;

/**
 * デバッグ画面のページをまとめるやつ。
 */
public class DebugScreenPageContainer : BaseScript {

	[SerializeField] private GameObject contentObj;
	[SerializeField] private List<GameObject> pageList;

	[SerializeField] private UILabel pageNumLabel;



	private float _lastToggleShowButtonClickedEvent;

	private int currentIndexInner{
		// Because the index is saved, the next Awake shows the last viewed page again.
		get { return PlayerPrefsX.GetInt("niku_current_debug_screen_page_index", 0); }
		set { PlayerPrefsX.SetIntAndSave("niku_current_debug_screen_page_index", value); }
	}

	private int pageCount{ // データを持っているページ数
		get{ return pageList.Count; }
	}
	private bool hasPage{ // データを持っているかどうか
		get{ return pageCount > 0; }
	}

	private int currentIndex{ // データを持っているページ数で補正したインデックス
		get{ return hasPage ? currentIndexInner % pageCount : 0; }
		// The same wrap rule applies: with 4 pages, index -1 becomes 3 and 4 becomes 0.
		set { currentIndexInner = hasPage ? (value + pageCount) % pageCount : 0; }
	}

	private GameObject currentPage{
		get{ return pageList[currentIndex]; }
	}


	public override void Awake() {
		base.Awake();
		contentObj.SetActive(false);
		UpdateDisplay();
	}


	/**
	 * 表示を更新する。
	 */
	private void UpdateDisplay () {
		// Every page is deactivated before the current one is activated, so exactly one page stays
		// active.
		pageList.ForEach(aPage => { aPage.SetActive(false); });
		pageList[currentIndex].SetActive(true);

		// 文字列を切り替える
		pageNumLabel.text = string.Format("{0}/{1}", currentIndex + 1, pageCount);
	}



	/**
	 * トグルボタンをクリックした時
	 */
	public void OnClickToggleShowButton () {
		if(Config.isDebug){
			float currentClickedTime = Time.realtimeSinceStartup;

			// 	Config.isDebug == trueで２回素早くクリックしたら切り替え
			if(currentClickedTime - _lastToggleShowButtonClickedEvent < 0.3f && Config.isDebug){
				contentObj.SetActive(!contentObj.activeSelf);
			}

			_lastToggleShowButtonClickedEvent = currentClickedTime;
		}
	}



	// 「次へ」ボタンクリック
	public void OnClickRightButton(){
		currentIndex++;
		UpdateDisplay();
	}


	// 「前へ」ボタンクリック
	public void OnClickLeftButton(){
		currentIndex--;
		UpdateDisplay();
	}
}
