/*
 * Animates a pair of three-joint arms from a fixed table of start and end keyframes. StartAnime
 * looks up an ARM_ANIME row, sets isAnimation, and runs a FloatFade. The fade moves both arms'
 * joint angles linearly from the row's start values to its end values over AnmTime. It also
 * computes an interpolated offset, exposed as TargetOffsetPos. ArmDownFlip and AtkCharaScale
 * adjust the arm base rotation and the body scale separately from the animation.
 */
using UnityEngine;
using System.Collections;

public class ThreeTonneShovelTwist_ArmCtrl : MonoBehaviour {

	public enum ARM_PREFAB
	{
		RT = 0,
		LT,
		CNT,
	}
	
	/// <summary>
	/// There is one value per row of G_ArmAnimationTbl, in the same order, and CNT sets the table
	/// length of 9.
	/// </summary>
	public enum ARM_ANIME
	{
		NEUTRAL = 0,
		CAPTURE,
		BROKE1,
		BROKE2,
		BROKE3,
		HOLD,
		THROWUP,
		THROWDW,
		FORROW,
		
		CNT
	}

	/// <summary>
	/// One animation step. AnmTime is the duration passed to FloatFade, and the two offsets are
	/// interpolated into TargetOffsetPos. Each angle pair gives start and end Euler angles for the
	/// matching G_Arm3, G_Arm2 or G_Arm1 array.
	/// </summary>
	public struct ArmAnimation
	{
		public float AnmTime;
		
		public Vector3 StOffset;
		public Vector3 EdOffset;
		
		public Vector3 StAngArm3;
		public Vector3 EdAngArm3;
		
		public Vector3 StAngArm2;
		public Vector3 EdAngArm2;
		
		public Vector3 StAngArm1;
		public Vector3 EdAngArm1;
		
		public ArmAnimation(float _time, Vector3 _stOffset, Vector3 _edOffset, Vector3 _stAngArm3, Vector3 _edAngArm3, Vector3 _stAngArm2, Vector3 _edAngArm2, Vector3 _stAngArm1, Vector3 _edAngArm1)
		{
			AnmTime = _time;//毎x秒
			StOffset = _stOffset;
			EdOffset = _edOffset;
			StAngArm3 = _stAngArm3;
			EdAngArm3 = _edAngArm3;
			
			StAngArm2 = _stAngArm2;
			EdAngArm2 = _edAngArm2;
			
			StAngArm1 = _stAngArm1;
			EdAngArm1 = _edAngArm1;
		}
	}

	[SerializeField]
	private Transform G_ArmBase = null;
	
	[SerializeField]
	private Transform G_BodyBase = null;

	[SerializeField]
	private Transform[] G_ArmPos = null;
	[SerializeField]
	private Transform[] G_Arm3 = null;
	[SerializeField]
	private Transform[] G_Arm2 = null;
	[SerializeField]
	private Transform[] G_Arm1 = null;

	/// <summary>
	/// True from StartAnime until the fade for that row has finished.
	/// </summary>
	private bool _AnimeFlag = false;
	/// <summary>
	/// Offset interpolated from the current row; this class only exposes it and moves nothing with
	/// it.
	/// </summary>
	private Vector3 _TargetPos = Vector3.zero;
	private float _AtkCharaScale = 1.0f;

    /// <summary>
    /// Rows are indexed by ARM_ANIME. From CAPTURE on, each row's Arm3 angles start where the
    /// previous row's end, so playing CAPTURE through FORROW in order keeps joint 3 continuous. The
    /// y offset picks up CAPTURE's end of 180 in HOLD and then runs 100, 135 and -290 through HOLD,
    /// THROWUP and THROWDW. NEUTRAL is all zeros with zero time.
    /// </summary>
    public static ArmAnimation[] G_ArmAnimationTbl = new ArmAnimation[(int)ARM_ANIME.CNT]
    { 
        new ArmAnimation(0.000f, new Vector3(  0.000f,    0.000f,    0.000f), new Vector3(  0.000f,    0.000f,    0.000f),    new Vector3(  0.000f,    0.000f,   0.000f),    new Vector3(  0.000f,    0.000f,    0.000f),    new Vector3(    0f,    0f,   0.000f),     new Vector3(    0f,    0f,   0.000f),    new Vector3(    0f,    0f,    0f),     new Vector3(    0f,    0f,    0f)), 
        new ArmAnimation(0.150f, new Vector3(  0.000f,  700.000f,    0.000f), new Vector3(  0.000f,  180.000f,    0.000f),    new Vector3(  0.000f,    0.000f,  -90.000f),    new Vector3(  0.000f,    0.000f,  -60.000f),    new Vector3(  0f, 0f,   90.000f),     new Vector3(  0f, 0f,  110.000f),    new Vector3(  0f, 0f,   20.000f),     new Vector3(  0f, 0f,   40.000f)), 
        new ArmAnimation(0.125f, new Vector3(  0.000f,    0.000f,    0.000f), new Vector3(  0.000f,    0.000f,    0.000f),    new Vector3(  0.000f,    0.000f,  -60.000f),    new Vector3(  0.000f,    0.000f,  -45.000f),    new Vector3(  0f, 0f,  110.000f),     new Vector3(  0f, 0f,   90.000f),    new Vector3(  0f, 0f,   40.000f),     new Vector3(  0f, 0f,   80.000f)), 
        new ArmAnimation(0.250f, new Vector3(  0.000f,    0.000f,    0.000f), new Vector3(  0.000f,    0.000f,    0.000f),    new Vector3(  0.000f,    0.000f,  -45.000f),    new Vector3(  0.000f,    0.000f,  -70.000f),    new Vector3(  0f, 0f,   90.000f),     new Vector3(  0f, 0f,  130.000f),    new Vector3(  0f, 0f,   80.000f),     new Vector3(  0f, 0f,    0.000f)), 
        new ArmAnimation(0.250f, new Vector3(  0.000f,    0.000f,    0.000f), new Vector3(  0.000f,    0.000f,    0.000f),    new Vector3(  0.000f,    0.000f,  -70.000f),    new Vector3(  0.000f,    0.000f,  -45.000f),    new Vector3(  0f, 0f,  130.000f),     new Vector3(  0f, 0f,   90.000f),    new Vector3(  0f, 0f,    0.000f),     new Vector3(  0f, 0f,   80.000f)), 
        new ArmAnimation(0.100f, new Vector3(  0.000f,  180.000f,    0.000f), new Vector3(  0.000f,  100.000f,    0.000f),    new Vector3(  0.000f,    0.000f,  -45.000f),    new Vector3(  0.000f,    0.000f,  -85.000f),    new Vector3(  0f, 0f,   90.000f),     new Vector3(  0f, 0f,  140.000f),    new Vector3(  0f, 0f,   80.000f),     new Vector3(  0f, 0f,   35.000f)), 
        new ArmAnimation(0.100f, new Vector3(  0.000f,  100.000f,    0.000f), new Vector3(  0.000f,  135.000f,    0.000f),    new Vector3(  0.000f,    0.000f,  -85.000f),    new Vector3(  0.000f,    0.000f,  -70.000f),    new Vector3(  0f, 0f,  140.000f),     new Vector3(  0f, 0f,  130.000f),    new Vector3(  0f, 0f,   35.000f),     new Vector3(  0f, 0f,   35.000f)), 
        new ArmAnimation(0.100f, new Vector3(  0.000f,  135.000f,    0.000f), new Vector3(  0.000f, -290.000f,    0.000f),    new Vector3(  0.000f,    0.000f,  -70.000f),    new Vector3(  0.000f,    0.000f,  -50.000f),    new Vector3(  0f, 0f,  130.000f),     new Vector3(  0f, 0f,  100.000f),    new Vector3(  0f, 0f,   30.000f),     new Vector3(  0f, 0f,  -20.000f)), 
        new ArmAnimation(0.250f, new Vector3(  0.000f,    0.000f,    0.000f), new Vector3(  0.000f,    0.000f,    0.000f),    new Vector3(  0.000f,    0.000f,  -50.000f),    new Vector3(  0.000f,    0.000f,  -70.000f),    new Vector3(  0f, 0f,  100.000f),     new Vector3(  0f, 0f,  120.000f),    new Vector3(  0f, 0f,  -20.000f),     new Vector3(  0f, 0f,    0.000f)), 
    };
	
	public bool isAnimation
	{
		get{return _AnimeFlag;}
	}
	
	public Transform ArmBase
	{
		get{return G_ArmBase;}
	}
	
	public Vector3 TargetOffsetPos
	{
		get{return _TargetPos;}
	}
	
	public float AtkCharaScale
	{
		set
		{
			_AtkCharaScale = value;
			// Only x and y are scaled; z stays 1.
			G_BodyBase.localScale = new Vector3(_AtkCharaScale,_AtkCharaScale,1.0f);
		}
		get{return _AtkCharaScale;}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	 
	}
	
	public void ArmDownFlip(bool _flipDown)
	{
		if(_flipDown == true)
		{
			// A 180 degree turn about z flips the arm base; either branch replaces all of its
			// Euler angles.
			G_ArmBase.localEulerAngles = Vector3.forward * 180.0f;
		}
		else
		{
			G_ArmBase.localEulerAngles = Vector3.zero;
		}
	}
	
	public float GetAnimeTime(ARM_ANIME _anime)
	{
		// Reads only the row's duration, without starting any animation.
		return G_ArmAnimationTbl[(int)_anime].AnmTime;
	}
	
	public void StartAnime(ARM_ANIME _anime)
	{
		_AnimeFlag = true;
		StartCoroutine(_ArmAnimation(_anime));
	}
	
	private IEnumerator _ArmAnimation(ARM_ANIME _anime)
	{
		ArmAnimation anmdat = G_ArmAnimationTbl[(int)_anime];
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=>
		{
			// Both arms, at indices 0 and 1, get the same angles, so each G_Arm array needs at
			// least two entries. Example: halfway through CAPTURE, joint 3 is at -75, joint 2 at
			// 100, joint 1 at 30, and the offset y is 440.
			for(int fcnt = 0; fcnt < 2; ++fcnt)
			{
				G_Arm3[fcnt].localEulerAngles = NikuEase.Lerp(anmdat.StAngArm3,anmdat.EdAngArm3,_t,NikuEase.EASING.Linear);
				G_Arm2[fcnt].localEulerAngles = NikuEase.Lerp(anmdat.StAngArm2,anmdat.EdAngArm2,_t,NikuEase.EASING.Linear);
				G_Arm1[fcnt].localEulerAngles = NikuEase.Lerp(anmdat.StAngArm1,anmdat.EdAngArm1,_t,NikuEase.EASING.Linear);
				_TargetPos = NikuEase.Lerp(anmdat.StOffset,anmdat.EdOffset,_t,NikuEase.EASING.Linear);
			}
		},anmdat.AnmTime,false));
		
		// The flag is cleared only after the fade coroutine has returned.
		_AnimeFlag = false;
	}
}
