/*
 * Shows a sliding cut-in with a speech bubble on request, shakes both, then slides them out and
 * returns to idle. StartAnimation only flags a request; Update, polling every frame, launches
 * _AtaruMain once and parks the state in WAIT until the coroutine sets it back to READY at its
 * end. SetAtaruDisp(false) during WAIT aborts the sequence and restores the idle state by hand.
 * The static Instance points at the last object to run Awake, or is refilled by Update when it is
 * empty.
 */
using NORVIRIX;
using Beltelio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OverAtaru : MonoBehaviour
{
	/// <summary>
	/// Idle, launch requested and sequence running; CNT is never assigned here.
	/// </summary>
	private enum ATARUSTS
	{
		READY,
		EXEC,
		WAIT,
		CNT
	}

	private static OverAtaru _instance = null;

	[SerializeField]
	private GameObject G_AtaruObject;

	[SerializeField]
	private Transform G_AtaruTrans;

	[SerializeField]
	private Transform G_FukidashiTrans;

	private ATARUSTS G_AtaruSts;

	private bool G_NowFading;

	public static OverAtaru Instance => _instance;

	public bool NowFading => G_NowFading;

	public bool inAnimation
	{
		get;
		private set;
	}

	private void Awake()
	{
		_instance = this;
	}

	private void Start()
	{
		inAnimation = false;
		G_AtaruSts = ATARUSTS.READY;
		G_AtaruObject.SetActive(value: false);
	}

	private void Update()
	{
		// When the instance has been cleared, this object re-registers and skips the state step
		// for that frame.
		if (_instance == null)
		{
			_instance = this;
			return;
		}
		switch (G_AtaruSts)
		{
		case ATARUSTS.EXEC:
			// Switching to WAIT straight after starting the coroutine means only one _AtaruMain
			// runs per request.
			StartCoroutine(_AtaruMain());
			G_AtaruSts = ATARUSTS.WAIT;
			break;
		case ATARUSTS.READY:
		case ATARUSTS.WAIT:
			break;
		}
	}

	public void StartAnimation()
	{
		// Requests made while a sequence is pending or running are ignored, not queued.
		if (G_AtaruSts == ATARUSTS.READY)
		{
			inAnimation = true;
			G_AtaruSts = ATARUSTS.EXEC;
			G_NowFading = true;
		}
	}

	private IEnumerator _AtaruMain()
	{
		// Slide-in: x goes from 1000 to 0 over 0.15, then the bubble grows from zero scale to one
		// over 0.1.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_AtaruObject.SetActive(value: true);
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			G_AtaruTrans.localPosition = Fade.Lerp(Vector3.right * 1000f, Vector3.zero, _t, Easing.Linear);
		}, 0.15f));
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			G_FukidashiTrans.localScale = Fade.Lerp(Vector3.zero, Vector3.one, _t, Easing.Linear);
		}, 0.1f));
		// The bounces start only after the slide-in, so each one captures the settled position as
		// its rest point.
		List<Coroutine> coList = new List<Coroutine>();
		coList.Add(StartCoroutine(AtaruBound()));
		coList.Add(StartCoroutine(SerifBound()));
		yield return this.WaitForFixedSeconds(0.2f);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		// In the battle's input-wait phase an endless bound effect and a battle coroutine also
		// start, and the bound effect is finished once both bounces end; either path waits for the
		// bounce group before sliding out.
		if (SeqBattle.Instance.G_PhaseSts == SeqBattle.PHASE_STS.INPUTWAIT)
		{
			BoundEffect.instance.SetBoundEndless(5.0);
			StartCoroutine(SeqBattle.Instance.StartDamarankaSuguruBiku());
			yield return this.WaitForCoroutineGroup(coList);
			BoundEffect.instance.SetBoundFinish();
		}
		else
		{
			yield return this.WaitForCoroutineGroup(coList);
		}
		// Mirrors the entrance in reverse, then clears every flag so StartAnimation can run again.
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			G_AtaruTrans.localPosition = Fade.Lerp(Vector3.zero, Vector3.right * 1000f, _t, Easing.Linear);
		}, 0.15f));
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			G_FukidashiTrans.localScale = Fade.Lerp(Vector3.one, Vector3.zero, _t, Easing.Linear);
		}, 0.1f));
		G_AtaruObject.SetActive(value: false);
		G_NowFading = false;
		G_AtaruSts = ATARUSTS.READY;
		inAnimation = false;
	}

	public void SetAtaruDisp(bool _flag)
	{
		// Stopping all coroutines also ends the bounces, and _AtaruMain's own reset never runs, so
		// the object is hidden and each flag is reset here.
		if (!_flag && G_AtaruSts == ATARUSTS.WAIT)
		{
			StopAllCoroutines();
			G_AtaruObject.SetActive(value: false);
			G_NowFading = false;
			G_AtaruSts = ATARUSTS.READY;
			inAnimation = false;
		}
		base.gameObject.SetActive(_flag);
	}

	private IEnumerator AtaruBound()
	{
		float animFrame = 0f;
		Vector3 basePos = G_AtaruTrans.localPosition;
		yield return StartCoroutine(Fade.FloatFade(delegate
		{
			float waveOffset = 0f;
			// animFrame advances by one sixtieth per callback, so it reaches 1 after 60 callbacks.
			animFrame += 0.016666668f;
			waveOffset = NikuMath.GetWaveVal(animFrame, 0.05f, 3f);
			// Each callback splits a random draw at 50 to put the wave offset on either the
			// vertical or the horizontal axis, which gives a jitter rather than a smooth sway.
			if (NikuMath.GetRand(100) >= 50)
			{
				G_AtaruTrans.localPosition = basePos + new Vector3(0f, waveOffset);
			}
			else
			{
				G_AtaruTrans.localPosition = basePos + new Vector3(waveOffset, 0f);
			}
		}, 1.2f));
		// Restoring the rest position means the slide-out starts from exactly zero.
		G_AtaruTrans.localPosition = basePos;
	}

	/// <summary>
	/// Applies the same jitter as AtaruBound to the bubble, with its own wave arguments and the
	/// same 1.2 duration.
	/// </summary>
	private IEnumerator SerifBound()
	{
		float animFrame = 0f;
		Vector3 basePos = G_FukidashiTrans.localPosition;
		yield return StartCoroutine(Fade.FloatFade(delegate
		{
			animFrame += 0.016666668f;
			float waveOffset = NikuMath.GetWaveVal(animFrame, 0.02f, 15f);
			if (NikuMath.GetRand(100) >= 50)
			{
				G_FukidashiTrans.localPosition = basePos + new Vector3(0f, waveOffset);
			}
			else
			{
				G_FukidashiTrans.localPosition = basePos + new Vector3(waveOffset, 0f);
			}
		}, 1.2f));
		G_FukidashiTrans.localPosition = basePos;
	}
}
