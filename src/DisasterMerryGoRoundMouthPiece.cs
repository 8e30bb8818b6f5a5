/*
 * Animates a mouthpiece sprite on a base object. Equip fades it in while sliding the base from 35
 * units below up to the origin. ReverseEquip grows it, spins it half a turn and bounces it back to
 * normal size. Both entry points set the position, scale and alpha they start from before starting
 * their coroutine. Rotation is set only by ReverseEquip_Inner and Skip, so it stays at 180 degrees
 * afterwards.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 必殺技[0401B05.png]アニメーション
/// </summary>
public class DisasterMerryGoRoundMouthPiece : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private GameObject mouthPieceBase;
	[SerializeField]
	private UISprite mouthPiece;

	/// 画面外に持たせた初期位置
	private static readonly Vector3 InitialPosition = Vector3.down * 35f;

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		base.Init();

		this.mouthPiece.alpha = 0f;
		this.mouthPieceBase.transform.localPosition = InitialPosition;
		this.mouthPieceBase.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 装着アニメーション
	/// </summary>
	/// <returns></returns>
	public Coroutine Equip()
	{
		this.mouthPiece.alpha = 0f;
		this.mouthPieceBase.transform.localPosition = InitialPosition;
		this.mouthPieceBase.transform.localScale = Vector3.one;

		return StartCoroutine(this.Equip_Inner());
	}

	/// <summary>
	/// 装着アニメーションの中身
	/// </summary>
	/// <returns></returns>
	public IEnumerator Equip_Inner()
	{
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade((_t) => {
				this.mouthPiece.alpha = _t;
				// Position scales with 1 - t: at t = 0.5 the base sits 17.5 below the origin, and
				// it reaches zero at t = 1.
				this.mouthPieceBase.transform.localPosition = InitialPosition * (1 - _t);
			}, 0.5f)
		);
	}

	/// <summary>
	/// ハズレるアニメーション
	/// </summary>
	/// <returns></returns>
	public Coroutine ReverseEquip()
	{
		this.mouthPiece.alpha = 1f;
		this.mouthPieceBase.transform.localPosition = Vector3.zero;
		this.mouthPieceBase.transform.localScale = Vector3.one;

		return StartCoroutine(this.ReverseEquip_Inner());
	}

	/// <summary>
	/// ハズレるアニメーションの中身
	/// </summary>
	/// <returns></returns>
	public IEnumerator ReverseEquip_Inner()
	{
		// Three sequential phases totalling 1.0 s: scale from 1 to 1.5 in 0.2 s, rotate from 0 to
		// 180 degrees in 0.5 s, then bounce back to 1 in 0.3 s.
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade((_t) => {
				this.mouthPieceBase.transform.localScale = NikuEase.Lerp(Vector3.one, Vector3.one * 1.5f, _t, NikuEase.EASING.Linear);
			}, 0.2f)
		);

		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade((_t) => {
				var rotate = NikuEase.Lerp(0f, 180f, _t, NikuEase.EASING.ExpoInOut);
				this.mouthPieceBase.transform.localRotation = Quaternion.AngleAxis(rotate, Vector3.forward);
			}, 0.5f)
		);

		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade((_t) => {
				this.mouthPieceBase.transform.localScale = NikuEase.Lerp(Vector3.one * 1.5f, Vector3.one, _t, NikuEase.EASING.BounceOut);
			}, 0.3f)
		);
	}

	/// <summary>
	/// スキップ
	/// </summary>
	public void Skip()
	{
		// Matches the end state of ReverseEquip: opaque, centred, unit scale and turned 180
		// degrees.
		this.mouthPiece.alpha = 1f;
		this.mouthPieceBase.transform.localPosition = Vector3.zero;
		this.mouthPieceBase.transform.localScale = Vector3.one;
		this.mouthPieceBase.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.forward);
	}
}
