/*
 * Shows a hit count of up to three digits beside a Hit label, and hides them two seconds after the
 * last hit. g_HitCond tracks the display: SetHitCount moves it to HIT_DISP, or to HIT_ANIMATION
 * while HitCountAnimation fades and scales the digits and label, after which it returns to
 * HIT_DISP. FixedUpdate counts the timer down only in HIT_DISP, so time spent animating does not
 * count. ClrHitCount hides everything and waits in HIT_WAIT, and Awake publishes the component
 * through Instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Hitカウント表示処理
/// </summary>
public class HitCnt : UIPartsBase
{
	private const float HIT_DISPTIME = 2.0f;

	public enum HIT_STS : int
	{
		HIT_INIT,
		HIT_WAIT,
		HIT_DISP,
		HIT_ANIMATION,
		HIT_CNT
	}

	private static HitCnt _instance = null;

	/// <summary>
	/// インスタンス
	/// </summary>
	public static HitCnt Instance
	{
		get
		{
			return _instance;
		}
	}
	
	private HIT_STS g_HitCond;
	/// <summary>
	/// Seconds left before the count hides. Each hit restarts it at HIT_DISPTIME.
	/// </summary>
	private float g_HitDispCT;

	/// <summary>
	/// Index 0 is the ones digit, 1 the tens and 2 the hundreds. SetHitCount needs at least three
	/// entries here and in g_TrnsNumList.
	/// </summary>
	[SerializeField]
	private UISprite[] g_SprNumList;
	[SerializeField]
	private UISprite g_SprHit;
	[SerializeField]
	private Transform[] g_TrnsNumList;
	[SerializeField]
	private Transform g_TrnsHit;

	/// <summary>
	/// Cleared by HideHitCount. While false, SetHitCount still updates the sprites but leaves them
	/// at zero alpha and starts no animation.
	/// </summary>
	private bool g_HitCountDispFlag = true;	// Hit演出表示フラグ


	protected override void Awake()
	{
		base.Awake();

		_instance = this;
		g_HitCond = HIT_STS.HIT_INIT;
		g_HitDispCT = 0.0f;
	}
	
	protected override bool Initialize()
	{
		for (int _cnt = 0; _cnt < g_SprNumList.Length; _cnt++)
		{
			g_SprNumList[_cnt].enabled = false;
		}

		g_SprHit.enabled = false;
		g_HitDispCT = 0.0f;

		return true;
	}

	protected override void FixedUpdate()
	{
		switch (g_HitCond)
		{
		case HIT_STS.HIT_INIT:
			break;
		case HIT_STS.HIT_WAIT:
			break;
		case HIT_STS.HIT_DISP:
			//表示中処理
			g_HitDispCT -= Time.deltaTime;

			if (g_HitDispCT <= 0.0f)
			{
				ClrHitCount();
			}
			break;

		}
	}

	/// <summary>
	/// ヒット数表示　（999を超える値は999として表示）
	/// </summary>
	/// <param name="cnt">カウント数</param>
	public void SetHitCount(int cnt)
	{
		string _sprName = string.Empty;
		int _hitCnt = cnt;

		// The label resets only when the count was not already showing.
		if (g_HitCond == HIT_STS.HIT_WAIT || g_HitCond == HIT_STS.HIT_INIT)
		{
			// Hitカウント！
			g_HitCond = HIT_STS.HIT_DISP;
			g_SprHit.enabled = true;

			g_SprHit.alpha = 0.0f;
			g_TrnsHit.localScale = new Vector3(1.3f, 1.3f, 1f);
		}

		g_HitDispCT = HIT_DISPTIME;

		// Only the display is capped. _hitCnt keeps the real count, which HitCountAnimation uses
		// to pick which digits animate; for 1234 the sprites show 999.
		if (cnt > 999)
		{
			cnt = 999;
		}

		if (cnt > 99)
		{
			_sprName = "num_hit_" + (cnt / 100).ToString();
			g_SprNumList[2].enabled = true;

			g_SprNumList[2].spriteName = _sprName;
			g_SprNumList[2].MakePixelPerfect();

			g_SprNumList[2].alpha = 0.0f;
			g_TrnsNumList[2].localScale = new Vector3(1.3f, 1.3f, 1f);
		}
		else
		{
			g_SprNumList[2].enabled = false;
		}

		if (cnt > 9)
		{
			// Drops the hundreds so the tens come next: 57 gives tens 5, and after the next
			// modulo, ones 7.
			cnt = cnt % 100;

			_sprName = "num_hit_" + (cnt / 10).ToString();
			g_SprNumList[1].enabled = true;

			g_SprNumList[1].spriteName = _sprName;
			g_SprNumList[1].MakePixelPerfect();

			g_SprNumList[1].alpha = 0.0f;
			g_TrnsNumList[1].localScale = new Vector3(1.3f, 1.3f, 1f);
		}
		else
		{
			g_SprNumList[1].enabled = false;
		}

		cnt = cnt % 10;

		_sprName = "num_hit_" + cnt.ToString();
		g_SprNumList[0].enabled = true;

		g_SprNumList[0].spriteName = _sprName;
		g_SprNumList[0].MakePixelPerfect();

		// Each digit starts clear and at 1.3 scale so the animation can fade and shrink it in.
		g_SprNumList[0].alpha = 0.0f;
		g_TrnsNumList[0].localScale = new Vector3(1.3f, 1.3f, 1f);


		// Hit演出可能ならここで演出開始する
		if (g_HitCountDispFlag)
		{
			g_HitCond = HIT_STS.HIT_ANIMATION;
			
			StartCoroutine(HitCountAnimation(_hitCnt));
		}
	}


	public void ClrHitCount()
	{
		g_HitCond = HIT_STS.HIT_WAIT;
		g_HitDispCT = 0.0f;
		g_SprHit.enabled = false;
		for (int _cnt = 0; _cnt < g_SprNumList.Length; _cnt++)
		{
			g_SprNumList[_cnt].enabled = false;
		}
	}

	private IEnumerator HitCountAnimation(int _hit_cnt)
	{
		Coroutine cr = null;
		Coroutine cr2 = null;
		Coroutine cr3 = null;
		Coroutine cr4 = null;

		// Starts the digits 0.025 s apart, ones first, with the label starting alongside the
		// hundreds. It then waits for all of them before returning to HIT_DISP.
		cr = StartCoroutine(HitNumCountAnimation(0));
		
		yield return this.WaitForFixedSeconds(0.025f);

		if (_hit_cnt > 9)
		{
			cr2 = StartCoroutine(HitNumCountAnimation(1));
			
			yield return this.WaitForFixedSeconds(0.025f);
		}

		if (_hit_cnt > 99)
		{
			cr3 = StartCoroutine(HitNumCountAnimation(2));
		}

		cr4 = StartCoroutine(HitAnimation());


		yield return cr;
		yield return cr4;
		if (_hit_cnt > 9)
		{
			yield return cr2;
		}

		if (_hit_cnt > 99)
		{
			yield return cr3;
		}

		g_HitCond = HIT_STS.HIT_DISP;
	}

	private IEnumerator HitNumCountAnimation(int _cnt)
	{
		// The alpha rise runs alongside the scale changes and is awaited at the end.
		Coroutine _cr = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			g_SprNumList[_cnt].alpha = NORVIRIX.Fade.Lerp(0.3f, 1.0f, _t, NORVIRIX.Easing.Linear);
		}, 0.025f, false));

		// Shrinks from 1.3 to 0.8 over 0.05 s, then springs back to 1 over 0.01 s.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			g_TrnsNumList[_cnt].localScale = NORVIRIX.Fade.Lerp(new Vector3(1.3f, 1.3f, 1f), new Vector3(0.8f, 0.8f, 1f), _t, NORVIRIX.Easing.Linear);
		}, 0.05f, false));

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			g_TrnsNumList[_cnt].localScale = NORVIRIX.Fade.Lerp(new Vector3(0.8f, 0.8f, 1f), Vector3.one, _t, NORVIRIX.Easing.Linear);
		}, 0.01f, false));

		yield return _cr;
	}

	private IEnumerator HitAnimation()
	{
		// Same motion as a digit, but the alpha fade is not awaited.
		StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			g_SprHit.alpha = NORVIRIX.Fade.Lerp(0.3f, 1.0f, _t, NORVIRIX.Easing.Linear);
		}, 0.025f, false));

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			g_TrnsHit.localScale = NORVIRIX.Fade.Lerp(new Vector3(1.3f, 1.3f, 1f), new Vector3(0.8f, 0.8f, 1f), _t, NORVIRIX.Easing.Linear);
		}, 0.05f, false));

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			g_TrnsHit.localScale = NORVIRIX.Fade.Lerp(new Vector3(0.8f, 0.8f, 1f), Vector3.one, _t, NORVIRIX.Easing.Linear);
		}, 0.01f, false));
	}




	/// <summary>
	/// Hitカウント演出表示を非表示にする
	/// </summary>
	public void HideHitCount()
	{
		g_HitCountDispFlag = false;
		// While the object is inactive FixedUpdate does not run, so the hide timer pauses.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Hitカウント演出表示を再表示する
	/// </summary>
	public void ShowHitCount()
	{
		g_HitCountDispFlag = true;
		gameObject.SetActive(true);
	}

}
