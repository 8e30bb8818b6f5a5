/*
 * Loads, activates and tears down scene roots kept in a dictionary keyed by type. Change, page,
 * add and remove requests attach callbacks to a one-shot event and start the ActivateScene
 * coroutine. That coroutine queues the requested scene and its relative scenes, loads missing ones
 * additively through LoadScene, enables and initializes them, waits for pending async inits, then
 * starts them and fires the completion events. A request that arrives while another type is
 * activating is added to the queue, and the running coroutine activates it. Afterwards linked
 * scenes are preloaded in the background, and a page-type stack holds the history that back
 * navigation uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using Beltelio;
using Beltelio.Scene;

public class SceneManager : Singleton<SceneManager>
{
  #region Serialize
  [SerializeField]
  GameObject splashObj = null;
  [SerializeField]
  UILabel debugLabel;
  #endregion
  #region Event
  public event Action onStartLoading;
  public event Action onFinishLoading;
  public event Action<Type> onStartChangeGroupScene;
  public event Action<Type> onFinishChangeGroupScene;
  public event Action onStartChangePageScene;
  public event Action onFinishChangePageScene;
  /// <summary>
  /// NotifyFinishLoadingOnce invokes this and then sets it to null, so each handler runs for one
  /// completed activation.
  /// </summary>
  public event Action onFinishLoadingOnce;
  /// <summary>
  /// Invoked and set to null by NotifyFinishCancelOnce at the end of a cancelled ActivateScene.
  /// </summary>
  public event Action onFinishCancelOnce;
  #endregion
  #region Property
  public GroupSceneRoot currentGroupScene { get; private set; }
  public PageSceneRoot currentPageScene { get; private set; }
  public WindowSceneRoot currentWindowScene { get; private set; }
  /// <summary>
  /// Set in ChangePageSceneInner just before a page change; a group change leaves both previous
  /// values as they were.
  /// </summary>
  public Type previousGroupScene { get; private set; }
  public Type previousPageScene { get; private set; }
  // For PazzuleEditor
  public Stack<Type> pageSceneStack { get { return _pageSceneStack; } }
  protected static ShieldManager shieldManager { get { return Singleton<ShieldManager>.Instance; } }
  #endregion

  /// <summary>
  /// Set by CancelLoading. It stops queue processing in ActivateScene and skips StartScene and
  /// RemoveUnnecessaryScene, but completion events still fire; ActivateScene resets it just before
  /// the cancel callbacks run.
  /// </summary>
  private bool _isCanceledLoading = false;
  /// <summary>
  /// Raised by WaitStartScene and lowered by CancelWaitStartScene; while it is above zero, the
  /// activation loop keeps yielding frames and holds back StartScene and the finish events.
  /// </summary>
  private int _waitingStartSceneCount = 0;

  /// <summary>
  /// Each registered root under its concrete type, filled at startup and by LoadScene; entries are
  /// removed only by DestroyScene.
  /// </summary>
  Dictionary<Type, SceneRootBase> _sceneRoots = new Dictionary<Type, SceneRootBase>();
  /// <summary>
  /// The set and the queue together keep each type from being queued twice for activation; the set
  /// also drives isLoading and is cleared once ActivateScene has sent its completion notifications.
  /// </summary>
  HashSet<Type> _activatingSceneSet = new HashSet<Type>();
  Queue<Type> _activatingSceneQueue = new Queue<Type>();
  /// <summary>
  /// Background queue of linked and relative scenes preloaded after activation; while it is
  /// non-empty, isBackendLoading is true.
  /// </summary>
  Queue<Type> _loadingSceneQueue = new Queue<Type>();
  /// <summary>
  /// Types with a LoadSceneAsync in flight, so a second LoadScene for the same type waits instead
  /// of loading it twice.
  /// </summary>
  HashSet<Type> _loadingSceneSet = new HashSet<Type>();
  /// <summary>
  /// Destroyed scene types whose Unity scenes UnloadScenes still has to unload.
  /// </summary>
  List<Type> _unloadingScenes = new List<Type>();
  /// <summary>
  /// Per-type parameters handed to InitWithParam during activation; cleared after each completed
  /// activation.
  /// </summary>
  Dictionary<Type, object> _sceneParams = new Dictionary<Type, object>();
  /// <summary>
  /// ChangePageScene pushes each target and BackPageScene pops. A group change clears it, and a
  /// jump rebuilds it when the group change completes.
  /// </summary>
  Stack<Type> _pageSceneStack = new Stack<Type>();

  // ロード処理(_isLoadingProcess)からLaunchGroupSceneの初期化完了を待つために必要
  bool _isLoadingProcess = false;

  /// <summary>
  /// Set by the Jump methods. If it is non-null when a group change completes, the stack is rebuilt
  /// and the field is reset to null.
  /// </summary>
  public Type jumpTargetPageSceneType = null;

  #region Init
  /// <summary>
  /// Startup initialization runs as a coroutine on the singleton instance, after the Localization
  /// language has been set.
  /// </summary>
  public override void Init()
  {
    base.Init();
    Localization.language = "Languages/Japanese";
    Instance.StartCoroutine(InitBeginingScenes());
  }

  /// <summary>
  /// Resources.FindObjectsOfTypeAll also returns inactive objects, so every root present at startup
  /// is registered. Active roots are then initialized, started, and followed by a request for
  /// LaunchGroupScene.
  /// </summary>
  IEnumerator InitBeginingScenes()
  {
    var objects = Resources.FindObjectsOfTypeAll(typeof(SceneRootBase));

    int initAsyncCounter = 0;
    foreach (var obj in objects)
    {
      var sceneRoot = (SceneRootBase)obj;
      // Inactive roots are registered too, so a later activation finds them and LoadScene does not
      // load their scene again.
      _sceneRoots[sceneRoot.GetType()] = sceneRoot;
      if (!sceneRoot.gameObject.activeSelf)
      {
        continue;
      }

      while (!sceneRoot.isInitialized)
      {
        yield return null;
      }
      // Counts InitAsync callbacks still pending: for example, two active roots raise it to 2, and
      // the wait below ends once both callbacks have brought it back to 0.
      ++initAsyncCounter;
      sceneRoot.InitAsync(() =>
        {
          --initAsyncCounter;
        });
    }

    while (initAsyncCounter > 0)
    {
      yield return null;
    }
    foreach (var sceneRoot in _sceneRoots.Values)
    {
      if (!sceneRoot.gameObject.activeSelf)
      {
        continue;
      }
      sceneRoot.StartScene();
    }
    ChangeGroupScene<LaunchGroupScene>();
  }
  #endregion

  #region Scrollbar

  // グループシーンの切り替えのたびになるべく1度だけ呼ばれるようにすること
  void SaveScrollbarIfNeeded()
  {
    // Stores the scroll view's vertical scrollbar value under the global key; skipped when there
    // is no current page, the page has no scroll view, or the key is string.Empty.
    if (currentPageScene != null && currentPageScene.SceneScrollView != null && ScrollBarHelper.GlobalKey != string.Empty)
    {
      ScrollBarHelper.Instance.SaveScrollToDict(ScrollBarHelper.GlobalKey, currentPageScene.SceneScrollView.verticalScrollBar.value);
    }
  }

  #endregion

  #region ChangeGroupScene
  /// <summary>
  /// CurrentPageSceneがTにない場合のみ、ChangeGroupScene(スライド付き)を行う
  /// </summary>
  /// <typeparam name="T">The type parameter.</typeparam>
  public void ChangeGroupSceneIfNeeded<T>() where T : GroupSceneRoot
  {
    var typeT = typeof(T);
    // A throwaway instance of T is built through its parameterless constructor just to read
    // topPageSceneType; the slide transition runs only when that type differs from the current
    // page's type.
    var groupScene = (GroupSceneRoot)typeT.GetConstructor(Type.EmptyTypes).Invoke(null);
    var changingPageSceneType = groupScene.topPageSceneType;
    if (changingPageSceneType != currentPageScene.GetType())
    {
      this.ChangeGroupSceneWithSlideFade<T>();
    }
  }

  /// <summary>
  /// スライド&フェードで対象のGroupSceneまで遷移させる
  /// </summary>
  public void ChangeGroupSceneWithSlideFade<T>(object sceneParam = null) where T : GroupSceneRoot
  {
    ChangeGroupSceneWithSlideFade(typeof(T), sceneParam);
  }

  public void ChangeGroupSceneWithSlideFade(Type type, object sceneParam = null)
  {
    // The clear super shield stays up from before the slide-out until the new page has finished
    // sliding in.
    shieldManager.ShowClearSuperShield();

    if (CommonScene.instance != null) CommonScene.instance.OnChangePageScene();

    // Order is slide out, change group, slide in. currentPageScene is read again inside the inner
    // callback, so it is the page set during activation.
    currentPageScene.SlideOut(() =>
    {
      ChangeGroupScene(type, () =>
      {
        currentPageScene.SlideIn(() =>
        {
          shieldManager.HideClearSuperShield();
        });
      }, sceneParam);
    });
  }

  /// <summary>
  /// 対象のGroupSceneまで画面遷移する(Pageの暗転あり)。
  /// 新しいGroupSceneのinit()が走るまで暗転し続ける
  /// </summary>
  /// <typeparam name="T">The type parameter.</typeparam>
  /// <param name="sceneParam">Scene parameter.</param>
  public void ChangeGroupSceneWithPageBlackOut<T>(object sceneParam = null) where T : GroupSceneRoot
  {
    // The group change starts from the shield's callback, and the shield is hidden from the
    // load-completion callback.
    shieldManager.ShowBlackPageShield(() =>
    {
      ChangeGroupScene(typeof(T), () =>
      {
        shieldManager.HideBlackPageShield();
      }, sceneParam);
    });
  }

  /// <summary>
  /// 対象のGroupSceneまで画面遷移する(白い暗転+ローディングマーク付き)
  /// </summary>
  /// <typeparam name="T">The type parameter.</typeparam>
  /// <param name="sceneParam">Scene parameter.</param>
  public void ChangeGroupSceneWithWhiteOut<T>(object sceneParam = null) where T : GroupSceneRoot
  {
    shieldManager.ShowWhiteSuperShield(() =>
    {
      ChangeGroupScene(typeof(T), () =>
      {
        shieldManager.HideWhiteSuperShield();
      }, sceneParam);
    });
  }

  /// <summary>
  /// 対象のGroupSceneまで画面遷移する(白い暗転+ローディングマーク付き+ローディングネットワークインディケータ付き)
  /// </summary>
  /// <typeparam name="T">The type parameter.</typeparam>
  /// <param name="sceneParam">Scene parameter.</param>
  public void ChangeGroupSceneWithWhiteOutWithLoading<T>(object sceneParam = null) where T : GroupSceneRoot
  {
    // The loading indicator is shown before the shield and is hidden together with it in the
    // completion callback.
    LoadingManager.Instance.ShowLoading(ShieldLoadingType.Short);
    shieldManager.ShowWhiteSuperShield(() =>
    {
      ChangeGroupScene(typeof(T), () =>
      {
        shieldManager.HideWhiteSuperShield();
        LoadingManager.Instance.HideLoading(ShieldLoadingType.Short);

      }, sceneParam);
    });
  }

  /// <summary>
  /// 対象のGroupSceneまで画面遷移する(黒い暗転+ローディングマーク付き)
  /// </summary>
  /// <typeparam name="T">The type parameter.</typeparam>
  public void ChangeGroupSceneWithBlackOut<T>(object sceneParam = null) where T : GroupSceneRoot
  {
    this.ChangeGroupSceneWithBlackOut(typeof(T), sceneParam);
  }
  private void ChangeGroupSceneWithBlackOut(Type type, object sceneParam = null)
  {
    shieldManager.ShowBlackSuperShield(() =>
    {
      ChangeGroupScene(type, () =>
      {
        shieldManager.HideBlackSuperShield();
      }, sceneParam);
    });
  }

  /// <summary>
  /// 対象のPageSceneに着くように、GroupSceneが勝手に戻ったりする(黒い暗転+ローディングマーク付き)MainMenuPageSceneくらいで使う
  /// </summary>
  /// <typeparam name="T">The type parameter.</typeparam>
  /// <param name="sceneParam">Scene parameter.</param>
  public void JumpPageSceneWithBlackOut<T>(object sceneParam = null) where T : PageSceneRoot
  {
    jumpTargetPageSceneType = typeof(T);
    // Stored under the page type, so ActivateScene hands it to that page's InitWithParam even when
    // it is null. Dictionary.Add throws if that type already has an entry.
    _sceneParams.Add(typeof(T), sceneParam);

    var type = typeof(T);

    // A throwaway instance is built just to read defaultGroupScene, the group change target.
    var pageScene = (T)type.GetConstructor(Type.EmptyTypes).Invoke(null);

    ChangeGroupSceneWithBlackOut(pageScene.defaultGroupScene);
  }

  /// <summary>
  /// 対象のPageSceneまでスライドしながら着くように、GroupSceneが勝手に戻ったりする(黒い暗転+ローディングマーク付き)MainMenuPageSceneくらいで使う
  /// </summary>
  /// <typeparam name="T">The type parameter.</typeparam>
  /// <param name="sceneParam">Scene parameter.</param>
  public void JumpPageSceneWithSlideFade<T>(object sceneParam = null) where T : PageSceneRoot
  {
    jumpTargetPageSceneType = typeof(T);
    _sceneParams.Add(typeof(T), sceneParam);

    var type = typeof(T);

    var pageScene = (T)type.GetConstructor(Type.EmptyTypes).Invoke(null);

    ChangeGroupSceneWithSlideFade(pageScene.defaultGroupScene);
  }

  public void ChangeGroupScene<T>(Action onComplete = null, object sceneParam = null) where T : GroupSceneRoot
  {
    ChangeGroupScene(typeof(T), onComplete, sceneParam);
  }

  public void ChangeGroupScene(string sceneName, Action onComplete = null, object sceneParam = null)
  {
    // Type.GetType needs an assembly-qualified name unless the type is in the calling assembly or
    // mscorlib. An unresolved name, or a type that does not derive from SceneRootBase, only logs a
    // warning.
    Type sceneType = Type.GetType(sceneName);

    if (sceneType != null && typeof(SceneRootBase).IsAssignableFrom(sceneType))
    {
      ChangeGroupScene(sceneType, onComplete, sceneParam);
    }
    else
    {
      Debug.LogWarning(sceneName + " is not SceneRootBase");
    }
  }

  public void ChangeGroupScene(Type sceneType, Action onComplete = null, object sceneParam = null)
  {
    // Saves the scroll position before the current page is replaced.
    SaveScrollbarIfNeeded();
    ChangeGroupSceneInner(sceneType, onComplete, sceneParam);
  }

  /// <summary>
  /// Runs from the group-change completion handler while _activatingSceneSet still holds the
  /// activated types. Those scenes stay. Their linked scenes, plus the relative scenes of linked
  /// scenes already registered, are hidden. Every other registered scene gets Remove(true).
  /// Example: activated G links P, and P's relative is W; an unrelated S is removed, while P and W
  /// are hidden if they were not activated.
  /// </summary>
  void RemoveUnnecessaryScene()
  {
    var removeTargets = new List<Type>();
    HashSet<Type> relativeScenes = new HashSet<Type>();
    foreach (var pair in _sceneRoots)
    {
      if (_activatingSceneSet.Contains(pair.Key))
      {
        //activatingSceneの紐づくシーンを抽出
        foreach (Type type in pair.Value.GetLinkedScenes())
        {
          relativeScenes.Add(type);
          SceneRootBase sceneRootBase;
          if (_sceneRoots.TryGetValue(type, out sceneRootBase))
          {
            foreach (Type andType in sceneRootBase.GetRelativeScenes())
            {
              relativeScenes.Add(andType);
            }
          }
        }

        continue;
      }
      removeTargets.Add(pair.Key);
    }


    foreach (var type in removeTargets)
    {
      if (relativeScenes.Contains(type))
      {
        HideScene(type);
        continue;
      }
      if (_sceneRoots.ContainsKey(type))
      {
        _sceneRoots[type].Remove(true);
      }
    }
  }

  void ChangeGroupSceneInner(Type sceneType, Action onComplete, object sceneParam = null)
  {
    // The callback is attached even when a group change is already running, so it fires when that
    // change completes; the new scene type is then not activated.
    onFinishLoadingOnce += onComplete;

    if (isGroupSceneChanging) return;

    isGroupSceneChanging = true;

    // Runs from NotifyFinishLoadingOnce before _activatingSceneSet is cleared, which
    // RemoveUnnecessaryScene depends on.
    onFinishLoadingOnce += () =>
    {
      isGroupSceneChanging = false;

      if (!_isCanceledLoading)
      {
        RemoveUnnecessaryScene();
      }

      if (jumpTargetPageSceneType != null)
      {
        // Keeps the top entry, pushes the current page's defaultTransitionList beneath it, then
        // restores it so Back walks through those pages. Example: top-first [P] with list [A,B]
        // becomes [P,B,A]. Pop needs at least one entry pushed during the change.
        var tmp = _pageSceneStack.Pop();
        currentPageScene.defaultTransitionList.ForEach(aType => _pageSceneStack.Push(aType));
        _pageSceneStack.Push(tmp);
      }

      jumpTargetPageSceneType = null;

      onFinishChangeGroupScene.Call(sceneType);
      onFinishChangePageScene.Call();
    };

    // History is cleared before activation; pages pushed from here on make up the new group's
    // stack.
    _pageSceneStack.Clear();
    onStartChangeGroupScene.Call(sceneType);
    onStartChangePageScene.Call();
    StartCoroutine(ActivateScene(sceneType, sceneParam));
  }

  #endregion

  #region ChangePageScene

  public void ChangePageScene<T>(Action onComplete = null, object sceneParam = null) where T : PageSceneRoot
  {
    SaveScrollbarIfNeeded();
    ChangePageScene(typeof(T), onComplete, sceneParam);
  }

  public void ChangePageScene(Type sceneType, Action onComplete = null, object sceneParam = null)
  {
    // Pushed before activation, so the target is already the stack top even when its activation is
    // merged into a load that is running.
    _pageSceneStack.Push(sceneType);
    ChangePageSceneInner(sceneType, onComplete, sceneParam);
  }

  public void BackPageScene(Action onComplete = null, object sceneParam = null)
  {
    SaveScrollbarIfNeeded();

    // Needs two entries: the top is popped and the new top is activated but left on the stack; for
    // example, top-first [C,B,A] becomes [B,A] and B is activated.
    if (!canBackPageScene)
    {
      Debug.LogError(name + "#BackPageScene no page to back in stack");
      return;
    }
    _pageSceneStack.Pop();
    var sceneType = _pageSceneStack.Peek();

    ChangePageSceneInner(sceneType, onComplete, sceneParam);
  }

  public void BackPageSceneTo<T>(Action onComplete = null, object sceneParam = null) where T : PageSceneRoot
  {
    // Pops until T has been removed, then pushes it back as the top. If T is absent, the stack is
    // emptied and the last entry popped is pushed back; if the stack is empty, sceneType stays
    // null.
    Type sceneType = null;
    while (_pageSceneStack.Count > 0)
    {
      sceneType = _pageSceneStack.Pop();
      if (sceneType == typeof(T))
      {
        break;
      }
    }
    _pageSceneStack.Push(sceneType);
    ChangePageSceneInner(sceneType, onComplete, sceneParam);
  }

  void ChangePageSceneInner(Type sceneType, Action onComplete, object sceneParam)
  {
    // Records the previous group and page that isForward compares; both current scenes must be
    // set.
    previousGroupScene = currentGroupScene.GetType();
    previousPageScene = currentPageScene.GetType();

    onFinishLoadingOnce += onComplete;
    // Adding the delegate value copies its invocation list at this moment, so handlers that
    // subscribe to onFinishChangePageScene later are not called for this change.
    onFinishLoadingOnce += onFinishChangePageScene;
    onStartChangePageScene.Call();
    StartCoroutine(ActivateScene(sceneType, sceneParam));
  }

  #endregion

  #region Other

  public void AddScene<T>(Action onComplete = null, object sceneParam = null) where T : SceneRootBase
  {
    AddScene(typeof(T), onComplete, sceneParam);
  }

  /// <summary>
  /// Activates a scene without touching page history or isGroupSceneChanging; the callback fires
  /// when the running or new load completes.
  /// </summary>
  public void AddScene(Type sceneType, Action onComplete = null, object sceneParam = null)
  {
    onFinishLoadingOnce += onComplete;
    StartCoroutine(ActivateScene(sceneType, sceneParam));
  }

  public void CancelLoading(Action onComplete = null)
  {
    // Only marks the cancel while activation or background preloading is running, and the callback
    // waits until ActivateScene ends; otherwise it is invoked at once.
    if (isLoading || isBackendLoading)
    {
      _isCanceledLoading = true;
      onFinishCancelOnce += onComplete;
    }
    else
    {
      onComplete.Call();
    }
  }

  /// <summary>
  /// ロード処理(_isLoadingProcess)が完了するまで待つ
  /// 前処理を待った上で、遷移前に処理を実行したい場合などに使う
  /// 例えば、LaunchGroupSceneからHomeGroupSceneにシーン遷移する前に、LaunchGroupSceneの終了を待つことなどに使う
  /// </summary>
  /// <param name="onComplete">On complete.</param>
  public void WaitUntilLoadingProcessFinished(Action onComplete)
  {
    StartCoroutine(Co_WaitLoadingFinished(onComplete));
  }

  /// <summary>
  /// Yields at least one frame, then waits until _isLoadingProcess is false; that flag is cleared
  /// last, after the background preloading.
  /// </summary>
  IEnumerator Co_WaitLoadingFinished(Action onComplete)
  {
    do
    {
      yield return null;
    }
    while (_isLoadingProcess);
    onComplete.Call();
  }

  public GameObject GetSceneObject(Type sceneType)
  {
    if (!_sceneRoots.ContainsKey(sceneType)) return null;

    SceneRootBase sceneRoot = _sceneRoots[sceneType];
    return sceneRoot.gameObject;
  }

  /// <summary>
  /// 破棄せずSceneを見えないところに退避する
  /// </summary>
  /// <typeparam name="T">The 1st type parameter.</typeparam>
  public void RemoveScene<T>(bool isChangeScene = false) where T : SceneRootBase
  {
    RemoveScene(typeof(T), isChangeScene);
  }

  public void RemoveScene(Type sceneType, bool isChangeScene = false)
  {
    if (!_sceneRoots.ContainsKey(sceneType)) return;

    SceneRootBase sceneRoot = _sceneRoots[sceneType];

    //非表示にされていたのならSetActive(false)を呼ばないように
    if (!sceneRoot.gameObject.activeSelf)
    {
      return;
    }

    sceneRoot.Remove(isChangeScene);
  }

  public void RemoveScene(string sceneName, bool isChangeScene = false)
  {
    Type sceneType = Type.GetType(sceneName);

    if (sceneType != null && typeof(SceneRootBase).IsAssignableFrom(sceneType))
    {
      RemoveScene(sceneType, isChangeScene);
    }
    else
    {
      Debug.LogWarning(sceneName + " is not SceneRootBase");
    }
  }

  public void HideScene(Type sceneType)
  {
    //残らないように一応
    if (!_sceneRoots.ContainsKey(sceneType)) return;

    // Preformat goes to the root's hierarchy with no receiver required; the root stays registered,
    // so a later activation only needs to enable it again.
    _sceneRoots[sceneType].gameObject.BroadcastMessage("Preformat", SendMessageOptions.DontRequireReceiver);

    _sceneRoots[sceneType].gameObject.SetActive(false);
  }

  /// <summary>
  /// Unregisters and destroys the root, then queues the Unity scene named after the type for
  /// unloading.
  /// </summary>
  public void DestroyScene(Type sceneType)
  {
    if (!_sceneRoots.ContainsKey(sceneType)) return;

    SceneRootBase sceneRoot = _sceneRoots[sceneType];

    _sceneRoots[sceneType].gameObject.BroadcastMessage("Preformat", SendMessageOptions.DontRequireReceiver);

    _sceneRoots.Remove(sceneType);

    Destroy(sceneRoot.gameObject);

    _unloadingScenes.Add(sceneType);

    // Only the first entry starts UnloadScenes; entries added while it runs are picked up because
    // its loop reads Count again on each pass.
    if (_unloadingScenes.Count == 1)
    {
      StartCoroutine(UnloadScenes());
    }
  }

  IEnumerator UnloadScenes()
  {
    // Unloading starts at the end of the frame, after the Destroy calls made in that frame, and
    // then unloads one scene per frame.
    yield return YieldInstructionCache.WaitForEndOfFrame;

    int count = 0;

    while (count < _unloadingScenes.Count)
    {
      UnityEngine.SceneManagement.SceneManager.UnloadScene(_unloadingScenes[count].Name);
      yield return null;

      count++;
    }

    _unloadingScenes.Clear();
  }

  /// <summary>
  /// Calls must be paired with CancelWaitStartScene; an unmatched call keeps ActivateScene looping.
  /// </summary>
  public void WaitStartScene()
  {
    _waitingStartSceneCount++;
  }

  public void CancelWaitStartScene()
  {
    _waitingStartSceneCount--;
  }

  /// <summary>
  /// Called at the end of each completed activation; the splash is destroyed the first time, and
  /// later calls find it null.
  /// </summary>
  void NotifyFinishLoading()
  {
    UpdateDebugLabel();
    DestroySplash();
    onFinishLoading.Call();
  }

  void NotifyFinishLoadingOnce()
  {
    onFinishLoadingOnce.Call();
    onFinishLoadingOnce = null;
  }

  void NotifyFinishCancelOnce()
  {
    onFinishCancelOnce.Call();
    onFinishCancelOnce = null;
  }

  /// <summary>
  /// Waits for the end of the frame, then calls TermAsync on the outgoing page and waits frame by
  /// frame until its callback fires; does nothing when there is no current page.
  /// </summary>
  IEnumerator TermAcyncExecute()
  {
    yield return YieldInstructionCache.WaitForEndOfFrame;
    if (currentPageScene != null)
    {
      var waitTermAcyncComplete = true;
      currentPageScene.TermAsync(() => waitTermAcyncComplete = false);
      while (waitTermAcyncComplete)
      {
        yield return YieldInstructionCache.WaitForEndOfFrame;
      }
    }
  }

  /// <summary>
  /// Polls until the loader reports the current scene's required atlases, then ends with
  /// TimeUtils.WaitForFrame(5).
  /// </summary>
  IEnumerator LoadAtlas()
  {
    bool isLoaded = false;
    UnityAtlasAssetBundleLoader.Instance.LoadRequiredAtlasCurrentScene(() =>
      {
        isLoaded = true;
      });

    while (isLoaded == false)
    {
      yield return null;
    }
    isLoaded = false;
    yield return TimeUtils.WaitForFrame(5);
  }

  /// <summary>
  /// 活性化
  /// </summary>
  /// <returns></returns>
  /// <param name="mainSceneType">Main scene type.</param>
  IEnumerator ActivateScene(Type mainSceneType, object sceneParam = null)
  {
    // Set even by calls that exit early below; only the coroutine that runs the load clears it at
    // the end.
    _isLoadingProcess = true;

    // The first request makes the set non-empty and runs the load. A call that finds other types
    // already in the set just queues its type (and parameter) and exits, and the running
    // coroutine's loop activates it.
    if (_activatingSceneSet.Add(mainSceneType))
    {
      _activatingSceneQueue.Enqueue(mainSceneType);
    }

    if (sceneParam != null)
      _sceneParams.Add(mainSceneType, sceneParam);

    if (_activatingSceneSet.Count > 1)
    {
      yield break;
    }

    onStartLoading.Call();

    // Only page and group targets make the outgoing page terminate; other roots added through
    // AddScene skip this.
    if (mainSceneType.IsSubclassOf(typeof(PageSceneRoot)) ||
        mainSceneType.IsSubclassOf(typeof(GroupSceneRoot)))
    {
      yield return StartCoroutine(TermAcyncExecute());
    }

    int finishedCount = 0;
    var updateSceneSet = new HashSet<SceneRootBase>();

    // Repeats until every InitAsync callback has fired, no WaitStartScene holds remain, and the
    // queue is empty or cancelled.
    do
    {
      while (_activatingSceneQueue.Count > 0 && !_isCanceledLoading)
      {
        var activatingScene = _activatingSceneQueue.Dequeue();

        yield return Singleton<SceneManager>.Instance.StartCoroutine(LoadScene(activatingScene));

        var sceneRoot = _sceneRoots[activatingScene];

        // The most recently activated root of each kind becomes current. Before a page is shown,
        // the atlas cache is cleared, the page's asset bundles are downloaded and its atlases are
        // loaded.
        if (sceneRoot is GroupSceneRoot)
        {
          currentGroupScene = sceneRoot as GroupSceneRoot;
        }
        else
          if (sceneRoot is PageSceneRoot)
        {
          currentPageScene = sceneRoot as PageSceneRoot;
          UnityAtlasAssetBundleLoader.Instance.ClearCache();
          yield return null;

          yield return StartCoroutine(currentPageScene.AssetBundleDownload());
          yield return StartCoroutine(LoadAtlas());
        }
        else
            if (sceneRoot is WindowSceneRoot)
        {
          currentWindowScene = sceneRoot as WindowSceneRoot;
        }

        // Inactive roots are enabled, initialized and later started. Already active roots get
        // StartScene again only when alwaysCallStartScene is set.
        if (!IsActive(activatingScene))
        {
          //それっぽい位置にとりあえず置いておく
          sceneRoot.transform.localPosition = new Vector3(0f, 0f, 5000f);

          yield return YieldInstructionCache.WaitForEndOfFrame;

          sceneRoot.gameObject.SetActive(true);
          updateSceneSet.Add(sceneRoot);

          while (!sceneRoot.isInitialized)
          {
            yield return null;
          }

          // The parameter arrives after synchronous init finishes and before InitAsync starts.
          if (_sceneParams.ContainsKey(activatingScene))
          {
            sceneRoot.InitWithParam(_sceneParams[activatingScene]);
          }

          ++finishedCount;
          // finishedCount counts pending InitAsync callbacks rather than finished scenes: it goes
          // up here and down in the callback.
          sceneRoot.InitAsync(() => --finishedCount);
        }
        else
        {
          if (sceneRoot.alwaysCallStartScene)
          {
            updateSceneSet.Add(sceneRoot);
          }
        }

        // Relative scenes join this same activation; the set keeps each type from being queued
        // twice.
        var relativeScenes = sceneRoot.GetRelativeScenes();
        for (int i = 0; i < relativeScenes.Count; i++)
        {
          if (_activatingSceneSet.Add(relativeScenes[i]))
          {
            _activatingSceneQueue.Enqueue(relativeScenes[i]);
          }
        }
      }

      yield return null;
    }
    while (finishedCount > 0 || _waitingStartSceneCount > 0 || (_activatingSceneQueue.Count > 0 && !_isCanceledLoading));

    // UnloadUnusedAssets and GC.Collect run once in total if any scene waiting for StartScene sets
    // isUnloadUnusedAssets.
    var isExistUnloadUnusedAssetsList = false;
    foreach (var existUpdateScene in updateSceneSet)
    {
      if (existUpdateScene.isUnloadUnusedAssets)
      {
        isExistUnloadUnusedAssetsList = true;
      }
    }
    // メモリにobsoluteなAssetを保持しすぎると正常な物までリークしているように見える
    // 目安に使う程度なので、必ずしも全Scene共通の物を使う必要はない
    // オーバーヘッドがかなり大きいので、いらない時は切る
    if (isExistUnloadUnusedAssetsList)
    {
      yield return Resources.UnloadUnusedAssets();
      yield return null;

      GC.Collect();
    }

    // StartScene is skipped on cancel, but the completion notifications below still run.
    if (!_isCanceledLoading)
    {
      var enumerator = updateSceneSet.GetEnumerator();
      while (enumerator.MoveNext())
      {
        enumerator.Current.StartScene();
      }
    }
    // One-shot callbacks run first, including group-change cleanup that reads _activatingSceneSet;
    // then the persistent finish event fires and the parameters are cleared.
    NotifyFinishLoadingOnce();
    NotifyFinishLoading();
    _sceneParams.Clear();

    // リンクシーン、関連シーンも読み込む
    var existScene = new List<Type>(_activatingSceneSet);
    _activatingSceneSet.Clear();
    // Linked scenes of each activated type are queued for preloading. The set is already empty, so
    // a new request during this phase runs as its own activation.
    for (int i = 0; i < existScene.Count; i++)
    {
      if (!_sceneRoots.ContainsKey(existScene[i]))
      {
        continue;
      }
      foreach (var neededScene in _sceneRoots[existScene[i]].GetLinkedScenes())
      {
        _loadingSceneQueue.Enqueue(neededScene);
      }
    }

    while (_loadingSceneQueue.Count > 0 && !_isCanceledLoading)
    {
      var type = _loadingSceneQueue.Dequeue();

      // Already registered types are skipped; each newly loaded scene adds its relative scenes to
      // the queue and stays inactive.
      if (_sceneRoots.ContainsKey(type)) continue;

      yield return Singleton<SceneManager>.Instance.StartCoroutine(LoadScene(type));

      foreach (var neededScene in _sceneRoots[type].GetRelativeScenes())
      {
        _loadingSceneQueue.Enqueue(neededScene);
      }
    }

    // Activeing中にResetactiveが呼ばれた場合はスキップ
    if (_isCanceledLoading)
    {
      // Cancel cleanup: both queues are dropped and the flag is reset before the cancel callbacks
      // run.
      _activatingSceneQueue.Clear();
      _loadingSceneQueue.Clear();
      _isCanceledLoading = false;
      NotifyFinishCancelOnce();
    }

    // Cleared last, so WaitUntilLoadingProcessFinished also waits through the background preload.
    _isLoadingProcess = false;
  }

  /// <summary>
  /// Waits while another coroutine loads the same type and returns if the type is already
  /// registered; otherwise it loads the Unity scene named after the type additively.
  /// </summary>
  IEnumerator LoadScene(Type sceneType)
  {
    while (_loadingSceneSet.Contains(sceneType))
    {
      yield return null;
    }

    if (_sceneRoots.ContainsKey(sceneType))
    {
      yield break;
    }

    _loadingSceneSet.Add(sceneType);
    yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneType.Name, UnityEngine.SceneManagement.LoadSceneMode.Additive);
    _loadingSceneSet.Remove(sceneType);

    var sceneRoot = FindSceneRoot(sceneType);

    if (sceneRoot != null)
    {
      // Deactivated right after loading, so ActivateScene's IsActive check sends the root through
      // the full init path; it is registered under its own concrete type.
      sceneRoot.gameObject.SetActive(false);

      _sceneRoots[sceneRoot.GetType()] = sceneRoot;
    }
    else
    {
      Debug.LogError("failed to load " + sceneType.Name);
    }
  }

  SceneRootBase FindSceneRoot(Type sceneType)
  {
    var sceneRoot = SceneRootBase.GetSceneCache(sceneType);
    return sceneRoot;
  }

  #endregion

  /// <summary>
  /// True from the first activation request until ActivateScene clears the set; the background
  /// preload phase is reported by isBackendLoading.
  /// </summary>
  public bool isLoading
  {
    get { return _activatingSceneSet.Count > 0; }
  }

  public bool isBackendLoading
  {
    get { return _loadingSceneQueue.Count > 0; }
  }

  public bool isGroupSceneChanging { get; private set; }

  /// <summary>
  /// Needs at least two entries: the one popped and the one returned to.
  /// </summary>
  public bool canBackPageScene
  {
    get { return pageSceneStack.Count > 1; }
  }

  public bool isInitialSceneLoaded
  {
    get
    {
      return currentGroupScene != null && currentPageScene != null;
    }
  }

  /// <summary>
  /// True when the last page change moved to another group or the previous page is still on the
  /// stack; for example, ChangePageScene leaves it under the new page, while BackPageScene pops it.
  /// </summary>
  public bool isForward
  {
    get
    {
      var isAnotherGroup = previousGroupScene != currentGroupScene.GetType();
      var containsByPageSceneStack = pageSceneStack.Contains(previousPageScene);
      return isAnotherGroup || containsByPageSceneStack;
    }
  }

  public bool IsActive<T>() where T : SceneRootBase
  {
    return IsActive(typeof(T));
  }

  /// <summary>
  /// Returns false both for unregistered types and for registered roots whose own activeSelf is
  /// false.
  /// </summary>
  public bool IsActive(Type sceneType)
  {
    SceneRootBase sceneRoot = null;
    _sceneRoots.TryGetValue(sceneType, out sceneRoot);
    return sceneRoot != null && sceneRoot.gameObject.activeSelf;
  }

  public SceneRootBase GetScene(Type sceneType)
  {
    SceneRootBase result = null;
    _sceneRoots.TryGetValue(sceneType, out result);
    return result;
  }

  /// <summary>
  /// Returns null when the type is unregistered or when the registered root is not a T.
  /// </summary>
  public T GetScene<T>() where T : SceneRootBase
  {
    var sceneType = typeof(T);
    SceneRootBase result = GetScene(sceneType);
    return result != null ? result as T : null;
  }

  /// <summary>
  /// アクティブを確認した上で返す
  /// </summary>
  /// <returns>The active scene.</returns>
  public T GetActiveScene<T>() where T : SceneRootBase
  {
    var scene = GetScene<T>();
    return scene != null && scene.gameObject.activeSelf ? scene : null;
  }

  void DestroySplash()
  {
    if (splashObj != null)
    {
      Destroy(splashObj);
      splashObj = null;
    }
  }
  #region Debug
  public void UpdateDebugLabel()
  {

  }
  /// <summary>
  /// Supplies the text that SceneManagerInspector shows as configText.
  /// </summary>
  public string GetDebugInfoText()
  {
    var sb = new StringBuilder();
    return sb.ToString();
  }
  #endregion
}
