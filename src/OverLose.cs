/*
 * Shows a lose cut-in as a UI overlay and destroys itself once the shared play data says it may
 * close. After OnOpenUI initializes it, FixedUpdate steps through INIT, EXEC, WAIT and EXIT. EXEC
 * hides battle speech effects, sets serifCutInFlag and starts YouLoseMain. That coroutine waits
 * for the lose animation to end plus 0.75 s, then writes CLOSING to over_losests. WAIT moves on
 * only when over_losests reads CAN_CLOSE, which this class never writes, so leaving WAIT depends
 * on code outside it; EXIT then writes CLOSED.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// OverLoseクラス.
/// </summary>
public class OverLose : UIBase
{
	private enum LOSE_CONF_STS
	{
		INIT = 0,
		WAIT,
		EXEC,
		EXIT,
		CNT
	};

	private bool _LoseInit;
	private Transform _Transform;

	private LOSE_CONF_STS _LoseConf;

	[SerializeField]
	private UIPanel OverLosePanel;

	[SerializeField]
	private LoseAnimation OverLoseAnimation;

	[SerializeField]
	private GameObject OverLoseAnimationObj;

	protected override void Awake()
	{
		base.Awake();

		_Transform = transform;
		_LoseInit = false;

		_LoseConf = LOSE_CONF_STS.INIT;
	}

	protected override void Start()
	{
	}

	protected override void FixedUpdate()
	{
		if (false == _LoseInit) {
			return;
		}

		switch (_LoseConf) {
			case LOSE_CONF_STS.INIT:
				YouLoseInit();
				OverLosePanel.enabled = true;
				_LoseConf = LOSE_CONF_STS.EXEC;
				break;

			case LOSE_CONF_STS.WAIT:
				if (AuthModel.PlayData.over_losests == (int)ANIMATIONOVER_STS.CAN_CLOSE) {
					_LoseConf = LOSE_CONF_STS.EXIT;
				}
				break;

			case LOSE_CONF_STS.EXEC:
				BattleSerifEffectManager.HideAll();
				AuthModel.PlayData.serifCutInFlag = true;
				StartCoroutine(YouLoseMain());
				_LoseConf = LOSE_CONF_STS.WAIT;
				break;

			case LOSE_CONF_STS.EXIT:
				// 済サインを立てる
				AuthModel.PlayData.over_losests = (int)ANIMATIONOVER_STS.CLOSED;

				Destroy(this.gameObject);
				break;

			default:
				break;
		}
	}

	public override IEnumerator OnOpenUI()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Show();

		int frame = 0;

		// Initialize always returns true, so this loop breaks on its first pass and the success
		// log reports frame 0.
		while (216000 > frame) {
			_LoseInit = Initialize();

			if (true == _LoseInit) {
				break;
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;

			frame++;
		}

		if (false == _LoseInit) {
			Debug.LogWarning("[" + GetType().FullName + "]初期化失敗");
		} else {
			Debug.LogWarning("(" + frame + ")フレームで初期化成功");
		}

		yield break;
	}

	private bool Initialize()
	{
		_Transform.localPosition = new Vector3(
			0,
			_Transform.localPosition.y,
			_Transform.localPosition.z
		);

		OverLosePanel.enabled = false;
		OverLoseAnimationObj.SetActive(false);

		return true;
	}

	private void YouLoseInit()
	{
		OverLoseAnimationObj.SetActive(false);
	}

	private IEnumerator YouLoseMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		OverLoseAnimationObj.SetActive(true);

		// The flag is polled once per physics tick after activation; if it is already false here,
		// only the 0.75 s delay remains before CLOSING is written.
		while (OverLoseAnimation.AnimationFlg) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		yield return this.WaitForFixedSeconds(0.75f);

		//済サインを立てる
		AuthModel.PlayData.over_losests = (int)ANIMATIONOVER_STS.CLOSING;
	}
}
