/*
 * Base for page scenes. Its virtual properties describe how the page shows shared UI (common
 * scene, header, back button, footer menu, title, description) and which scenes it needs. The
 * transition methods raise a shield, switch pages through the scene manager, remove this page and
 * then lower the shield. Slide transitions tween this page's slideFadeObjects out, change the
 * page, then slide the new current page in. StartScene also applies the BGM setting.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;
using Niku.Models.Data;
using System;

/// <summary>
/// 「スライドフェード処理を行うオブジェクト」とは、スライドフェード指定されたオブジェクトじゃないと考えてください
/// PageScene継承でスライドフェードを行わせる場合は、
/// ChangePageScene系を呼び出す前にSlideOutでスライドフェードアウトを
/// ChangePageScene系を呼び出した後はRemoveでSlideFadeObjectをクリアしてから、SlideInでスライドフェードイン
/// </summary>
public abstract class PageSceneRoot : SceneRoot
{
	/// <summary>
	/// Length in seconds of every slide tween, both out and in.
	/// </summary>
	protected const float SlideInOutDuration = 0.2f;
	public UIScrollView SceneScrollView;
    public virtual string pageCode { get { return "-"; } }
	public virtual bool isShowCommonScene { get { return true; } }      // (共通シーン)外部シーンのCommonSceneを表示するかどうか.
	public virtual bool isShowHeaderStatus { get { return true; } }	    // (共通シーン)外部シーンのCommonSceneのステータス表示を、表示するかどうか.
	public virtual bool isShowPageHeader { get { return true; } }       // ページ上部に表示する、戻るボタンとページタイトルを表示するかどうか.
	public virtual bool isBackButtonEnable { get { return true; } }     // 戻るボタンを処理するかどうか. (isShowHeaderがfalseであれば非表示).
	public virtual SortFilteringMode sortFilteringMode { get { return SortFilteringMode.None; } } // ソート対象選択:指定がない時の基本設定.
	public virtual string pageTitle { get { return string.Empty; } }    // ページタイトル.
	public virtual string pageSubTitle { get { return string.Empty; } } // ページサブタイトル.
	/// <summary>
	/// False for the default empty subtitle and true once a subclass returns any other text.
	/// </summary>
	public bool hasSubTitle { get { return this.pageSubTitle != string.Empty; } }

	public virtual bool isShowFooterMenu { get { return true; } }		// (共通シーン)グローバルメニューを表示するかどうか.
	public virtual bool isGuardFooterMenu { get { return false; } }	    // (共通シーン)グローバルメニューを実行不可状態で表示.
	public virtual string pageDescription { get { return PageDescriptionData.GetDescriptionByPageCode(this.pageCode); } } // ページの説明文（ページトランジションから遷移できないページの場合のみここに直に記述すること）
	public virtual Type defaultTransitionSource { get { return null; } } // このページシーンが遷移元としてデフォルトで使われるべきシーン.
	public virtual Type defaultGroupScene { get { return typeof(MyPageGroupScene); } } // 遷移先ページが属すデフォルトのグループ.
	public virtual bool isEnableTouchEffect { get { return true; } }	// ボタンタップ時のエフェクトを使うか
	
	// ページ遷移時にロードしておきたいAssetBundle
	public virtual List<string> requierdAssetBundleNames { get { return new List<string>(); } }
	// UnusedAssetと一緒に他のAssetBundleのキャッシュもクリアされてしまうので、ページ遷移時にAssetBundleのキャッシュをクリアしないようにしたければ一緒にオーバーライドして
	public override bool isUnloadUnusedAssets { get { return true; } }

	/// <summary>
	/// デフォルト遷移先に指定された、遷移元シーンのリストを取得する.
	/// </summary>
	public List<Type> defaultTransitionList
	{
		get
		{
			List<Type> transitionList = new List<Type>();

			Type transitionSource = this.defaultTransitionSource;
			// The loop walks the chain backward: each source type is built through its
			// parameterless constructor only to read its own defaultTransitionSource, and the walk
			// stops when one returns null.
			while(transitionSource != null)
			{
				transitionList.Add(transitionSource);

				PageSceneRoot source = transitionSource.GetConstructor(Type.EmptyTypes).Invoke(null) as PageSceneRoot;
				transitionSource = source.defaultTransitionSource;
			}

			// Reversing puts the farthest source first. For example, if this page's source is B
			// and B's source is C, the loop collects [B, C] and the property returns [C, B].
			transitionList.Reverse();
			return transitionList;
		}
	}
	
	/// <summary>
	/// ページのプロパティを出力する.
	/// </summary>
	public string pageProperties
	{
		get
		{
			// Builds one "#name=value" line per property, each ending in a newline.
			string propString = string.Empty;
			propString += "#isShowCommonScene=" + this.isShowCommonScene + "\n";
			propString += "#isShowHeaderStatus=" + this.isShowHeaderStatus + "\n";
			propString += "#isShowPageHeader=" + this.isShowPageHeader + "\n";
			propString += "#isBackButtonEnable=" + this.isBackButtonEnable + "\n";
			propString += "#sortFilteringMode=" + this.sortFilteringMode + "\n";
			propString += "#pageTitle=" + this.pageTitle + "\n";
			propString += "#isShowFooterMenu=" + this.isShowFooterMenu + "\n";
			propString += "#isGuardFooterMenu=" + this.isGuardFooterMenu + "\n";
			propString += "#pageDescription=" + this.pageDescription + "\n";
			propString += "#defaultTransitionSource=" + this.defaultTransitionSource + "\n";
			propString += "#defaultGroupScene=" + this.defaultGroupScene + "\n";

			return propString;
		}
	}

	/// <summary>
	/// ページ上部の戻るボタンを処理するかどうか
	/// </summary>
	public bool isShowBackButton { get { return this.isBackButtonEnable && sceneManager.canBackPageScene; } }
	
	/// <summary>
	///	戻るキーが押されたときに戻るアクション
	/// </summary>
	public bool isEnableBackKey
	{
		get
		{
			// The back key works only when the back button would be shown and both the page header
			// and the common scene are shown too.
			return this.isShowBackButton && this.isShowPageHeader && this.isShowCommonScene;
		}
	}

	/// <summary>
	/// 移動の方向(進む->true:戻る->false)の取得 
	/// </summary>
	public bool isForward { get { return sceneManager.isForward; } }
	
	/// <summary>
	/// プロパティから読み込まれる関連シーンの取得.
	/// </summary>
	protected override List<Type> relatedSceneTypeList
	{
		get
		{
			List<Type> typeList = new List<Type>();

			// The common scene is the only related scene a page adds; SceneRoot.GetRelativeScenes
			// adds the base scene in front of it.
			if(this.isShowCommonScene)
			{
				typeList.Add(typeof(CommonScene));
			}
		
			return typeList;
		}
	}
	
	
	/// <summary>
	/// ページシーンを終了する時の処理.（GroupSceneRootのInitAsyncの呼び出しと、対になるイメージ）
	/// </summary>
	/// <param name="onComplete">シーン終了処理完了時の通知.</param>
	public virtual void TermAsync(Action onComplete)
	{
		// The default has nothing to tear down, so it completes synchronously.
		onComplete();
	}
	
	/// <summary>
	/// アセットバンドルのダウンロードルーチン
	/// </summary>
	public virtual IEnumerator AssetBundleDownload()
	{
		// The coroutine starts the load and then yields a single time.
		Singleton<AssetBundleListLoader>.Instance.Load (this.requierdAssetBundleNames, null, null, false);
		yield return null;
	}
	
	#region 戻るボタンの処理
	/// <summary>
	/// 進む・戻る指定の戻る時の処理.
	/// このメソッドを上書きすると、HeaderUIのBackButtonクリック時に呼ばれる「BackPageScene」の処理も、
	/// 上書きできます
	/// </summary>
	public virtual void OnPressBackKey()
	{
		// When isEnableBackKey is false, the press is ignored.
		if(this.isEnableBackKey)
		{
			this.BackPageScene();
		}
	}
	#endregion

	/// <summary>
	/// スライドフェードしながら別ページへ遷移する処理
	/// </summary>
	public virtual void ChangePageSceneWithSlideFade<T>(object sceneParam = null) where T : PageSceneRoot
	{
		// The clear shield stays up through the slide-out, the page change and the slide-in, and
		// is hidden only after the new page finishes sliding in.
		shieldManager.ShowClearSuperShield();
		// Notifies the common scene of the page change before anything moves, but only if that
		// scene is loaded.
		if(CommonScene.isLoaded) { CommonScene.instance.OnChangePageScene(); }
		this.SlideOut(() => 
			{
				sceneManager.ChangePageScene<T>(() =>
					{
						// currentPageScene is read inside the change callback, after the switch,
						// and it is that page which then slides in.
						this.Remove();
						sceneManager.currentPageScene.SlideIn(() =>
							{
								shieldManager.HideClearSuperShield();
							});
					},
					sceneParam);
			});
	}

	/// <summary>
	/// 黒シールドを表示してから遷移する
	/// </summary>
	public virtual void ChangePageSceneWithPageBlackOut<T>(object sceneParam = null) where T : PageSceneRoot
	{
		// Unlike the slide variant, nothing slides here; the page changes only once the shield has
		// finished showing.
		shieldManager.ShowBlackPageShield(() =>
			{
				sceneManager.ChangePageScene<T>(() =>
					{
						// The shield is hidden before this page is removed.
						shieldManager.HideBlackPageShield();
						this.Remove();
					},
					sceneParam);
			});
	}

	/// <summary>
	/// 白シールドを表示してから遷移する
	/// </summary>
	public virtual void ChangePageSceneWithPageWhiteOut<T>(object sceneParam = null) where T : PageSceneRoot
	{
		// Same sequence as the black page shield variant, using the white page shield.
		shieldManager.ShowWhitePageShield(() =>
			{
				sceneManager.ChangePageScene<T>(() =>
					{
						shieldManager.HideWhitePageShield();
						this.Remove();
					},
					sceneParam);
			});
	}

	/// <summary>
	/// 黒シールドを表示してから遷移する
	/// </summary>
	public virtual void ChangePageSceneWithBlackOut<T>(object sceneParam = null) where T : PageSceneRoot
	{
		// Same sequence using the black super shield instead of the page shield.
		shieldManager.ShowBlackSuperShield(() =>
			{
				sceneManager.ChangePageScene<T>(() =>
					{
						shieldManager.HideBlackSuperShield();
						this.Remove();
					},
					sceneParam);
			});
	}

	/// <summary>
	/// 白シールドを表示してから遷移する
	/// </summary>
	public virtual void ChangePageSceneWithWhiteOut<T>(object sceneParam = null) where T : PageSceneRoot
	{
		// Same sequence using the white super shield.
		shieldManager.ShowWhiteSuperShield(() =>
			{
				sceneManager.ChangePageScene<T>(() =>
					{
						shieldManager.HideWhiteSuperShield();
						this.Remove();
					},
					sceneParam);
			});
	}
	
	#region 戻るボタンの制御
	/// <summary>
	/// 戻る処理.
	/// </summary>
	public virtual void BackPageScene()
	{
		this.BackPageSceneInner(null);
	}
	
	/// <summary>
	/// 子クラスから戻る処理に対して、引数をつけて呼び出す処理.
	/// （子クラスのBackPageSceneで呼び出せば、子クラスでも引数をつけて戻る処理を記述できます）
	/// </summary>
	protected void BackPageSceneInner(Action onComplete)
	{
		// Follows the same shield, slide-out, remove and slide-in order as
		// ChangePageSceneWithSlideFade, but the scene manager goes back instead; onComplete runs
		// only after the previous page has slid in and the shield is hidden.
		shieldManager.ShowClearSuperShield();
		if(CommonScene.isLoaded) { CommonScene.instance.OnChangePageScene(); }
		this.SlideOut(() =>
		{
			sceneManager.BackPageScene(() =>
				{
					this.Remove();
					sceneManager.currentPageScene.SlideIn(() =>
						{
							shieldManager.HideClearSuperShield();
							onComplete.Call();
						});
				});
		});
	}
	
	
	/// <summary>
	/// 指定したシーンまで戻る.
	/// 見た目は指定したシーンまでのナビゲーションスタックが消えます.
	/// </summary>
	public void BackPageSceneTo<T>() where T : PageSceneRoot
	{
		// Uses the black super shield where the other slide paths use the clear one, and does not
		// notify the common scene first.
		shieldManager.ShowBlackSuperShield();
		this.SlideOut(() =>
		{
			sceneManager.BackPageSceneTo<T>(() =>
				{
					this.Remove();
					sceneManager.currentPageScene.SlideIn(() =>
						{
							shieldManager.HideBlackSuperShield();
						});
				});
		});
	}
	#endregion
	
	#region ページ遷移のスライド処理
	/// <summary>
	/// スライドフェードしながらページ遷移
	/// </summary>
	public void SlideFadeEffect(Action<Action> changePageScene)
	{
		// The caller's changePageScene receives the continuation and must invoke it after changing
		// the page; only then is this page removed, the new page slid in and the shield lifted.
		// The common scene is not notified here.
		shieldManager.ShowClearSuperShield();
		this.SlideOut(() =>
		{
			changePageScene(() =>
				{
					this.Remove();
					sceneManager.currentPageScene.SlideIn(() =>
						{
							shieldManager.HideClearSuperShield();
						});
				});
		});
	}
	
	public virtual void SlideOut(Action onComplete = null)
	{
		// By default pages leave to the left.
		SlideOut(onComplete, Vector3.left);
	}
	
	public virtual void SlideOut(Action onComplete, Vector3 outDirection)
	{
		// Each object tweens to outDirection * 80 with alpha 0. Only the last tween carries
		// onComplete; since all tweens start together with the same duration, it fires when the
		// batch ends.
		for(int i = 0; i < this.slideFadeObjects.Count; i++)
		{
			SlideFadeObject target = this.slideFadeObjects[i];
			TweenParms tweenParam = new TweenParms()
					.Prop("localPosition", outDirection * 80.0f)
					.Prop("panelAlpha", 0f);
			if(i == this.slideFadeObjects.Count - 1)
			{
				tweenParam.OnComplete(() => onComplete.Call());
			}
			HOTween.To(target, SlideInOutDuration, tweenParam);
		}
		// With no objects there is no tween to carry the callback, so it is invoked directly.
		if(this.slideFadeObjects.Count == 0) { onComplete.Call(); }
	}
	
	public virtual void SlideIn(Action onComplete = null)
	{
		// Starts from the left, matching SlideOut's default direction.
		SlideIn(onComplete, Vector3.left);
	    
	}
	
	public virtual void SlideIn(Action onComplete, Vector3 inDirection)
	{
		for(int i = 0; i < this.slideFadeObjects.Count; i++)
		{
			SlideFadeObject target = this.slideFadeObjects[i];
			// Each object jumps to the offset at half alpha before tweening back. For example,
			// with Vector3.left it starts at (-80, 0, 0) with alpha 0.5 and ends at the origin,
			// fully opaque.
			this.slideFadeObjects[i].localPosition = inDirection * 80.0f;
			this.slideFadeObjects[i].panelAlpha = 0.5f;
			TweenParms tweenParam = new TweenParms()
					.Prop("localPosition", Vector3.zero)
					.Prop("panelAlpha", 1f);
			if(i == this.slideFadeObjects.Count - 1)
			{
				tweenParam.OnComplete(() => onComplete.Call());
			}
			HOTween.To(target, SlideInOutDuration, tweenParam);
		}
		if(this.slideFadeObjects.Count == 0) { onComplete.Call(); }

	}
	
	#endregion
	
	#region BGM制御
	public class PageSceneRootBgmSetting
	{
		/// <summary>
		/// NoChange by default, so pages keep whatever BGM is playing unless they override
		/// bgmSetting.
		/// </summary>
		public BgmId bgmId = BgmId.NoChange;
		public SoundManagerUI.CrossFadeTypes crossFadeType = SoundManagerUI.CrossFadeTypes.FadeOutAWhileThenPlay;
		public float fadeDuration = 0.5f;
	}

	/// <summary>
	/// BGM設定
	/// </summary>
	public virtual PageSceneRootBgmSetting bgmSetting { get { return new PageSceneRootBgmSetting(); } }
	
	public override void StartScene ()
	{
		// SceneRoot.StartScene runs first, which moves the scene back into camera view.
		base.StartScene ();
		
		var currentPage = sceneManager.currentPageScene;
		var bgm = currentPage.bgmSetting;

		// None stops the BGM and NoChange leaves it playing; any other id is played with the
		// setting's crossfade type and fade duration.
		switch (bgm.bgmId)
		{
			// BGM再生を止める.
		case BgmId.None:
			Singleton<SoundManagerUI>.Instance.StopBGM ();
			break;
		// BGMが指定されていない時は再生し続けさせる.
		case BgmId.NoChange:
			break;
		// それ以外は指定されたBGMを再生.
		default:
			Singleton<SoundManagerUI>.Instance.PlayBGM (this.bgmSetting.bgmId, this.bgmSetting.crossFadeType, this.bgmSetting.fadeDuration);
			break;
		}
	}
	#endregion
	
	/// <summary>
	/// ダミーテクスチャがタップされたときに通知をうける
	/// </summary>
	public virtual void OnClickDummyTexture()
	{
		// The default only logs; subclasses override it to react to the tap.
		Debug.Log(this.name + "#OnClickDummyTexture -in-");
	}
}
