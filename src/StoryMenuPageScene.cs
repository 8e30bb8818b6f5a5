/*
 * A menu page that builds three list entries, one for each story episode type. Each entry opens
 * the story list for its type. The scroll bar is shown after sliding in and hidden before sliding
 * out.
 */
using System;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

/// <summary>
/// 超人回想録。
/// </summary>
public class StoryMenuPageScene : AbstractMenuPageScene
{
	// override

	public override string pageCode { get { return "cjk-a001"; } }

	public override Type defaultGroupScene { get { return typeof(HeroGroupScene); } }

	public override Type defaultTransitionSource { get { return typeof(HeroMenuPageScene); } }

	public override string pageTitle { get { return "超人回想録"; } }

	// method

	public override void SlideIn(Action onComplete = null)
	{
		base.SlideIn(onComplete);
		// The scroll bar is turned on only after the base slide-in has been called.
		this.listContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
	}
	
	public override void SlideOut(Action onComplete = null)
	{
		// The scroll bar is hidden before the base slide-out starts.
		this.listContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
		base.SlideOut(onComplete);
	}

	public override void StartScene()
	{
		base.StartScene();
		
		//------------------------------------------
		//リストを動的に生成
		this.listContainer.Clear();
		
		// Each item takes an icon sprite name, a label and a click handler. The three handlers
		// differ only in the EpisodeData.Type passed to StoryListPageScene.Show.
		AddListItem("story_listicon_01", "キン肉マン", OnClickKinnikuManListItem);
		AddListItem("story_listicon_02", "キン肉マンⅡ世", OnClickKinnikuMan2ndListItem);
		AddListItem("story_listicon_03", "イベント", OnClickEventListItem);
	}

	private void OnClickKinnikuManListItem(ListItemParam param)
	{
		StoryListPageScene.Show(EpisodeData.Type.KinnikuMan);
	}

	private void OnClickKinnikuMan2ndListItem(ListItemParam param)
	{
		StoryListPageScene.Show(EpisodeData.Type.KinnikuMan2nd);
	}

	private void OnClickEventListItem(ListItemParam param)
	{
		StoryListPageScene.Show(EpisodeData.Type.Event);
	}
}
