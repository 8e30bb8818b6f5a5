/*
 * Shows a meat help speech bubble and removes itself once it has played. Start loads the text and
 * sets MEAT_START. The first FixedUpdate after that calls MeatsPlay, which switches to MEAT_WAIT
 * before starting MeatAnime, so FixedUpdate starts the coroutine only once. MeatAnime scales the
 * bubble frame up from zero over 0.2 s, shakes it, holds 1 s and then sets EXIT. The next
 * FixedUpdate writes CLOSING to over_meatsts and destroys the object.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;

/// <summary>
/// OverMeatクラス.
/// </summary>
public class OverMeat : UIBase
{
	enum CONF_STS
	{
		NONE = 0,
		MEAT_START,
		MEAT_WAIT,
		EXIT,
		CNT
	}

	private static OverMeat _instance;
	private bool G_Initialized;
	private CONF_STS G_MainCutinMode;

	[SerializeField]
	private GameObject SignatureSayingObj;
	[SerializeField]
	private Transform SayingFrameTrans;
	[SerializeField]
	private UILabel SayingLabel;
	[SerializeField]
	private Transform SayingLabelTrans;
	[SerializeField]
	private MotionObject SayingContainer;
	
	/// <summary>
	/// Zero X and Y make the frame start invisible; Z stays 1, so the fade scales only width and
	/// height.
	/// </summary>
	private readonly Vector3 SAYING_FRAME_START_SCALE = new Vector3(0.0f, 0.0f, 1.0f);

	protected override void Start()
	{
		if (!Initialize()) {
			Debug.LogError("初期処理失敗：" + GetType().FullName);
			return;
		}

		G_Initialized = true;
	}

	protected override void FixedUpdate()
	{
		if (!G_Initialized) {
			return;
		}

		switch (G_MainCutinMode) {
			case CONF_STS.MEAT_START:
				MeatsPlay();
				break;

			case CONF_STS.MEAT_WAIT:
				break;

			case CONF_STS.EXIT:
				// 済サインを立てる
				AuthModel.PlayData.over_meatsts = (int)ANIMATIONOVER_STS.CLOSING;

				Destroy(this.gameObject);
				break;

			default:
				break;
		}
	}

	private bool Initialize()
	{
		SayingLabel.text = StageDataManager.Instance.GetMeatHelpSerif(-1);
		G_MainCutinMode = CONF_STS.MEAT_START;

		return true;
	}

	public void MeatsPlay()
	{
		// MeatsPlay is public; a call made before Start has set G_Initialized only logs and leaves
		// the state untouched.
		if (!G_Initialized) {
			Debug.LogWarning("not initialized");
			return;
		}

		G_MainCutinMode = CONF_STS.MEAT_WAIT;

		StartCoroutine(MeatAnime());
	}

	private IEnumerator MeatAnime()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine(MeateSayingFadeIn());

		yield return this.WaitForFixedSeconds(1.0f);

		G_MainCutinMode = CONF_STS.EXIT;
	}

	private IEnumerator MeateSayingFadeIn()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				delegate(float _t) {
					SayingFrameTrans.localScale = NORVIRIX.Fade.Lerp(
						SAYING_FRAME_START_SCALE,
						Vector3.one,
						_t,
						NORVIRIX.Easing.QuadIn
					);
				},
				0.2f,
				false
			)
		);

		SayingContainer.Shake(20.0f, null, 0.1f);
		SayingFrameTrans.localPosition = new Vector3(0.0f, -250.0f, 0.0f);
	}
}
