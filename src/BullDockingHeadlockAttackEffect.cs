/*
 * Drives a pair of horn transforms through preset angle animations. StartAnime sets the busy flag
 * and starts a coroutine that looks up a HORN_ANIME entry and lerps the mirrored horn angle from
 * its start to its end angle over its time. isAnimation stays true until that fade finishes, so
 * callers can poll it or wait GetAnimeTime seconds.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;

public class BullDockingHeadlockAttackEffect : MonoBehaviour {
	
	private const int	HornRT = 0;
	private const int	HornLT = 1;

	private const float	HornAngleStand  = -60f;
	private const float	HornAngleAttack = -25f;
	private const float	HornAngleClose  =   0f;
	private const float	HornAngleOpen   = -40f;

	// ANIME情報構造体
	public struct HornAnimation {
		public float	AnmTime;
		public float	StAng;
		public float	EdAng;
		public HornAnimation(float _time, float _stAng, float _edAng) {
			AnmTime = _time;
			StAng   = _stAng;
			EdAng   = _edAng;
		}
	}


	public enum HORN_ANIME {
		STAND,
		ATTACK,
		CLOSE,
		OPEN,

		ANM_ATTACK,
		ANM_CLOSE,
		ANM_OPEN,
		ANM_ATTACK2,
	}

	// アニメーションリスト
	public static readonly System.Collections.Generic.Dictionary<HORN_ANIME, HornAnimation> G_HornAnimationList = new System.Collections.Generic.Dictionary<HORN_ANIME, HornAnimation>()
	{
		{ HORN_ANIME.STAND,		    new HornAnimation( 0.0f,   -60, -60) },
		{ HORN_ANIME.ATTACK,	    new HornAnimation( 0.0f,   -25, -25) },
		{ HORN_ANIME.CLOSE,		    new HornAnimation( 0.0f,     0,   0) },
		{ HORN_ANIME.OPEN,		    new HornAnimation( 0.0f,   -40, -40) },

		{ HORN_ANIME.ANM_ATTACK,    new HornAnimation( 0.10f,  -60, -25) },
		{ HORN_ANIME.ANM_CLOSE,	    new HornAnimation( 0.15f,  -25,   0) },
		{ HORN_ANIME.ANM_OPEN,		new HornAnimation( 0.05f,    0, -40) },
		{ HORN_ANIME.ANM_ATTACK2,   new HornAnimation( 0.05f,  -40, -25) },
	};

	[SerializeField]
	private Transform[] G_Horn = null;

	// アニメ中フラグ
	private bool			_AnimeFlag = false;


	// 本体の角度		// 角度				
	public float BodyAngleZ {
		set {
			transform.localEulerAngles = Vector3.forward * value;
		}
	}


	// 腕の開き具合	// 角度				
	private float HornAngle {
		// The second horn gets the negated angle, so one value opens both horns symmetrically;
		// G_Horn needs at least two entries.
		set {
			G_Horn[0].localEulerAngles = Vector3.forward *  value;
			G_Horn[1].localEulerAngles = Vector3.forward * -value;
		}
	}



	// アニメーション中かどうか
	public bool isAnimation {
		get {
			return _AnimeFlag;
		}
	}


	// 指定したアニメーションのアニメ時間を取得
	public float GetAnimeTime(HORN_ANIME _anime) {
		return G_HornAnimationList[_anime].AnmTime;
	}


	// アニメ開始
	public void StartAnime(HORN_ANIME _anime) {
		_AnimeFlag = true;
		
		// Nothing stops an earlier coroutine here, so overlapping calls both write HornAngle and
		// the first one to finish clears the flag.
		StartCoroutine(_ArmAnimation(_anime));
	}



	// アニメーション
	private IEnumerator _ArmAnimation(HORN_ANIME _anime) {
		HornAnimation anmdat = G_HornAnimationList[_anime];

		yield return StartCoroutine(Fade.FloatFade((_t) => { HornAngle = NikuEase.Lerp(anmdat.StAng, anmdat.EdAng, _t); }, anmdat.AnmTime));

		_AnimeFlag = false;
	}




}
