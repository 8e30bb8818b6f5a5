/*
 * Drives one character icon in the battle HUD. It paints the portrait, attribute background, frame
 * and equipment badges from deck data, and shows a two-digit skill countdown that is swapped for a
 * ready mark: the OK mark in PvE, or a special-ball or KKD mark with a glow in PvP. Several entry
 * points branch on SeqBattle.isPvpMode into a PVE or PVP variant. Touch handling splits a press
 * into two cases: a short tap is reported on release through Send, and a long press is reported
 * from FixedUpdate after 0.3 s. Count changes either redraw through SetChrDispNum or queue through
 * SetSkillChargeCntList, which animates one queued value at a time in arrival order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using NORVIRIX;


public class ChrInfo
	: UIPartsBase
{
	private enum CONF_STS
	{
		CONF_INIT = 0, CONF_READY, CONF_FADE,
		CONF_CNT,
	}
	private CONF_STS _ConfState;
	/// <summary>
	/// These are x positions for the ones digit: 12 when a tens digit sits to its left, and 4 when
	/// the ones digit stands alone.
	/// </summary>
	public const float NUM_DISP_DX10 = 12, NUM_DISP_DX01 = 4;

	// スロット: the player's four characters take slots 0 to 3 (one ChrInfo icon each) and the
	// enemies follow from 4; a PvP ring holds eight characters, four to each team.
	public const int SLOTID_MYPC_TOP = 0;
	public const int SLOTMAX_MYPC = 4;
	public const int SLOTID_CHARAEM_TOP = SLOTMAX_MYPC;
	public const int CHRSLOTMAX_MYPC = BattleManager.PVP_UNIT_COUNT;
	
	
	/// <summary>
	/// Holds clamped count values still to animate. SetSkillChargeCntList appends to it and
	/// ChrSkillChageDispNum consumes from the front, so values show in the order they arrived.
	/// </summary>
	private List<int> SkillChargeCntList;
	
	/// <summary>
	/// The background format takes two arguments, a rarity band and then the attribute number. The
	/// frame and attribute icon formats take only the attribute number.
	/// </summary>
	private const string SpriteNameFormatIconBg = "icnL_bg{0}_{1}";
	private const string SpriteNameFormatFrame = "icnL_frame{0}";
	private const string SpriteNameFormatAttrIcon = "icnL_type{0}";
	[SerializeField] private UISprite BgSprite;
	[SerializeField] private UISprite FrameSprite;
	[SerializeField] private UISprite AtrributeIcon;
	[SerializeField] private UISprite CounterBgSprite;
	/// <summary>
	/// Holds the last count shown or queued, always in 0 to 99. It decides whether the tens digit
	/// appears and, in PvE, whether the OK mark replaces the digits.
	/// </summary>
	private int SkillCT;
	private int ObjIndex;
	[NonSerialized]public int CharaID;
	private const float intervalAction = 0.2f;
	[SerializeField] private UISprite Num10Sprite;
	[SerializeField] private UISprite Num01Sprite;
	[SerializeField] private Transform NumSpriteTrans;
	[SerializeField] private UISprite OKSprite;
	
	[SerializeField] private TweenScale TweenOKMark;		
	[SerializeField] private Transform TransOKMark;
	[SerializeField] private UISprite MaskSprite;
	[SerializeField] private UITexture ThumbNailTexture;
	[SerializeField] private GameObject DeckTurnEffectObj;
	[SerializeField] private GameObject DeckSkillEffectObj;
	[SerializeField] private GameObject DeckSkillActEffectObj;
	[SerializeField] private GameObject DeckSkillCountEffectObj;
	[SerializeField] private DeckTurnEffect DeckTurnEffect;
	[SerializeField] private DeckSkillEffect DeckSkillEffect;
	[SerializeField] private DeckSkillActEffect DeckSkillActEffect;
	[SerializeField] private GameObject HeroNicknameObj;
	[SerializeField] private UILabel HeroNickname;
	[SerializeField] private GameObject NumEffectObj;
	[SerializeField] private Transform NumEffectTrans;
	[SerializeField] private UISprite NumEffectSprite;

	[SerializeField] private UISprite equipmentFrameSprite;
	/// <summary>
	/// Created on first read when no sprite was wired in the inspector. A new sprite from the
	/// background's atlas is added to this object at (37, -37), and later reads return that same
	/// instance.
	/// </summary>
	public UISprite EquipmentFrameSprite {
		get {
			if (this.equipmentFrameSprite == null) {
				// 装備フレームスプライト
				this.equipmentFrameSprite = NGUITools.AddSprite(this.gameObject, this.BgSprite.atlas, "frame_cjn_Item");
				this.equipmentFrameSprite.transform.localPosition = new Vector3(37.0F, -37.0F);
				this.equipmentFrameSprite.MakePixelPerfect();
				this.equipmentFrameSprite.gameObject.name = "4.EquipmentFrame Sprite";
			}

			return this.equipmentFrameSprite;
		}
	}

	[SerializeField] private UISprite equipmentIconSprite;
	/// <summary>
	/// Created lazily like the frame, at the same offset. Reading EquipmentFrameSprite for its
	/// depth builds the frame too if it doesn't exist yet, so asking for the icon first creates
	/// both.
	/// </summary>
	public UISprite EquipmentIconSprite {
		get {
			if (this.equipmentIconSprite == null) {
				// 装備アイコンスプライト
				this.equipmentIconSprite = NGUITools.AddSprite(this.gameObject, this.BgSprite.atlas, string.Empty);
				this.equipmentIconSprite.transform.localPosition = new Vector3(37.0F, -37.0F);
				this.equipmentIconSprite.MakePixelPerfect();
				this.equipmentIconSprite.gameObject.name = "5.EquipmentIcon Sprite";
				this.equipmentIconSprite.depth = this.EquipmentFrameSprite.depth;
			}

			return this.equipmentIconSprite;
		}
	}

	protected BoxCollider _Collider; 
	/// <summary>
	/// Character lookups and HeroDetail use ObjIndex - 1, while OnPressChrInfo and the Send message
	/// receive ObjIndex unchanged.
	/// </summary>
	public int ChrInfoObjIndex { set { ObjIndex = value; } }
	/// <summary>
	/// True while a ChrSkillChageDispNum chain runs. SetSkillChargeCntList starts a chain only when
	/// this is false, which keeps a single animation consuming the queue.
	/// </summary>
	public bool SkillChargeAnimFlg { get; set; }

	/// <summary>
	/// Every effect object starts hidden and the counter queue starts empty. In PvP the digits and
	/// mark are hidden as well, since SetChrDisp never draws the count in that mode.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		_Collider = null;
		_ConfState = CONF_STS.CONF_INIT;
		CharaID = -1;
		
		DeckTurnEffectObj.SetActive(false);
		DeckSkillEffectObj.SetActive(false);
		DeckSkillActEffectObj.SetActive(false);
		DeckSkillCountEffectObj.SetActive(false);
		NumEffectObj.SetActive(false);
		HeroNicknameObj.SetActive(false);
		
		
		
		SkillChargeCntList = new List<int>();
		SkillChargeAnimFlg = false;
		
		// The OK sprite's atlas can finish loading later, so its size is fitted to the sprite once
		// loading completes.
		OKSprite.OnLoadAtlasComplete = () => {
			OKSprite.MakePixelPerfect();
		};
		
		if (SeqBattle.isPvpMode) {
			SkillNumDispOFF();
		}
		AwakePvP();
	}
	/// <summary>
	/// Succeeds only once a BoxCollider is found on MyTransform. Awake clears _Collider and only
	/// this method sets it, so SetCollider needs this to have succeeded first.
	/// </summary>
	protected override bool Initialize()
	{
		if(_Collider == null) {
			_Collider = MyTransform.GetComponent<BoxCollider>();
			if(_Collider == null)
				return false;
		}

		return true;
	}
	protected override void FixedUpdate()
	{
		if (!Initialized) return ;

		switch (_ConfState) {
			case CONF_STS.CONF_INIT :
				break;
				
			case CONF_STS.CONF_FADE :
				break;
				
			case CONF_STS.CONF_READY :
				break;
		}
		
		// A tap still held after longTapDuration (0.3 s) is reported once as a press, and tapFlg
		// is cleared so the release that follows sends no click.
		if(tapFlg && Time.realtimeSinceStartup - lastTap > longTapDuration)
		{
			SeqBattle.Instance.OnPressChrInfo(ObjIndex);		
			tapFlg = false;
			return;
		}	
	}	

	public void SetNicknameLabel(bool active, string nickname)
	{
		// Keeps at most five characters; for example, a seven-letter nickname shows its first
		// five. The nickname must not be null, since its Length is read.
		int CH_NICKNAME_LIMIT = 5;
		HeroNicknameObj.SetActive(active);
		HeroNickname.text = (nickname.Length > CH_NICKNAME_LIMIT) ? nickname.Substring(0, CH_NICKNAME_LIMIT) : nickname;
	}

	public void SetPanelTurnEffectOn()
	{
		DeckTurnEffectObj.SetActive(true);
		this.DeckTurnEffect.AnimationStart();			
	}
	public void SetPanelTurnEffectOFF()
	{
		this.DeckTurnEffect.AnimationStop();
		DeckTurnEffectObj.SetActive(false);
	}
	
	/// <summary>
	/// Passing _grayF dims the mark to half brightness.
	/// </summary>
	public void SetSkillEffectON( bool _grayF = false )
	{
		if(SeqBattle.isPvpMode){
			_SetSkillEffectONPVP( _grayF);
		}else{
			_SetSkillEffectONPVE( _grayF );
		}
	}
	/// <summary>
	/// Replaces the digits with the OK mark and restarts its scale tween from the beginning. With
	/// _grayF the tween is disabled straight after and the scale is reset to one, so a greyed mark
	/// appears without the pop.
	/// </summary>
	private void _SetSkillEffectONPVE( bool _grayF )
	{
		OKSprite.spriteName = "num_counter_OK";
		OKSprite.MakePixelPerfect();
		Num10Sprite.enabled = false;
		Num01Sprite.enabled = false;
		OKSprite.enabled = true;
		TweenOKMark.enabled = false;
		TweenOKMark.ResetToBeginning();
		TweenOKMark.PlayForward();
		if( _grayF ){
			OKSprite.color = new Color( 0.5f, 0.5f, 0.5f );
			TweenOKMark.enabled = false;
			TransOKMark.localScale = Vector3.one;
		}else{
			OKSprite.color = new Color( 1.0f, 1.0f, 1.0f );
		}
	}

	/// <summary>
	/// When the mark isn't showing yet, the count flash plays first and the mark appears
	/// longTapDuration (0.3 s) later. When it is already showing, it is redrawn at once.
	/// </summary>
	public void SetSkillEffectONdelay(bool _grayF = false)
	{
		if( !OKSprite.enabled ){
			SetSkillEffectONFlash(); //フラッシュ
			StartCoroutine(_SkillEffectONdelay( _grayF ));
		}else{
			SetSkillEffectON( _grayF);
		}
	}

	private IEnumerator _SkillEffectONdelay(bool _grayF)
	{
		yield return this.WaitForFixedSeconds(longTapDuration);
		SetSkillEffectON( _grayF);		
	}
	public void SetSkillEffectOFF( bool _grayF = false )
	{
		if( SeqBattle.isPvpMode ){
			_SetSkillEffectOFFPVP( _grayF );
		}else{
			_SetSkillEffectOFFPVE( _grayF );
		}
	}
	/// <summary>
	/// Hides the OK mark and brings the digits back. The tens digit is re-enabled only when SkillCT
	/// is above 9: a count of 12 shows both digits, while 5 shows just the ones digit. Both digits
	/// get the tint even if one stays hidden.
	/// </summary>
	private void _SetSkillEffectOFFPVE( bool _grayF = false )
	{
		OKSprite.enabled = false;
		TweenOKMark.enabled = false;
		if( _grayF ){
			Num01Sprite.color = new Color( 0.5f, 0.5f, 0.5f );
			Num10Sprite.color = new Color( 0.5f, 0.5f, 0.5f );
		}else{
			Num01Sprite.color = new Color( 1.0f, 1.0f, 1.0f );
			Num10Sprite.color = new Color( 1.0f, 1.0f, 1.0f );
		}
		Num01Sprite.enabled = true;
		if(SkillCT > 9) {
			Num10Sprite.enabled = true;
		}
	}

	public void SkillCounterChgGrayout( bool _chgF )
	{
		if(SeqBattle.isPvpMode){
			_SkillCounterChgGrayoutPVP( _chgF );
		}else{
			_SkillCounterChgGrayoutPVE( _chgF );
		}
	}
	/// <summary>
	/// In PvE a count of zero shows the OK mark and any other count shows the digits, both with the
	/// same grey flag.
	/// </summary>
	private void _SkillCounterChgGrayoutPVE( bool _chgF )
	{
		if(SkillCT == 0){
			SetSkillEffectON( _chgF );
		}else{
			SetSkillEffectOFF( _chgF );
		}
	}
	/// <summary>
	/// In PvP this only turns the mark on, when the character holds a special or KKD ball; it never
	/// hides the mark here.
	/// </summary>
	private void _SkillCounterChgGrayoutPVP( bool _chgF )
	{
		int _CHRidx = SeqBattle.GetINFO2CHR(	ObjIndex-1
											, SeqBattle.GetMyClientTeam() );
		if( SeqBattle.GetChrStatus(_CHRidx).chkSpecialBall() ||
			SeqBattle.GetChrStatus(_CHRidx).chkKKDBall() ){
			SetSkillEffectON( _chgF );
		}
	}

	/// <summary>
	/// Deactivating and then activating the flash object re-enables it even when it was already
	/// active, so the flash can fire again.
	/// </summary>
	public void SetSkillEffectONFlash()
	{
		DeckSkillCountEffectObj.SetActive(false);
		DeckSkillCountEffectObj.SetActive(true);
	}

	public void SetSkillBlightOn()
	{
		DeckSkillEffectObj.SetActive(true);			
		this.DeckSkillEffect.AnimationStart();			
	}
	public void SetSkillBlightOFF()
	{
		this.DeckSkillEffect.AnimationStop();
		DeckSkillEffectObj.SetActive(false);
	}
	
	/// <summary>
	/// While the activation effect plays, the ready mark and the PvP glow are hidden.
	/// </summary>
	public void SetSkillDispON()
	{			
		OKSprite.enabled = false;
		HissatsuGlowObj.SetActive(false);
		DeckSkillActEffectObj.SetActive(true);
		this.DeckSkillActEffect.AnimationStart();
	}
	
	/// <summary>
	/// In PvE the OK mark stays hidden after this. In PvP the mark and glow return only when the
	/// character still holds a ball.
	/// </summary>
	public void SetSkillDispOFF()
	{
		this.DeckSkillActEffect.AnimationStop();
		DeckSkillActEffectObj.SetActive(false);
		if(SeqBattle.isPvpMode){
			_SetSkillDispOFFPVP();
		}
	}
	/// <summary>
	/// Unlike SetSkillDispOFF, this shows the OK mark again without any check, and the glow too in
	/// PvP.
	/// </summary>
	public void SetClickSkillDispOff()
	{
		this.DeckSkillActEffect.AnimationStop();
		DeckSkillActEffectObj.SetActive(false);
		OKSprite.enabled = true;
		if(SeqBattle.isPvpMode){
			HissatsuGlowObj.SetActive(true);
		}
	}

	/// <summary>
	/// Enables touch and repaints the face. Only in PvE does it start the counter coroutine, so the
	/// digits change a fixed-update step later.
	/// </summary>
	public void SetChrDisp(int _skillct, bool _animflg = true, bool _grayF = false)
	{
		SetCollider(true);
		SetChrDispFace();
		if(SeqBattle.isNotPvpMode){
			StartCoroutine(SetChrDispNum(_skillct, _animflg, _grayF));
		}
	}
	public void SetChrDispFace()
	{
		int index			= ObjIndex - 1;
		// The icon index plus the local client's team gives a character number, which indexes both
		// the mode's hero list and SeqBattle.GetChrStatus.
		int CHR_Num			= SeqBattle.GetINFO2CHR(index, SeqBattle.GetMyClientTeam());
		
		List<Niku.Models.Data.PlayerHeroData> heroList;
		if(SeqBattle.isNotPvpMode){
			heroList = StageDataManager.Instance.GetBattleDeckHerosListData;
		}else{
			heroList = StageDataManager.Instance.GetPvPDeckHerosListData;
		}

		// When there is no hero data for this character (no list, or a number past its end), the
		// look comes from the ring cache's attribute for the current break state. It uses rarity
		// band 1 and hides both equipment badges.
		if(heroList == null || CHR_Num >= heroList.Count){
			bool breakOn = SeqBattle.GetChrStatus(CHR_Num).isBreakOn;
			int attr = (int)RingCashManager.GetCharaAttribute((int)CHR_Num, breakOn);

			BgSprite.spriteName = string.Format(SpriteNameFormatIconBg, 1, attr);
			BgSprite.MakePixelPerfect();
			FrameSprite.spriteName = string.Format(SpriteNameFormatFrame, attr);
			FrameSprite.MakePixelPerfect();
			AtrributeIcon.spriteName = string.Format(SpriteNameFormatAttrIcon, attr);
			AtrributeIcon.MakePixelPerfect();
			
			this.EquipmentFrameSprite.gameObject.SetActive(false);
			this.EquipmentIconSprite.gameObject.SetActive(false);
			
		}else{
			// The portrait is replaced only when a texture is cached for this hero id; otherwise
			// the previous texture stays.
			if(StageDataManager.Instance.IconTextureList.ContainsKey(heroList[CHR_Num].heroId)){
				ThumbNailTexture.mainTexture = StageDataManager.Instance.IconTextureList[heroList[CHR_Num].heroId];
			}
			// Integer division folds rarity into bands: rarity 1 and 2 give band 1, 3 and 4 give
			// band 2, and 5 gives band 3.
			BgSprite.spriteName = string.Format(SpriteNameFormatIconBg, (heroList[CHR_Num].rarity + 1) / 2, (int)heroList[CHR_Num].heroAttribute);
			BgSprite.MakePixelPerfect();
			FrameSprite.spriteName = string.Format(SpriteNameFormatFrame, (int)heroList[CHR_Num].heroAttribute);
			FrameSprite.MakePixelPerfect();
			AtrributeIcon.spriteName = string.Format(SpriteNameFormatAttrIcon, (int)heroList[CHR_Num].heroAttribute);
			AtrributeIcon.MakePixelPerfect();
			
			Niku.Models.Data.PlayerHeroData heroData = heroList[CHR_Num];
			// The badge frame follows canEquipItem. The icon is named after equipmentRankMax and
			// shows only when that rank is above zero; for example, rank 3 uses icn_cjn_item_3.
			this.EquipmentFrameSprite.gameObject.SetActive(heroData.canEquipItem);
			this.EquipmentIconSprite.gameObject.SetActive(false);
			this.EquipmentIconSprite.spriteName = string.Format("icn_cjn_item_{0}", heroData.equipmentRankMax);
			this.EquipmentIconSprite.gameObject.SetActive(heroData.equipmentRankMax > 0);
			this.EquipmentIconSprite.MakePixelPerfect();
		}
	}
	/// <summary>
	/// Waits one fixed update, clamps the count into 0..99 and stores it in SkillCT; an unchanged
	/// count suppresses the animation. A count of zero only updates SkillCT and leaves the display
	/// as it was.
	/// </summary>
	public IEnumerator SetChrDispNum(int _number, bool _animflg = true, bool _grayF = false)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		int no = _number;

		if(no < 0) {
			no = 0;
		}
		else if(no > 99) {
			no = 99;
		}
		if(SkillCT == no) {
			_animflg = false;
		}
		else {
			SkillCT = no;
		}
		
		if(no > 0) {

			// The digits squash to zero width over 0.1 s of unscaled time, are swapped while
			// invisible, and then stretch back.
			if(_animflg)
			{
                yield return StartCoroutine(Fade.FloatFade((_t) =>
                {
                    NumSpriteTrans.localScale = Fade.Lerp(Vector3.one, new Vector3(0, 1, 1), _t, Easing.Linear);
                }, 0.1f, isScaledTime: false));
			}

			// Each digit comes from no / 10 or no % 10 as a two-digit sprite name. For example, 23
			// gives num_counter_02 and num_counter_03 with the ones digit at x 12, while 7 hides
			// the tens digit and puts num_counter_07 at x 4. Names are reassigned only when they
			// differ, which skips a needless MakePixelPerfect.
			if(no > 9) {
				Num10Sprite.enabled = true;
				if (Num10Sprite.spriteName != ("num_counter_" + string.Format("{0:D2}", no / 10))) {
					Num10Sprite.spriteName = "num_counter_" + string.Format("{0:D2}", no / 10);
					Num10Sprite.MakePixelPerfect();
				}	
				
				Num01Sprite.transform.localPosition = new Vector3(
					NUM_DISP_DX10,
					Num01Sprite.transform.localPosition.y,
					Num01Sprite.transform.localPosition.z
				);

			}
			else {
				Num10Sprite.enabled = false;
				
				Num01Sprite.transform.localPosition = new Vector3(
					NUM_DISP_DX01,
					Num01Sprite.transform.localPosition.y,
					Num01Sprite.transform.localPosition.z
				);
			}
			
			Num01Sprite.enabled = true;
			if (Num01Sprite.spriteName != ("num_counter_" + string.Format("{0:D2}",no % 10))) {
				Num01Sprite.spriteName = "num_counter_" + string.Format("{0:D2}", no % 10);
				Num01Sprite.MakePixelPerfect();
			}					
			//カウンター状態を設定する
			SetSkillEffectOFF( _grayF );
			//action 100% 表示
			if(_animflg)
			{
				yield return StartCoroutine(Fade.FloatFade((_t) => {
					NumSpriteTrans.localScale = Fade.Lerp(new Vector3(0, 1, 1), Vector3.one, _t, Easing.Linear);
				}, 0.1f, isScaledTime: false));
			}
		}
	}
	/// <summary>
	/// SkillCT changes immediately, so checks made during the animation already see the new count.
	/// The value is queued, and an animation chain is started only if none is running.
	/// </summary>
	public void SetSkillChargeCntList(int _number)
	{	
		int no = _number;

		if(no < 0) {
			no = 0;
		}
		else if(no > 99) {
			no = 99;
		}
		
		// 現在のスキル数を保持
		SkillCT = no;
		
		//リストに表示数を格納して、その数表示するまでアニメーションを終了しないようにする
		SkillChargeCntList.Add(no);
		if(!SkillChargeAnimFlg) {
			SkillChargeAnimFlg = true;
			StartCoroutine(ChrSkillChageDispNum());
		}
	}
	/// <summary>
	/// Animates the front value, removes it, and then restarts itself for the next one.
	/// SkillChargeAnimFlg is cleared only when the queue is empty, so values arriving mid-animation
	/// wait their turn.
	/// </summary>
	public IEnumerator ChrSkillChageDispNum()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		if(SkillChargeCntList.Count > 0) {
			SkillChargeAnimFlg = true;
			
			int no = SkillChargeCntList[0];
			NumEffectSprite.alpha = 1.0f;
			NumEffectTrans.localScale = new Vector3(0, 0, 1);
			NumEffectObj.SetActive(true);

			// The number grows to 1.2 over 0.2 s, then the effect ring starts growing from 0 to 2
			// over 0.2 s without being awaited. Meanwhile the digits squash in 0.05 s, swap, and
			// widen back in 0.05 s. After that the ring is awaited, fades out in 0.1 s, and the
			// number shrinks back over 0.2 s.
			yield return StartCoroutine(Fade.FloatFade((_t) => {
				NumSpriteTrans.localScale = Fade.Lerp(Vector3.one, new Vector3(1.2f, 1.2f, 1f), _t, Easing.Linear);
			}, intervalAction, isScaledTime: false));
			
			var cr = StartCoroutine(Fade.FloatFade((_t) => {
				NumEffectTrans.localScale = Fade.Lerp(new Vector3(0, 0, 1), new Vector3(2f, 2f, 1f),_t, Easing.Linear);
			}, intervalAction, isScaledTime: false));
			
			yield return StartCoroutine(Fade.FloatFade((_t) => {
				NumSpriteTrans.localScale = Fade.Lerp(new Vector3(1.2f, 1.2f, 1f), new Vector3(0, 1.2f, 1), _t, Easing.Linear);
			}, 0.05f, isScaledTime: false));
			
			if(no > 9) {
				Num10Sprite.enabled = true;
				Num10Sprite.spriteName = "num_counter_" + string.Format("{0:D2}", no / 10);
				
				Num01Sprite.transform.localPosition = new Vector3(
					NUM_DISP_DX10,
					Num01Sprite.transform.localPosition.y,
					Num01Sprite.transform.localPosition.z
				);
				
			}
			else {
				Num10Sprite.enabled = false;
				
				Num01Sprite.transform.localPosition = new Vector3(
					NUM_DISP_DX01,
					Num01Sprite.transform.localPosition.y,
					Num01Sprite.transform.localPosition.z
				);
			}
			
			Num01Sprite.enabled = true;
			Num01Sprite.spriteName = "num_counter_" + string.Format("{0:D2}", no % 10);

			// Here both names are always reassigned and both digits resized, even when the tens
			// digit stays hidden.
			Num10Sprite.MakePixelPerfect();
			Num01Sprite.MakePixelPerfect();

			yield return StartCoroutine(Fade.FloatFade((_t) => {
				NumSpriteTrans.localScale = Fade.Lerp(new Vector3(0f, 1.2f, 1f), new Vector3(1.2f, 1.2f, 1f), _t, Easing.Linear);
			}, 0.05f, isScaledTime: false));
			
			yield return cr;
			
			yield return StartCoroutine(Fade.FloatFade((_t) => {
				NumEffectSprite.alpha = Fade.Lerp(1f, 0f, _t, Easing.Linear);
			}, 0.1f, isScaledTime: false));
			
			yield return StartCoroutine(Fade.FloatFade((_t) => {
				NumSpriteTrans.localScale = Fade.Lerp(new Vector3(1.2f, 1.2f, 1f), Vector3.one, _t, Easing.Linear);
			}, intervalAction, isScaledTime: false));
			
			// The value is removed only after the whole animation, so values appended meanwhile
			// sit behind it and the check below sees them.
			SkillChargeCntList.RemoveAt(0);
		}

		if(SkillChargeCntList.Count > 0) {
			StartCoroutine(ChrSkillChageDispNum());
		}
		else {
			SkillChargeAnimFlg = false;
		}
	}
	public void SetCollider(bool _status)
	{
		_Collider.enabled =_status;
	}

	/// <summary>
	/// Tints each layer but keeps that layer's own alpha, so fades and the mask's half alpha
	/// survive a tint.
	/// </summary>
	public void SetColor(float _rr, float _gg, float _bb, bool _grayF)
	{
		BgSprite.color = new Color(_rr, _gg, _bb, BgSprite.color.a);
		FrameSprite.color = new Color(_rr, _gg, _bb, FrameSprite.color.a);
		AtrributeIcon.color = new Color(_rr, _gg, _bb, AtrributeIcon.color.a);
		CounterBgSprite.color = new Color(_rr, _gg, _bb, CounterBgSprite.color.a);
		if( !_grayF ){	//ブレイク時はグレー色なのでここでは色変更しない
			Num10Sprite.color = new Color(_rr, _gg, _bb, Num10Sprite.color.a);
			Num01Sprite.color = new Color(_rr, _gg, _bb, Num01Sprite.color.a);
		}
		MaskSprite.color = new Color(_rr, _gg, _bb, MaskSprite.color.a);
		OKSprite.color = new Color(_rr, _gg, _bb, OKSprite.color.a);
		ThumbNailTexture.color = new Color(_rr, _gg, _bb, ThumbNailTexture.color.a);
	}

	public enum IconMaskNames
	{
		GRAY = 0,
		PURPLE = 1,
	}
	/// <summary>
	/// Lookup table for SetIconMask. The indexer throws KeyNotFoundException for any value besides
	/// these two.
	/// </summary>
	readonly Dictionary<IconMaskNames, string> IconMaskSpriteName = new Dictionary<IconMaskNames, string>() {
		{IconMaskNames.GRAY, "icon_mask_gray"},
		{IconMaskNames.PURPLE, "icon_mask_purple"}
	};
	const string IconMaskGraySpriteName = "icon_mask_gray";
	const string IconMaskPurpleSpriteName = "icon_mask_purple";
	public void SetIconMask(IconMaskNames _name)
	{
		// The mask is drawn at half alpha over the icon until ClrIconMask disables it.
		MaskSprite.alpha = 0.5f;
		if(!MaskSprite.enabled){
			MaskSprite.enabled = true;
		}
		MaskSprite.spriteName = IconMaskSpriteName[_name];
	}

	public void ClrIconMask()
	{
		MaskSprite.enabled = false;
	}


	public void SkillNumDispOFF()
	{
		Num10Sprite.enabled = false;
		Num01Sprite.enabled = false;
		OKSprite.enabled = false;
	}

	/// <summary>
	/// lastTap holds Time.realtimeSinceStartup from the press. tapFlg stays true from the press
	/// until release, or until the long press fires.
	/// </summary>
	float lastTap;
	bool tapFlg;
	const float longTapDuration = 0.3f;						
		
	protected virtual void OnClick()
	{
	}
	
	/// <summary>
	/// A press opens the hero detail panel at once and starts the long-press timing that
	/// FixedUpdate checks.
	/// </summary>
	public void OnTap()
	{
		tapFlg = true;
		lastTap = Time.realtimeSinceStartup;
		HeroDetail.Instance.SetHeroDetailPanel(ObjIndex - 1);
	}
	
	/// <summary>
	/// The click is sent only if the long press hasn't fired. Release is reported to SeqBattle in
	/// both cases.
	/// </summary>
	public void OnRelease()
	{
		if(tapFlg)
			Send("OnClickChrInfo");
		tapFlg = false;
		SeqBattle.Instance.OnReleaseChrInfo();
	}
	
	/// <summary>
	/// With IncludeChildren, the message goes to the target and its descendants, carrying this
	/// GameObject. Otherwise only the target receives it, carrying ObjIndex. A null target falls
	/// back to this object, and no receiver is required.
	/// </summary>
	protected override void Send(string functionName)
	{
		if(!enabled) return ;
		if(string.IsNullOrEmpty(functionName)) return ;
		if(TargetGameObj == null)
			TargetGameObj = gameObject;
		if(IncludeChildren) {
			Transform[] TransformList = TargetGameObj.GetComponentsInChildren<Transform>();
			for(int i=0, iMax=TransformList.Length; i<iMax; ++i)
				TransformList[i].gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		} else
			TargetGameObj.SendMessage(functionName,ObjIndex, SendMessageOptions.DontRequireReceiver);
	}
	[SerializeField] private GameObject HissatsuGlowObj;	//必殺残像オブジェクト

	private void AwakePvP()
	{
		HissatsuGlowObj.SetActive(false);
	}

	/// <summary>
	/// A special ball takes precedence over a KKD ball, and with neither nothing changes. Unlike in
	/// PvE, the mark appears at full scale without the tween, and the glow is shown.
	/// </summary>
	private void _SetSkillEffectONPVP( bool _grayF )
	{
		int _CHRidx = SeqBattle.GetINFO2CHR(	ObjIndex-1
				, SeqBattle.GetMyClientTeam() );
		
		if(SeqBattle.GetChrStatus(_CHRidx).chkSpecialBall()){
			//必殺ボールマークON
			OKSprite.spriteName = "icn_hissatsuDama";
		}else if( SeqBattle.GetChrStatus(_CHRidx).chkKKDBall()){
			//KKDマークON
			OKSprite.spriteName = "icn_KKD";
		}else{
			return;
		}
		OKSprite.MakePixelPerfect();
		Num10Sprite.enabled = false;
		Num01Sprite.enabled = false;
		OKSprite.enabled = true;
		TweenOKMark.enabled = false;
		TransOKMark.localScale = Vector3.one;
		HissatsuGlowObj.SetActive(true);
		if( _grayF ){
			OKSprite.color = new Color( 0.5f, 0.5f, 0.5f );
			TweenOKMark.enabled = false;
		}else{
			OKSprite.color = new Color( 1.0f, 1.0f, 1.0f );
		}
	}

	private void _SetSkillEffectOFFPVP( bool _grayF = false )
	{
		OKSprite.enabled = false;
		HissatsuGlowObj.SetActive(false);
		TweenOKMark.enabled = false;
	}

	private void _SetSkillDispOFFPVP()
	{
		if(SeqBattle.isPvpMode){
			int _CHRidx = SeqBattle.GetINFO2CHR(ObjIndex-1, SeqBattle.GetMyClientTeam());
			if(SeqBattle.GetChrStatus(_CHRidx).chkSpecialBall() ||
				SeqBattle.GetChrStatus(_CHRidx).chkKKDBall()){
				OKSprite.enabled = true;
				HissatsuGlowObj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// 火事場のクソ力の演出 on the player's first icon in co-op (SeqBattle.StartDamarankaSuguruBiku):
	/// the icon shows the KKD mark with its glow while the cut-in plays, as long as the five 0.15 s
	/// background flashes that run beside it; the event's flag stays up KKD_HOLD_TIME longer, then
	/// the mark goes.
	/// </summary>
	public class TauntCutin
	{
		private const float KKD_CUTIN_TIME = 0.75f;
		private const float KKD_HOLD_TIME = 0.5f;

		private readonly ChrInfo G_Owner;
		/// <summary>
		/// Starts true, so chkKKDCutinAnime reports the cut-in as finished before any has run.
		/// </summary>
		private bool G_AnimeEnd = true;
		private bool G_KKDFlag;

		public TauntCutin(ChrInfo _owner)
		{
			G_Owner = _owner;
		}

		/// <summary>
		/// The flags change before the coroutine starts on the owning ChrInfo, so callers polling
		/// right after this call already see the cut-in as running.
		/// </summary>
		public void StartKKDCutin()
		{
			G_KKDFlag = true;
			G_AnimeEnd = false;
			G_Owner.StartCoroutine(_KKDCutin());
		}

		public bool chkKKDCutinAnime()
		{
			return G_AnimeEnd;
		}

		public bool chkKKDFlag()
		{
			return G_KKDFlag;
		}

		private IEnumerator _KKDCutin()
		{
			G_Owner.OKSprite.spriteName = "icn_KKD";
			G_Owner.OKSprite.enabled = true;
			G_Owner.HissatsuGlowObj.SetActive(true);
			// Uses WaitForSeconds, which follows scaled time, unlike the counter animations that
			// run on unscaled time.
			yield return new WaitForSeconds(KKD_CUTIN_TIME);
			G_AnimeEnd = true;
			yield return new WaitForSeconds(KKD_HOLD_TIME);
			G_Owner.OKSprite.enabled = false;
			G_Owner.HissatsuGlowObj.SetActive(false);
			G_KKDFlag = false;
		}
	}

	private TauntCutin G_Taunt;

	public TauntCutin Taunt
	{
		// Created on first access and reused afterwards, so this icon keeps one set of cut-in
		// flags.
		get { return G_Taunt ?? (G_Taunt = new TauntCutin(this)); }
	}
}
