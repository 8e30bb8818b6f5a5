/*
 * Drives a child figure's screen-space display: the pose sprite is named from pose, gender and
 * variant, while shadow, offset shake and an exclamation mark are animated by separate coroutines
 * on their own transforms. SetGender and SetVariant only store values, so they take effect at the
 * next ShowStayPose or ShowAttackPose call. Init hides the exclamation mark and trail. PlayUzuUzu
 * and SetOffsetPos both write the offset transform, so when they run together the last write wins.
 */
using System.Collections;
using UnityEngine;
using Beltelio.Scene;

/// <summary>インゲーム演出中に表示される子供達のスクリーンスペースでの表示管理。</summary>
public class EducationalGuidanceKids : BaseScript
{
	/// <summary>SpriteName用のstring.Format用フォーマット文字列</summary>
	private const string SpriteNameFormat = "{0}_{1}_{2}";

	/// <summary>アニメ用フォーマット文字列：通常</summary>
	private const string NormalPose = "stay";

	/// <summary>アニメ用フォーマット文字列：アタック</summary>
	private const string AttackPose = "attack";

	/// <summary>アニメ用フォーマット文字列：女の子</summary>
	private const string Girl = "f";

	/// <summary>アニメ用フォーマット文字列：男の子</summary>
	private const string Boy = "m";

	/// <summary>SpriteName用のstring.Format用フォーマット文字列</summary>
	private const string ExclamationFormat = "effect_exclamation_{0}";

	/// <summary>子供達を表示する際に使用するパネルのオブジェクト</summary>
	[SerializeField]
	private UIPanel basePanel = null;

	/// <summary>親transform</summary>
	[SerializeField]
	private Transform baseTransform = null;

	/// <summary>オフセット位置アニメ用のtransform</summary>
	[SerializeField]
	private Transform offsetTransform = null;

	/// <summary>アニメ表示用のスプライト</summary>
	[SerializeField]
	private UISprite kidsSprite = null;

	/// <summary>影の親オブジェクト</summary>
	[SerializeField]
	private Transform shadowBase = null;

	/// <summary>影用のスプライト</summary>
	[SerializeField]
	private UISprite shadowSprite = null;

	/// <summary>びっくりマークの親transform</summary>
	[SerializeField]
	private Transform exclamationBase = null;

	/// <summary>びっくりマーク表示用のスプライト</summary>
	[SerializeField]
	private UISprite exclamationSprite = null;

	/// <summary>軌跡表示用のオブジェクト</summary>
	[SerializeField]
	private GameObject trailBase = null;

	/// <summary>びっくりマークの表示開始位置</summary>
	private readonly Vector3 ExclStartPos = Vector3.up * 50f;

	/// <summary>びっくりマークの表示終了位置</summary>
	private readonly Vector3 ExclFinalPos = Vector3.up * 100f;

	/// <summary>子供の性別。"m":男の子, "f":女の子</summary>
	private string gender = Boy;

	/// <summary>子供のバリエーション。1-3</summary>
	private int variant = 1;

	/// <summary>インゲーム演出中に表示される子供達を表示する際に使用するパネルの描画順。</summary>
	public int RenderQueue
	{
		get
		{
			return basePanel.startingRenderQueue;
		}

		set
		{
			// The mode is switched to StartAt before the value is written so the panel draws from
			// exactly this queue; the getter returns the stored start value whatever mode the
			// panel is in.
			basePanel.renderQueue = UIPanel.RenderQueue.StartAt;
			basePanel.startingRenderQueue = value;
		}
	}

	/// <summary>初期化処理。</summary>
	[ContextMenu("Init")]
	public override void Init()
	{
		base.Init();

		// Zero scale keeps the mark hidden until PlayExclamation sets it to 0.5.
		exclamationBase.localScale = Vector3.zero;
		exclamationSprite.alpha = 1;
		trailBase.SetActive(false);
	}

	/// <summary>子供の性別を設定する。</summary>
	/// <param name="_isBoy">true:男の子, false:女の子</param>
	public void SetGender(bool _isBoy)
	{
		gender = _isBoy ? Boy : Girl;
	}

	/// <summary>子供のバリエーションを設定する。</summary>
	/// <param name="_variant">1-3</param>
	public void SetVariant(int _variant)
	{
		// Out-of-range input is pulled into range: 0 becomes 1 and 7 becomes 3.
		variant = Mathf.Clamp(_variant, 1, 3);
	}

	/// <summary>
	/// 通常のポーズを取るアニメを表示する。
	/// 性別とバリエーションをもとにアニメを表示する。
	/// </summary>
	public void ShowStayPose()
	{
		// A boy with variant 2 gives "stay_m_2"; MakePixelPerfect then resizes the sprite to that
		// frame's native size.
		kidsSprite.spriteName = string.Format(SpriteNameFormat, NormalPose, gender, variant);
		kidsSprite.MakePixelPerfect();

		trailBase.SetActive(false);
	}

	/// <summary>
	/// 攻撃のポーズを取るアニメを表示する。
	/// 性別とバリエーションをもとにアニメを表示する。
	/// </summary>
	public void ShowAttackPose()
	{
		kidsSprite.spriteName = string.Format(SpriteNameFormat, AttackPose, gender, variant);
		kidsSprite.MakePixelPerfect();

		// The trail shows only in the attack pose; ShowStayPose turns it off again.
		trailBase.SetActive(true);
	}

	/// <summary>位置のオフセットを設定する。</summary>
	/// <param name="_offset">ローカルでのオフセット値</param>
	public void SetOffsetPos(Vector3 _offset)
	{
		offsetTransform.localPosition = _offset;
	}

	/// <summary>回転のオフセットを設定する。</summary>
	/// <param name="_angle">ローカルでの回転角度</param>
	public void SetOffsetRot(float _angle)
	{
		offsetTransform.localRotation = Quaternion.AngleAxis(_angle, Vector3.forward);
	}

	/// <summary>影のスケールを消す。</summary>
	public void HideShadow()
	{
		shadowBase.localScale = Vector3.zero;
	}

	/// <summary>影の拡大アニメを再生する。</summary>
	public IEnumerator ShadowScaleIn(float _time, float _scale = 1f, NikuEase.EASING _easing = NikuEase.EASING.Linear)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The scale is read after the fixed-update wait and the fade starts from the current x
		// scale, so after HideShadow the shadow grows from 0 to _scale.
		float curScale = shadowBase.localScale.x;

		yield return NORVIRIX.Fade.FloatFade((_t) =>
		{
			shadowBase.localScale = Vector3.one * NikuEase.Lerp(curScale, _scale, _t, _easing);
		}, _time);
	}

	[ContextMenu("PlayUzuUzu")]
	void InsPlayUzuUzu()
	{
		StartCoroutine(PlayUzuUzu());
	}

	public IEnumerator PlayUzuUzu()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		bool rand = NikuMath.GetRandBool();
		Vector3 start = rand ? Vector3.left : Vector3.right;
		Vector3 end = rand ? Vector3.right : Vector3.left;

		yield return NORVIRIX.Fade.FloatFade((_t) =>
		{
			// The amplitude grows from 0 to 5 with a quadratic ease-in as the 2 s fade progresses,
			// so the shake starts still and ends strongest.
			float a = NikuEase.Lerp(0f, 5f, _t, NikuEase.EASING.QuadIn);
			var pos  = NikuEase.LerpWave(Vector3.left, Vector3.right, _t, NikuEase.EASINGWAVE.SinOutInWave, 15, 0.5f);
			SetOffsetPos(pos * a);
		}, 2);

		// Restores the rest offset, which also clears any offset set through SetOffsetPos before
		// the shake.
		SetOffsetPos(Vector3.zero);
	}

	[ContextMenu("PlayExclamation")]
	void InsPlayExclamation()
	{
		StartCoroutine(PlayExclamation());
	}

	public IEnumerator PlayExclamation()
	{
		// Scale, alpha and sprite are reset on each call, so the mark replays fully even after an
		// earlier run left it faded out at 0.8 scale.
		exclamationBase.localScale = Vector3.one * 0.5f;
		exclamationSprite.alpha = 1;
		exclamationSprite.spriteName = string.Format(ExclamationFormat, NikuMath.GetRand(3, 1, true));
		exclamationSprite.MakePixelPerfect();

		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return NORVIRIX.Fade.FloatFade((_t) =>
		{
			float f = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.QuartIn);
			exclamationBase.localScale = NikuEase.Lerp(Vector3.one * 0.5f, Vector3.one * 0.8f, f, NikuEase.EASING.BackOut);
		}, 0.4f);

		yield return NORVIRIX.Fade.FloatFade((_t) =>
		{
			exclamationBase.localRotation = Quaternion.AngleAxis(
				NikuEase.LerpWave(-5, 5, _t, NikuEase.EASINGWAVE.SinOutInWave, 3, 0.5f), Vector3.forward);
		}, 0.3f);

		yield return this.WaitForFixedSeconds(0.2f);

		// After this fade the mark stays at alpha 0 and scale 0.8 until the next call or Init; a
		// whole run takes about 0.4 + 0.3 + 0.2 + 0.15 = 1.05 s plus one fixed update.
		yield return NORVIRIX.Fade.FloatFade((_t) =>
		{
			exclamationSprite.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
		},0.15f);
	}
}
