/*
 * Shows the round-number animation for the current round and then destroys itself. After OnOpenUI
 * initializes it, FixedUpdate runs RoundGirlInit, which maps the round number to an index into
 * RoundAnimationObject, and then starts RoundWindowMain once. That coroutine instantiates the
 * chosen prefab under RoundWindowTrans. It drives the regular or final-round text animation until
 * its flag clears, plays a sound and sets EXIT. The next FixedUpdate then writes CLOSING to
 * over_roundanimsts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// OverRoundAnimationクラス.
/// </summary>
public class OverRoundAnimation : UIBase
{
	private enum GIRL_STS
	{
		INIT = 0,
		WAIT,
		EXEC,
		EXIT,
		CNT
	}

	private bool					G_RoundGirlInit;
	private Transform				G_Transform;
	private GIRL_STS				G_RoundGirlSts;
	private float					G_WaitFrame;
	private int						G_round_num;

	[SerializeField]
	private GameObject[]			RoundAnimationObject;

	private GameObject				RoundAnimationObj;
	private RoundTextAnimation		RoundAnim;
	private FinalRoundTextAnimation	FinalRoundAnim;

	[SerializeField]
	private Transform				RoundWindowTrans;

	protected override void Awake()
	{
		base.Awake();

		G_Transform = transform;
		G_RoundGirlInit = false;

		G_RoundGirlSts = GIRL_STS.INIT;
	}

	protected override void Start()
	{
	}

	protected override void FixedUpdate()
	{
		if (false == G_RoundGirlInit) {
			return;
		}

		switch( G_RoundGirlSts )
		{
			case GIRL_STS.INIT:
				RoundGirlInit();
				G_RoundGirlSts = GIRL_STS.EXEC;
				break;

			case GIRL_STS.WAIT:
				break;

			case GIRL_STS.EXEC:
				StartCoroutine( RoundWindowMain() );
				G_RoundGirlSts = GIRL_STS.WAIT;
				break;

			case GIRL_STS.EXIT:
				// 済サインを立てる
				AuthModel.PlayData.over_roundanimsts = (int)ANIMATIONOVER_STS.CLOSING;
				
				Destroy(this.gameObject);
				break;
		}
	}

	public override IEnumerator OnOpenUI()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Show();

		int frame = 0;

		while (216000 > frame) {
			G_RoundGirlInit = Initialize();

			if (true == G_RoundGirlInit) {
				break;
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;

			frame++;
		}

		if (false == G_RoundGirlInit) {
			Debug.LogWarning("[" + GetType().FullName + "]初期化失敗");
		} else {
			Debug.LogWarning("(" + frame + ")フレームで初期化成功");
		}

		yield break;
	}

	private bool Initialize()
	{
		G_Transform.localPosition = new Vector3(
			0,
			0,
			G_Transform.localPosition.z
		);

		return true;
	}

	private void RoundGirlInit()
	{
		// Non-zero round numbers are shifted down by one, and 0 selects the last prefab, which
		// RoundWindowMain treats as the final round. For example, with four prefabs round 2 gives
		// index 1 and round 0 gives index 3.
		G_round_num = (int)StageDataManager.Instance.GetRoundNo(-1);

		if (0 == G_round_num) {
			G_round_num = RoundAnimationObject.Length - 1;
		} else {
			G_round_num--;
		}
	}

	public IEnumerator RoundWindowMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		this.RoundAnimationObj = Instantiate(
			RoundAnimationObject[G_round_num],
			Vector3.zero,
			Quaternion.identity
		) as GameObject;

		if (null != this.RoundAnimationObj) {
			// The clone is put on this object's layer and parented under RoundWindowTrans at unit
			// scale and the origin.
			NGUITools.SetLayer (RoundAnimationObj, gameObject.layer);
			this.RoundAnimationObj.transform.parent = RoundWindowTrans;
			this.RoundAnimationObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			this.RoundAnimationObj.transform.localPosition = Vector3.zero;
			
			// Any index other than the last uses RoundTextAnimation, and the last uses
			// FinalRoundTextAnimation. The matching component has to be present in the clone's
			// children, because its result is used without a null check.
			if (RoundAnimationObject.Length - 1 != G_round_num) {
				RoundAnim = RoundAnimationObj.GetComponentInChildren<RoundTextAnimation>();

				RoundAnim.Setup();

				while (true == RoundAnim.AnimationFlg) {
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			} else {
				FinalRoundAnim = RoundAnimationObj.GetComponentInChildren<FinalRoundTextAnimation>();

				FinalRoundAnim.Setup();

				while (true == FinalRoundAnim.AnimationFlg) {
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}
			SoundManagerUI.Instance.PlaySE(SeId.SE_55);
		}

		// EXIT is set even when Instantiate gave null, so the object still closes.
		G_RoundGirlSts = GIRL_STS.EXIT;
	}
}
