/*
 * Spins the nose object for an attack pose. Start marks the component ready, and
 * AttackPoseNoseActionAnimation waits for that, shows the nose, plays a sound and spins it. It
 * hides the nose and finishes the given bound effect near the end of the spin.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using NORVIRIX;

public class NozeFreezing_AttackPose : MonoBehaviour
{
/* 定義：定数
------------------------------*/
	const float TURN_BASE_ANGLE_NOSE = 360;		// ノーズの一回転基準角度 

/* 定義：プライベート変数
------------------------------*/
	bool			Initflg;

/* 定義：シリアライズ変数
------------------------------*/
	[SerializeField]
	GameObject ObjNoseParent;		// ノーズの親

	[SerializeField]
	private NikuEase.EASING easingType;

	[SerializeField]
	float TurnRotCountNose = 8;		// ノーズの回転数
	[SerializeField]
	float TimenoseAction = 1.0f;	// ノーズの所作の時間
	[SerializeField]
	private float breakLate = 0.5f;

	void Awake()
	{

	}
	// Use this for initialization
	void Start()
	{
		Initialize();
	}

	/*!
	 * @brief   初期化
	 * @retval  なし
	 */
	void Initialize()
	{

		Initflg			= true;
	}


	/*!
	 * @brief   ノーズの攻撃ポーズアニメーション
	 * @retval  なし
	 */
	public IEnumerator AttackPoseNoseActionAnimation(BoundEffect boundEffect)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Polls every fixed update, so a call made before Start waits instead of running early.
		while(!Initflg)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		ObjNoseParent.SetActive(true);

		// Defaults give 360 × 8 = 2880 degrees, eight turns.
		float AngleEndNoseAction = TURN_BASE_ANGLE_NOSE * TurnRotCountNose;

		SeqBattle.SetBoundEffectEndless(5f);

		bool shakeFlag = true;

		SoundManagerUI.Instance.PlaySE(SeId.SE_122);
		StartCoroutine(Fade.FloatFade((_t) =>
		{
		float _a = NikuEase.Lerp(0f, AngleEndNoseAction, _t, easingType);
		ObjNoseParent.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _a));

			// shakeFlag makes the hide and SetBoundFinish happen once, on the first step past 99%
			// of the spin.
			if(_t > 0.99f && shakeFlag) {
				ObjNoseParent.SetActive(false);
				
				boundEffect.SetBoundFinish();

				shakeFlag = false;

			}
		}, TimenoseAction));

		float waitTime = TimenoseAction * breakLate;
		// The caller resumes after breakLate of the spin time, 0.5 s by default, while the spin
		// continues.
		yield return new WaitForSeconds(waitTime);
	}
}
