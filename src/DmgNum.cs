/*
 * Shows a running damage total as digit sprites. DamageAnime adds each hit to the total and, when
 * display is on, opens a one-second window in which FixedUpdate redraws the digits on every step
 * while DamageAnimation pulses the group's scale. Hide and Show toggle the sprites without
 * touching the total, and ClearDamageAnime resets the total to zero.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// コンボ表示処理/オンラインフレンド戦用
/// </summary>
public class DmgNum : MonoBehaviour
{
	/// <summary> 数値の横幅スペース </summary>
	private const float WIDTH_SPACE = 13f;
	/// <summary> 数値演出表示位置 </summary>
	private const float DMG_N_SIZE_POS = 75f;


	/// <summary>
	/// One sprite per digit, ones digit first. Digits beyond the array length are not drawn.
	/// </summary>
	[SerializeField]
	private UISprite[] G_DmgSprList;
	[SerializeField]
	private Transform G_DmgTrans;

	/// <summary> 発生中に処理を行う為のフラグ </summary>
	public bool G_HasDamageAnime { get; set; }
	/// <summary> 表示するダメージ値 </summary>
	private int G_Damage;
	/// <summary> 減算演出を行う時間 </summary>
	private float G_DmgAnimeTime;
	/// <summary> トータルダメージ値 </summary>
	private int G_AccumulateDamage;
	/// <summary> 経過時間数 </summary>
	private float G_AnimeTime;


	bool Initialize()
	{
		for (int i = 0; i < this.G_DmgSprList.Length; i++ )
		{
			this.G_DmgSprList[i].spriteName = "num_damage_00";
			this.G_DmgSprList[i].MakePixelPerfect();
			this.G_DmgSprList[i].enabled = false;
		}
		G_HasDamageAnime = false;
		return true;
	}

	void Awake()
	{
	}

	void Start()
	{
		if (!Initialize())
		{
			Debug.LogError("Initialize error:" + GetType().FullName);
		}
	}

	void FixedUpdate()
	{
		if (G_HasDamageAnime)	//演出開始
		{
			G_AnimeTime += Time.deltaTime;			//経過時間を足す
			// The step that closes the window still draws the digits. The sprites stay visible
			// afterwards until they are hidden or cleared.
			if(G_DmgAnimeTime < G_AnimeTime)		//演出を抜ける時間であれば抜ける
			{
				G_HasDamageAnime = false;
			}

			string cnt = G_Damage.ToString();
			float spWid = 0;
			// Digits are centered on 0 with 13 units between them. For 345, spWid starts at 13, so
			// sprite 0 shows 5 at 13, sprite 1 shows 4 at 0, and sprite 2 shows 3 at -13.
			spWid = 6.5f * (cnt.Length-1);		// 数字横幅表示
			for (int i = cnt.Length - 1, k = 0; i >= 0 ; i--, k++)
			{
				if (k < G_DmgSprList.Length)
				{
					if (!G_DmgSprList[k].enabled)
					{
						G_DmgSprList[k].enabled = true;
					}

					G_DmgSprList[k].transform.localPosition = new Vector3(spWid, G_DmgSprList[k].transform.localPosition.y, G_DmgSprList[k].transform.localPosition.z);		//表示位置修正
					G_DmgSprList[k].spriteName = "num_damage_0" + cnt[i].ToString();
					G_DmgSprList[k].MakePixelPerfect();

					spWid -= WIDTH_SPACE;
				}

			}
		}
	}
	/// <summary>
	/// ジャンル戦用連撃演出共通処理
	/// </summary>
	/// <param name="_val">優勢アイコンの下に表示する値</param>
	public void DamageAnime(int _val, bool _dispFlag)
	{
		G_Damage = 0;
		G_DmgAnimeTime = 1.0f;
		G_AnimeTime = 0;

		// The total grows even when display is off, so a later ShowDamageAnime shows hits made
		// while hidden.
		G_AccumulateDamage += _val;
		G_Damage = G_AccumulateDamage;

		// Hit演出非表示ならここで抜ける
		if (!_dispFlag)
		{
			return;
		}

		if (G_DmgSprList.Length > 0)
		{
			foreach (UISprite _combo_num in G_DmgSprList)
			{
				_combo_num.color = new Color(255, 255, 255);
				_combo_num.enabled = false;
			}
			G_HasDamageAnime = true;
		}
		StartCoroutine(DamageAnimation());
	}

	private IEnumerator DamageAnimation()
	{
		// Grows to 1.3 over 0.07 s, gives three quick shrink-and-grow pulses, then settles at
		// normal scale.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_DmgTrans.localScale = NORVIRIX.Fade.Lerp(Vector3.one, new Vector3(1.3f, 1.3f, 1f), _t, NORVIRIX.Easing.Linear);
		}, 0.07f, false));

		for (int _repeat_cnt = 0; _repeat_cnt < 3; _repeat_cnt++)
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				G_DmgTrans.localScale = NORVIRIX.Fade.Lerp(new Vector3(1.3f, 1.3f, 1f), Vector3.one, _t, NORVIRIX.Easing.Linear);
			}, 0.005f, false));
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				G_DmgTrans.localScale = NORVIRIX.Fade.Lerp(Vector3.one, new Vector3(1.3f, 1.3f, 1f), _t, NORVIRIX.Easing.Linear);
			}, 0.005f, false));
		}
		G_DmgTrans.localScale = Vector3.one;
	}

	public void ClearDamageAnime()
	{
		G_HasDamageAnime = false;
		G_AccumulateDamage = 0;
		foreach (UISprite _combo_num in G_DmgSprList)
		{
			_combo_num.enabled = false;
		}
	}
	/// <summary>
	/// ダメージコンボ演出表示を非表示にする
	/// </summary>
	public void HideDamageAnime()
	{
		foreach (UISprite _combo_num in G_DmgSprList)
		{
			_combo_num.enabled = false;
		}

		G_HasDamageAnime = false;
	}
	/// <summary>
	/// ダメージコンボ演出表示を再表示する
	/// </summary>
	public void ShowDamageAnime()
	{
		if (G_AccumulateDamage > 0)
		{
			// Uses the digit count of the current total; digits beyond the sprite count are
			// skipped.
			string cnt = G_Damage.ToString();
			for (int i = 0; i < cnt.Length && i < G_DmgSprList.Length; i++)
			{
				G_DmgSprList[i].enabled = true;
			}

			// G_AnimeTime is not reset here. If the one-second window has already passed,
			// FixedUpdate redraws once and then clears the flag again.
			G_HasDamageAnime = true;
		}
	}
	/// <summary>
	/// 演出表示位置設定
	/// </summary>
	/// <param name="_size"></param>
	public void SetDamagePos(float _size)
	{
		float _y = 0.0f;

		// Scales the height with _size relative to 0.56: a _size of 0.56 gives 75, and 1.12 gives
		// 150.
		_y = DMG_N_SIZE_POS * (_size / 0.56f);

		G_DmgTrans.localPosition = new Vector3(G_DmgTrans.localPosition.x, _y, G_DmgTrans.localPosition.z);
	}
}
