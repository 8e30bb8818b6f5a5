/*
 * Lists the story chapters already shown for one episode type and lets the player replay one. The
 * static Show records the type before the page change, and the page code, title and list icon are
 * all chosen from it. StartScene rebuilds the list and then restores a saved scroll position.
 * Selecting an item asks StoryManager to play that story number, with a callback that switches the
 * music.
 */
using System;
using UnityEngine;
using Beltelio;
using Niku.Models.Data;
using Niku.Service;

public class StoryListPageScene : PageSceneRoot {

	[SerializeField]
	protected ListContainer listContainer;

	/// <summary>
	/// パネルの種類.
	/// </summary>
	private static Niku.Models.Data.EpisodeData.Type _episodeType = Niku.Models.Data.EpisodeData.Type.KinnikuMan;

	/// <summary>
	/// Each of the three handled episode types maps to its own page code; any other type yields an
	/// empty string.
	/// </summary>
	public override string pageCode
	{
		get
		{
			string code = string.Empty;

			if (_episodeType == Niku.Models.Data.EpisodeData.Type.KinnikuMan)
			{
				code = "cjk-a002";
			}
			else if (_episodeType == Niku.Models.Data.EpisodeData.Type.KinnikuMan2nd)
			{
				code = "cjk-a003";
			}
			else if (_episodeType == Niku.Models.Data.EpisodeData.Type.Event)
			{
				code = "cjk-a004";
			}

			return code;
		}
	}

	public override Type defaultGroupScene
	{
		get { return typeof(HeroGroupScene); }
	}

	public override Type defaultTransitionSource
	{
		get { return typeof(StoryMenuPageScene); }
	}

	public override string pageTitle
	{
		get { return _episodeType.GetName(); }
	}

	private string listIconPath
	{
		get
		{
			// Uses the same mapping for the list icon sprite; unhandled types give an empty name.
			string path = string.Empty;

			if (_episodeType == Niku.Models.Data.EpisodeData.Type.KinnikuMan)
			{
				path = "story_listicon_01";
			}
			else if (_episodeType == Niku.Models.Data.EpisodeData.Type.KinnikuMan2nd)
			{
				path = "story_listicon_02";
			}
			else if (_episodeType == Niku.Models.Data.EpisodeData.Type.Event)
			{
				path = "story_listicon_03";
			}

			return path;
		}
	}

	/// <summary>
	/// ストーリー一覧を表示する.
	/// </summary>
	public static void Show(Niku.Models.Data.EpisodeData.Type episodeType)
	{
		_episodeType = episodeType;
		SceneRoot.sceneManager.currentPageScene.ChangePageSceneWithSlideFade<StoryListPageScene>();
	}

	public override void SlideIn(Action onComplete = null)
	{

		base.SlideIn(onComplete);

		// The scroll bar is made active but transparent during the slide. ReloadStoryList sets it
		// opaque and visible only when scrolling is needed.
		this.listContainer.scrollView.verticalScrollBar.alpha = 0;

		this.listContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
	}

	public override void SlideOut(Action onComplete = null)
	{
		// The bar is hidden before the base slide-out runs.
		this.listContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
		base.SlideOut(onComplete);
	}

	public override void StartScene()
	{
		base.StartScene();
		this.ReloadStoryList(() =>
		{
			SetScrollBar();
		});
	}

	/// <summary>
	/// ページを戻った時に保存したスクロール位置に戻す処理.
	/// </summary>
	public override void SetScrollBar()
	{
		if (Beltelio.Singleton<SceneManager>.Instance.currentPageScene != null)
		{
			// The saved position is keyed by the current page's title plus a fixed suffix. If
			// there is no scroll view, the key is still set but nothing is restored.
			ScrollBarHelper.GlobalKey = Beltelio.Singleton<SceneManager>.Instance.currentPageScene.pageTitle + " ストリー";
			if (Beltelio.Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView != null)
			{
				UIScrollView scrollView = Beltelio.Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView;
				scrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
				// OnScrollBar moves the view's content to match the restored bar value.
				scrollView.OnScrollBar();
			}
		}
	}

	// Listの初期化
	private void ReloadStoryList(Action onComplete = null)
	{
		this.listContainer.Clear();

		var iconSpriteName = this.listIconPath;

		var list = StoryIndexData.GetStoryNumberList();
		// Keeps only stories of the current episode type that StoryManager reports as already
		// shown.
		foreach (int storyNumber in list)
		{
			StageData stageData = StoryIndexData.GetStageData(storyNumber);
			if (stageData.episodeType == _episodeType)
			{
				if (StoryManager.GetIsStoryShown(storyNumber) == true)
				{
					string title = stageData.name;
	
					// Event stories are titled by their quest's name instead of the stage's name.
					if (_episodeType == Niku.Models.Data.EpisodeData.Type.Event) title = stageData.questData.name;

					//エピローグのタイミング分類処理.
					var storyIndexList = StoryIndexData.GetStoryIndexList(storyNumber);
					// Only the first index entry's timing is checked, and a timing of 2 gets the
					// epilogue suffix. Each listed story needs at least one index entry.
					if (storyIndexList[0].stageTiming == 2)
					{
						title += " エピローグ";
					}
	
					AddListItem(iconSpriteName, title, storyNumber, this.OnClickListItem);
				}
			}
		}

		// After filling, the list is settled and scrolled back to the top. The scroll bar is shown
		// only when the content needs vertical scrolling, and at full opacity.
		this.listContainer.ResetTarminatePositionOrSetActiveOffIfNeeded();
		this.listContainer.scrollView.ResetPosition(); // スクロール位置リセットしないとタブ切り替え後にズレたりする
		this.listContainer.scrollView.verticalScrollBar.gameObject.SetActive(this.listContainer.scrollView.shouldMoveVertically);
		this.listContainer.scrollView.verticalScrollBar.alpha = 1;
		
		onComplete.Call();
	}

	private void AddListItem(string iconSpriteName, string title, int storyNumber, Action<ListItemParam> onClick)
	{
		var itemData = new IconMenuListItem.ItemData(
			iconTextureName: iconSpriteName,
			title: title,
			note: string.Empty,
			badgeText: string.Empty,
			lockParameter: null);

		// Every item gets index 0. The story number travels in optionValue and is read back on
		// click.
		this.listContainer.Add<MenuListItem>(new ListItemParam(
			itemValue: itemData,
			onSelect: onClick,
			index: 0,
			optionValue: storyNumber));
	}

	private void OnClickListItem(ListItemParam param)
	{
		// Convert.ToInt32 turns the stored story number back into an int.
		var storyNumber = Convert.ToInt32(param.optionValue);

		StoryManager.instance.CallApiToPlayStory(storyNumber, () =>
		{
			Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_13, SoundManagerUI.CrossFadeTypes.SecondarySourceFadeIn, 0.5f, 0);
		}, true);
	}
}
