/*
 * Shows the game-over screen: the back sprite fades in to half alpha, then a game-over animation
 * object plays until its flag clears. After OnOpenUI marks the object initialised, FixedUpdate
 * steps through INIT, EXEC and WAIT, and GameOverMain sets EXIT, where over_gameoversts is set to
 * 1.
 */
using System.Collections;
using UnityEngine;

public class OverGameOver : UIBase
{
	private enum GAMEOVER_CONF_STS
	{
		INIT,
		WAIT,
		EXEC,
		EXIT,
		EXIT_WAIT,
		CNT
	}

	private const float GAMEOVER_BACK_START_ALPHA = 0f;

	private const float GAMEOVER_BACK_FINISHI_ALPHA = 0.5f;

	private bool _OverInit;

	private Transform _Transform;

	private GAMEOVER_CONF_STS _OverConf;

	[SerializeField]
	private UIPanel OverGameOverPanel;

	[SerializeField]
	private GameOverAnimation OverGameOverAnimation;

	[SerializeField]
	private GameObject OverGameOverAnimationObj;

	[SerializeField]
	private UISprite GameOverBackSprite;

	protected override void Awake()
	{
		base.Awake();
		_Transform = base.transform;
		_OverInit = false;
		_OverConf = GAMEOVER_CONF_STS.INIT;
	}

	protected override void Start()
	{
	}

	protected override void FixedUpdate()
	{
		if (!_OverInit)
		{
			return;
		}
		switch (_OverConf)
		{
		case GAMEOVER_CONF_STS.INIT:
			GameOverInit();
			_OverConf = GAMEOVER_CONF_STS.EXEC;
			break;
		case GAMEOVER_CONF_STS.EXEC:
			StartCoroutine(GameOverMain());
			_OverConf = GAMEOVER_CONF_STS.WAIT;
			break;
		case GAMEOVER_CONF_STS.EXIT:
			AuthModel.PlayData.over_gameoversts = 1;
			// With a boss in use, EXIT hides the animation and moves to EXIT_WAIT, which does
			// nothing; otherwise the state stays EXIT and the flag is rewritten every fixed step.
			if (RingCashManager.ChkBossUse())
			{
				OverGameOverAnimationObj.SetActive(value: false);
				_OverConf = GAMEOVER_CONF_STS.EXIT_WAIT;
			}
			break;
		}
	}

	public override IEnumerator OnOpenUI()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Show();
		int frame = 0;
		// Initialize returns true, so this loop exits on its first pass with frame at 0.
		while (frame < 216000)
		{
			_OverInit = Initialize();
			if (_OverInit)
			{
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
			frame++;
		}
		if (!_OverInit)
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
		OverGameOverPanel.enabled = false;
		OverGameOverAnimationObj.SetActive(value: false);
		// Everything starts hidden; GameOverInit turns the back sprite and the panel on but keeps
		// the animation object off until the fade completes.
		GameOverBackSprite.enabled = false;
		return true;
	}

	private void GameOverInit()
	{
		GameOverBackSprite.enabled = true;
		OverGameOverAnimationObj.SetActive(value: false);
		OverGameOverPanel.enabled = true;
	}

	private IEnumerator GameOverMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(GameOverBackFadeIn());
		OverGameOverAnimationObj.SetActive(value: true);
		// Waits for the animation component to clear its flag, then holds for one second before
		// EXIT.
		while (OverGameOverAnimation.AnimationFlg)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return this.WaitForFixedSeconds(1f);
		_OverConf = GAMEOVER_CONF_STS.EXIT;
	}

	private IEnumerator GameOverBackFadeIn()
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// Alpha rises linearly from 0 to 0.5 over 0.3, so the sprite ends half transparent.
			GameOverBackSprite.alpha = NORVIRIX.Fade.Lerp(0f, 0.5f, _t, NORVIRIX.Easing.Linear);
		}, 0.3f));
	}
}
