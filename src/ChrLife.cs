/*
 * Drives the small gauge UI attached to one battle character: HP bar, damage number, attack
 * counter, cursor, attribute icon, multiplayer markers, stop and petrify overlays, and PvP icons.
 * The slot index set through ObjectID keys the lookups into SeqBattle, RingCashManager and
 * RingStatus, so it must be assigned before the display methods run. EnemyGuageSetUp or
 * PlayerGuageSetUp first places the child widgets from a character size. SetGuageDispON then picks
 * a PvE or PvP layout, and SetGuageDispOFF hides the gauge. The attack counter grayout is driven
 * by the stop, petrify and stun calls, so whichever of them runs last decides it.
 */
using UnityEngine;

/// <summary>
/// キャラ下のHPゲージ
/// 味方 : ↓HPゲージ.CURSOR.CHECK_FLAG　ダメージ、攻撃カウンタ
/// 敵   : 　↓CURSOR HPゲージ　ダメージ、属性
/// 　　　 CURSOR hover on/ DmgNum hover on/ AtkCnt  off
/// </summary>
public class ChrLife : UIPartsBase
{
  /// <summary>
  /// Cursor height for a character size of 0.56, scaled as 65 * (size / 0.56); for example size
  /// 1.12 gives 130 and size 0.28 gives 32.5.
  /// </summary>
  private const float CURSOR_M_SIZE_POS = 65f;

  [SerializeField] private UIPanel G_BasePanel = null;

  [SerializeField] private DmgNum G_DmgNum = null;
  [SerializeField] private AttackCounter G_AttackCounter = null;
  [SerializeField] private HpBar G_HpBar = null;
  [SerializeField] private FriendComboIcon G_FriendAttackIcon = null;
  [SerializeField] private GameObject G_CursorObject = null;
  [SerializeField] private Transform G_CursorTrans = null;

  // 属性アイコン
  [SerializeField] private UISprite G_AttributeSprite = null;
  [SerializeField] private Transform G_AttributeTrans = null;
  /// <summary>
  /// Zero-padded to two digits, so attribute value 3 formats as "icn_type03".
  /// </summary>
  private const string AttributeIconName = "icn_type{0:D2}";

  // マルチ用カーソル
  [SerializeField] private UISprite G_MultiSprite = null;
  [SerializeField] private Transform G_MultibuteTrans = null;
  /// <summary>
  /// Player index 2 formats as "icn_multi2P".
  /// </summary>
  private const string MultiIconName = "icn_multi{0}P";

  // マルチプレイ時間切れカウント
  [SerializeField] private TimeOutNum G_TimeOutNum = null;

  // 行動不能時　停止演出用
  [SerializeField] private GameObject G_StopTimeObject = null;
  [SerializeField] private Transform G_StopTimeTrans = null;

  // 行動不能時　石化演出用
  [SerializeField] private GameObject G_PetrifiedObject = null;
  [SerializeField] private Transform G_PetrifiedTrans = null;

  // PvP専用弱点ヒット数表示
  [SerializeField] private PvPWeaknessNumber G_WeakHitNum = null;

  [SerializeField] private GameObject G_SpIconPvP = null;
  [SerializeField] private GameObject G_KkdIconPvP = null;

  /// <summary>
  /// Cached in Awake, so SetPos depends on Awake having run first.
  /// </summary>
  private UnityEngine.Transform G_Transform;
  /// <summary>
  /// Slot index of the character this gauge belongs to; it stays 0 until ObjectID is set.
  /// </summary>
  private int G_LifeGuageID;

  /// <summary>
  /// While true, FriendComboIconOnOff ignores requests to hide the combo icon, including the one
  /// made by SetGuageDispOFF.
  /// </summary>
  public bool isKeepComboIconShow;

  public int ObjectID { set { G_LifeGuageID = value; } }

  /// <summary>
  /// Both PvP icons start hidden whatever state the prefab was saved in.
  /// </summary>
  protected override void Awake()
  {
    base.Awake();

    G_Transform = this.transform;
    G_SpIconPvP.SetActive(false);
    G_KkdIconPvP.SetActive(false);
  }

  protected override bool Initialize()
  {
    return true;
  }

  protected override void FixedUpdate()
  {
    if (!this.Initialized) return;
  }

  public void SetPos(UnityEngine.Vector3 _pos)
  {
    G_Transform.localPosition = _pos;
  }

  /// <summary>
  /// The stop and petrify overlays copy the cursor position so they sit on it. The HP bar is
  /// launched with the max HP and reset only if it is assigned, and the gauge is then shown. Size
  /// 0.56 puts the cursor at y 65.
  /// </summary>
  public void EnemyGuageSetUp(float _size, int _hp)
  {
    float y_pos = 0f;

    y_pos = CURSOR_M_SIZE_POS * (_size / 0.56f);
    G_CursorTrans.localPosition = new UnityEngine.Vector3(G_CursorTrans.localPosition.x, y_pos, G_CursorTrans.localPosition.z);

    G_StopTimeTrans.localPosition = G_CursorTrans.localPosition;
    G_PetrifiedTrans.localPosition = G_CursorTrans.localPosition;

    if (G_HpBar != null)
    {
      G_HpBar.Launch(_hp, _size);
      G_HpBar.ResetHpBar();
    }

    G_DmgNum.SetDamagePos(_size);
    G_AttackCounter.SetAttackCounterPos(_size);

    SetGuageDispON();
  }

  public void SetGaugeDisp(bool isShow)
  {
    if (isShow)
      SetGuageDispON();
    else
      SetGuageDispOFF();
  }

  public void SetGuageDispON()
  {
    if (SeqBattle.isPvpMode)
    {
      _SetGuageDispONPVP();
    }
    else
    {
      _SetGuageDispONPVE();
    }
  }

  /// <summary>
  /// The boss slot and bomber characters get no HP bar and no attribute icon. Stop and petrify are
  /// synced from battle state with size 0, so the overlays keep the positions that setup gave them.
  /// </summary>
  private void _SetGuageDispONPVE()
  {
    if ((G_LifeGuageID != RingCashManager.GetBossSlot()) &&
        !SeqBattle.GetChrStatus(G_LifeGuageID).IsBomberChara())
    {
      G_HpBar.HpGaugeDispOnOff(true);
      SetAttributeON();
    }
    else
    {
      G_HpBar.HpGaugeDispOnOff(false);
      SetAttributeOFF();
    }
    G_AttackCounter.AttackCounterDispOnOff(true);
    G_CursorObject.SetActive(true);
    SetStopTimeOnOff(SeqBattle.TureChkCharaStop(G_LifeGuageID), 0f);
    SetPetrifiedOnOff(SeqBattle.TureChkCharaPetrified(G_LifeGuageID), 0f);
    SetStunGrayoutOnOff(SeqBattle.ChkCharaStop(G_LifeGuageID));
  }

  /// <summary>
  /// Places the widgets but leaves the gauge hidden. SetGuageDispOFF clears the stop and petrify
  /// overlays, so they are applied again from battle state afterward.
  /// </summary>
  public void PlayerGuageSetUp(float _size)
  {
    float y_pos = CURSOR_M_SIZE_POS * (_size / 0.56f);
    G_CursorTrans.localPosition = new UnityEngine.Vector3(G_CursorTrans.localPosition.x, y_pos, G_CursorTrans.localPosition.z);

    G_HpBar.SetGaugePos(_size);
    G_DmgNum.SetDamagePos(_size);
    G_AttackCounter.SetAttackCounterPos(_size);

    SetGuageDispOFF();
    SetStopTimeOnOff(SeqBattle.TureChkCharaStop(G_LifeGuageID), 0f);
    SetPetrifiedOnOff(SeqBattle.TureChkCharaPetrified(G_LifeGuageID), 0f);
    SetStunGrayoutOnOff(SeqBattle.ChkCharaStop(G_LifeGuageID));
  }

  /// <summary>
  /// Ordering between gauges comes from the render queue because the panel depth is reset to 0;
  /// depth 3 gives queue 4103.
  /// </summary>
  public void SetPriority(int _depth)
  {
    G_BasePanel.startingRenderQueue = 4100 + _depth;
    G_BasePanel.depth = 0;
  }

  public void SetGuageDispOFF()
  {
    G_HpBar.HpGaugeDispOnOff(false);
    G_CursorObject.SetActive(false);
    G_AttackCounter.AttackCounterDispOnOff(false);
    SetAttributeOFF();
    SetStopTimeOnOff(false, 0f);
    SetPetrifiedOnOff(false, 0f);
    FriendComboIconOnOff(false);
  }

  /// <summary>
  /// The boss slot has no HP bar, so the value is dropped for it. With _nonanimeF true the value is
  /// set directly instead of animated.
  /// </summary>
  public void SetGuageValue(int _val, bool _nonanimeF = false)
  {
    if (G_LifeGuageID != RingCashManager.GetBossSlot())
    {
      if (_nonanimeF)
        G_HpBar.SetHPDirect(_val);
      else
        G_HpBar.SetHP(_val);
    }
  }

  public void PlayHpBar()
  {
    if (G_LifeGuageID == RingCashManager.GetBossSlot())
    {
      return;
    }

    if (G_HpBar != null)
      G_HpBar.Play();
  }

  /// <summary>
  /// Reports the HP bar's NowPlaying flag, so callers can wait for the animation started by
  /// PlayHpBar.
  /// </summary>
  public bool ChkHpBar()
  {
    return G_HpBar.NowPlaying;
  }




  public void SetDamegeAnime(int _val, bool _dispFlag)
  {
    G_DmgNum.DamageAnime(_val, _dispFlag);

  }
  public void SetClearDamageAnime()
  {
    G_DmgNum.ClearDamageAnime();
  }
  public void HideDamageAnime()
  {
    G_DmgNum.HideDamageAnime();
  }
  public void ShowDamageAnime()
  {
    G_DmgNum.ShowDamageAnime();
  }
  public void DispDamageAnime(bool _dispFlag)
  {
    if (_dispFlag)
        G_DmgNum.ShowDamageAnime();
    else
        G_DmgNum.HideDamageAnime();
  }

  //ダメージアニメーション中かチェック
  public bool CheckDamageAnimation()
  {
    return G_DmgNum.G_HasDamageAnime;
  }


  /// <summary>
  /// Outside PvP, and only for characters ChkMyClientEnemy marks, this updates the next-special
  /// flag before the counter is set. If getEmNextSp is true, a count above 0 turns the flag on,
  /// while a count of 0 turns it on only when the current action is Special or TagSpecial. If
  /// getEmNextSp is false, the flag is on only for a count of 0 during Special or TagSpecial. In
  /// all other cases it is off.
  /// </summary>
  public void SetAtkctValue(int _number, bool _scaleF = true)
  {
    if (SeqBattle.isNotPvpMode)
    {
      if (SeqBattle.ChkMyClientEnemy(G_LifeGuageID))
      {
        if (SeqBattle.GetChrStatus(G_LifeGuageID).getEmNextSp())
        {

          if (_number > 0)//必殺ON状態からの攻撃時
          {
            SeqBattle.SetNextSpFireOn(G_LifeGuageID, true);
          }
          else
          {                                       //ソウルドレインによる攻撃後は消えないように修正
            if (SeqBattle.GetChrStatus(G_LifeGuageID).getAttackAction() == AttackAction.Special ||
                SeqBattle.GetChrStatus(G_LifeGuageID).getAttackAction() == AttackAction.TagSpecial)
            {
              SeqBattle.SetNextSpFireOn(G_LifeGuageID, true);
            }
            else
            {
              SeqBattle.SetNextSpFireOff(G_LifeGuageID, true);
            }
          }
        }
        else
        {
          // && binds tighter than ||, so this reads as (count 0 and Special) or (count 0 and
          // TagSpecial).
          if (_number == 0 && SeqBattle.GetChrStatus(G_LifeGuageID).getAttackAction() == AttackAction.Special ||
              _number == 0 && SeqBattle.GetChrStatus(G_LifeGuageID).getAttackAction() == AttackAction.TagSpecial)
          {
            SeqBattle.SetNextSpFireOn(G_LifeGuageID, true);
          }
          else
          {
            SeqBattle.SetNextSpFireOff(G_LifeGuageID, true);//必殺数が０
          }
        }
      }
    }
    G_AttackCounter.SetCounter(_number, _scaleF);
    SetStunGrayoutOnOff(SeqBattle.ChkCharaStop(G_LifeGuageID));
  }

  #region Friend Icon

  /// <summary>
  /// Gathers the character status, its size and whether combo UI is locked, then hands them to the
  /// icon once.
  /// </summary>
  public void FriendComboIconInitialize()
  {
    var chrStatus = RingStatus.Instance.ChrList[G_LifeGuageID];
    var cursorSize = RingCashManager.GetCharaSize(G_LifeGuageID);
    var lockComboUI = SeqBattle.Instance.ChkComboDisabledStatus(G_LifeGuageID);

    G_FriendAttackIcon.FriendComboIconInit(cursorSize, chrStatus, lockComboUI);
  }

  /// <summary>
  /// Hide an active Friend Combo Icon on this UIParts component
  /// </summary>
  public void FriendComboIconTempHide(bool isHide)
  {
    G_FriendAttackIcon.TempHideIcon(isHide);
  }

  /// <summary>
  /// If OnOff is true, keep this combo icon until OFF is called.
  /// </summary>
  public void FriendComboIconOnOffAndKeep(bool _isOn, bool animate = true)
  {
    // During the INIT phase, or when animate is false, the icon switches immediately. Otherwise a
    // seal or peel animation plays instead of calling FriendComboIconOnOff.
    bool isRunningWave = SeqBattle.Instance.G_PhaseSts == SeqBattle.PHASE_STS.INIT;

    if (isRunningWave || !animate)
    {
      isKeepComboIconShow = _isOn;
      FriendComboIconOnOff(_isOn);
    }
    else
    {
      if (_isOn)
        G_FriendAttackIcon.StartSealAnimation();
      else
        G_FriendAttackIcon.StartPeelAnimation();

      // Set after the animation starts, so a later plain hide request is ignored until this is
      // cleared with false.
      isKeepComboIconShow = _isOn;
    }
  }

  public void FriendComboIconOnOff(bool _isOn)
  {
    // Always keep combo icon when intend.
    if (isKeepComboIconShow && !_isOn)
      return;

    // The lock state is read on every call, so a change in combo availability shows the next time
    // the icon is toggled.
    bool lockComboUI = SeqBattle.Instance.ChkComboDisabledStatus(G_LifeGuageID);
    G_FriendAttackIcon.FriendComboIconOnOff(_isOn, lockComboUI);
  }

  #endregion

  public void SetAttributeON()
  {
    // The icon is aligned to the HP bar's gauge height even when the bar itself is hidden, as in
    // PvP.
    var y_pos = G_HpBar.GetGaugePos().y;
    G_AttributeTrans.localPosition = new Vector3(G_AttributeTrans.localPosition.x, y_pos, G_AttributeTrans.localPosition.z);

    G_AttributeSprite.enabled = true;

    bool isBreakOn = SeqBattle.GetChrStatus(G_LifeGuageID).isBreakOn;

    // The break state is passed along, so the looked-up attribute may differ while break is on.
    var _attribute = RingCashManager.GetCharaAttribute(G_LifeGuageID, isBreakOn);
    G_AttributeSprite.spriteName = string.Format(AttributeIconName, (int)_attribute);

    // Resizes the sprite to the native size of the newly named sprite.
    G_AttributeSprite.MakePixelPerfect();
  }

  public void SetAttributeOFF()
  {
    var y_pos = G_HpBar.GetGaugePos().y;
    G_AttributeTrans.localPosition = new Vector3(G_AttributeTrans.localPosition.x, y_pos, G_AttributeTrans.localPosition.z);

    G_AttributeSprite.enabled = false;
  }

  public void SetEnemyCursorOnOff(bool _flg)
  {
    G_CursorObject.SetActive(_flg);
  }

  /// <summary>
  /// Only enemies of this client have their attack counter grayed out.
  /// </summary>
  public void SetStunGrayoutOnOff(bool _flg)
  {
    if (SeqBattle.ChkMyClientEnemy(G_LifeGuageID))
    {
      G_AttackCounter.AttackCounterChgGrayout(_flg);
    }
  }

  /// <summary>
  /// 停止/グレーアウトゲージ表示切り替え
  /// </summary>
  /// <param name="_flg"></param>
  /// <param name="_size"></param>
  public void SetStopTimeOnOff(bool _flg, float _size = 0)
  {
    // A size of 0 keeps the overlay where it is. Otherwise the cursor formula applies, so size
    // 0.84 gives y 97.5.
    if (_size != 0f)
    {
      float pos = CURSOR_M_SIZE_POS * (_size / 0.56f);
      G_StopTimeTrans.localPosition = new UnityEngine.Vector3(G_StopTimeTrans.localPosition.x, pos, G_StopTimeTrans.localPosition.z);
    }
    G_StopTimeObject.SetActive(_flg);

    // This shares the grayout with the petrify and stun calls. In the display-on paths the stun
    // call runs last, so its result is the one that stays.
    if (SeqBattle.ChkMyClientEnemy(G_LifeGuageID))
    {
      G_AttackCounter.AttackCounterChgGrayout(_flg);
    }
  }

  /// <summary>
  /// 石化/グレーアウトゲージ表示切り替え
  /// </summary>
  /// <param name="_flg"></param>
  /// <param name="_size"></param>
  public void SetPetrifiedOnOff(bool _flg, float _size = 0)
  {
    if (_size != 0f)
    {
      float pos = CURSOR_M_SIZE_POS * (_size / 0.56f);
      G_PetrifiedTrans.localPosition = new UnityEngine.Vector3(G_PetrifiedTrans.localPosition.x, pos, G_PetrifiedTrans.localPosition.z);
    }
    G_PetrifiedObject.SetActive(_flg);

    if (SeqBattle.ChkMyClientEnemy(G_LifeGuageID))
    {
      G_AttackCounter.AttackCounterChgGrayout(_flg);
    }
  }

  /// <summary>
  /// Indices of 0 or below are ignored and leave the sprite unchanged.
  /// </summary>
  public void MultiIconON(int _playerIndex = 1)
  {
    if (_playerIndex > 0)
    {
      G_MultiSprite.spriteName = string.Format(MultiIconName, _playerIndex);
      if (G_MultiSprite.enabled == false)
      {
        G_MultiSprite.enabled = true;
      }
    }
  }

  public void MultiIconOFF()
  {
    if (G_MultiSprite.enabled == true)
    {
      G_MultiSprite.enabled = false;
    }
  }

  public void MultiIconDisp(bool _b)
  {
    if (_b)
    {
      if (G_MultiSprite.enabled == false)
      {
        G_MultiSprite.enabled = true;
      }
    }
    else
    {
      if (G_MultiSprite.enabled == true)
      {
        G_MultiSprite.enabled = false;
      }
    }
  }

  /// <summary>
  /// マルチ戦闘時　タイムオーバー後のカウント開始
  /// </summary>
  /// <param name="_val">値</param>
  /// <param name="_size">キャラサイズ</param>
  public void MultiTimeOutOn(int _val, float _size)
  {
    G_TimeOutNum.StartCountAnime(_val, _size);
  }

  public void MultiTimeOutOff()
  {
    G_TimeOutNum.StopCountAnime();
  }

  /// <summary>
  /// Turning the SP icon on hides the other PvP icon, so the two are never shown together through
  /// these methods.
  /// </summary>
  public void SetSpIcon(bool _mode)
  {
    G_SpIconPvP.SetActive(_mode);
    if (_mode)
    {
      SetKkdIcon(false);
    }
  }

  /// <summary>
  /// The icon can always be hidden, but it can be shown only while the SP icon is inactive.
  /// </summary>
  public void SetKkdIcon(bool _mode)
  {
    if (!G_SpIconPvP.activeSelf || !_mode)
    {
      G_KkdIconPvP.SetActive(_mode);
    }
  }

  /// <summary>
  /// ゲージ表示切り替え
  /// </summary>
  private void _SetGuageDispONPVP()
  {
    // The cursor is left in whatever state it already had.
    G_HpBar.HpGaugeDispOnOff(false);//HPゲージは非表示に
    SetAttributeON();                 //属性は表示する

    G_AttackCounter.AttackCounterDispOnOff(true);

    SetStopTimeOnOff(SeqBattle.TureChkCharaStop(G_LifeGuageID), 0f);
    SetPetrifiedOnOff(SeqBattle.TureChkCharaPetrified(G_LifeGuageID), 0f);
    SetStunGrayoutOnOff(SeqBattle.ChkCharaStop(G_LifeGuageID));
  }

  public void SetWeakHitCounter(int _cnt, UnityEngine.Vector2 weakPos)
  {
    // Both axes are scaled by 0.7 * 0.56 = 0.392; for example weakPos (100, 50) becomes (39.2,
    // 19.6).
    float x = weakPos.x * 0.7f * 0.56f;
    float y = weakPos.y * 0.7f * 0.56f;
    G_WeakHitNum.AnimationPlayNo(_cnt, x, y);
  }
}
