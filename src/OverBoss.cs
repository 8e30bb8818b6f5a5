/*
 * Plays a boss entrance window. After OnOpenUI marks the object initialised, FixedUpdate moves
 * through INIT, which fills in the boss texture and line, and ANIMATION_START, which launches a
 * five-step animation chain. The chain ends with a panel fade-out and sets EXIT, where the play
 * data flag over_bosssts is set to 1 and the object is destroyed. Nothing happens in FixedUpdate
 * until initialisation succeeds.
 */
using Holoville.HOTween;
using Beltelio;
using System.Collections;
using UnityEngine;

public class OverBoss : UIBase
{
	private enum OVERBOSS_CONF_STS
	{
		INIT,
		WAIT,
		ANIMATION_START,
		EXIT,
		CNT
	}

	private bool _OverBossInit;

	private Transform _Transform;

	private OVERBOSS_CONF_STS _OverBossConf;

	private float _WaitFrame;

	[SerializeField]
	private GameObject[] BossAnimation;

	[SerializeField]
	private UIPanel OverBossPanel;

	[SerializeField]
	private UITexture BossTexture;

	[SerializeField]
	private GameObject BossTextureBase;

	[SerializeField]
	private UILabel SayingLabel;

	protected override void Awake()
	{
		base.Awake();
		_Transform = base.transform;
		_OverBossInit = false;
		_OverBossConf = OVERBOSS_CONF_STS.INIT;
	}

	protected override void Start()
	{
	}

	protected override void FixedUpdate()
	{
		// OnOpenUI sets this flag, so the state machine cannot run before the window is shown and
		// reset.
		if (!_OverBossInit)
		{
			return;
		}
		switch (_OverBossConf)
		{
		case OVERBOSS_CONF_STS.INIT:
			BossWindowInit();
			_OverBossConf = OVERBOSS_CONF_STS.ANIMATION_START;
			break;
		case OVERBOSS_CONF_STS.ANIMATION_START:
			StartCoroutine(BossAnimationMain());
			// WAIT does nothing; the coroutine itself moves the state on to EXIT.
			_OverBossConf = OVERBOSS_CONF_STS.WAIT;
			break;
		case OVERBOSS_CONF_STS.EXIT:
			AuthModel.PlayData.over_bosssts = 1;
			Object.Destroy(base.gameObject);
			break;
		}
	}

	public override IEnumerator OnOpenUI()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Show();
		int frame = 0;
		// Retries Initialize once per fixed step, up to 216000 steps; Initialize as written
		// returns true, so the loop leaves on its first pass with frame at 0.
		while (frame < 216000)
		{
			_OverBossInit = Initialize();
			if (_OverBossInit)
			{
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
			frame++;
		}
		if (!_OverBossInit)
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
		// Zeroes only the x offset and keeps y and z; the panel and every animation object start
		// hidden so the chain can reveal them in order.
		_Transform.localPosition = new Vector3(0f, _Transform.localPosition.y, _Transform.localPosition.z);
		OverBossPanel.enabled = false;
		GameObject[] bossAnimation = BossAnimation;
		for (int i = 0; i < bossAnimation.Length; i++)
		{
			bossAnimation[i].SetActive(value: false);
		}
		return true;
	}

	private void BossWindowInit()
	{
		// A null entry texture keeps whatever texture was already assigned.
		if (RingCashManager.ChkBossUse())
		{
			Texture bossEntryTexture = StageDataManager.Instance.GetBossEntryTexture();
			if (bossEntryTexture != null)
			{
				BossTexture.mainTexture = bossEntryTexture;
			}
			BossTexture.MakePixelPerfect();
			BossTextureBase.transform.localScale = new Vector3(1.3f, 1.3f, 0f);
			BossTexture.transform.localScale = Config.heroFullScale;
			// Sizes the texture to its pixel size first, then halves its height and keeps its
			// width.
			BossTexture.SetDimensions(BossTexture.width, BossTexture.height / 2);
			SayingLabel.text = StageDataManager.Instance.GetBossEntrySerif();
		}
		else
		{
			Debug.LogWarning((object)"ボスがいないラウンドなのに呼ばれたよ！");
			_OverBossConf = OVERBOSS_CONF_STS.EXIT;
		}
	}

	private IEnumerator BossAnimationMain()
	{
		// The panel is enabled only here, one fixed step into the chain, so the window appears
		// together with the first animation.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		OverBossPanel.enabled = true;
		// The loop sound plays at pitch 0 through the first 1.2 seconds, then stops before the
		// next sound plays.
		Singleton<SoundManagerUI>.Instance.SEChangePitch(SeId.SE_75, 0f);
		Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_75);
		BossAnimation[0].SetActive(value: true);
		BossAnimation[0].GetComponent<Animation>().Play();
		yield return this.WaitForFixedSeconds(1.2f);
		Singleton<SoundManagerUI>.Instance.StopLoopSE();
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_71);
		BossAnimation[1].SetActive(value: true);
		BossAnimation[1].GetComponent<Animation>().Play();
		// Steps 1, 2 and 4 wait for their Animation to finish, while steps 0 and 3 use fixed
		// delays; the array needs at least five entries, each with an Animation component.
		while (BossAnimation[1].GetComponent<Animation>().isPlaying)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_80);
		BossAnimation[2].SetActive(value: true);
		BossAnimation[2].GetComponent<Animation>().Play();
		while (BossAnimation[2].GetComponent<Animation>().isPlaying)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		BossAnimation[3].SetActive(value: true);
		BossAnimation[3].GetComponent<Animation>().Play();
		yield return this.WaitForFixedSeconds(0.4f);
		BossAnimation[4].SetActive(value: true);
		BossAnimation[4].GetComponent<Animation>().Play();
		while (BossAnimation[4].GetComponent<Animation>().isPlaying)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// After a 1.5 second hold the panel alpha goes from 1 to 0 over 0.3 before EXIT.
		yield return this.WaitForFixedSeconds(1.5f);
		yield return StartCoroutine(WindowFadeOut());
		_OverBossConf = OVERBOSS_CONF_STS.EXIT;
	}

	private IEnumerator WindowFadeOut()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			OverBossPanel.alpha = NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
		}, 0.3f));
	}
}
