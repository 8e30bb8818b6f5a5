/*
 * Plays the boss defeat window: a chain animation, then the knocked-out boss sliding in from the
 * right, then a shaking speech frame whose line grows in. BossWindowInit runs in Awake and again
 * in the INIT state, hiding the speech frame and filling in the texture and line when a boss is in
 * use. FixedUpdate waits for OnOpenUI to mark the object initialised, then steps through INIT,
 * EXEC and WAIT. BossCharacterMain finally sets EXIT, where over_bosslosests is set to 1 on every
 * fixed step while the object stays alive.
 */
using Holoville.HOTween;
using Beltelio;
using System.Collections;
using UnityEngine;

public class OverBossLose : UIBase
{
	private enum BOSSLOSE_CONF_STS
	{
		INIT,
		WAIT,
		EXEC,
		EXIT,
		CNT
	}

	private const float CHARA_WINDOW_VIBRATE_RATE = 10f;

	private bool _BossLoseInit;

	private Transform _Transform;

	private BOSSLOSE_CONF_STS _BossLoseConf;

	[SerializeField]
	private UIPanel OverBossLosePanel;

	[SerializeField]
	private UITexture BossTexture;

	[SerializeField]
	private GameObject BossTextureBase;

	[SerializeField]
	private GameObject BossChain;

	[SerializeField]
	private MotionObject SayingFrameAnim;

	[SerializeField]
	private UILabel SayingLabel;

	[SerializeField]
	private Transform SayingLabelTrans;

	/// <summary>
	/// Slide-in path for the boss image: x goes from 1000 to 0 at a fixed y of -165.
	/// </summary>
	private readonly Vector3 BOSS_CHARA_START_POS = new Vector3(1000f, -165f, 0f);

	private readonly Vector3 BOSS_CHARA_END_POS = new Vector3(0f, -165f, 0f);

	protected override void Awake()
	{
		base.Awake();
		_Transform = base.transform;
		_BossLoseInit = false;
		_BossLoseConf = BOSSLOSE_CONF_STS.INIT;
		BossWindowInit();
	}

	protected override void Start()
	{
	}

	protected override void FixedUpdate()
	{
		if (!_BossLoseInit)
		{
			return;
		}
		switch (_BossLoseConf)
		{
		case BOSSLOSE_CONF_STS.INIT:
			BossWindowInit();
			// The panel is enabled only after BossWindowInit, so the hidden speech frame and the
			// new texture are in place before anything is drawn.
			OverBossLosePanel.enabled = true;
			_BossLoseConf = BOSSLOSE_CONF_STS.EXEC;
			break;
		case BOSSLOSE_CONF_STS.EXEC:
			StartCoroutine(BossLoseMain());
			_BossLoseConf = BOSSLOSE_CONF_STS.WAIT;
			break;
		case BOSSLOSE_CONF_STS.EXIT:
			AuthModel.PlayData.over_bosslosests = 1;
			break;
		}
	}

	public override IEnumerator OnOpenUI()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Show();
		int frame = 0;
		// Initialize returns true, so this retry loop exits on its first pass with frame at 0.
		while (frame < 216000)
		{
			_BossLoseInit = Initialize();
			if (_BossLoseInit)
			{
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
			frame++;
		}
		if (!_BossLoseInit)
		{
			Debug.LogWarning((object)("[" + GetType().FullName + "]初期化失敗"));
		}
		else
		{
			Debug.LogWarning((object)("(" + frame + ")フレームで初期化成功"));
		}
	}

	private bool Initialize()
	{
		_Transform.localPosition = new Vector3(0f, _Transform.localPosition.y, _Transform.localPosition.z);
		OverBossLosePanel.enabled = false;
		return true;
	}

	private void BossWindowInit()
	{
		SayingFrameAnim.gameObject.SetActive(value: false);
		// The frame starts hidden at six times its size; SignatureSayingFadeIn later shrinks it to
		// one as it appears.
		SayingFrameAnim.gameObject.transform.localScale = Vector3.one * 6f;
		if (RingCashManager.ChkBossUse())
		{
			// The knock-out texture is chosen using the body-break flag; a null result keeps the
			// existing texture.
			Texture bossKnockOutTexture = StageDataManager.Instance.GetBossKnockOutTexture(AuthModel.PlayData.over_body_break_flag);
			if (bossKnockOutTexture != null)
			{
				BossTexture.mainTexture = bossKnockOutTexture;
			}
			BossTexture.MakePixelPerfect();
			BossTexture.transform.localScale = Config.heroFullScale;
			BossTextureBase.transform.localScale = Vector3.one;
			// Halves the height after MakePixelPerfect and keeps the width.
			BossTexture.SetDimensions(BossTexture.width, BossTexture.height / 2);
			SayingLabel.text = StageDataManager.Instance.GetBossKnockOutSerif(false);
		}
	}

	private IEnumerator BossLoseMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// With no boss in use the coroutine ends at once and nothing sets EXIT, so the state stays
		// WAIT.
		if (RingCashManager.ChkBossUse())
		{
			yield return StartCoroutine(BossCharacterMain());
		}
	}

	private IEnumerator BossCharacterMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// ChainFadeIn returns after starting the chain animation without waiting for it, so the
		// 0.6 second delay is what separates the chain from the boss slide-in.
		yield return StartCoroutine(ChainFadeIn());
		yield return this.WaitForFixedSeconds(0.6f);
		yield return StartCoroutine(BossFadeIn());
		yield return StartCoroutine(SignatureSayingFadeIn());
		yield return this.WaitForFixedSeconds(1.2f);
		_BossLoseConf = BOSSLOSE_CONF_STS.EXIT;
	}

	private IEnumerator ChainFadeIn()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_71);
		BossChain.GetComponent<Animation>().Play();
	}

	private IEnumerator BossFadeIn()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// SinOut easing makes the slide slow down into the end position over 0.35.
			BossTextureBase.transform.localPosition = NORVIRIX.Fade.Lerp(BOSS_CHARA_START_POS, BOSS_CHARA_END_POS, _t, NORVIRIX.Easing.SinOut);
		}, 0.35f));
	}

	private IEnumerator SignatureSayingFadeIn()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Half a second after the boss lands, the frame tweens from six to one over 0.1 while
		// shaking. At the same time the label grows from zero scale and fades in from alpha 0 over
		// 0.25; only the label fade is awaited.
		yield return this.WaitForFixedSeconds(0.5f);
		SayingLabel.enabled = true;
		SayingFrameAnim.gameObject.SetActive(value: true);
		HOTween.To(SayingFrameAnim.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear));
		SayingFrameAnim.Shake(20f, null, 0.1f);
		Coroutine cr2 = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			SayingLabelTrans.localScale = NORVIRIX.Fade.Lerp(Vector3.zero, Vector3.one, _t, NORVIRIX.Easing.Linear);
			SayingLabel.alpha = NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.Linear);
		}, 0.25f));
		yield return cr2;
	}
}
