/*
 * Singleton that drives two shield panels. The loading shield is shown and hidden around every
 * request through ApplicationLogic events, and the transition shield with its animation is shown
 * during scene changes. Transition calls are counted, so nested Show/Hide pairs show the shield
 * once and hide it only when the count is back to zero and the show animation has finished. While
 * the transition shield is up, ShieldManager's clear super shield is shown and the scene start
 * waits until the shield's show callback. A static priority setting makes Update sleep the main
 * thread on every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;

public class LoadingManager : Singleton<LoadingManager>
{
    [SerializeField]
    private ShieldPanel loadingSheld;

    protected ShieldManager shieldManager
    {
        get { return Singleton<ShieldManager>.Instance; }
    }

    [SerializeField]
    private UIPanel _loadingPanel;
    [SerializeField]
    private GameObject _transitionLoadingAnimation;
    [SerializeField]
    private ShieldPanel _transitionShield;
    [SerializeField]
    private UIPanel _transitionShieldPanel;

    private List<ShieldPanel> _shieldPanelList;
    private List<ShieldPanel> shieldPanelList {
        get {
            if (ReferenceEquals(_shieldPanelList, null)) {
                // Built on first read from the two serialized shields.
                _shieldPanelList = new List<ShieldPanel>(){
                    loadingSheld,
                    _transitionShield
                };
            }
            return _shieldPanelList;
        }
    }
    
	/// <summary> 表示オブジェクトにアクティブなものがあるか</summary>
	public bool isEnableAnyShiled {
	    get {
		    // True when either shield's GameObject is active in the hierarchy.
		    bool enable = shieldPanelList.Exists(aShield => aShield.gameObject.activeInHierarchy);

			return enable;
	    }
	}
	
	/// <summary> 長時間ローディング中</summary>
	public bool isEnableLongLoading {
		get { return loadingSheld.isShowingLoadingLarge; }
	}
    
    
    /// <summary>
    /// 裏スレッド処理研究用の A 細工
    /// </summary>
    public enum SubThreadPriority
    {
        Normal,
        High,
        Highest,
    }
    public static SubThreadPriority subThreadPriority { get; set; }

    public override void Init()
    {   
        // ApplicationLogic.OnStatrRequestで実行しているが、なぜかコールバックが呼ばれないので直接登録しておく
        ApplicationLogic.instance.onStartRequest += ShowLoading;
        ApplicationLogic.instance.onFinishRequest += HideLoading;

        // Records the inspector depth so HideTransitionLoadingInternal can restore it after a
        // caller changes transitionShieldDepth.
        _defaultTransitionShieldDepth = transitionShieldDepth;
    }

    private void Update()
    {
        // Normal does nothing; High blocks the thread running Update for 50 ms per frame and
        // Highest for 300 ms.
        if (subThreadPriority == SubThreadPriority.Normal)
            return;
        if (subThreadPriority == SubThreadPriority.High)
            System.Threading.Thread.Sleep(50);
        else if (subThreadPriority == SubThreadPriority.Highest)
            System.Threading.Thread.Sleep(300);
    }

    public void ShowLoading(ShieldLoadingType loadingType)
    {
        loadingSheld.Show(null, loadingType);
    }

    public void ShowLoading()
    {
        ShowLoading(ShieldLoadingType.Short);
    }

    public void HideLoading(ShieldLoadingType loadingType)
    {
        loadingSheld.Hide(null, loadingType);
    }
    
    public void HideLoading()
    {
        HideLoading(ShieldLoadingType.Short);
    }

    #region Transition Loading

    // ローディング回数
    // ShowTransitionLoading、HideTransitionLoadingを行うたびに
    // +1、-1される
    private int _transitionLoadingCounter = 0;
    private bool _displayingTransition = false;

    public int transitionShieldDepth
    {
        get { return _transitionShieldPanel.depth; }
        set { _transitionShieldPanel.depth = value; }
    }
    private int _defaultTransitionShieldDepth;

    private bool _transitioning
    {
        get { return _transitionShieldPanel.gameObject.activeSelf; }
    }

    public void ShowTransitionLoading()
    {
        // Only the first of nested calls shows anything; two Shows followed by one Hide leave the
        // count at 1 and the shield up.
        if (++_transitionLoadingCounter == 1)
        {
            shieldManager.ShowClearSuperShield();
            // Marks the show animation as running; while it is true, HideTransitionLoading leaves
            // hiding to the callback below.
            _displayingTransition = true;
            Singleton<SceneManager>.Instance.WaitStartScene();
            _transitionShield.Show(() => {
                Singleton<SceneManager>.Instance.CancelWaitStartScene();
                _displayingTransition = false;
                // If every Hide arrived during the show animation, the count is already 0 and
                // hiding starts now; otherwise the loading animation appears.
                if (_transitionLoadingCounter == 0)
                {
                    // トランジションローディング表示モード中に
                    // HideTransitionLoadingが呼ばれていたなら
                    // 黒が消えた時点でローディングを消す
                    // （ブラックアウト中は非表示になるが、ここまでの間は）
                    HideTransitionLoadingInternal();
                }
                else
                {
                    _transitionLoadingAnimation.SetActive(true);
                }
            }, ShieldLoadingType.Short);

            // Activated after Show, which first completes a hide still fading out; that hide's
            // callback deactivates this panel.
            _transitionShieldPanel.gameObject.SetActive(true);
            _loadingPanel.gameObject.SetActive(true);
        }
    }

    public void HideTransitionLoading()
    {
        // The counter drops on every call, but hiding starts only at zero and only when no show
        // animation is still running.
        if (--_transitionLoadingCounter == 0 && !_displayingTransition)
        {
            HideTransitionLoadingInternal();
        }
    }

    void HideTransitionLoadingInternal()
    {
        // The loading animation is turned off at once, while the super shield, the panel and the
        // depth are restored only after the hide animation ends.
        _transitionLoadingAnimation.SetActive(false);
        _transitionShield.Hide(() =>
        {
            // Hideアニメーションが終了してからシールドを消す
            shieldManager.HideClearSuperShield();
            _transitionShieldPanel.gameObject.SetActive(false);
            transitionShieldDepth = _defaultTransitionShieldDepth;
        }, ShieldLoadingType.Short);
    }

    #endregion
}
