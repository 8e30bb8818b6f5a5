/*
 * Controls one belt sprite per direction, indexed by the direction's integer value. Each belt can
 * be shown, given a height at a fixed width of 96, or given an alpha. SetFadeOut fades every belt
 * to zero over 0.1 s while IsFadeAnime reports true.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;
/// <summary>
/// 圧し潰す裁断機の帯
/// </summary>
public class JuukiRakubanKuzushiBelt : MonoBehaviour
{

	private const int BeltDimensionsW = 96;
	private const int BeltDimensionsH = 70;


	[SerializeField] private UISprite[] BeltSprite;
	private bool BeltFadeF;

	public bool IsFadeAnime { get { return BeltFadeF; } }

	void Awake()
	{
		// Loops over each direction up to CNT, so BeltSprite needs at least as many entries as
		// there are directions.
		for (NIKU_ENUMS.NIKUDIR dir = NIKU_ENUMS.NIKUDIR.UP; dir < NIKU_ENUMS.NIKUDIR.CNT; ++dir)
		{
			SetSize(dir, 0);
			SetDisp(dir, false);
			SetAlpha(dir, 1.0f);
		}
	}

	public void SetDisp(NIKU_ENUMS.NIKUDIR _dir			, bool _status)
	{
		BeltSprite[(int)_dir].enabled = _status;
	}

	public void SetSize(NIKU_ENUMS.NIKUDIR _dir			, int _size)
	{
		// Only the height varies; 0, as set in Awake, leaves the belt with no height.
		BeltSprite[(int)_dir].SetDimensions(BeltDimensionsW, _size);
	}

	public void SetAlpha(NIKU_ENUMS.NIKUDIR _dir		, float _alpha)
	{
		BeltSprite[(int)_dir].alpha = _alpha;
	}

	public void ClrAnime()
	{
		// Only hides the belts; alpha and size keep their last values, so after a fade the belts
		// stay transparent until SetAlpha is called again.
		for (NIKU_ENUMS.NIKUDIR dir = NIKU_ENUMS.NIKUDIR.UP; dir < NIKU_ENUMS.NIKUDIR.CNT; ++dir)
		{
			SetDisp(dir, false);
		}
	}

	public void SetFadeOut()
	{
		BeltFadeF = true;
		StartCoroutine(BeltFadeCoroutine());
	}

	private IEnumerator BeltFadeCoroutine()
	{
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			float alpha = Fade.Lerp(1.0f, 0.0f, _t, Easing.Linear);
			for (NIKU_ENUMS.NIKUDIR dir = NIKU_ENUMS.NIKUDIR.UP; dir < NIKU_ENUMS.NIKUDIR.CNT; ++dir)
			{
				SetAlpha(dir, alpha);
			}
		}, 0.10f));
		BeltFadeF = false;
	}
}
