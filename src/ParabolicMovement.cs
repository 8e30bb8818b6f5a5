/*
 * Moves its transform along an arc in local space, one frame at a time. SetUp stores the start and
 * end points, base scale and angle, speed and arc height. Play raises MoveFlag, and Update then
 * advances MoveFrame from 0 to 1 until the leg ends at ToPos. Launch is the public entry: it does
 * nothing while NowPlaying is set, otherwise it sets up the parameters and starts the coroutine
 * named OnPlay, such as the three-leg one in BoundParabolicMovement. Stop resets the movement
 * state and hides the smoke effect, and Update does nothing until Start has run Initialize.
 */
using System;
using UnityEngine;

/// <summary>
/// オブジェクトを放物線上に動かすクラス
/// </summary>
public class ParabolicMovement : MonoBehaviour {
	protected bool		Initialized;
	protected Transform MyTransform;

    protected bool MoveFlag;                        //動かすかどうか
    protected bool FirstMoveFlag;                   //SetUpをしたあと一度目のPlay用フラグ
	protected float MoveFrame;
	protected float MoveVal;						//放物線の放物線になる度合い
    protected float Speed;
	protected float Scale;							//放物線の縦の移動範囲
	protected float Angle;							//移動終了後の見栄え
    public bool NowPlaying { get; protected set; }

    [SerializeField]
    protected GameObject SmokeEffect;

    /// <summary>
    /// 移動する座標、サイズ、角度
    /// </summary>
    protected Vector3 FromPos = Vector3.zero;
    protected Vector3 ToPos = Vector3.zero;
    protected Vector3 FromScale = Vector3.one;
    protected Vector3 FromAngle = Vector3.zero;

    protected void Start()
    {
        if (!Initialize())
        {
            Debug.LogError("初期処理失敗" + gameObject.name);
        }
        // Initialized is set even when Initialize reports failure, so Update runs afterward either
        // way.
        Initialized = true;
    }
    protected void Update()
    {
        if (!Initialized)
        {
            return;
        }

        if (MoveFlag)
        {
            UpdateMoveMent();
        }
    }

    protected bool Initialize()
    {
		MyTransform = transform;			//自分のgameobject取得
        // SmokeEffect has to be assigned, since it is toggled here, in Stop and by derived legs.
        SmokeEffect.SetActive(false);       //煙エフェクトを非表示
        return true;
	}
	/// <summary>
    /// パラボラに関する処理
	/// </summary>
	protected void UpdateMoveMent()
	{
		// MoveFrame grows by Speed per second, so a leg lasts 1/Speed seconds. For example, Speed
		// 2 ends the leg after 0.5 s.
		if((MoveFrame += Time.deltaTime * Speed) >= 1f)	{
            //終了判定
            MyTransform.localPosition = ToPos;
            MyTransform.localScale = FromScale;
			MyTransform.localEulerAngles = FromAngle;
			MoveFrame = 0f;
            MoveFlag = false;
		}

		else {
            // sin(180°·t) is 0 at both ends and 1 at mid-leg, so the arc lifts y by up to MoveVal.
            // For example, t=0.5 with MoveVal 100 adds 100.
            float clopDeg = 180.0f * MoveFrame;							                                // 度数法
            float radian = (float)Math.Sin(clopDeg / 180.0 * Math.PI);                                      // 弧度法
            float move_y = MoveVal * radian;                                                                // 座標
			Vector3 pos = MyTransform.localPosition;					                                    // Transform.positionは使用しない（親と確執が発生するから）
            // x and y are interpolated linearly between FromPos and ToPos, while z keeps its
            // current value.
            pos.x = FromPos.x + ((ToPos.x - FromPos.x) * MoveFrame);
            pos.y = FromPos.y + ((ToPos.y - FromPos.y) * MoveFrame) + move_y;
			MyTransform.localPosition = pos;

            // On a first leg only, scale swells by up to Scale at mid-arc, and z rotation runs
            // linearly from 0 to Angle.
            if(FirstMoveFlag)
            {
                Vector3 scl = MyTransform.localScale;
                scl.x = FromScale.x + (Scale * radian);
                scl.y = FromScale.y + (Scale * radian);
                MyTransform.localScale = scl;
                Vector3 ang = MyTransform.localEulerAngles;
                ang.z = Angle * MoveFrame;
                MyTransform.localEulerAngles = ang;
            }
            
		}
	}
	
	protected enum WAY_TYPE
	{
		PLUS,
		MINUS
	}

    /// <summary>
    /// 呼ばれるとパラメータをセット
    /// </summary>
    /// <param name="_frompos">移動する座標setup</param>
    /// <param name="_topos">目標座標</param>
    /// <param name="_fromscl">移動するサイズ</param>
    /// <param name="_fromangle">移動する角度</param>
    /// <param name="_speed">移動スピード</param>
    /// <param name="_val">パラボラ数値</param>
    /// <param name="_scale">目標サイズ</param>
    protected void SetUp(Vector3 _frompos,Vector3 _topos,Vector3 _fromscl,Vector3 _fromangle, float _speed, float _val, float _scale, float _angle)
	{
        // SetUp only stores values and leaves MoveFrame alone. Nothing moves until Play sets
        // MoveFlag.
        FromPos = _frompos;
        ToPos = _topos;
        FromScale = _fromscl;
        FromAngle = _fromangle;
        Speed = _speed;
		MoveVal = _val;
		Scale = _scale;
        Angle = _angle;

    }

    protected void Play()
	{
		MoveFlag = true;
	}

    public void Launch(Vector3 _frompos, Vector3 _topos, Vector3 _fromscl, Vector3 _fromangle, float _speed, float _val, float _scale, float _angle)
    {
        // A Launch while one is running is dropped, and only Stop clears NowPlaying.
        if (NowPlaying)
            return;
        NowPlaying = true;
        SetUp(_frompos, _topos, _fromscl, _fromangle, _speed, _val, _scale, _angle);
        // Started by name, so the OnPlay method is looked up on this component at run time.
        StartCoroutine("OnPlay");
    }

    public void Stop()
    {
        NowPlaying = false;
        // Clearing MoveFlag and MoveFrame makes the next Launch start its first leg from t=0.
        MoveFlag = false;
        MoveFrame = 0f;
        SmokeEffect.SetActive(false);
    }
}
