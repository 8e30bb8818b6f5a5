/*
 * Runs a singleton that pans and zooms the ring camera held by MainSystem.G_RingCamera. The static
 * entry points (ZoomIN, ZoomINCHR, ZoomInFree, ShiftInToChr, SetZoomScale, ZoomOUT) only record a
 * tween: start and end position, a per-axis delta, start and end orthographic size, a duration in
 * G_ScrSpd, and a status of ZOOMIN or ZOOMOUT. FixedUpdate then advances that tween each physics
 * step, mirrors each position to SeqBattle.BossKoCameraPos, and on finishing moves ZOOMIN to ZOOM
 * or ZOOMOUT to READY. The coroutine wrappers call one entry point and wait, with a time budget,
 * for that state change. Every static call goes through Instance, so an awake RingCamera must
 * exist first.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// リングカメラ（ズームアップ等）
/// </summary>
public class RingCamera : MonoBehaviour {
	/// <summary>
	/// READY is idle, ZOOMIN and ZOOMOUT are running tweens, and ZOOM is the state reached when a
	/// ZOOMIN tween ends; FixedUpdate acts only on ZOOMIN and ZOOMOUT.
	/// </summary>
	public enum RINGCAMSTS
	{
		INIT = 0, READY, ZOOMIN, ZOOMOUT, ZOOM, CNT
	};

    /// <summary>
    /// The corner entries of G_ScrPos use ±SCR_VAL, which matches the X and Y pan limits at size 1:
    /// (900 - 600) / 2 = 150 and (1000 - 700) / 2 = 150.
    /// </summary>
    public const float SCR_VAL = 150.0f;					//移動値（※カメラが映すピクセル数から計算）
    public const float SCR_SPD = 0.25f;                    //デフォルトスクロール速度
    public const float DEFAULT_CAMERA_WIDTH = 600f; //カメラの基本横幅 (640 - 左右5

    public const float DEFAULT_CAMERA_HEIGHT = 700f; //カメラの基本高さ

    /// <summary>
    /// Used with the camera width and height and G_EndSIZE to derive the pan limits in G_Scr_Val_X
    /// and G_Scr_Val_Y.
    /// </summary>
    public const float CAMERA_MOVEMENT_WIDTH = 900f; //横方向の移動量(リミットを画面ギリギリにしてるから、カメラの補正値を入れて調整。。

    public const float CAMERA_MOVEMENT_HEIGHT = 1000f;//縦方向の移動量(リミットを画面ギリギリにしてるから、カメラの補正値を入れて調整。。

	/// <summary>
	/// A zoom scale is clamped to this range and then inverted into an orthographic size, so a
	/// scale of 2 gives size 0.5, and a scale of 0.5 is clamped to 1 and gives size 1.
	/// </summary>
	public const float MIN_CAMERA_ZOOM = 1f;//最小

	public const float MAX_CAMERA_ZOOM = 10f;//最大

	/// <summary>
	/// Accumulates seconds of the current tween rather than a frame count, and is compared with
	/// G_ScrSpd.
	/// </summary>
	private float G_AnmFrame;						//アニメーションフレーム数
	private Vector3 G_StaPOS;						//移動開始座標
	public Vector3 G_EndPOS;						//移動最終座標
	/// <summary>
	/// Holds the end minus the start position in x and y; z is copied from the start position and
	/// is not read by FixedUpdate.
	/// </summary>
	private Vector3 G_MovVal;						//座標移動値
	private int G_ZoomID;							//ズームID

	/// <summary>
	/// These are the tween endpoints for orthographicSize. G_EndSIZE also sets the pan limits, so
	/// each caller must write it before clamping a target.
	/// </summary>
	private float G_StaSIZE;
	private float G_EndSIZE;


    //座標データ
    public static Vector2[] G_ScrPos = new Vector2[8]
    {
	    new Vector2(-SCR_VAL, SCR_VAL),
	    new Vector2(SCR_VAL, SCR_VAL),
	    new Vector2(SCR_VAL, -SCR_VAL),
	    new Vector2(-SCR_VAL, -SCR_VAL),
	    new Vector2(0, SCR_VAL),
	    new Vector2(SCR_VAL, 0),
	    new Vector2(0, -SCR_VAL),
	    new Vector2(-SCR_VAL, 0)
    };

	/// <summary>
	/// Set by the first RingCamera to wake up, and cleared in OnDestroy only by that same object.
	/// </summary>
	private static RingCamera G_instance = null;
	public static RingCamera Instance
	{
		get{return G_instance;}
	}

	//リングカメラ状態取得
	public  RINGCAMSTS G_Status { get; set; }
	//現在のカメラアングル取得
	public  NIKU_ENUMS.ROPEINF G_ScrDir { get; set; }
	//ズームの速度
	public  float G_ScrSpd { get; set; }
	//リングのズーム位置(プロパティ)
	public Vector3 G_ScrValue
	{
		// Reads the MainSystem camera's position, which is the object every method here moves, not
		// this component's transform.
		get{return MainSystem.G_RingCamera.transform.localPosition ;}
	}



    //カメラのX方向の移動限界値（ズーム後のサイズから計算）
    private float G_Scr_Val_X
    {
        get
        {
            // At G_EndSIZE 1 the limit is 150, and at 0.5 it is (900 - 300) / 2 = 300, so a closer
            // zoom allows a wider pan.
            return (CAMERA_MOVEMENT_WIDTH - DEFAULT_CAMERA_WIDTH * G_EndSIZE) / 2;
        }
    }
    
    //カメラのY方向の移動限界値（ズーム後のサイズから計算）
    private float G_Scr_Val_Y
    {
        get
        {
            // At G_EndSIZE 1 the limit is 150, and at 0.5 it is (1000 - 350) / 2 = 325.
            return (CAMERA_MOVEMENT_HEIGHT - DEFAULT_CAMERA_HEIGHT * G_EndSIZE) / 2;
        }
    }

 

	void Awake()
	{
		// A second instance destroys its whole GameObject, so the first instance stays as
		// Instance.
		if(G_instance != null) 
		{
			Destroy(this.gameObject);
			return ;
		}

		G_instance = this;
		// Starts idle at size 1, so the first tween that gets no zoom scale keeps orthographicSize
		// at 1.
		G_Status = RINGCAMSTS.READY;
		G_ScrDir = NIKU_ENUMS.ROPEINF.ROPE_NONE;
        G_StaSIZE = 1;
        G_EndSIZE = 1;
	}

	void OnDestroy()
	{
		// Clears the static reference so Instance is null after the kept object is destroyed.
		if (G_instance == this)
		{
			G_instance = null;
		}
	}
	// Use this for initialization
	void Start () 
	{

	}
	
	//------------------------------------------------------------
	//FixedUpdate30FPS
	//------------------------------------------------------------
	void FixedUpdate()
	{
        switch (G_Status)
        {
            case RINGCAMSTS.READY:
                break;

                //リング時演出
            case RINGCAMSTS.ZOOMIN:
            case RINGCAMSTS.ZOOMOUT:
                // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step, so the tween
                // advances in fixed-step seconds.
                G_AnmFrame += Time.deltaTime;
                if (G_AnmFrame < G_ScrSpd)
                {
                    // This is the elapsed fraction, from 0 up to just under 1. For example, with
                    // G_ScrSpd 0.25 and a 0.02 step, five steps give 0.1 / 0.25 = 0.4, so the
                    // camera sits 40% of the way along G_MovVal.
                    float l_result = G_AnmFrame / G_ScrSpd;
                    MainSystem.G_RingCamera.transform.localPosition = new Vector3(
                            G_StaPOS.x + (G_MovVal.x * l_result),
                            G_StaPOS.y + (G_MovVal.y * l_result),
                            MainSystem.G_RingCamera.transform.localPosition.z);
                    // Sends the same interpolated position, with the camera's current z, to
                    // SeqBattle on every step.
                    SeqBattle.Instance.BossKoCameraPos(new Vector3(
                            G_StaPOS.x + (G_MovVal.x * l_result),
                            G_StaPOS.y + (G_MovVal.y * l_result),
                            MainSystem.G_RingCamera.transform.localPosition.z));


                    // Size is interpolated with the same fraction, so pan and zoom end together.
                    MainSystem.G_RingCamera.orthographicSize = NikuEase.Lerp(G_StaSIZE, G_EndSIZE, l_result, NikuEase.EASING.Linear);

                }
                else
                {
                    // Snaps exactly to the end values, so float error from the last partial step
                    // does not remain.
                    MainSystem.G_RingCamera.transform.localPosition = G_EndPOS;
                    MainSystem.G_RingCamera.orthographicSize = G_EndSIZE;
                    SeqBattle.Instance.BossKoCameraPos(G_EndPOS);
                    if (G_Status == RINGCAMSTS.ZOOMIN)
                    {
                        G_Status = RINGCAMSTS.ZOOM;
                    }
                    else
                    {
                        G_Status = RINGCAMSTS.READY;
                    }

                    // Leaves the start equal to the end and the delta at zero. SetZoomScale
                    // depends on this when it animates only the size.
                    G_StaPOS = G_EndPOS;
                    G_MovVal = Vector3.zero;

                    G_StaSIZE = G_EndSIZE;
                }

                break;

            case RINGCAMSTS.ZOOM:
                break;
        }
	}

    /// <summary>
    /// Budget example: with a speed of 0.25 the wait budget is 0.5 seconds. A speed of 0 gives no
    /// budget, so the predicate ends the wait on its first check unless the status is already ZOOM.
    /// </summary>
    public IEnumerator zoomInCoroutine(NIKU_ENUMS.ROPEINF _zoomDir, int _zoomId, float _zoomSpeed = RingCamera.SCR_SPD, float? _zoomScale = null)
    {
        RingCamera.ZoomIN(_zoomDir, _zoomId, _zoomspd: _zoomSpeed,_zoomScale:_zoomScale);
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var wait = _zoomSpeed * 2f;
        // The predicate returns false once the status is ZOOM. Otherwise it spends one fixed step
        // from the budget and keeps waiting only while budget remains.
        yield return this.WaitWhileFixedUpdate(() => Instance.G_Status == RingCamera.RINGCAMSTS.ZOOM ? false: ((wait -= Time.fixedDeltaTime) >0f));
    }


    public IEnumerator zoomInChrCoroutine(int _chrId, int _zoomId, float _zoomSpeed = RingCamera.SCR_SPD, float? _zoomScale = null)
    {
        // ZoomINCHR returns false unless the status is READY. Its result is ignored here, so the
        // wait still runs on the budget alone.
        RingCamera.ZoomINCHR(_chrId, _zoomId, _zoomspd: _zoomSpeed,_zoomScale:_zoomScale);
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var wait = _zoomSpeed * 2f;
        yield return this.WaitWhileFixedUpdate(() => Instance.G_Status == RingCamera.RINGCAMSTS.ZOOM ? false: ((wait -= Time.fixedDeltaTime) >0f));
    }

    public IEnumerator zoomInFreeCoroutine(float _x, float _y, float _zoomSpeed = RingCamera.SCR_SPD, bool _directFlag = false, float? _zoomScale = null)
    {
        // With _directFlag false, _x and _y are offsets from the current camera position. With it
        // true, they are absolute positions.
        RingCamera.ZoomInFree(_x, _y, _zoomspd: _zoomSpeed, _directFlag: _directFlag, _zoomScale: _zoomScale);
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var wait = _zoomSpeed * 2f;
        yield return this.WaitWhileFixedUpdate(() => Instance.G_Status == RingCamera.RINGCAMSTS.ZOOM ? false: ((wait -= Time.fixedDeltaTime) >0f));
    }

    public IEnumerator shiftInChrCoroutine(int _chrid, int _zoomid, float _zoomSpeed = RingCamera.SCR_SPD, float? _zoomScale = null)
    {
        // ShiftInToChr returns false unless the status is ZOOM or when no move is needed. The
        // status then stays ZOOM, so the wait ends at once.
        RingCamera.ShiftInToChr(_chrid, _zoomid, _zoomspd: _zoomSpeed, _zoomScale: _zoomScale);
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var wait = _zoomSpeed * 2f;
        yield return this.WaitWhileFixedUpdate(() => Instance.G_Status == RingCamera.RINGCAMSTS.ZOOM ? false: ((wait -= Time.fixedDeltaTime) >0f));
    }
    

    public IEnumerator zoomScaleCoroutine(float _zoomScale, int _zoomid, float _zoomSpeed=RingCamera.SCR_SPD)
    {
        // SetZoomScale needs READY or ZOOM, and always ends by setting ZOOMIN, so this wait ends
        // when the size tween reaches ZOOM.
        RingCamera.SetZoomScale(_zoomScale, _zoomid, _zoomSpeed);
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var wait = _zoomSpeed * 2f;
        yield return this.WaitWhileFixedUpdate(() => Instance.G_Status == RingCamera.RINGCAMSTS.ZOOM ? false: ((wait -= Time.fixedDeltaTime) >0f));
    }

    
    public IEnumerator zoomOutCoroutine(float _zoomSpeed=RingCamera.SCR_SPD)
    {
        // Does nothing unless zoomed in, matching ZoomOUT, which acts only from ZOOM.
        if (G_Status != RINGCAMSTS.ZOOM) yield break;

	    RingCamera.ZoomOUT(_zoomSpeed);
        yield return YieldInstructionCache.WaitForFixedUpdate;

	    var wait = _zoomSpeed*2f;
		// Polls once per fixed step until FixedUpdate sets READY or the budget of twice the speed
		// runs out.
		while( Instance.G_Status != RingCamera.RINGCAMSTS.READY && (wait -= Time.fixedDeltaTime) > 0f )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

    }



	/// <summary>
	/// リングカメラリセット
	/// </summary>
	public static void RingReset(){
		// Resets only the transform and the two size fields; orthographicSize and G_Status keep
		// their current values.
		MainSystem.G_RingCamera.transform.localPosition = Vector3.zero;
		MainSystem.G_RingCamera.transform.localRotation = Quaternion.Euler(Vector3.zero);
		MainSystem.G_RingCamera.transform.localScale = Vector3.one;

        Instance.G_StaSIZE = 1;
        Instance.G_EndSIZE = 1;

	}

	/// <summary>
	/// リング座標ズームイン
	/// </summary>
	/// <param name="_zoomdir">リング座標</param>
	/// <param name="_zoomid">ズームID</param>
	/// <param name="_zoomspd">リングのズーム速度</param>
	public static void ZoomIN(NIKU_ENUMS.ROPEINF _zoomdir, int _zoomid, float _zoomspd = SCR_SPD, float? _zoomScale = null)
	{
        // The size fields are written before the status check, so a call that is then refused
        // still changes G_EndSIZE and with it the pan limits used later.
        if (_zoomScale != null)
        {
            Instance.G_StaSIZE = MainSystem.G_RingCamera.orthographicSize;
            Instance.G_EndSIZE = 1f/Mathf.Clamp(_zoomScale.Value, MIN_CAMERA_ZOOM, MAX_CAMERA_ZOOM);
        }

        //リング時演出
        if (Instance.G_Status == RINGCAMSTS.READY || (Instance.G_Status == RINGCAMSTS.ZOOM && Instance.G_ZoomID == _zoomid && Instance.G_ScrDir != _zoomdir))
        {
            // The status check just above admits READY, or ZOOM with the same zoom ID and a
            // different rope direction, which re-targets the current zoom. A repeat call with the
            // same direction is ignored.
            Instance.G_ZoomID = _zoomid;
            SeqBattle.Instance.InstanceG_BoundEffect.G_BoundBreakFlag = true;
            // At zero speed only the target and the state are written. The frame counter, duration
            // and start position stay from the previous tween, and FixedUpdate compares the old
            // counter with the old duration.
            if (_zoomspd == 0f)
            {
                // Corner and edge targets come from G_ScrPos indexed by the direction's enum
                // value. These targets are not clamped to the pan limits.
                Instance.G_EndPOS = new Vector3(
                        G_ScrPos[(int) _zoomdir].x,
                        G_ScrPos[(int) _zoomdir].y,
                        MainSystem.G_RingCamera.transform.localPosition.z);
                Instance.G_Status = RINGCAMSTS.ZOOMIN;
            }
            else
            {
                Instance.G_ScrDir = _zoomdir;
                Instance.G_ScrSpd = _zoomspd;
                Instance.G_AnmFrame = 0f;
                Instance.G_StaPOS = MainSystem.G_RingCamera.transform.localPosition; 
                                    Instance.G_EndPOS = new Vector3(
                                            G_ScrPos[(int) _zoomdir].x, 
                                            G_ScrPos[(int) _zoomdir].y,
                                            MainSystem.G_RingCamera.transform.localPosition.z
                                    );
                                    // The delta is taken from the live camera position, so a tween
                                    // that starts mid-pan begins where the camera is.
                                    Instance.G_MovVal = new Vector3(
                                            Instance.G_EndPOS.x - Instance.G_StaPOS.x, 
                                            Instance.G_EndPOS.y - Instance.G_StaPOS.y, 
                                            Instance.G_StaPOS.z
                                    );
				Instance.G_Status = RINGCAMSTS.ZOOMIN;
			}
		}

	}
	
	/// <summary>
	/// リング座標ズームイン（指定キャラ）
	/// </summary>
	/// <param name="_chrid">キャラのID</param>
	/// <param name="_zoomid">ズームID</param>
	/// <param name="_zoomspd">リングのズーム速度</param>
	public static bool ZoomINCHR(int _chrid, int _zoomid, float _zoomspd = SCR_SPD, float? _zoomScale = null){
        // ZoomINCHR starts only from READY and returns false otherwise; on true, a tween or snap
        // has been queued.
        float l_x = 0f;//Vector3.x
        float l_y = 0f;//Vector3.y
		//リング時演出
		if(Instance.G_Status != RINGCAMSTS.READY){return false;}
        if (_zoomScale != null)
        {
            Instance.G_StaSIZE = MainSystem.G_RingCamera.orthographicSize;
            Instance.G_EndSIZE =1f/ Mathf.Clamp(_zoomScale.Value, MIN_CAMERA_ZOOM, MAX_CAMERA_ZOOM);
        }
        // The target is the character's position, clamped to the limits that the new G_EndSIZE
        // sets.
        Vector3 l_tag = SeqBattle.GetCharaPosi(_chrid);
        if ((l_x = l_tag.x) < (-Instance.G_Scr_Val_X))
        {
            l_x = -Instance.G_Scr_Val_X;
        }
        else if (l_x > Instance.G_Scr_Val_X)
        {
            l_x = Instance.G_Scr_Val_X;
        }

        // The target sits 85 divided by the raw, unclamped scale below the character. For example,
        // a scale of 2 lowers it by 42.5, and no scale lowers it by 85.
        if ((l_y = l_tag.y - (85f /(_zoomScale.HasValue? _zoomScale.Value:1f)) )< (-Instance.G_Scr_Val_Y))
        {
            l_y = -Instance.G_Scr_Val_Y;
        }
        else if (l_y > Instance.G_Scr_Val_Y)
        {
            l_y = Instance.G_Scr_Val_Y;
        }
        // If the clamped target equals the current position exactly, the speed is forced to 0, so
        // only the zero-speed path runs.
        if (MainSystem.G_RingCamera.transform.localPosition.x == l_x)
        {
            if (MainSystem.G_RingCamera.transform.localPosition.y == l_y)
            {
                _zoomspd = 0f;
            }
        }
        Instance.G_ZoomID = _zoomid;
		SeqBattle.Instance.InstanceG_BoundEffect.G_BoundBreakFlag = true;
		if(_zoomspd == 0f){
			Instance.G_EndPOS = new Vector3(
                    l_x,
                    l_y,
                    MainSystem.G_RingCamera.transform.localPosition.z
                );
			Instance.G_Status = RINGCAMSTS.ZOOMIN;
		}
		else{
			Instance.G_ScrDir = NIKU_ENUMS.ROPEINF.ROPE_NONE;
			Instance.G_ScrSpd = _zoomspd;
			Instance.G_AnmFrame = 0f;
			Instance.G_StaPOS = MainSystem.G_RingCamera.transform.localPosition; 
            Instance.G_EndPOS = new Vector3(
                    l_x,
                    l_y,
                                        MainSystem.G_RingCamera.transform.localPosition.z
                    );
                Instance.G_MovVal = new Vector3(
                        Instance.G_EndPOS.x - Instance.G_StaPOS.x, 
                        Instance.G_EndPOS.y - Instance.G_StaPOS.y, 
                        Instance.G_StaPOS.z
                    );
			Instance.G_Status = RINGCAMSTS.ZOOMIN;
		}
        return true;
	}
	
	/// <summary>
	/// リングを戻す
	/// </summary>
	public static void ZoomOUT(float _zoomspd = SCR_SPD){
		// The end size is reset to 1 even when the status is not ZOOM and nothing else changes.
		Instance.G_EndSIZE = 1f;
        if( Instance.G_Status == RINGCAMSTS.ZOOM )
		{
			SeqBattle.Instance.InstanceG_BoundEffect.G_BoundBreakFlag = true;
			// At zero speed the camera returns to the origin and size 1 straight away and goes to
			// READY without a tween.
			if(_zoomspd == 0f){
				MainSystem.G_RingCamera.transform.localPosition = Vector3.zero;
				SeqBattle.Instance.BossKoCameraPos(Vector3.zero);

				Instance.G_StaSIZE = 1f;
				MainSystem.G_RingCamera.orthographicSize = 1f;
				Instance.G_Status = RINGCAMSTS.READY;
			}
			else{
				// A timed zoom-out pans back to the origin and zooms from the current
				// orthographicSize back to 1.
				Instance.G_ScrSpd = _zoomspd;
				Instance.G_StaPOS = MainSystem.G_RingCamera.transform.localPosition; 
				Instance.G_AnmFrame = 0f;
				Instance.G_EndPOS = Vector3.zero;
				Instance.G_MovVal = new Vector3(
					Instance.G_EndPOS.x - Instance.G_StaPOS.x, 
					Instance.G_EndPOS.y - Instance.G_StaPOS.y, 
					Instance.G_StaPOS.z);
		
				Instance.G_StaSIZE = MainSystem.G_RingCamera.orthographicSize;
				Instance.G_Status = RINGCAMSTS.ZOOMOUT;
			}
		}
	}
	
	/// <summary>
	/// リング座標ズームイン（指定座標）
	/// </summary>
	/// <param name="_x">X座標</param>
	/// <param name="_y">Y座標</param>
	/// <param name="_zoomspd">リングのズーム速度</param>
	public static void ZoomInFree(float _x, float _y, float _zoomspd = SCR_SPD, bool _directFlag = false, float? _zoomScale = null)
	{
		float l_x = _x;
		float l_y = _y;
        if (_zoomScale != null)
        {
            Instance.G_StaSIZE = MainSystem.G_RingCamera.orthographicSize;
            Instance.G_EndSIZE = 1f/Mathf.Clamp(_zoomScale.Value,MIN_CAMERA_ZOOM, MAX_CAMERA_ZOOM);
        }
        // A relative offset is added to the current position before clamping. For example, _x = 50
        // with the camera at x = 120 and limit 150 gives 170, which clamps to 150.
        if (_directFlag == false)
		{
			l_x += MainSystem.G_RingCamera.transform.localPosition.x;
			l_y += MainSystem.G_RingCamera.transform.localPosition.y;
		}
		// Unlike ZoomIN and ZoomINCHR, this path has no status check, so it restarts a tween from
		// any state.
		SeqBattle.Instance.InstanceG_BoundEffect.G_BoundBreakFlag = true;

        if (l_x < (-Instance.G_Scr_Val_X))
        {
            l_x = -Instance.G_Scr_Val_X;
        }
        else if (l_x > Instance.G_Scr_Val_X)
        {
            l_x = Instance.G_Scr_Val_X;
        }

        if (l_y < (-Instance.G_Scr_Val_Y))
        {
            l_y = -Instance.G_Scr_Val_Y;
        }
        else if (l_y > Instance.G_Scr_Val_Y)
        {
            l_y = Instance.G_Scr_Val_Y;
        }
		// Like ZoomIN, the zero-speed path writes only the target and the state.
		if(_zoomspd == 0f){
			Instance.G_EndPOS = new Vector3(
				l_x,
				l_y,
                MainSystem.G_RingCamera.transform.localPosition.z
			);
			Instance.G_Status = RINGCAMSTS.ZOOMIN;
		}
		else{
			Instance.G_ScrDir = NIKU_ENUMS.ROPEINF.ROPE_NONE;
			Instance.G_ScrSpd = _zoomspd;
			Instance.G_AnmFrame = 0f;
			Instance.G_StaPOS = MainSystem.G_RingCamera.transform.localPosition;
            Instance.G_EndPOS = new Vector3(
                    l_x,
                    l_y,
                    MainSystem.G_RingCamera.transform.localPosition.z
                );
            Instance.G_MovVal = new Vector3(
                    Instance.G_EndPOS.x - Instance.G_StaPOS.x, 
                    Instance.G_EndPOS.y - Instance.G_StaPOS.y, 
                    Instance.G_StaPOS.z
                );
			
			Instance.G_Status = RINGCAMSTS.ZOOMIN;
		}
	}
	
	/// <summary>
	/// リング座標ズームイン（指定キャラ）
	/// </summary>
	/// <param name="_chrid">キャラのID</param>
	/// <param name="_zoomid">ズームID</param>
	/// <param name="_zoomspd">リングのズーム速度</param>
	public static bool ShiftInToChr(int _chrid, int _zoomid, float _zoomspd = SCR_SPD, float? _zoomScale = null){
        float l_x = 0f;//Vector3.x
        float l_y = 0f;//Vector3.y

		//リング時演出
		if(Instance.G_Status != RINGCAMSTS.ZOOM){return false;}

		Vector3 l_tag = SeqBattle.GetCharaPosi(_chrid);
        // G_EndSIZE is updated before the Mathf.Clamp calls below, so the limits match the size
        // being zoomed to.
        if (_zoomScale != null)
        {
            Instance.G_StaSIZE = MainSystem.G_RingCamera.orthographicSize;
            Instance.G_EndSIZE =1f/ Mathf.Clamp(_zoomScale.Value, MIN_CAMERA_ZOOM, MAX_CAMERA_ZOOM);
        }
        l_x = Mathf.Clamp(l_tag.x, -Instance.G_Scr_Val_X, Instance.G_Scr_Val_X);
        // This uses the same 85 divided by the raw scale offset as ZoomINCHR.
        l_y = Mathf.Clamp(l_tag.y - (85f /(_zoomScale.HasValue? _zoomScale.Value:1f)) , -Instance.G_Scr_Val_Y, Instance.G_Scr_Val_Y);
        // If the camera is already exactly at the target, it returns false without changing the
        // ID, flag or status, so any size just written is not animated by this call.
        if (MainSystem.G_RingCamera.transform.localPosition.x == l_x)
        {
            if (MainSystem.G_RingCamera.transform.localPosition.y == l_y)
            {
                return false;
            }
        }
        Instance.G_ZoomID = _zoomid;
		// From here on, the status goes from ZOOM back to ZOOMIN, so FixedUpdate runs the move and
		// returns to ZOOM when it finishes.
		SeqBattle.Instance.InstanceG_BoundEffect.G_BoundBreakFlag = true;
		if(_zoomspd == 0f){
			Instance.G_EndPOS = new Vector3(
				l_x,
				l_y,
                MainSystem.G_RingCamera.transform.localPosition.z
			);
			Instance.G_Status = RINGCAMSTS.ZOOMIN;
		}
		else{
			Instance.G_ScrDir = NIKU_ENUMS.ROPEINF.ROPE_NONE;
			Instance.G_ScrSpd = _zoomspd;
			Instance.G_AnmFrame = 0f;
			Instance.G_StaPOS = MainSystem.G_RingCamera.transform.localPosition; 
			Instance.G_EndPOS = new Vector3(
				l_x,
				l_y,
                MainSystem.G_RingCamera.transform.localPosition.z
			);
			Instance.G_MovVal = new Vector3(
				Instance.G_EndPOS.x - Instance.G_StaPOS.x, 
				Instance.G_EndPOS.y - Instance.G_StaPOS.y, 
				Instance.G_StaPOS.z);
			Instance.G_Status = RINGCAMSTS.ZOOMIN;
		}
        return true;
	}
	
	/// <summary>
	/// リングカメラ状態を取得する
	/// </summary>
    public static RINGCAMSTS ZoomGetSts()
    {
	    return Instance.G_Status;
	}
	
	/// <summary>
	/// ズームIDを取得
	/// </summary>
    public static int ZoomGetID()
    {
	    return Instance.G_ZoomID;
	}

    public static bool SetZoomScale(float _zoomScale, int _zoomid, float _zoomspd=SCR_SPD)
    {
        // Refused while a ZOOMIN or ZOOMOUT tween is running.
        if (Instance.G_Status != RINGCAMSTS.READY && Instance.G_Status != RINGCAMSTS.ZOOM)
        {
            return false;
        }
        Vector2 l_crt = MainSystem.G_RingCamera.transform.localPosition;
        float l_x = l_crt.x;
        float l_y = l_crt.y;

        Instance.G_StaSIZE = MainSystem.G_RingCamera.orthographicSize;
        // The clamp below uses this new size. For example, a scale of 2 gives size 0.5 and limits
        // of 300 and 325.
        Instance.G_EndSIZE = 1f/Mathf.Clamp(_zoomScale, MIN_CAMERA_ZOOM, MAX_CAMERA_ZOOM);

        if (l_x < (-Instance.G_Scr_Val_X))
        {
            l_x = -Instance.G_Scr_Val_X;
        }
        else if (l_x > Instance.G_Scr_Val_X)
        {
            l_x = Instance.G_Scr_Val_X;
        }

        if (l_y < (-Instance.G_Scr_Val_Y))
        {
            l_y = -Instance.G_Scr_Val_Y;
        }
        else if (l_y > Instance.G_Scr_Val_Y)
        {
            l_y = Instance.G_Scr_Val_Y;
        }
        // The move flag is true only when clamping to the new limits shifts the camera by at least
        // 0.01 on an axis. Zooming out can shrink the limits and pull an off-centre camera inward.
        bool l_centerFlag = Mathf.Abs(MainSystem.G_RingCamera.transform.localPosition.x - l_x) >= 0.01f ||
                            Mathf.Abs(MainSystem.G_RingCamera.transform.localPosition.y - l_y) >= 0.01f;
        Instance.G_ZoomID = _zoomid;
        SeqBattle.Instance.InstanceG_BoundEffect.G_BoundBreakFlag = true;
        if (_zoomspd == 0f)
        {
            if (l_centerFlag)
            {
                Instance.G_EndPOS = new Vector3(
                    l_x,
                    l_y,
                    MainSystem.G_RingCamera.transform.localPosition.z
                );
            }
			Instance.G_Status = RINGCAMSTS.ZOOMIN;
		}
		else{
			Instance.G_ScrDir = NIKU_ENUMS.ROPEINF.ROPE_NONE;
			Instance.G_ScrSpd = _zoomspd;
			Instance.G_AnmFrame = 0f;
            // Without a move, the start, end and delta stay as FixedUpdate left them (start equal
            // to end, delta zero), so only the size animates. For example, from (0,0) at size 1, a
            // scale of 2 zooms to 0.5 in place.
            if (l_centerFlag)
            {
                Instance.G_StaPOS = MainSystem.G_RingCamera.transform.localPosition;
                Instance.G_EndPOS = new Vector3(
                    l_x,
                    l_y,
                    MainSystem.G_RingCamera.transform.localPosition.z
                );
                Instance.G_MovVal = new Vector3(
                    Instance.G_EndPOS.x - Instance.G_StaPOS.x,
                    Instance.G_EndPOS.y - Instance.G_StaPOS.y,
                    Instance.G_StaPOS.z);
            }
			// It always finishes in ZOOMIN and so ends in ZOOM, even when the new scale is 1 and
			// the call began from READY.
			Instance.G_Status = RINGCAMSTS.ZOOMIN;
		}
        return true;
    }
}
