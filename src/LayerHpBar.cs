/*
 * Animates a layered HP bar, possibly split across several gauges, by changing UISprite fill
 * amounts. Each gauge has an HP layer, a damage layer and a recovery layer, and an HP value is
 * spread across gauges of G_HPGaugePoint each. Launch or SetNowHP sets the scale, SetHP records a
 * change and draws the start and target layers, and Play starts the animation. Update then
 * advances that animation each frame, moving fills at BarSpeed once DelayTime has passed. When a
 * change crosses a gauge boundary, the over-update path walks gauge by gauge until the
 * single-gauge path can finish, and each finishing path rechecks the low-HP blinking frame.
 */
using UnityEngine;
using System.Collections;

public class LayerHpBar : MonoBehaviour {	
	//---------------------------------------------------------------------
	// @brief  フィールド宣言
	//---------------------------------------------------------------------
	// HP情報
	public int MaxHP{ get; protected set; }
	/// <summary>
	/// NowHP is the target value from the last SetHP, Launch or SetNowHP call; while NowPlaying is
	/// true, the sprites may still be moving toward it.
	/// </summary>
	public int NowHP{ get; protected set; }
	
	// アニメ中表示用
	protected bool G_AnimFlag        = false;
	/// <summary>
	/// SetHP and Play do nothing while this is false; Hide clears it, and Show and Initialize set
	/// it.
	/// </summary>
	protected bool G_IsActive        = false; // GMWに非表示になる前に設定
	// HP増減用保持
	protected int G_RecoverHP        = 0;
	/// <summary>
	/// These totals add up every loss and gain passed to SetHP since G_TurnDefHP was last set, so
	/// several SetHP calls before one Play merge into one animation.
	/// </summary>
	protected int G_DamageHP         = 0;
	protected int G_TurnDefHP        = 0; // 演出開始時の初期HP
	/// <summary>
	/// HP held by one full gauge, from integer division of MaxHP by the gauge count; 1000 HP on 3
	/// gauges gives 333.
	/// </summary>
	protected int G_HPGaugePoint     = 0;
	/// <summary>
	/// One-based index of the gauge being animated; the update methods return early when it is
	/// outside 1..HpSprite.Length.
	/// </summary>
	protected int G_HPGaugeNowNum    = 0;
	protected int G_HPGaugeMaxNum    = 0;
	/// <summary>
	/// True while an animation must cross from one gauge to another; Update runs the over-update
	/// methods instead of the single-gauge ones until it clears.
	/// </summary>
	protected bool G_HPGaugeOverflg  = false;
	
	// アニメ中表示用HP
	protected int G_AnmBasehp        = 0;
	/// <summary>
	/// Values SetHP draws into the layers: base is the start HP minus all damage, damage is the
	/// start HP, and recovery is base plus all recovery.
	/// </summary>
	protected int G_AnmDmagehp       = 0;
	protected int G_AnmRecoverhp     = 0;
	
	//---------------------------------------------------------------------
	// @brief  インスペクター用宣言
	//---------------------------------------------------------------------
	// 本体
	[SerializeField] protected GameObject HpGaugeObj;
	[SerializeField] protected Transform HpGaugeObjTrans;
	
	// スプライト類
	[SerializeField] protected UISprite BaseHpSprite;
	[SerializeField] protected UISprite[] DamageHpSprite;
	[SerializeField] protected UISprite[] HpSprite;
	[SerializeField] protected UISprite[] RecoverHpSprite;
	
	// 点滅枠
	[SerializeField] protected UISprite FrameHpSprite;
	[SerializeField] protected TweenColor FrameTweenColor;

	//	バーの速度
	[SerializeField] protected float BarSpeed;

	// 遅延時間
	[SerializeField] protected float DelayTime;
	
	// gauge appear animation data.
	[SerializeField] protected GameObject HpAppearObj;
	[SerializeField] protected BossHPAppearAnimation HpAppearAnim;
	[SerializeField] protected float CrisisLine;
	private bool _G_StartAnimFlag = false;
	/// <summary>
	/// Seconds left before the bars start moving; Play loads it from DelayTime and the update paths
	/// count it down.
	/// </summary>
	protected float G_CurrentDelayTime = 1.0f;

	//---------------------------------------------------------------------
	// @brief  プロパティ
	//---------------------------------------------------------------------
	public bool NowPlaying { get { return G_AnimFlag; } }
	public bool G_StartAnimFlag { get { return _G_StartAnimFlag; } set { _G_StartAnimFlag = value; } }
	public int MaxGaugeNum { get { return G_HPGaugeMaxNum; } set { G_HPGaugeMaxNum = value; } }
	public int NowGaugeNum { get { return G_HPGaugeNowNum; } }


	//---------------------------------------------------------------------
	// @brief  Mono
	//---------------------------------------------------------------------
	private void Start()
	{
		// Initialize leaves the gauge object inactive until Show is called.
		if(!Initialize())
		{
			Debug.LogError("Initialize error:"+GetType().FullName);
		}
	}
	
	//---------------------------------------------------------------------
	// @brief  Update
	//---------------------------------------------------------------------
	protected virtual void Update()
	{
		// Nothing runs until Launch or SetNowHP has set a nonzero MaxHP.
		if(0 == MaxHP)
		{
			return;
		}
		
		// The start fill takes priority; a change animation waits until it has finished.
		if(G_StartAnimFlag)
		{
			// 登場演出
			_StartHpRecovery();
		}
		else if(G_AnimFlag)
		{
			// ゲージが上限突破しているかで分ける
			if(G_HPGaugeOverflg)
			{
				// 突破中に遅延処理入らないので、ここで設定
				if(G_CurrentDelayTime > 0)
				{
					// The crossing path counts the delay here because the over-update methods do
					// not wait on their own.
					G_CurrentDelayTime -= Time.deltaTime;
					return;
				}
				
				// 上限突破中の減少か回復か
				_OverUpdateHp();
			}
			else
			{
				// 減少か回復か
				_UpdateHp();
			}
		}
	}
	
	
	//---------------------------------------------------------------------
	// @brief  初期化
	//---------------------------------------------------------------------
	protected virtual bool Initialize()
	{
		// 枠の明滅を設定
		if(null != FrameTweenColor)
		{
			FrameTweenColor.ResetToBeginning();
			FrameTweenColor.enabled = false;
		}
		
		HpAppearObj.SetActive(false);
		
		HpGaugeObj.SetActive(false);
		G_IsActive = true;
		return true;
	}
	
	
	//---------------------------------------------------------------------
	// @brief  体力減りすぎアニメ	開始処理
	//---------------------------------------------------------------------
	protected void StartFadeFrameColor()
	{
		if(null != FrameTweenColor)
		{
			// A blink that is already running is left alone, so repeated calls from FadeFrameCheck
			// do not restart it.
			if(true == FrameTweenColor.enabled)
			{
				return;
			}
			FrameTweenColor.Play(true);
		}
	}

	//---------------------------------------------------------------------
	// @brief  体力減りすぎアニメ	停止処理
	//---------------------------------------------------------------------
	protected void StopFadeFrameColor()
	{
		if(null != FrameTweenColor)
		{
			// When the tween is already stopped, the method returns before the sprite color is
			// set, so the white reset below happens only when a running tween is stopped or no
			// tween is assigned.
			if(false == FrameTweenColor.enabled)
			{
				return;
			}
			
			// A negative amountPerDelta means the tween is running backwards; from and to are
			// exchanged before the tween is reset to its beginning.
			if(0 > FrameTweenColor.amountPerDelta)
			{
				// 始発色終始色反転
				Color tempColor	= FrameTweenColor.from;
				FrameTweenColor.from	= FrameTweenColor.to;
				FrameTweenColor.to		= tempColor;
			}
			FrameTweenColor.enabled = false;
			FrameTweenColor.ResetToBeginning();
		}
		FrameHpSprite.color = Color.white;
	}
	
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	// @brief  HPゲージ上限突破中UI遷移
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	protected void _OverUpdateHp()
	{
		// This guards the one-based index used on all three sprite arrays.
		if(HpSprite.Length < G_HPGaugeNowNum || G_HPGaugeNowNum < 1)
		{
			return;
		}
		
		// 回復値が全回復以外ならば、回復
		if(RecoverHpSprite[G_HPGaugeNowNum-1].fillAmount > HpSprite[G_HPGaugeNowNum-1].fillAmount)
		{
			_OverUpdateHpUp();
		}
		// ダメージ値が所持hp以下ならば、減少
		else if(DamageHpSprite[G_HPGaugeNowNum-1].fillAmount > HpSprite[G_HPGaugeNowNum-1].fillAmount)
		{
			_OverUpdateHpDown();
		}
		// 回復値全回復、ダメージ値が所持hpなら、描画
		else
		{
			// Reached when the current gauge has no gap left; _UpdateHpChk then snaps every layer
			// to NowHP and ends the animation.
			_UpdateHpChk();		
		}	
	}
	
	//---------------------------------------------------------------------
	// @brief  HPゲージ回復上の現在値計算
	//---------------------------------------------------------------------
	protected void _OverUpdateHpUp()
	{
		// 1本分増減
		HpSprite[G_HPGaugeNowNum-1].fillAmount += Time.deltaTime * BarSpeed;
		// The gauge fills to the top without stopping at its recovery fill, because the target
		// lies in a higher gauge.
		if(HpSprite[G_HPGaugeNowNum-1].fillAmount >= 1)
		{
			HpSprite[G_HPGaugeNowNum-1].fillAmount = 1;
			// ダメージ値は回復値まで移動
			DamageHpSprite[G_HPGaugeNowNum-1].fillAmount = HpSprite[G_HPGaugeNowNum-1].fillAmount;						
			// With 100 HP per gauge and NowHP 150, gauge 1 fills to 1 and the index becomes 2;
			// since 150 <= 200, the flag clears and _UpdateHp grows gauge 2 to its 0.5 recovery
			// fill.
			G_HPGaugeNowNum += 1;

			// Past the top gauge there is nothing left to fill, so the final state is drawn
			// directly.
			if(G_HPGaugeNowNum > G_HPGaugeMaxNum)
			{
				// 最上位のゲージなので減少値読み込んで終了
				_UpdateHpChk();
			}
			// 上項で設定した現在HP値　＜　ゲージ単体の最大値
			else if(NowHP <= G_HPGaugePoint*G_HPGaugeNowNum)
			{
				G_HPGaugeOverflg = false;
			}
		}
	}
		
	//---------------------------------------------------------------------
	// @brief  HPゲージ減少上の現在値計算
	//---------------------------------------------------------------------
	protected void _OverUpdateHpDown()
	{
		// 1本分増減
		DamageHpSprite[G_HPGaugeNowNum-1].fillAmount -= Time.deltaTime * BarSpeed;
		// The damage layer drains fully to 0 rather than to the HP fill, because the target lies
		// in a lower gauge.
		if(DamageHpSprite[G_HPGaugeNowNum-1].fillAmount <= 0)
		{
			DamageHpSprite[G_HPGaugeNowNum-1].fillAmount = 0;
			// With 100 HP per gauge and NowHP 150 starting on gauge 3, gauge 3's damage drains to
			// 0 and the index becomes 2; since 150 >= 100, the flag clears and _UpdateHp drains
			// gauge 2 down to its 0.5 HP fill.
			G_HPGaugeNowNum	-= 1;

			if(G_HPGaugeNowNum < 1)
			{
				// 最下位のゲージなので減少値読み込んで終了
				_UpdateHpChk();
			}
			// 上項で設定した減少HP値　＞　ゲージ単体の最大値(１つ下位のゲージ最大値)
			else if(NowHP >= G_HPGaugePoint*(G_HPGaugeNowNum-1))
			{
				G_HPGaugeOverflg = false;
			}

		}
	}

	//---------------------------------------------------------------------
	// @brief  HPゲージの数計算
	//---------------------------------------------------------------------
	protected int _ChkGageValtoCnt(int _val)
	{
		// Returns the one-based gauge that holds a given HP. With MaxHP 300 on 3 gauges of 100,
		// inputs 0 and 99 give 1, 100 gives 2 and 250 gives 3. An input of 300 or more, or a
		// per-gauge value of 0 or less, takes the first branch and gives the gauge count.
		int ret_cnt = 1;
		
		if(MaxHP <= _val || G_HPGaugePoint <= 0)
		{
			ret_cnt = G_HPGaugeMaxNum;
		}
		else
		{
			ret_cnt = 1 + (int)(_val/G_HPGaugePoint);
		}
		
		return ret_cnt;
	}

	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	// @brief　HP描画
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	// @brief  HP描画終了	チェック（	描画終了後、演出中のHP値事後設定		）
	//---------------------------------------------------------------------
	protected void _UpdateHpChk()
	{
		// HPゲージ数再設定
		G_HPGaugeNowNum = _ChkGageValtoCnt(NowHP);

		// 設定HP値にゲージ最終表示をリセットしておく
		setupNowGuageDisp(G_HPGaugeNowNum, NowHP, NowHP, NowHP);
		
		// Clearing the totals and moving G_TurnDefHP to NowHP makes the next SetHP measure from
		// the value now shown.
		G_HPGaugeOverflg 	= false;
		G_RecoverHP			= 0;
		G_DamageHP			= 0;
		G_TurnDefHP			= NowHP;
		G_AnimFlag			= false;
		
		FadeFrameCheck();
	}
	
	//---------------------------------------------------------------------
	// @brief  HPゲージのUI遷移
	//---------------------------------------------------------------------
	protected void _UpdateHp()
	{
		if(HpSprite.Length < G_HPGaugeNowNum || G_HPGaugeNowNum < 1)
		{
			return;
		}
		
		// 回復値が全回復以外ならば、回復
		if(RecoverHpSprite[G_HPGaugeNowNum-1].fillAmount > HpSprite[G_HPGaugeNowNum-1].fillAmount)
		{
			_UpdateHpUp();
		}
		// ダメージ値が所持hp以下ならば、減少
		else if(DamageHpSprite[G_HPGaugeNowNum-1].fillAmount > HpSprite[G_HPGaugeNowNum-1].fillAmount)
		{
			_UpdateHpDown();
		}
		// 回復値全回復、ダメージ値が所持hpなら、描画
		else
		{
			_UpdateHpChk();		
		}
	}
	
	//---------------------------------------------------------------------
	// @brief  HPゲージ回復中の現在値計算
	//---------------------------------------------------------------------
	protected void _UpdateHpUp()
	{
		// ダメージゲージ削除
		if(DamageHpSprite[G_HPGaugeNowNum-1].fillAmount > 0)
		{
			// The damage layer on this gauge is emptied at once, so no damage segment shows while
			// the HP layer grows.
			DamageHpSprite[G_HPGaugeNowNum-1].fillAmount = 0;
		}
		
		if(HpSprite[G_HPGaugeNowNum-1].fillAmount < RecoverHpSprite[G_HPGaugeNowNum-1].fillAmount)
		{
			// 予備時間消費し切るまで待機
			if(G_CurrentDelayTime > 0)
			{
				G_CurrentDelayTime -= Time.deltaTime;
				return;
			}
			
			// ゲージ増減
			HpSprite[G_HPGaugeNowNum-1].fillAmount += Time.deltaTime * BarSpeed;

			// Overshoot from the frame step is clamped to the recovery fill before the animation
			// ends.
			if(HpSprite[G_HPGaugeNowNum-1].fillAmount >= RecoverHpSprite[G_HPGaugeNowNum-1].fillAmount)
			{
				// 増減値検証
				HpSprite[G_HPGaugeNowNum-1].fillAmount = RecoverHpSprite[G_HPGaugeNowNum-1].fillAmount;

				// ダメージ値回復値まで移動
				DamageHpSprite[G_HPGaugeNowNum-1].fillAmount = HpSprite[G_HPGaugeNowNum-1].fillAmount;

				// Unlike _UpdateHpChk, this finish keeps G_HPGaugeNowNum and the fills of the
				// other gauges as they are.
				G_RecoverHP     = 0;
				G_DamageHP      = 0;
				G_TurnDefHP		= NowHP;
				G_AnimFlag      = false;
				FadeFrameCheck();
			}
		}
	}
	
	//---------------------------------------------------------------------
	// @brief  HPゲージ減少中の現在値計算
	//---------------------------------------------------------------------
	protected void _UpdateHpDown()
	{
		// ダメージ値が現在値より上ならば、減少
		if(HpSprite[G_HPGaugeNowNum-1].fillAmount < DamageHpSprite[G_HPGaugeNowNum-1].fillAmount)
		{
			// 予備時間消費し切るまで待機
			if(G_CurrentDelayTime > 0)
			{
				G_CurrentDelayTime -= Time.deltaTime;
				return;
			}

			// ゲージ増減
			DamageHpSprite[G_HPGaugeNowNum-1].fillAmount -= Time.deltaTime * BarSpeed;

			// Overshoot below the HP fill is clamped back to it.
			if(DamageHpSprite[G_HPGaugeNowNum-1].fillAmount < HpSprite[G_HPGaugeNowNum-1].fillAmount)
			{
				// 増減値検証
				DamageHpSprite[G_HPGaugeNowNum-1].fillAmount = HpSprite[G_HPGaugeNowNum-1].fillAmount;

				// 回復値ダメージ値減少まで移動	（回復はしないので念のため設定）
				RecoverHpSprite[G_HPGaugeNowNum-1].fillAmount = HpSprite[G_HPGaugeNowNum-1].fillAmount;
				
				G_RecoverHP     = 0;
				G_DamageHP      = 0;
				G_TurnDefHP 	= NowHP;
				G_AnimFlag      = false;
				FadeFrameCheck();
			}
		}
		else
		{
			// 増減値検証
			DamageHpSprite[G_HPGaugeNowNum-1].fillAmount = HpSprite[G_HPGaugeNowNum-1].fillAmount;
			
			// 回復値ダメージ値減少まで移動	（回復はしないので念のため設定）
			RecoverHpSprite[G_HPGaugeNowNum-1].fillAmount = HpSprite[G_HPGaugeNowNum-1].fillAmount;
			
			// This branch runs when the damage fill does not exceed the HP fill; the same finish
			// happens at once, without waiting for the delay.
			G_RecoverHP     = 0;
			G_DamageHP      = 0;
			G_TurnDefHP 	= NowHP;
			G_AnimFlag      = false;
			FadeFrameCheck();
		}
	}
	
	
	//--------------------------------
	// HP回復出現
	//--------------------------------
	protected void _StartHpRecovery()
	{
		// Nothing moves until the appear animation sets its flag, so the gauges stay empty while
		// it plays.
		if(HpAppearAnim._animation_flg)
		{
			if(HpSprite.Length < G_HPGaugeNowNum || G_HPGaugeNowNum < 1)
			{
				return;
			}
			
			// Gauges fill one after another, starting from the index Launch set to 1, at BarSpeed
			// fill per second.
			HpSprite[(G_HPGaugeNowNum - 1)].fillAmount += Time.deltaTime * BarSpeed;
			
			if(HpSprite[(G_HPGaugeNowNum - 1)].fillAmount >= 1.0f)
			{
				// On the last gauge, the damage and recovery layers are set full and both flags
				// are cleared, which lets Update move on to change animations.
				if(G_HPGaugeMaxNum == G_HPGaugeNowNum)
				{
					RecoverHpSprite[(G_HPGaugeNowNum - 1)].fillAmount = 1.0f;
					DamageHpSprite[(G_HPGaugeNowNum - 1)].fillAmount = 1.0f;
					
					HpAppearObj.SetActive(false);
					HpAppearAnim._animation_flg = false;
					G_StartAnimFlag = false;
				}
				else
				{
					++G_HPGaugeNowNum;
					
					if(HpSprite.Length < G_HPGaugeNowNum || G_HPGaugeNowNum < 1)
					{
						return;
					}

					// The next gauge starts empty and enabled, while the finished gauge keeps its
					// full fill.
					HpSprite[(G_HPGaugeNowNum - 1)].fillAmount = 0;
					HpSprite[(G_HPGaugeNowNum - 1)].enabled = true;
				}	
			}
		}
	}
	
	
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	// @brief　HP設定
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	// @brief  HPゲージ現在値設定		
	//---------------------------------------------------------------------
	protected void setupNowGuageDisp(int _guagenum,int _basehp,int _dmagehp,int _recoverhp)
	{
		// Each value is poured into the gauges in order, filling each up to G_HPGaugePoint before
		// moving to the next. With 100 per gauge, a value of 250 gives fills of 1, 1, 0.5 and then
		// 0 for any further gauges.
		for(int i=0;i<HpSprite.Length;++i)
		{
			if(_basehp >= G_HPGaugePoint)
			{
				HpSprite[i].fillAmount = 1;
				_basehp -= G_HPGaugePoint;
			}
			else if(_basehp > 0)
			{
				HpSprite[i].fillAmount = (float)_basehp/(float)G_HPGaugePoint;
				_basehp = 0;
			}
			else
			{
				HpSprite[i].fillAmount = 0;
			}
			
			if(_dmagehp >= G_HPGaugePoint)
			{
				DamageHpSprite[i].fillAmount = 1;
				_dmagehp -= G_HPGaugePoint;
			}
			else if(_dmagehp > 0)
			{
				DamageHpSprite[i].fillAmount = (float)_dmagehp/(float)G_HPGaugePoint;
				_dmagehp = 0;
			}
			else
			{
				DamageHpSprite[i].fillAmount = 0;
			}
			
			if(_recoverhp >= G_HPGaugePoint)
			{
				RecoverHpSprite[i].fillAmount = 1;
				_recoverhp -= G_HPGaugePoint;
			}
			else if(_recoverhp > 0)
			{
				RecoverHpSprite[i].fillAmount = (float)_recoverhp/(float)G_HPGaugePoint;
				_recoverhp = 0;
			}
			else
			{
				RecoverHpSprite[i].fillAmount = 0;
			}
		}
	}
	
	//---------------------------------------------------------------------
	// @brief  残りHPが少なくなっている場合FadeFrame表示
	//---------------------------------------------------------------------
	protected void FadeFrameCheck()
	{
		// Blinking is limited to the bottom gauge. It starts when NowHP is above 0 and that
		// gauge's HP fill is at or below CrisisLine, such as a fill of 0.2 with CrisisLine 0.25.
		// Zero HP or any higher gauge stops it.
		if(NowHP > 0 && 1 == G_HPGaugeNowNum )
		{
			if(CrisisLine >= HpSprite[G_HPGaugeNowNum-1].fillAmount)
			{
				StartFadeFrameColor();
			}
			else
			{
				StopFadeFrameColor();
			}
		}
		else
		{
			StopFadeFrameColor();
		}
	}
	
	
	//---------------------------------------------------------------------
	// @brief  HP描画準備
	//---------------------------------------------------------------------
	public void Launch(int _maxHp,int _gaugeNum=1)
	{
		MaxHP = _maxHp;
		G_HPGaugeMaxNum = _gaugeNum;
		G_HPGaugeNowNum = 1;
		// Integer division drops the remainder, so each gauge holds MaxHP divided by the gauge
		// count, rounded down.
		G_HPGaugePoint	= _maxHp / G_HPGaugeMaxNum;
		G_HPGaugeOverflg = false;
		// 設定の反映
		ResetBar();
	}

	// Bar set up.
	public void ResetBar()
	{
		// The bar starts full in value but empty in every sprite, ready for the start fill to draw
		// it up.
		NowHP = MaxHP;
		
		for(int i=0;i<HpSprite.Length;++i)
		{
			// Sprite slots beyond the gauge count are disabled so only the configured gauges show.
			if(i < G_HPGaugeMaxNum)
			{
				HpSprite[i].fillAmount = 0;
				DamageHpSprite[i].fillAmount = 0;
				RecoverHpSprite[i].fillAmount = 0;
				HpSprite[i].enabled = true;
				DamageHpSprite[i].enabled = true;
				RecoverHpSprite[i].enabled = true;
			}
			else
			{
				HpSprite[i].enabled = false;
				DamageHpSprite[i].enabled = false;
				RecoverHpSprite[i].enabled = false;
			}	
		}
		
		StopFadeFrameColor();
		
		G_RecoverHP = 0;
		G_DamageHP = 0;
		G_TurnDefHP = NowHP;
	}
	
	//---------------------------------------------------------------------
	// @brief  表示HP値設定
	//---------------------------------------------------------------------
	public void SetHP(int _hp)
	{
		if(!G_IsActive)
		{
			return;
		}
		
		// 値検証
		if(_hp <= 0)
		{
			_hp = 0;
		}
		else if(_hp >= MaxHP)
		{
			_hp = MaxHP;
		}
		
		// 減少か回復判定
		if(_hp < NowHP)
		{
			// Changes add to the running totals rather than replace them, so taking 30 and then
			// healing 20 keeps both amounts.
			G_DamageHP += NowHP - _hp;
		}
		else if(_hp > NowHP)
		{
			G_RecoverHP += _hp - NowHP;
		}
		else
		{// 現在値と同値ならば描画操作いらない
			// An unchanged value leaves the totals and the sprites untouched.
			return;
		}
		
		NowHP = _hp;
		G_HPGaugeOverflg = false;
		
		// From a start of 100, SetHP(70) gives base 70, damage 100 and recovery 70; a later
		// SetHP(90) then gives base 70, damage 100 and recovery 90.
		G_AnmBasehp 				= G_TurnDefHP - G_DamageHP;
		G_AnmDmagehp 				= G_TurnDefHP;
		G_AnmRecoverhp 				= G_AnmBasehp + G_RecoverHP;

		// This is a downward crossing: the start HP sits on a higher gauge than the base. When
		// there was both damage and recovery, the walk starts at the base gauge because the
		// animation climbs back up; otherwise it starts at the start gauge and walks down.
		if(_ChkGageValtoCnt(G_AnmBasehp) < _ChkGageValtoCnt(G_TurnDefHP))
		{
			G_HPGaugeOverflg = true;
			
			if(0 < G_DamageHP && 0 < G_RecoverHP && 0 < G_AnmBasehp + G_RecoverHP)
			{
				// 突破後から上に戻る演出で回復値から初めて終わるので、初期Hpゲージ数をbase基準に設定
				G_HPGaugeNowNum = _ChkGageValtoCnt(G_AnmBasehp);
			}
			else
			{
				G_HPGaugeNowNum = _ChkGageValtoCnt(G_AnmDmagehp);
			}
		}
		else if(_ChkGageValtoCnt(G_AnmRecoverhp) > _ChkGageValtoCnt(G_TurnDefHP) )
		{
			// This is an upward crossing, where the recovery ends on a higher gauge;
			// G_HPGaugeNowNum is left where it was.
			G_HPGaugeOverflg = true;
		}

		// ゲージに数値を再現
		setupNowGuageDisp(G_HPGaugeNowNum,G_AnmBasehp,G_AnmDmagehp,G_AnmRecoverhp);
		FadeFrameCheck();
	}

	//---------------------------------------------------------------------
	// @brief  HP描画開始
	//---------------------------------------------------------------------
	public void Play()
	{
		if(!G_IsActive)
		{
			return;
		}
		
		// The delay restarts on every Play.
		G_CurrentDelayTime = DelayTime;
		G_AnimFlag = true;
		
		// 回復したら減少値は０にする
		_ResetDmgRepStart();
	}
	
	private void _ResetDmgRepStart()
	{
		// 回復値全回復扱い
		if(0 < G_DamageHP && 0 < G_RecoverHP && 0 < G_AnmBasehp + G_RecoverHP)
		{
			// With both damage and recovery, the damage layer is dropped, so playback only grows
			// the HP layer from base to the recovery value.
			G_AnmDmagehp = 0;
			
			setupNowGuageDisp(G_HPGaugeNowNum,G_AnmBasehp,G_AnmDmagehp,G_AnmRecoverhp);
			FadeFrameCheck();
		}
	}
	
	
	//---------------------------------------------------------------------
	// @brief  非表示
	//---------------------------------------------------------------------
	public void Hide()
	{
		foreach(UISprite sp in HpSprite)
		{
			// Only the HP layer sprites are disabled here; Show re-enables all three layers.
			sp.enabled = false;
		}
		
		HpGaugeObj.SetActive(false);
		G_IsActive = false;
	}

	//---------------------------------------------------------------------
	// @brief  表示
	//---------------------------------------------------------------------
	public void Show(bool _init_flg=false)
	{
		for(int i=0;i<HpSprite.Length;++i)
		{
			if(i < G_HPGaugeMaxNum)
			{
				HpSprite[i].enabled = true;
				DamageHpSprite[i].enabled = true;
				RecoverHpSprite[i].enabled = true;
			}
			else
			{
				HpSprite[i].enabled = false;
				DamageHpSprite[i].enabled = false;
				RecoverHpSprite[i].enabled = false;
			}
		}
		
		if(_init_flg)
		{
			// Collapsing the scale lets GuageAppearAnimCr grow the gauge from nothing.
			HpGaugeObjTrans.localScale = new Vector3(0, 0, 1);
		}
		
		HpGaugeObj.SetActive(true);
		G_IsActive = true;
	}
	
	//--------------------------------
	// HP出現＋演出再利用
	//--------------------------------
	public void SetNowHP(int _gauge_num,int _now_HP,int _max_HP)
	{
		// Jumps straight to the given state with no animation or delay, and clears the totals so
		// the next SetHP measures from _now_HP. It does not change G_IsActive or activate
		// HpGaugeObj.
		NowHP = _now_HP;
		MaxHP = _max_HP;
		
		// HP入力受付し、演出判定の初期化
		G_RecoverHP = 0;
		G_DamageHP = 0;
		G_TurnDefHP = _now_HP;
		
		G_AnmBasehp 				= _now_HP;
		G_AnmDmagehp 				= _now_HP;
		G_AnmRecoverhp 				= _now_HP;
		
		G_HPGaugeMaxNum = _gauge_num;
		// As in Launch, integer division sets the HP per gauge.
		G_HPGaugePoint	= _max_HP / G_HPGaugeMaxNum;

		G_HPGaugeNowNum = _ChkGageValtoCnt(_now_HP);
		
		// 設定HP値にゲージ最終表示をリセットしておく
		setupNowGuageDisp(G_HPGaugeNowNum, _now_HP, _now_HP, _now_HP);
		// ゲージの開閉表示
		for(int i = 0; i < HpSprite.Length; ++i)
		{
			if(i < _gauge_num)
			{
				HpSprite[i].enabled = true;
				DamageHpSprite[i].enabled = true;
				RecoverHpSprite[i].enabled = true;
			}else{
				HpSprite[i].enabled = false;
				DamageHpSprite[i].enabled = false;
				RecoverHpSprite[i].enabled = false;
			}
		}
		// ゲージ本体も再表示
		HpGaugeObjTrans.localScale = Vector3.one;
	}

	// ゲージ登場予備動作
	public IEnumerator GuageAppearAnimCr()
	{
		// 極稀にアニメーターが実行出来ない場合があり、
		// そのアニメーターと同時に演出開始させているので、開始を遅らせる対応とする。
		yield return this.WaitForFixedSeconds(0.1f);
		
		HpAppearObj.SetActive(true);
		HpAppearAnim.Setup();
		
		// ゲージの表示サイズのみ、コルーチンで拡大させる。
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// The callback receives _t and sets the scale linearly between (0,0,1) and one;
			// yielding on StartCoroutine waits until that fade coroutine ends.
			HpGaugeObjTrans.localScale = NORVIRIX.Fade.Lerp(new Vector3(0, 0, 1), Vector3.one, _t, NORVIRIX.Easing.Linear);
		}, 0.2f, false));
	}
}
