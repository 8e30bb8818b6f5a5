/*
 * Plays a KO animation as a UI overlay and then removes itself. Once OnOpenUI has run, it has
 * reset the horizontal position, hidden the panel and the animation object, and set the flag that
 * lets FixedUpdate advance. FixedUpdate then moves through INIT, KO_START, WAIT and EXIT, at most
 * one step per physics tick. In WAIT it polls OverKOAnimation.AnimationFlg. On exit it resets
 * over_kosts in the shared play data to NONE and destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// OverKOクラス.
/// </summary>
public class OverKO : UIBase
{
	private enum OVERKO_CONF_STS
	{
		INIT = 0,
		WAIT,
		KO_START,
		EXIT,
		CNT
	};

	private bool _OverKOInit;
	private Transform _Transform;

	private OVERKO_CONF_STS _OverKOConf;

	[SerializeField]
	private UIPanel OverKOPanel;

	[SerializeField]
	private KOAnimation OverKOAnimation;

	[SerializeField]
	private GameObject OverKOAnimationObj;

	protected override void Awake()
	{
		base.Awake();

		_Transform = transform;
		_OverKOInit = false;

		_OverKOConf = OVERKO_CONF_STS.INIT;
	}

	protected override void Start()
	{
	}

	protected override void FixedUpdate()
	{
		// Until OnOpenUI has run Initialize, the state machine stays frozen at INIT.
		if (false == _OverKOInit) {
			return;
		}

		switch (_OverKOConf) {
			case OVERKO_CONF_STS.INIT:
				KOInit();
				_OverKOConf = OVERKO_CONF_STS.KO_START;
				break;

			// WAIT is reached only after KO_START has activated the animation object; the flag
			// turning false ends the wait.
			case OVERKO_CONF_STS.WAIT:
				if (false == OverKOAnimation.AnimationFlg) {
					_OverKOConf = OVERKO_CONF_STS.EXIT;
				}
				break;

			case OVERKO_CONF_STS.KO_START:
				OverKOAnimationObj.SetActive(true);
				_OverKOConf = OVERKO_CONF_STS.WAIT;
				break;

			case OVERKO_CONF_STS.EXIT:
				AuthModel.PlayData.over_kosts = (int)ANIMATIONOVER_STS.NONE;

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

		while (216000 > frame) {
			_OverKOInit = Initialize();

			if (true == _OverKOInit) {
				break;
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;

			frame++;
		}

		if (false == _OverKOInit) {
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

		OverKOPanel.enabled = false;
		OverKOAnimationObj.SetActive(false);
		
		return true;
	}
	private void KOInit()
	{
		OverKOAnimationObj.SetActive(false);
		OverKOPanel.enabled = true;
	}
}
