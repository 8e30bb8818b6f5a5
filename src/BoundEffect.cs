/*
 * Shakes the ring camera by moving its local position, in three modes that share the G_ fields and
 * the G_Bound running flag. SetBound runs a shrinking sine step along one axis every GUL_WAIT
 * seconds. SetBoundEx runs a fixed number of out-and-back bounces through _FadeIn, flips the sign
 * of G_Value after each one, and then restores the start position. SetBoundEndless jitters both
 * axes randomly around RingCamera's G_EndPOS until SetBoundFinish clears G_Bound. Each coroutine
 * waits one fixed update before it moves anything, and Awake publishes the component through
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoundEffect : MonoBehaviour
{
	/// <summary>
	/// Step interval of SetBound and the default jitter interval of the endless shake, about 1/15
	/// second.
	/// </summary>
	private const float GUL_WAIT = 0.06666667f;

	// 揺れの大きさ (SetBoundEndless): NORMAL is the 5 that most special moves pass, HAGESHII2 the 10 of
	// the hardest shakes.
	public static class BOUNDPAT
	{
		public const double NORMAL = 5.0;
		public const double HAGESHII2 = 10.0;
	}
	/// <summary>
	/// Faster jitter interval, about 1/30 second, chosen by SetBoungGulWait(true).
	/// </summary>
	private const float GUL_WAIT2 = 0.033333335f;


	/// <summary>
	/// Set in Awake, so it refers to the last BoundEffect that woke.
	/// </summary>
	public static BoundEffect instance
	{
		get;
		private set;
	}

	/// <summary>
	/// Setting this during a SetBoundEx shake stops the bounce loop and any running fade, and the
	/// camera goes back to the position it had when the shake began. Each Set call clears it.
	/// </summary>
	public bool G_BoundBreakFlag;

	private double G_Value;		//ぐらんぐらんの大きさ
	/// <summary>
	/// Total shake time in seconds. G_Anime counts down from it, and the ratio G_Anime / G_Frame
	/// sets the sine phase.
	/// </summary>
	private float G_Frame;
	private float G_Anime;
	private bool  G_Bound;
	/// <summary>
	/// Seconds left until SetBound's next step.
	/// </summary>
	private float G_Wait;
	private bool G_SideF;
    private float GulWait;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		G_Bound = false;
	}

	void FixedUpdate()
	{

	}
	/// <summary>
	/// ぐらんぐらん設定
	/// </summary>
	/// <param name="_value">ぐらんぐらんの大きさ</param>
	/// <param name="_frame">limit値</param>
	/// <param name="_sideF"></param>
	public void SetBound(double _value, float _frame = 0.50f , bool _sideF = false)
	{
		G_Bound = true;
		G_Value = _value / 2;	// v3 画面端までカメラが到達しない為、半分にして調整
		G_Frame = _frame;
		G_Anime = _frame;
		G_SideF = _sideF;
		G_Wait = 0;
		G_BoundBreakFlag = false;

		// Floors the halved size at 1, so SetBound(1) and SetBound(2) both shake by 1 unit.
		if (G_Value <= 1)
		{
			G_Value = 1;
		}

		// Snaps the shaken axis to G_EndPOS first, so the steps start from the resting position.
		if (G_SideF)
		{
			MainSystem.G_RingCamera.transform.localPosition = new Vector3(RingCamera.Instance.G_EndPOS.x, MainSystem.G_RingCamera.transform.localPosition.y, MainSystem.G_RingCamera.transform.localPosition.z); 
		}
		else
		{
			MainSystem.G_RingCamera.transform.localPosition = new Vector3(MainSystem.G_RingCamera.transform.localPosition.x, RingCamera.Instance.G_EndPOS.y, MainSystem.G_RingCamera.transform.localPosition.z);
		}

		StartCoroutine(_Bound());
	}

	private IEnumerator _Bound()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while(G_Bound)
		{
			bool _anime_f = false;
			float _gul	  = 0;
			double _zang  = 0;

			// Both timers fall by the frame time on each fixed step. G_Wait starts at 0, so the
			// first step moves at once.
			G_Anime -= Time.deltaTime;
			G_Wait -= Time.deltaTime;
			// Once time runs out the loop ends after this pass. _gul stays 0 here, so the last
			// pass does not move the camera.
			if (G_Anime <= 0)
			{
				_anime_f = true;
				G_Bound = false;
			}
			else if (G_Wait <= 0)
			{
				G_Wait = GUL_WAIT;
				_anime_f = true;
				// The phase falls from 90 to 0 degrees as time runs out, so the step shrinks
				// toward zero. With _value 10 and _frame 0.5, G_Value is 5; at 0.25 s left the
				// phase is 45 degrees and the step is about 3.54.
				_zang = 90 * G_Anime/G_Frame;
				_gul  = (float) (G_Value * System.Math.Sin(_zang / 180 * System.Math.PI));

				// Steps point toward G_EndPOS on the shaken axis: negative when the camera is past
				// it, positive when it is at or below it.
				if (G_SideF)
				{
					if (MainSystem.G_RingCamera.transform.localPosition.x > RingCamera.Instance.G_EndPOS.x)
					{
						_gul *= -1;
					}
				}
				else
				{
					if (MainSystem.G_RingCamera.transform.localPosition.y > RingCamera.Instance.G_EndPOS.y)
					{
						_gul *= -1;
					}
				}
			}

			// Steps are added to the current position rather than set as an offset from G_EndPOS.
			if (_anime_f)
			{
				if (G_SideF)
				{
					MainSystem.G_RingCamera.transform.localPosition = new Vector3(MainSystem.G_RingCamera.transform.localPosition.x + _gul, MainSystem.G_RingCamera.transform.localPosition.y, MainSystem.G_RingCamera.transform.localPosition.z); 
				}
				else
				{
					MainSystem.G_RingCamera.transform.localPosition = new Vector3(MainSystem.G_RingCamera.transform.localPosition.x, MainSystem.G_RingCamera.transform.localPosition.y + _gul, MainSystem.G_RingCamera.transform.localPosition.z);
				}
			}


			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
	/// <summary>
	/// ぐらんぐらんフラグ返し
	/// </summary>
	/// <returns></returns>
	public bool ChkBoundEnd()
	{
		// True while a shake is still running.
		return G_Bound;
	}

	/// <summary>
	/// 【カメラを反対方向にも揺らしたい用】
	/// limit値より～攻撃値を使った処理に変更
	/// エフェクト表示時間の間_ぐらぐらを発動する
	/// 【_iniPosを同時に使うと動きません(ソースコード上で調整)】
	/// ぐらんぐらんの動く分 最初から最大値の半分の幅を取るようにしている為
	/// それを考慮しカメラを修正するソースも入っている.
	/// </summary>
	/// <param name="_value"></param>
	/// <param name="_frame"></param>
	/// <param name="_sideF"></param>
	/// <param name="_boundNum"></param>
	/// <param name="_MaxInF"></param>
	public void SetBoundEx(double _value, float _frame = 0.50f , bool _sideF = false , int _boundNum = 15, bool _MaxInF = false)
	{
		// A call made while any shake is running is ignored.
		if (G_Bound)
		{
			return;
		}

		G_Bound = true;
		G_Anime = _frame;
		G_SideF = _sideF;
		G_Wait = 0f;
		// Same floor of 1 as SetBound, but applied to a third of the value: _value 15 gives 5, and
		// _value 2 gives 1.
		G_Value = _value / 3;	// v3 画面端までカメラが到達しない為、3分の1にして調整
		G_Frame = _frame;

		G_BoundBreakFlag = false;

		if (G_Value <= 1)
		{
			G_Value = 1;
		}
		
		StartCoroutine(_ExBound(_boundNum, _MaxInF));
	}

	private IEnumerator _ExBound(int _boundNum , bool _MaxInF)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Start position that every exit of the bounce loop restores.
		Vector3 _iniPos = MainSystem.G_RingCamera.transform.localPosition;

		if (G_BoundBreakFlag)
		{
			MainSystem.G_RingCamera.transform.localPosition = _iniPos;
			G_Bound = false;
			yield break;
		}

		float _gul = 0f;
		double _zang = 0;
		// Each bounce gets an equal share of the time, so 0.5 s over the default 15 bounces is
		// about 0.033 s each.
		float _boundRate = G_Frame / _boundNum;	//2で割ったものが１Bondの時間

		// G_Anime falls by one frame time per bounce, not by the bounce's length.
		for (int i = 0; _boundNum > i; i++)
		{
			G_Anime -= Time.deltaTime;
			G_Wait -= Time.deltaTime;
			// A G_Value of 0, which only SetBoundValue can set, ends the bounces.
			if (G_Value == 0)
			{
				break;
			}
			if (G_Wait == 0)
			{
				yield break;
			}

			_zang = 90 * G_Anime / G_Frame;
			_gul = (float)(G_Value * System.Math.Sin(_zang / 180 * System.Math.PI));
			// _gul becomes the absolute target coordinate on the shaken axis: the current position
			// plus the signed offset.
			if (G_SideF)
			{
				_gul = _gul <= 0 ? MainSystem.G_RingCamera.transform.localPosition.x + _gul : MainSystem.G_RingCamera.transform.localPosition.x + _gul;
			}
			else
			{
				_gul = _gul <= 0 ? MainSystem.G_RingCamera.transform.localPosition.y + _gul : MainSystem.G_RingCamera.transform.localPosition.y + _gul;
			}


			if (G_BoundBreakFlag)
			{
				break;
			}
			// Waits for the whole bounce. _FadeIn returns the camera to where the bounce started.
			yield return StartCoroutine(_FadeIn(_boundRate,_gul ,_MaxInF));
			if (G_BoundBreakFlag)
			{
				break;
			}
			// Flipping the sign sends the next bounce the other way.
			G_Value *= -1;

		}
		G_Bound = false;

		MainSystem.G_RingCamera.transform.localPosition = _iniPos;
		yield break;
	}

	/// <summary>
	/// 直接代入で置く分には問題ありませんか？関数内限定です
	/// ゆっくり目になっておりますが大丈夫だと思います
	/// </summary>
	/// <returns></returns>
	private IEnumerator _FadeIn(float _boundRate , double _value ,bool _MaxInF )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// _iniPos and _nowPos hold the same position, and the fades run between it and the target
		// _pos.
		Vector3 _iniPos = MainSystem.G_RingCamera.transform.localPosition;

		if (G_BoundBreakFlag)
		{
			MainSystem.G_RingCamera.transform.localPosition = _iniPos;
			G_Bound = false;
			yield break;
		}
	
		Vector3 _pos;
		if (G_SideF)
		{
			_pos = new Vector3 ((float)_value, MainSystem.G_RingCamera.transform.localPosition.y, MainSystem.G_RingCamera.transform.localPosition.z);
		}
		else
		{
			_pos = new Vector3 (MainSystem.G_RingCamera.transform.localPosition.x, (float)_value, MainSystem.G_RingCamera.transform.localPosition.z);
		}
		//上記の条件に当てはまらない場合は動かない
		if (G_Wait == 0)
		{
			MainSystem.G_RingCamera.transform.localPosition = _iniPos;
			yield break;
		}

		//今の揺れ具合を指すように
		Vector3 _nowPos = new Vector3 (MainSystem.G_RingCamera.transform.localPosition.x, MainSystem.G_RingCamera.transform.localPosition.y, MainSystem.G_RingCamera.transform.localPosition.z);

		NORVIRIX.Fade tmpfade = new NORVIRIX.Fade();

		// With _MaxInF the camera starts at the full offset and eases back over the whole bounce.
		// Otherwise it eases out over half the time and back over the other half.
		if (_MaxInF)
		{
			yield return StartCoroutine(tmpfade.FloatFade_Stoppable(delegate(float _t)
			                                                        { 
				if (G_BoundBreakFlag)
				{
					// A break set mid-fade stops the fade and puts the camera back at the bounce's
					// start.
					tmpfade.StopCurrentFade();
					MainSystem.G_RingCamera.transform.localPosition = _iniPos;
				}
				else
				{
					MainSystem.G_RingCamera.transform.localPosition = NORVIRIX.Fade.Lerp(_pos ,_nowPos , _t, NORVIRIX.Easing.Linear);
				}


			}, _boundRate,false));
		}
		else
		{
			yield return StartCoroutine(tmpfade.FloatFade_Stoppable(delegate(float _t)
			                                                        { 
				if (G_BoundBreakFlag)
				{
					tmpfade.StopCurrentFade();
					MainSystem.G_RingCamera.transform.localPosition = _iniPos;
				}
				else
				{
					MainSystem.G_RingCamera.transform.localPosition = NORVIRIX.Fade.Lerp(_nowPos , _pos, _t, NORVIRIX.Easing.Linear);
				}

				
			}, _boundRate/2,false));
			
			yield return StartCoroutine(tmpfade.FloatFade_Stoppable(delegate(float _t)
			                                                        { 
				if (G_BoundBreakFlag)
				{
					tmpfade.StopCurrentFade();
					MainSystem.G_RingCamera.transform.localPosition = _iniPos;
				}
				else
				{			
					MainSystem.G_RingCamera.transform.localPosition = NORVIRIX.Fade.Lerp(_pos ,_nowPos , _t, NORVIRIX.Easing.Linear);
				}

				
			}, _boundRate/2,false));

		}
		// The camera ends each bounce exactly at its start, whatever the last fade step left.
		MainSystem.G_RingCamera.transform.localPosition = _iniPos;
		yield break;
	}

	/// <summary>
	/// 時間再生度外視検証用...カメラのぐらぐら時間をLoop中に置き去りにして止める
	/// </summary>
	/// <param name="_value"></param>
	public void SetBoundEndless(double _value = BOUNDPAT.NORMAL)
	{
		// Unlike the other modes, the size is used as given, with no halving, thirds or floor of
		// 1. The timers stay 0 because only SetBoundFinish ends this mode.
		G_Bound = true;
		G_Value = _value;		//ぐらんぐらんの大きさ
		G_Frame = 0;
		G_Anime = 0;
		G_Wait = 0;
		G_BoundBreakFlag = false;

        // Starting resets the interval to the slower one, so SetBoungGulWait(true) must come after
        // this call.
        GulWait = GUL_WAIT;

		//強制的にNowPositionを指定
		MainSystem.G_RingCamera.transform.localPosition = new Vector3(RingCamera.Instance.G_EndPOS.x, RingCamera.Instance.G_EndPOS.y, MainSystem.G_RingCamera.transform.localPosition.z);
		
		StartCoroutine(_BoundEndless());
	}

	private IEnumerator _BoundEndless()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float _gul = 0f;

		while(G_Bound)
		{
			// G_Value is read on each pass, so SetBoundValue changes the size of a running shake.
			// NORMAL 5 gives offsets within 10 either way on x and y.
			_gul = (float)(G_Value * 2);
			float _randx = (float)NikuMath.GetRandF(-_gul,_gul);
			float _randy = (float)NikuMath.GetRandF(-_gul,_gul);

			MainSystem.G_RingCamera.transform.localPosition = new Vector3(RingCamera.Instance.G_EndPOS.x + _randx, RingCamera.Instance.G_EndPOS.y + _randy, MainSystem.G_RingCamera.transform.localPosition.z);

            yield return this.WaitForFixedSeconds(GulWait);
		}
		// Leaves the camera at G_EndPOS on both axes once SetBoundFinish clears the flag.
		MainSystem.G_RingCamera.transform.localPosition = new Vector3(RingCamera.Instance.G_EndPOS.x, RingCamera.Instance.G_EndPOS.y, MainSystem.G_RingCamera.transform.localPosition.z);

	}

	/// <summary>
	/// 時間再生度外視検証用...カメラのぐらぐら時間を終了する
	/// </summary>
	public void SetBoundFinish()
	{
		G_Bound = false;
	}

	public void SetBoundValue(double _value)
	{
		G_Value = _value;
	}

    public void SetBoungGulWait(bool _setflg)
    {
        if (!_setflg)
        {
            GulWait = GUL_WAIT;
        }
        else
        {
            GulWait = GUL_WAIT2;
        }
    }

	/// <summary>
	/// Runs as the caller's coroutine: an endless shake of _boundValue that stops after _takeTime
	/// seconds.
	/// </summary>
	public IEnumerator CallBoundEndless(double _boundValue, float _takeTime)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SetBoundEndless(_boundValue);
		yield return this.WaitForFixedSeconds(_takeTime);
		SetBoundFinish();
	}
}
