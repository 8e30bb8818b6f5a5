/*
 * Drives one lightning-cloud gimmick through a step state machine. Each UpdateRakuraiSts call
 * advances G_RakuraiSts and starts a coroutine that fades clouds, flashes biribiri widgets or
 * plays the strike. The integer value of the state picks the cloud widgets through prevCloudIndex
 * and currentCloudIndex. Setup happens lazily in Update, and a state saved through
 * LoadRakuraiStatus is applied on a later Update and redrawn by RestoreRakuraiDisp. inAnimation
 * lets callers poll whether a step's visible work is still running, and most sounds, labels and
 * effects fire only for G_RakuraiIndex 0.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using NORVIRIX;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class Rakurai : MonoBehaviour
{
    /// <summary>
    /// Order matters: UpdateRakuraiSts steps by +1, and the cloud indices are the value minus 1 or
    /// minus 2, so RAKURAIIN (1) maps to cloud 0.
    /// </summary>
    public enum RAKURAI_STS
    {
        WAIT		= 0,
        RAKURAIIN,
        RAKURAIFIRSTUP,
        RAKURAISECONDUP,
        RAKURAITHIRDUP,
        EXPLODE,
        END,

        CNT,
    }

    /// <summary>
    /// Set true when a step starts; the explode step clears it before its fade-out finishes.
    /// </summary>
    public bool inAnimation { get; private set; }
    public bool dropped { get; private set; }

    [SerializeField]
    private List<UIWidget> cloudWidgetList;

    [SerializeField]
    private List<UIWidget> biribiriWidgetList;

    [SerializeField]
    private UIWidget inazumaWidget;

    [SerializeField]
    private UIWidget pointWidget;

    [SerializeField]
    private UIWidget flashWidget;

    /// <summary>
    /// Set by Initialize from Update; _RakuraiFirstSetup polls it before touching stage data.
    /// </summary>
    private bool G_Initialized = false;
	/// <summary>
	/// Pending-load values stored by LoadRakuraiStatus. Initialize does not clear the flag, so a
	/// load made before the first frame still applies on the second frame.
	/// </summary>
	private bool G_RakuraiLoadFlg = false;
	private Niku.Models.Data.CanvasPatternData.Position G_RakuraiLoadPos;
	private RAKURAI_STS G_RakuraiLoadSts;
	private int G_RakuraiLoadIndex;

	public Niku.Models.Data.CanvasPatternData.Position G_RakuraiPos { get; set; }
    
    public RAKURAI_STS G_RakuraiSts { get; set; }
    
	/// <summary>
	/// Cloud that fades out on a step. For RAKURAISECONDUP (3) this is 1; it is negative for WAIT
	/// and RAKURAIIN, so every use is range-checked.
	/// </summary>
	public int prevCloudIndex
	{
		get
		{
			return (int)this.G_RakuraiSts - 2;
		}
	}

	/// <summary>
	/// Cloud that fades in. RAKURAIIN gives 0; EXPLODE (5) gives 4, which is used only if the list
	/// holds more than four clouds.
	/// </summary>
	public int currentCloudIndex
	{
		get
		{
			return (int)this.G_RakuraiSts - 1;
		}
	}
	
    public Niku.Models.Data.CanvasData.Type G_RakuraiType { get; set; }

	public int G_RakuraiIndex { get; set; }

	/// <summary>
	/// Extra wait before the strike for each position, so strikes at different positions land
	/// staggered; positions missing here get 0 through rakuraiDelay.
	/// </summary>
	private static readonly Dictionary<Niku.Models.Data.CanvasPatternData.Position, float> PosDelayDict = new Dictionary<Niku.Models.Data.CanvasPatternData.Position, float>(){
		{ Niku.Models.Data.CanvasPatternData.Position.UpperRight, 0.0f},
		{ Niku.Models.Data.CanvasPatternData.Position.UpperLeft, 0.2f},
		{ Niku.Models.Data.CanvasPatternData.Position.LowerRight, 0.4f},
		{ Niku.Models.Data.CanvasPatternData.Position.LowerLeft, 0.6f},
		{ Niku.Models.Data.CanvasPatternData.Position.Center, 0.2f},
	};

	/// <summary>
	/// Alpha that a cloud fades to and is restored at.
	/// </summary>
	public const float CloudAlpha = 0.45f;

    /// <summary>
    /// Base time unit for RakuraiAnimUp: the biribiri hold is 0.5 s and the cloud-only wait is 1.0
    /// s.
    /// </summary>
    private const float delay = 0.2f;

	// Use this for initialization
	private void Awake ()
	{
		this.G_Initialized = false;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// The first Update only initializes and returns, so a pending load is applied from the
		// second frame on.
		if( this.G_Initialized == false ) {
			this.G_Initialized = this.Initialize();
			return;
		}
		// All three values are copied before RestoreRakuraiDisp, because it reads the state for
		// the cloud, the index for the type, and the position for placement.
		if(this.G_RakuraiLoadFlg == true) {
			this.G_RakuraiPos = this.G_RakuraiLoadPos;
			this.G_RakuraiSts = this.G_RakuraiLoadSts;
			this.G_RakuraiIndex = this.G_RakuraiLoadIndex;
			this.RestoreRakuraiDisp();
			this.G_RakuraiLoadFlg = false;
		}

	}

	private bool Initialize() {

		Debug.Log("#Initialize");


		this.G_RakuraiSts = RAKURAI_STS.WAIT;
		
		this.inAnimation = false;
		this.dropped = false;
        this.G_RakuraiType = Niku.Models.Data.CanvasData.Type.Rakurai;

        this.Hide();

		return true;
	}

	public bool CheckInit() {
		return( this.G_Initialized);
	}


    /// <summary>
    /// Zeroes every widget's alpha without deactivating any object.
    /// </summary>
    private void Hide()
    {
		Debug.Log("#Hide");

        inazumaWidget.alpha = 0.0f;
        pointWidget.alpha = 0.0f;
        flashWidget.alpha = 0.0f;

		cloudWidgetList.ForEach(aWidget =>
        {
            aWidget.alpha = 0.0f;
        });

		biribiriWidgetList.ForEach(aWidget =>
        {
            aWidget.alpha = 0.0f;
        });
    }

    /// <summary>
    /// Like Initialize, but it also drops any pending load.
    /// </summary>
    public void RakuraiReset()
    {
		Debug.Log("#RakuraiReset");

		this.G_RakuraiSts = RAKURAI_STS.WAIT;
		
		this.inAnimation = false;
		this.dropped = false;
        this.G_RakuraiType = Niku.Models.Data.CanvasData.Type.Rakurai;

		this.G_RakuraiLoadFlg = false;

        this.Hide();
    }

    public void UpdateRakuraiSts()
    {
		Debug.Log("#UpdateRakuraiSts");

		// Advances one state; reaching END (6) wraps to RAKURAIIN, so the call after EXPLODE
		// starts a new cycle.
		int ret = (int)G_RakuraiSts + 1;
		RAKURAI_STS nextSts = (RAKURAI_STS)ret;
        G_RakuraiSts = (RAKURAI_STS)ret;
        if ((int)nextSts >= (int)RAKURAI_STS.END)
        {
            G_RakuraiSts = RAKURAI_STS.RAKURAIIN;
        }
		Debug.Log("G_RakuraiSts="+(int)this.G_RakuraiSts +":"+ this.G_RakuraiSts);

        // Set before the coroutine starts so callers see the step as busy in the same frame; each
        // coroutine clears it.
        inAnimation = true;
        dropped = false;
        switch (G_RakuraiSts)
        {
        case RAKURAI_STS.WAIT:
            break;
        case RAKURAI_STS.RAKURAIIN:
            StartCoroutine(this.RakuraiAnimIn());
            break;
        case RAKURAI_STS.RAKURAIFIRSTUP:
        case RAKURAI_STS.RAKURAISECONDUP:
        case RAKURAI_STS.RAKURAITHIRDUP:
            StartCoroutine(this.RakuraiAnimUp());
            break;
        case RAKURAI_STS.EXPLODE:
            StartCoroutine(this._RakuraiAnmExplode());
            break;
        }

        return;
    }

    /// <summary>
    /// Places the object for the current timing, then overrides the state by type. Three-turn types
    /// jump to RAKURAIFIRSTUP, so their first visible cloud is index 1, and then the Up animation
    /// runs for that state.
    /// </summary>
    private IEnumerator RakuraiAnimIn(){
        Debug.Log("#_RakuraiAnmIN");

		yield return YieldInstructionCache.WaitForFixedUpdate;

		this.G_RakuraiPos = StageDataManager.Instance.GetRingRakuraiPos(G_RakuraiIndex,
            GimicManager.Instance.G_RakuraiTiming);

		transform.localPosition = NIKU_DATA.GetGimicVolcanoRakuraiPos(this.G_RakuraiPos);

		switch (this.G_RakuraiType)
		{
		case Niku.Models.Data.CanvasData.Type.Rakurai:
		case Niku.Models.Data.CanvasData.Type.RakuraiFourTurns:
		case Niku.Models.Data.CanvasData.Type.CenterRakurai4Turn:
			G_RakuraiSts = RAKURAI_STS.RAKURAIIN;
            break;
		case Niku.Models.Data.CanvasData.Type.RakuraiThreeTurns:
		case Niku.Models.Data.CanvasData.Type.CenterRakurai3Turn:
			G_RakuraiSts = RAKURAI_STS.RAKURAIFIRSTUP;
            break;
        }
        yield return StartCoroutine(this.RakuraiAnimUp());
    }

    private IEnumerator RakuraiAnimUp()
    {
        Debug.Log("#_RakuraiAnmUP");

        yield return YieldInstructionCache.WaitForFixedUpdate;

		// SE, おしゃべり
		if (this.G_RakuraiIndex == 0)
		{
			// The third step plays the GoroGoro label and earlier steps play Goro.
			SoundManagerUI.Instance.PlaySE(SeId.SE_157);
			if (G_RakuraiSts == RAKURAI_STS.RAKURAITHIRDUP)
			{
				GimicManager.Instance.PlayGoroGoroLabel();
			}else{
				GimicManager.Instance.PlayGoroLabel();
			}
		}

        // Clears everything, so only the two clouds tweened below show; the previous cloud is
        // snapped back to CloudAlpha so its fade reads as a crossfade.
        this.Hide();

        if (0 <= prevCloudIndex && prevCloudIndex < cloudWidgetList.Count)
        {
            var prevCloud = cloudWidgetList[prevCloudIndex];

            prevCloud.alpha = CloudAlpha;

            HOTween.To(prevCloud, 1.0f, new TweenParms()
                .Prop("alpha", 0.0f)
                );
        }

        if (0 <= currentCloudIndex && currentCloudIndex < cloudWidgetList.Count)
        {
            var currentCloud = cloudWidgetList[currentCloudIndex];

            currentCloud.alpha = 0.0f;

            HOTween.To(currentCloud, 1.0f, new TweenParms()
                .Prop("alpha", CloudAlpha)
                );
        }

        // Biribiri entries are offset by one from clouds: currentCloudIndex 2 (RAKURAISECONDUP)
        // uses biribiriWidgetList[1]. The first cloud has no biribiri and just waits 1.0 s.
        if (currentCloudIndex > 0)
        {
            biribiriWidgetList[currentCloudIndex - 1].cachedGameObject.SetActive(true);
            {
                yield return Fade.FloatFade(_t =>
                    {
                        biribiriWidgetList[currentCloudIndex - 1].alpha = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.QuadOut);
                    }, 0.25f, false);
            }

            // The sequence is fade in 0.25 s, hold 0.5 s, fade out 0.25 s, then deactivate, about
            // 1.0 s in all, matching the else branch.
            yield return this.WaitForFixedSeconds(delay * 2.5f);
            {
                yield return Fade.FloatFade(_t =>
                    {
                        biribiriWidgetList[currentCloudIndex - 1].alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.QuadIn);
                    }, 0.25f, false);
            }
            biribiriWidgetList[currentCloudIndex - 1].cachedGameObject.SetActive(false);
        }
        else
        {
            yield return this.WaitForFixedSeconds(delay * 5);
        }
        
        inAnimation = false;
    }

    /// <summary>
    /// Position-based lead time for the explosion; 0 for positions absent from PosDelayDict.
    /// </summary>
    private float rakuraiDelay
    {
        get
        {
            var timing = 0.0f;

            if (PosDelayDict.ContainsKey(G_RakuraiPos))
            {
                timing = PosDelayDict[G_RakuraiPos];
            }

            return timing;
        }
    }

    /// <summary>
    /// Waits the position delay, fades the last cloud for 1.5 s, then stretches the bolt from width
    /// 0 to 1.5 over 0.1 s, pops the point over the next 0.1 s, and inserts a flash at 0.15 s.
    /// </summary>
    private IEnumerator _RakuraiAnmExplode(){
        Debug.Log("#_RakuraiAnmExplode");

		yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return this.WaitForFixedSeconds(this.rakuraiDelay);

		// SE, おしゃべり
		if (this.G_RakuraiIndex == 0)
		{
			SoundManagerUI.Instance.PlaySE(SeId.SE_157);
			SeqBattle.StartSP (NIKU_ENUMS.SP_STARTMODE.MODEALL);
		}

		if (0 <= prevCloudIndex && prevCloudIndex < cloudWidgetList.Count)
        {
            var prevCloud = cloudWidgetList[prevCloudIndex];

            prevCloud.alpha = CloudAlpha;

            HOTween.To(prevCloud, 1.0f, new TweenParms()
                .Prop("alpha", 0.0f)
                );
        }

        yield return this.WaitForFixedSeconds(1.5f);

		// SE_158 plays for every index, unlike the other sounds here.
		SoundManagerUI.Instance.PlaySE(SeId.SE_158);
		if (this.G_RakuraiIndex == 0)
		{
			GimicManager.Instance.PlayDoghonLabel();
		}

        inazumaWidget.alpha = 1.0f;
        inazumaWidget.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);

		pointWidget.alpha = 1.0f;
		pointWidget.transform.localScale = Vector3.zero;

		flashWidget.alpha = 0.0f;

		cloudWidgetList.ForEach(aWidget =>
		{
			aWidget.alpha = 0.0f;
		});

		var sequence = new Sequence();

		sequence.Append(HOTween.To(inazumaWidget.transform, 0.1f, new TweenParms()
			.Prop("localScale", new Vector3(1.5f, 1.0f, 1.0f))
			));

		sequence.Append(HOTween.To(pointWidget.transform, 0.1f, new TweenParms()
			.Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuart)
			));

		sequence.Insert(0.15f, HOTween.To(flashWidget, 0.05f, new TweenParms()
			.Prop("alpha", 1.0f).Ease(EaseType.EaseOutQuart)
			));

		sequence.Play();

		yield return StartCoroutine(sequence.WaitForCompletion());

		if (this.G_RakuraiIndex == 0)
		{
			SeqBattle.SetBoundEffect(50f, 0.5f);
		}

		// Cleared once the strike lands, while the fade-out keeps running: the flash fades over
		// 0.5 s, then the bolt over 1.5 s, and the point fades from 0.5 s.
		inAnimation = false;

		var sequence2 = new Sequence();

		sequence2.Append(HOTween.To(flashWidget, 0.5f, new TweenParms()
			.Prop("alpha", 0.0f).Ease(EaseType.EaseOutExpo)
			));

		sequence2.Append(HOTween.To(inazumaWidget, 1.5f, new TweenParms()
			.Prop("alpha", 0.0f)
			));

		sequence2.Insert(0.5f, HOTween.To(pointWidget, 1.5f, new TweenParms()
			.Prop("alpha", 0.0f)
			));

		sequence2.Play();

		yield return StartCoroutine(sequence2.WaitForCompletion());
	}

    /// <summary>
    /// True from the strike step until the next advance wraps the state.
    /// </summary>
    public bool isRakuraiStarted
    {
        get
        {
            return G_RakuraiSts == RAKURAI_STS.EXPLODE;
        }
    }

	/// <summary>
	/// Rebuilds a static view for the current state: only the current cloud at CloudAlpha. It
	/// reloads G_RakuraiType for G_RakuraiIndex, so the index must already be set.
	/// </summary>
	public void RestoreRakuraiDisp() {
		Debug.Log("#RestoreRakuraiDisp");

		this.Hide();

		if (0 <= currentCloudIndex && currentCloudIndex < cloudWidgetList.Count)
		{
			var currentCloud = cloudWidgetList[currentCloudIndex];
			currentCloud.alpha = CloudAlpha;
		}

		this.G_RakuraiType = StageDataManager.Instance.GetRingRakuraiType(this.G_RakuraiIndex);
		// =============
		// init position
		// =============
		transform.localPosition = NIKU_DATA.GetGimicVolcanoRakuraiPos(this.G_RakuraiPos);

	}

	/// <summary>
	/// Waits until Update has initialized, then loads the type and position for _index. It sets
	/// RAKURAIIN for four-turn types and RAKURAIFIRSTUP for three-turn types; unlisted types keep
	/// their current state.
	/// </summary>
	public IEnumerator _RakuraiFirstSetup(int _index) {
		Debug.Log("#_RakuraiFirstSetup");

		// initialize wait
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while(this.G_Initialized == false){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		this.G_RakuraiType = StageDataManager.Instance.GetRingRakuraiType(_index);
		this.G_RakuraiIndex = _index;
		// =============
		// init position
		// =============
		this.G_RakuraiPos = StageDataManager.Instance.GetRingRakuraiPos(this.G_RakuraiIndex,
			GimicManager.Instance.G_RakuraiTiming);
		switch (this.G_RakuraiType) {
		case Niku.Models.Data.CanvasData.Type.Rakurai:
		case Niku.Models.Data.CanvasData.Type.RakuraiFourTurns:
		case Niku.Models.Data.CanvasData.Type.CenterRakurai4Turn:
			this.G_RakuraiSts = RAKURAI_STS.RAKURAIIN;
			break;
		case Niku.Models.Data.CanvasData.Type.RakuraiThreeTurns:
		case Niku.Models.Data.CanvasData.Type.CenterRakurai3Turn:
			this.G_RakuraiSts = RAKURAI_STS.RAKURAIFIRSTUP;
			break;
		}

		this.RestoreRakuraiDisp();
	}

	/// <summary>
	/// Only stores the values; they take effect on a later Update once initialization is done.
	/// </summary>
	public void LoadRakuraiStatus(RAKURAI_STS rakuraiStatus, Niku.Models.Data.CanvasPatternData.Position rakuraiPos, int rakuraiIndex) {
		Debug.Log("#LoadRakuraiStatus");

		this.G_RakuraiLoadSts = rakuraiStatus;
		this.G_RakuraiLoadPos = rakuraiPos;
		this.G_RakuraiLoadIndex = rakuraiIndex;
		this.G_RakuraiLoadFlg = true;
	}

}
