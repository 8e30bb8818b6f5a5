/*
 * A debug page that lists story stages by number and name and asks StoryManager to play the chosen
 * story, starting a BGM in the completion callback. The list is rebuilt from StoryIndexData when
 * the page starts, after master data is reloaded, and after reverse order is toggled. The scroll
 * bar value saved at the last click is restored after each rebuild.
 */
using System.Collections.Generic;
using Niku.Models;
using Niku.Models.Data;
using UnityEngine;

/// <summary>
/// ストーリーのステージを選んでムービー再生するシーン
/// </summary>
public class DebugStoryListPageScene : PageSceneRoot {
  public override string pageTitle {
    get { return "ストーリーデバッグ"; }
  }

  [SerializeField]
  protected ListContainer listContainer;

  /// <summary>
  /// Saved when an item is clicked and reapplied after every rebuild.
  /// </summary>
  float lastScrollValue = 0.0f;
  bool isReverseList = false;
  const string ListTextFormat = "#{0} {1}";

  /// <summary> シーン開始 </summary>
  public override void StartScene() {
    base.StartScene();
    ReloadStoryList();
  }

  void ReloadStoryList() {
    listContainer.Clear();

    List<int> list = StoryIndexData.GetStoryNumberList();
    // The reverse flag is toggled from the reload dialog.
    if (isReverseList) {
      list.Reverse();
    }

    foreach (int stageNumber in list) {
      StageData stageData = StoryIndexData.GetStageData(stageNumber);
      // Stage 3 with name "Intro" shows as "#3 Intro".
      var title = string.Format(ListTextFormat, stageNumber, stageData.name);
      AddListItem(string.Empty, title, stageNumber, OnClickListItem);
    }
    listContainer.ResetPosition();
    // Set after ResetPosition so the restored value is the one left in place.
    listContainer.scrollView.verticalScrollBar.value = lastScrollValue;
  }

  void AddListItem(string iconSpriteName, string title, int storyNumber, System.Action<ListItemParam> onClick) {
    var itemData = new IconMenuListItem.ItemData(iconSpriteName, title);
    // The story number travels as optionValue, which OnClickListItem converts back to an int.
    this.listContainer.Add<MenuListItem>(new ListItemParam(itemData, onClick, optionValue: storyNumber));
  }

  void OnClickListItem(ListItemParam param) {
    lastScrollValue = listContainer.scrollView.verticalScrollBar.value;
    var itemData = (IconMenuListItem.ItemData)param.itemValue;

    var storyNumber = System.Convert.ToInt32(param.optionValue);
    StoryManager.instance.CallApiToPlayStory(storyNumber, () => {
      // テスト用BGM
      Beltelio.Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_13);
    });
  }

  /// <summary> リロードボタンが押された </summary>
  public void OnClickReloadButton() {
    MessageWindowScene.Open("デバッグ", string.Empty, new Button.Params("閉じる"), new Button.Params("リロード", () => {
      // Reloads master and material data first, then rebuilds so the list reflects the new data.
      Niku.Service.SystemServiceGenerated.New().MasterAndMaterial(() => {
        ReloadStoryList();
      }, null, Niku.Service.SystemService.MasterUpdateMode.LoadCacheThenUpdateIfNecessary);
    }), new Button.Params("リバース", () => {
      this.isReverseList = !this.isReverseList;
      ReloadStoryList();
    }));
  }
}
