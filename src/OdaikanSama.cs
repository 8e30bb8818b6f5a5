/*
 * Animates a sash being pulled and piled. PullObi fills the left sash in proportion to the pulled
 * length. Each PileObi call shows the pile and moves its sprite through three stages. SubScale
 * scales the object and every length conversion.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class OdaikanSama : BaseScript
{
	//筋肉改変時のスケール
	private float _subScale = 1f;

	//筋肉改変時のスケールのセット
	public float SubScale { set { this._subScale = value; this.transform.localScale = Vector3.one * value; } }

	[SerializeField]
	UISprite leftObi;
	[SerializeField]
	UISprite rightObi;
	[SerializeField]
	Transform obiYamaMovebase;
	[SerializeField]
	Transform obiYamaBase;
	[SerializeField]
	UISprite obiYama;
	[SerializeField]
	string spritePrefix = "obiyama_";

	private const float ObiScaleRate = 169.344f;
	private const float RightObiBaseFill = 0.26f;
	private const float RightObiBaseLength = 44.029438f;

	private float rightObiFill = RightObiBaseFill;

	private int obiYamaCond = 1;

	/// <summary>
	/// 積まれた帯のローカル位置
	/// </summary>
	public Vector3 ObiPileLocalPosition
	{
		get
		{
			return (obiYamaMovebase.localPosition + (obiYamaBase.localPosition + obiYama.transform.localPosition) * 0.392f) * _subScale;
		}
	}

	/// <summary>
	/// 積まれているSprite
	/// </summary>
	public string SpriteName
	{
		get
		{
			// Returns a format pattern, not a name; with the default prefix, stage 2 formats to
			// obiyama_002.
			return spritePrefix + "{0:000}";
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		base.Init();

		this.leftObi.fillAmount = 0f;
		this.rightObi.fillAmount = this.rightObiFill;
		this.rightObi.gameObject.SetActive(false);
		this.obiYamaMovebase.gameObject.SetActive(false);
		this.obiYamaCond = 1;
	}

	/// <summary>
	/// 現在のキャラサイズをセット
	/// </summary>
	/// <param name="_userHalfSize"></param>
	public void SetUserSize(float _userHalfSize)
	{
		// Characters narrower than the scaled base length leave the offset and fill unchanged.
		if (_userHalfSize < RightObiBaseLength * _subScale)
		{
			return;
		}

		var surplus = _userHalfSize - RightObiBaseLength * _subScale;
		// Example at scale 1: a half size of 128.7 gives a surplus of about 84.67 and a fill of
		// 0.26 + 84.67 / 169.344, about 0.76. The new fill reaches the right sash only at the next
		// Init.
		var addRate = RightObiBaseFill + (surplus / (ObiScaleRate * _subScale));

		this.obiYamaMovebase.localPosition = Vector3.right * surplus;
		this.rightObiFill = addRate;
	}

	/// <summary>
	/// おびを引っ張る
	/// </summary>
	/// <param name="length"></param>
	public void PullObi(float length)
	{
		// At scale 1, pulling 84.672 fills half of the sash.
		this.leftObi.fillAmount = length / (ObiScaleRate * _subScale);
	}

	/// <summary>
	/// おびを積む
	/// </summary>
	public void PileObi()
	{
		if (!this.rightObi.gameObject.activeSelf)
		{
			this.rightObi.gameObject.SetActive(true);
		}

		if (!this.obiYamaMovebase.gameObject.activeSelf)
		{
			this.obiYamaMovebase.gameObject.SetActive(true);
		}

		//最大値
		if (this.obiYamaCond > 3)
		{
			// Stages 1 to 3 each set a sprite once; later calls only keep the sash and pile
			// visible.
			return;
		}
			
		//カンストしたのでできたお山に移る
		if (this.obiYamaCond == 3)
		{
			// On the third stage both sashes hide, leaving only the finished pile.
			this.rightObi.gameObject.SetActive(false);
			this.leftObi.gameObject.SetActive(false);
		}

		obiYama.spriteName = string.Format(SpriteName, this.obiYamaCond);
		obiYama.MakePixelPerfect();

		this.obiYamaCond++;
	}

}
