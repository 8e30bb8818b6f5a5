using UnityEngine;

/// <summary>
/// エフェクト表示を回転させる用クラス
/// </summary>
public class RotEffect : MonoBehaviour {
	Transform	_TransBase;

	/// <summary>現在の表示角度</summary>
	float _RotWork;

	/// <summary>展開時の角度</summary>
	public float	_RotVal;

	/// <summary>回転速度</summary>
	public float	_Speed = 1;

	void Awake(){
		_TransBase = transform;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// Turns itself back on at start, so the countdown runs once from the initial angle unless
		// ResetRot disables it.
		enabled = true;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		bool isEnd = false;
		if( enabled ){
			// Counts down from the start angle by the speed each frame and stops once it reaches
			// -1 or lower, snapping back to 0.
			_RotWork -= (float)_Speed;
			if( -1 >= _RotWork ){
				_RotWork = 0;
				isEnd = true;
			}
			_TransBase.localRotation = Quaternion.Euler( 0, 0, _RotWork );
		
			if( isEnd ){
				enabled = false;
			}
		}
	}

	/// <summary>
	/// 回転速度を指定
	/// </summary>
	/// <param name="spd">回転速度</param>
	public void SetSpeed( float spd ){
	
		_Speed = spd;
	}

	/// <summary>
	/// 演出再生
	/// </summary>
	public void SetPlay( ){

		// Restarts the countdown from the stored start angle.
		_RotWork = _RotVal;
	
		enabled = true;
	}

	/// <summary>
	/// 角度をセット
	/// </summary>
	/// <param name="rot">セットしたい角度</param>
	public void SetRot( float rot ){
		
		// Sets the angle without enabling, so it only turns after SetPlay or while still enabled.
		_RotVal = rot;
		_RotWork = _RotVal;
	}

	/// <summary>
	/// 角度リセット
	/// </summary>
	public void ResetRot(){
		enabled = false;
		_RotWork = _RotVal;
		_TransBase.localRotation = Quaternion.Euler( 0, 0, _RotWork );
	}
}
