/// <summary>
/// Darkens the battle screen for the Darkness canvas type. It fades normalPanel's alpha and keeps
/// baseObj over the current character taken from RingStatus. While dark, it raises the render queue
/// of the panels named R4010 and R4020 so ring effects draw above the darkness. The public
/// *IfNeeded coroutines act only for the Darkness type and hand off to private coroutines, each of
/// which builds a new tween in the shared sequence field. Awake sets the static instance and starts
/// fully transparent; Start records the panels' default queues.
/// </summary>
public class DarknessPanel : UnityEngine.MonoBehaviour
{
    // アタッチ先はRootDarknessPanel

    public static DarknessPanel instance { get { return _instance; } }
    static DarknessPanel _instance = null;

    [UnityEngine.SerializeField]
    private UIPanel normalPanel;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject baseObj;

    /// <summary>
    /// Show, Hide and ToggleMode kill this sequence before replacing it, so an older alpha tween
    /// does not keep running against the new one.
    /// </summary>
    private Holoville.HOTween.Sequence sequence;
    /// <summary>
    /// This keeps the last valid character when the phase ID is out of range.
    /// </summary>
    private ChrStatus targetStatus;
    /// <summary>
    /// When true, Update snaps baseObj to the target every frame. ChangeTarget clears it during its
    /// slide so the snap does not override the tween.
    /// </summary>
    private bool isForceTracing;
    /// <summary>
    /// This is 1 after ShowIfNeeded and 0 after HideIfNeeded; ToggleMode returns the panel to this
    /// value when not special.
    /// </summary>
    private float targetAlpha;


    // effectはパネルの深度ごとに動かすので
    private int defaultRingEffectDepth = 4010;//通常時はリングエフェクトのデフォルトの深度
    private int defaultRingParticleDepth = 4020;//通常時リングパーティクルのデフォルトの深度

    /// <summary>
    /// The panel is looked up by name on each access, and the result is null when no active object
    /// has that name.
    /// </summary>
    private UIPanel ringEffectPanel { get {
            UIPanel value = null;
            UnityEngine.GameObject obj = UnityEngine.GameObject.Find("R4010");//R4010　には　リングエフェクトがアタッチされているUIPanel
            if (obj)
            {
                value = obj.GetComponent<UIPanel>();
            }
            return value; } }
    private UIPanel ringParticlePanel { get {
            UIPanel value = null;
            UnityEngine.GameObject obj = UnityEngine.GameObject.Find("R4020");//R4020　にはリングパーティクルがアタッチされているUIPanel
            if (obj)
            {
                value = obj.GetComponent<UIPanel>();
            }
            return value; } }
    public void Awake()
    {
        _instance = this;
        normalPanel.alpha = 0;
    }

    public void Start()
    {
        // The default queues are read before any darkness change, so UpdateEffectDisp(false) can
        // restore them; the field values are used if a panel is not found.
        if (ringEffectPanel)
        {
            defaultRingEffectDepth = ringEffectPanel.startingRenderQueue;
        }
        
        if (ringParticlePanel)
        {
            defaultRingParticleDepth = ringParticlePanel.startingRenderQueue;
        }
    }

    private void Update()
    {
        // Tracking is skipped entirely when no RingStatus exists.
        if (RingStatus.Instance != null)
        {
            UpdateTarget();
            if (isForceTracing && targetStatus != null)
            {
                baseObj.transform.localPosition = targetStatus.nowpos;
            }
        }
    }

    public void UpdateEffectDisp(bool isDarkness)
    {
        if (ringEffectPanel)
        {
            //リングエフェクトとリングパーティクルのパネルの深度を書き換えて、他のエフェクトが被さるのを防止する
            ringEffectPanel.startingRenderQueue = isDarkness ? 4710 : defaultRingEffectDepth;
        }
        // While dark the queues are 4710 and 4720, which are 700 above the 4010 and 4020 field
        // defaults.
        if (ringParticlePanel)
        {
            ringParticlePanel.startingRenderQueue = isDarkness ? 4720 : defaultRingParticleDepth;
        }
    }

    public System.Collections.IEnumerator ShowIfNeeded(Niku.Models.Data.CanvasData.Type canvasType)
    {
        UnityEngine.Debug.Log(name + "#ShowIfNeeded -in-");
        // Other canvas types skip the show and only wait one step.
        if (canvasType == Niku.Models.Data.CanvasData.Type.Darkness)
        {
            targetAlpha = 1;
            gameObject.SetActive(true);
            yield return YieldInstructionCache.WaitForFixedUpdate;      // gameObjectをアクティブにしたフレームではUpdateが実行されないため1Frame待つ
            yield return StartCoroutine(Show());
        }
        // All four public entry points end with one WaitForFixedUpdate, whether or not they acted.
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    private System.Collections.IEnumerator Show()
    {
        UnityEngine.Debug.Log(name + "#Show -in-");
        if (gameObject.activeInHierarchy)
        {
            // The target is refreshed before the fade, so the panel is centred on the current
            // character.
            UpdateTarget();
            UpdateEffectDisp(true);
            if (sequence != null)
            {
                sequence.Kill();
            }
            isForceTracing = true;
            sequence = new Holoville.HOTween.Sequence();
            // The duration is 1 minus the current alpha, so the rate stays constant: from 0 it
            // takes 1 s, and from 0.4 it takes 0.6 s.
            sequence.Append(Holoville.HOTween.HOTween.To(normalPanel, 1 - normalPanel.alpha, new Holoville.HOTween.TweenParms().Prop("alpha", 1f).Ease(Holoville.HOTween.EaseType.Linear)));
            sequence.Play();
            yield return StartCoroutine(sequence.WaitForCompletion());
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    public System.Collections.IEnumerator HideIfNeeded(Niku.Models.Data.CanvasData.Type canvasType)
    {
        UnityEngine.Debug.Log(name + "#HideIfNeeded -in-");
        if (canvasType == Niku.Models.Data.CanvasData.Type.Darkness)
        {
            targetAlpha = 0;
            if (gameObject.activeInHierarchy)
            {
                yield return StartCoroutine(Hide());    // アンビエント消灯処理
            }
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;      // このクラスが登場するシーンではgameObjectが最後まで残すため、一応先にこの処理を入れておく
    }

    private System.Collections.IEnumerator Hide()
    {
        UnityEngine.Debug.Log(name + "#Hide -in-");
        // The render queues are restored before the active check, so they reset even when the
        // object is inactive.
        UpdateEffectDisp(false);
        if (gameObject.activeInHierarchy)
        {
            if (sequence != null)
            {
                sequence.Kill();
            }
            sequence = new Holoville.HOTween.Sequence();
            // The duration equals the current alpha, so from alpha 1 the fade takes 1 s and from
            // 0.3 it takes 0.3 s.
            sequence.Append(Holoville.HOTween.HOTween.To(normalPanel, normalPanel.alpha, new Holoville.HOTween.TweenParms().Prop("alpha", 0f).Ease(Holoville.HOTween.EaseType.Linear)));
            sequence.Play();
            yield return StartCoroutine(sequence.WaitForCompletion());
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    public System.Collections.IEnumerator ChangeTargetIfNeeded(Niku.Models.Data.CanvasData.Type canvasType)
    {
        UnityEngine.Debug.Log(name + "#ChangeTargetIfNeeded -in-");
        if (canvasType == Niku.Models.Data.CanvasData.Type.Darkness)
        {
            if (gameObject.activeInHierarchy)
            {
                yield return StartCoroutine(ChangeTarget());
            }
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    private System.Collections.IEnumerator ChangeTarget()
    {
        UnityEngine.Debug.Log(name + "#ChangeTarget -in-");
        if (gameObject.activeInHierarchy)
        {
            isForceTracing = false;
            // The new target is fixed when the tween is built; a later move of the character is
            // picked up only after tracing resumes.
            UpdateTarget();
            if (targetStatus != null)
            {
                // Unlike the other coroutines, this one replaces the sequence reference without
                // killing the previous one.
                sequence = new Holoville.HOTween.Sequence();
                sequence.Append(Holoville.HOTween.HOTween.To(baseObj.transform, 0.3f, new Holoville.HOTween.TweenParms().Prop("localPosition", targetStatus.nowpos).Ease(Holoville.HOTween.EaseType.Linear)));
                sequence.Play();
                yield return StartCoroutine(sequence.WaitForCompletion());
            }
            // Tracing resumes after the slide, or at once when there is no target.
            isForceTracing = true;
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    public System.Collections.IEnumerator ToggleModeIfNeeded(Niku.Models.Data.CanvasData.Type canvasType, bool isSpecial)
    {
        UnityEngine.Debug.Log(name + "#ToggleModeIfNeeded -in-");
        if (canvasType == Niku.Models.Data.CanvasData.Type.Darkness)
        {
            if (gameObject.activeInHierarchy)
            {
                yield return StartCoroutine(ToggleMode(isSpecial));
            }
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    private System.Collections.IEnumerator ToggleMode(bool isSpecial)
    {
        UnityEngine.Debug.Log(name + "#ToggleMode -in-");
        if (gameObject.activeInHierarchy)
        {
            if (sequence != null)
            {
                sequence.Kill();
            }
            // Special mode hides the normal panel; otherwise the panel returns to targetAlpha, for
            // example 1 while darkness is shown.
            float normalTargetAlpha = isSpecial ? 0 : targetAlpha;
            sequence = new Holoville.HOTween.Sequence();
            sequence.Append(Holoville.HOTween.HOTween.To(normalPanel, 0.3f, new Holoville.HOTween.TweenParms().Prop("alpha", normalTargetAlpha).Ease(Holoville.HOTween.EaseType.Linear)));
            sequence.Play();
            yield return StartCoroutine(sequence.WaitForCompletion());
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    private void UpdateTarget()
    {
        int phaseID;
        // PVE follows the saved player-character ID; other modes follow the current phase ID.
        if (SeqBattle.IsBattleModePVE())
        {
            phaseID = RingStatus.Instance.G_PhaseSavePCID;    // 自PC
        }
        else
        {
            phaseID = RingStatus.Instance.G_PhaseID;    //PvPや、PC視点じゃない場合は現行プレイヤーにフォーカス
        }
        // A negative or too-large ID leaves targetStatus unchanged.
        if(0 <= phaseID && phaseID < RingStatus.Instance.ChrList.Count)
        {
            targetStatus = RingStatus.Instance.ChrList[phaseID];
        }
    }
}
