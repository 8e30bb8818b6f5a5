/*
 * Builds and adjusts how a battle character looks on screen: its face pattern, direction, visible
 * parts, shadow, offsets, rotation, scale, shaking, draw order, fill masks and attached effect
 * objects. Methods that change the pattern, direction or character number store the new value in
 * shared G_ fields and then call _UpdateChrDisp to redraw. Offsets are split across several
 * transforms (G_Transform, G_TransChara, G_TransChrBase, the body and head images), so moves
 * applied through different methods stack. The coroutines drive shadow scaling, charging and
 * stretch effects over time through NORVIRIX.Fade.FloatFade. Effect prefabs are created on demand
 * and parented under the shadow transforms.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class ChrBall : UIPartsBase {
  /// <summary>
  /// Resets per-battle display state to its starting values and finishes with a single redraw.
  /// </summary>
  public void InitChara( NIKU_ENUMS.DISPPAT _modeid ) {
    G_PatID = _modeid;
    G_DirID = NIKU_ENUMS.DISPDIR.DW;
    G_JumpBody.CancelJump();
    G_DeadFlashCNT = 0;
    G_DeadFadeFrame = 0.0f;
    G_DmgFaceFrame = 0.0f;
    G_ShotFireFlag = false;
    G_AtkComIndex = 0;
    G_DmgAnimeTween.enabled = false;
    G_SpriteTweenPos.enabled = false;

    // 待機状態に設定
    SetConf(CONF_STS.CONF_READY);
    // SetConf runs first, then the saved state is cleared, so later code sees a ready state with
    // nothing stored to restore.
    G_ConfStateSave = ChrBall.CONF_STS.CONF_NONE;

    // G_PatID is set to WAIT here, so the redraw at the end of this method uses the wait pattern.
    G_PatID = NIKU_ENUMS.DISPPAT.WAIT;
    G_KnockbackTimer = 0.0f;
    G_ExDmageTimer = 0.0f;

    G_ElectricTime = 0.0f;
    G_ElectricCnt = 0;
    G_ElectricDir = NIKU_ENUMS.ROPEINF.ROPE_NONE;

    G_DeadBoundCnt = 1;
    G_TurnST = 0.0f;
    G_TurnED = 0.0f;
    G_TurnAng = 0.0f;

    // バウンド調整用
    G_DeadEffectFlg = false;

    // 描画優先度
    G_ChrDepth = 0;

    // 1500depth引き算フラグ
    G_ChrFloatFlg = false;

    // The calls below read the state reset above; ChgChrIdleON checks canIdleMove, so idling only
    // starts when the character is not stopped, frozen, dead or hidden.
    ClrLockonArrow();

    ChgChrIdleON();

    ShotFireOFF();

    KillerEffectOff();

    _UpdateChrDisp();
  }

  //-----------------------------------------------------
  // アイテムからキャラクターを判定　（ローカルチャット用）
  //-----------------------------------------------------
  public void SetChrNo( int _charaid ) {
    G_CharaID = _charaid;
    // The character number feeds the redraw directly, so the sprite changes as soon as this is
    // called.
    _UpdateChrDisp();
  }

  //-----------------------------------------------------
  //  キャラクターの表情を変更
  //-----------------------------------------------------
  public void ChgChrFace( NIKU_ENUMS.DISPPAT _modeid ) {
    // KKD、SP、DNISP、ボス用画像の場合は、画像をサーバー側から送られた用の画像に変更
    _modeid = SeqBattle.ModifyCharaPatternChange( G_ObjIndex, _modeid );

    // The pattern stored here is the value returned by ModifyCharaPatternChange, not necessarily
    // the one passed in.
    G_PatID = _modeid;
    _UpdateChrDisp();
  }
  /// <summary>
  /// idle (通常もしくはダメージ、攻撃時以外) に動けるかどうかの判定
  /// </summary>
  public bool canIdleMove {
    get {
      // True only when all five blocking conditions are false; any one of them (stop, petrify,
      // freeze, considered dead, invisible sprite) blocks idle motion.
      bool judgement = (
        !SeqBattle.TureChkCharaStop( G_ObjIndex ) &&
        !SeqBattle.TureChkCharaPetrified( G_ObjIndex ) &&
        !SeqBattle.TureChkCharaFreeze( G_ObjIndex ) &&
        !chrStatus.IsConsideredDead &&
        !chrStatus.IsInvisibleSprite
      );
      return judgement;
    }
  }
  /// <summary>
  /// 道連れで使用するコルーチン
  /// （道連れ時にキャラクターの扱いにするため,本来やるべきそれぞれの処理を記述しています）
  /// </summary>
  /// <returns></returns>
  public IEnumerator DamarankaBikultu() {
    // ダメージモーションにする
    chrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

    // ジャンプする
    SetCommonJump( ICON_EFFECT_N_SIZE_POS, 6.0f );

    // ショットが発射されるまで待機
    yield return StartCoroutine(WaitForConfReady());

    // This wait starts only after the conf-ready wait has finished, so the damage pose lasts at
    // least one fixed second after the shot.
    yield return this.WaitForFixedSeconds( 1.0f );

    // 待機モーションに戻す
    chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
  }
  #region キャラクター アイドリングに関しての処理
  public void ChgChrIdleON() {
    //現在固まっているキャラクターはidleモーションをしない
    if ( canIdleMove ) {
      // Falls back to stopping the idle tween, so a character that cannot move never keeps an idle
      // tween running from an earlier call.
      G_TweenCharIdle.PlayStart();
    }
    else {
      ChgChrIdleOFF();
    }
  }

  public void ChgChrIdleOFF() {
    G_TweenCharIdle.PlayStop();
  }

  // キャラクター登場演出の際に元に戻すための処理
  public void ChgChrIdleReset() {
    Transform resetTran;
    // Restores the HeadAnim and BodyAnim children to unit scale and zero local position, undoing
    // whatever the idle tween left on them.
    if ( ( resetTran = G_TransChrBase.FindChild( "HeadAnim" ).transform ) != null ) {
      resetTran.localScale = Vector3.one;
      resetTran.localPosition = Vector3.zero;
    }
    if ( ( resetTran = G_TransChrBase.FindChild( "BodyAnim" ).transform ) != null ) {
      resetTran.localScale = Vector3.one;
      resetTran.localPosition = Vector3.zero;
    }
  }

  //-----------------------------------------------------
  // キャラクターアイドリング関連
  //-----------------------------------------------------
  /// <summary>
  /// キャラクター生存時のアイドリング状態の有無を切り替え
  /// </summary>
  /// <param name="_mode">falseならばアイドリング停止</param>
  public void ControlCharacterIdling(bool _mode) {
      // true starts idling only when canIdleMove allows it; false always stops it.
      if (_mode) ChgChrIdleON(); else ChgChrIdleOFF();
  }
  #endregion

  /// <summary>
  /// キャラクター表情の向き変更
  /// （表情画像を素材としてオフセットを中央にしたくないものは向き変更せず、
  /// 　素材側のoffset自体を左右反転してください）
  /// </summary>
  /// <param name="_dirid"></param>
  public void ChgChrDir( NIKU_ENUMS.DISPDIR _dirid ) {
    // Redraws only when the direction actually changes, so repeated calls with the same direction
    // cost nothing.
    if ( G_DirID != _dirid ) {
      G_DirID = _dirid;
      _UpdateChrDisp();
    }
  }

  //-----------------------------------------------------
  // キャラクター背景表示ON/OFF
  //-----------------------------------------------------
  public void SetCharaDispON() {
    // Turns on the shadow, body and head sprites and the suicide bomb; IMG_04 and the weak-point
    // objects are not turned back on here.
    G_SprList[ ( int )IMG_STS.IMG_02 ].enabled = true;
    G_SprList[ ( int )IMG_STS.IMG_03BODY ].enabled = true;
    G_SprList[ ( int )IMG_STS.IMG_03HEAD ].enabled = true;
    SetSuicideBombOnOff( true );
  }

  /// <summary>
  /// キャラクター背景表示OFF
  /// （画像の表示場所にかかわらず、自害ボムは非表示にする）
  /// </summary>
  public void SetCharaDispOFF() {
    // Hides every part that SetCharaDispON shows, plus IMG_04, the weak-point object and the extra
    // weak-point markers.
    G_SprList[ ( int )IMG_STS.IMG_02 ].enabled = false;
    G_SprList[ ( int )IMG_STS.IMG_03BODY ].enabled = false;
    G_SprList[ ( int )IMG_STS.IMG_03HEAD ].enabled = false;
    G_SprList[ ( int )IMG_STS.IMG_04 ].enabled = false;
    G_ObjWeak.SetActive( false );
    SetAdditionalWeakOFF();
    SetSuicideBombOnOff( false );
  }

  /// <summary>
  /// キャラクター額と体表示ON
  /// </summary>
  public void SetBodyDispON() {
    G_SprList[ ( int )IMG_STS.IMG_03BODY ].enabled = true;
    G_SprList[ ( int )IMG_STS.IMG_03HEAD ].enabled = true;
  }

  /// <summary>
  /// キャラクター額と体表示OFF
  /// </summary>
  public void SetBodyDispOFF() {
    G_SprList[ ( int )IMG_STS.IMG_03BODY ].enabled = false;
    G_SprList[ ( int )IMG_STS.IMG_03HEAD ].enabled = false;
  }

  /// <summary>
  /// 額のみ表示
  /// ※スペシャル演出用ですが基本、SetBodyDispON/SetBodyDispOFF使用してください
  /// </summary>
  public void SetCharaDispHeadOnly() {
    // Leaves IMG_03BODY enabled and IMG_03HEAD disabled.
    G_SprList[ ( int )IMG_STS.IMG_03BODY ].enabled = true;
    G_SprList[ ( int )IMG_STS.IMG_03HEAD ].enabled = false;
  }

  /// <summary>
  /// 体のみ表示
  /// </summary>
  public void SetCharaDispBodyOnly() {
    // Leaves IMG_03HEAD enabled and IMG_03BODY disabled.
    G_SprList[ ( int )IMG_STS.IMG_03BODY ].enabled = false;
    G_SprList[ ( int )IMG_STS.IMG_03HEAD ].enabled = true;
  }

  public void SetShadowON() {
    G_SprList[ ( int )IMG_STS.IMG_02 ].enabled = true;
  }

  public UISprite shadowSprite {
    get {
      // Returns the shadow sprite when IMG_02 comes before IMG_CNT in the enum, otherwise null.
      if( IMG_STS.IMG_02 < IMG_STS.IMG_CNT ) {
        return G_SprList[ (int)IMG_STS.IMG_02 ];
      } else {
        return null;
      }
    }
  }
  public void SetShadowOFF() {
    G_SprList[ ( int )IMG_STS.IMG_02 ].enabled = false;
  }
  public void DispShadow( bool _mode ) {
    if ( _mode ) {
      SetShadowON();
    }
    else {
      SetShadowOFF();
    }
  }

  //-----------------------------------------------------
  // キャラクターの影 移動量可変関連
  //-----------------------------------------------------
  /// <summary>
  /// 影の表示座標変化
  /// </summary>
  public void SetSpShadowPos(float _x, float _y) {
    // Moves the shadow transform with z fixed at 0; this is separate from the scale set on the
    // shadow sprite's own transform.
    G_TransShadow.localPosition = new Vector3(_x, _y, 0);
  }
  /// <summary>
  /// 影の表示座標をデフォルトの位置にリセット
  /// </summary>
  public void ResetSpShadowPos() {
    G_TransShadow.localPosition = new Vector3(0,0,0);
  }

  // 影の拡大
  public void SetShadowScale( Vector3 _scale ) {
    G_TransShadow.localScale = _scale;
  }
  // 影の拡大解除
  public void ClearShadowScale() {
    // Resets the scale of the IMG_02 sprite's transform, which is the transform the shadow
    // coroutines below animate.
    G_SprList[ ( int )IMG_STS.IMG_02 ].transform.localScale = Vector3.one;
  }

  // スケールを0にするのに使用
  public IEnumerator ShadowScaleOut(float _spd = 0.1f, float _endScale_x = 0, float _endScale_y = 0, float _endScale_z = 0, NORVIRIX.Easing _easing = NORVIRIX.Easing.Linear) {
    // Negative end values are clamped to 0, so a request such as -0.5 shrinks the shadow to
    // nothing instead of flipping it.
    if ( _endScale_x < 0 ) {
      _endScale_x = 0;
    }
    if ( _endScale_y < 0 ) {
      _endScale_y = 0;
    }
    if ( _endScale_z < 0 ) {
      _endScale_z = 0;
    }

    Vector3 _endScale = new Vector3( _endScale_x, _endScale_y, _endScale_z );
    // The starting scale is captured once before the fade, so the lerp runs from this value even
    // if something else changes the scale during it.
    Vector3 _nowScale = G_SprList[ ( int )IMG_STS.IMG_02 ].transform.localScale;

    yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) => G_SprList[ ( int )IMG_STS.IMG_02 ].transform.localScale = NORVIRIX.Fade.Lerp( _nowScale,_endScale,_t,_easing ), _spd ) ); 

    // スケールが0になったら影画像を非表示にする
    if( _endScale_x == 0 && _endScale_y == 0 && _endScale_z == 0 ) {
      G_SprList[ ( int )IMG_STS.IMG_02 ].enabled = false;
      G_SprList[ ( int )IMG_STS.IMG_02 ].transform.localScale = _nowScale;
    }

    yield break;

  }

  // スケールをあげるのに使用（必ずOutにスケールさせた変数と同じ変数で使用してください）
  public IEnumerator ShadowScaleIn(float _spd = 0.1f, float _startScale_x = 0, float _startScale_y = 0, float _startScale_z = 0, NORVIRIX.Easing _easing = NORVIRIX.Easing.Linear) {
    // Negative start values are clamped to 0, as in ShadowScaleOut.
    if ( _startScale_x < 0 ) {
      _startScale_x = 0;
    }
    if ( _startScale_y < 0 ) {
      _startScale_y = 0;
    }
    if ( _startScale_z < 0 ) {
      _startScale_z = 0;
    }

    // Always grows to scale one, whatever the shadow's scale was before the shrink.
    Vector3 _nowScale = Vector3.one;
    Vector3 _startScale = new Vector3( _startScale_x, _startScale_y, _startScale_z );

    // The sprite is enabled before the fade so the growth is visible from the first step.
    G_SprList[ ( int )IMG_STS.IMG_02 ].enabled = true;
    yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) => G_SprList[ ( int )IMG_STS.IMG_02 ].transform.localScale = NORVIRIX.Fade.Lerp( _startScale,_nowScale,_t,_easing ), _spd ) );
    
    yield break;
  }

  // 影の色を変える
  public void SetShadowColor( Color _col ) {
    // Only RGB is replaced; the sprite's current alpha is kept, so fades done through alpha are
    // not undone.
    G_SprList[ ( int )IMG_STS.IMG_02 ].color = new Color( _col.r, _col.g, _col.b, G_SprList[ ( int )IMG_STS.IMG_02 ].color.a );
  }

  /// <summary>
  /// 等倍率に影を変形
  /// </summary>
  public IEnumerator ShadowScale( float _time, float _scale, NikuEase.EASING _ease = NikuEase.EASING.Linear ) {
    // Uses the same value on all three axes; for example 1.5 becomes (1.5, 1.5, 1.5).
    yield return ShadowScale( _time, _scale, _scale, _scale, _ease );
  }

  /// <summary>
  /// X,Y,Z軸別に影を変形
  /// </summary>
  public IEnumerator ShadowScale( float _time, float _targetX, float _targetY, float _targetZ, NikuEase.EASING _ease = NikuEase.EASING.Linear ) {
    // Waits one fixed update first, so the start scale is read after any change made before that
    // step.
    yield return YieldInstructionCache.WaitForFixedUpdate;
    Vector3 _nowScale = G_SprList[ (int)IMG_STS.IMG_02 ].transform.localScale;
    Vector3 _finishScale = new Vector3( _targetX, _targetY, _targetZ );
    G_SprList[ ( int )IMG_STS.IMG_02 ].enabled = true;
    // The nested FloatFade enumerator is yielded directly, and the sprite is enabled first so a
    // hidden shadow reappears as it scales.
    yield return NORVIRIX.Fade.FloatFade( _t=> G_SprList[ (int)IMG_STS.IMG_02 ].transform.localScale = NikuEase.Lerp( _nowScale, _finishScale, _t, _ease ), _time );
  }

  // キャラクター後ろ火柱の倍率変化
  public void BackFireScaleChg(float _scale) {
    // Divides by 0.56 so the fire scales with the character's size; for example _scale 1 with a
    // size of 0.56 gives 1.0, and with a size of 1.12 gives 2.0. Z stays 1.
    float fltScale = _scale * RingCashManager.GetCharaSize(G_ObjIndex) / 0.56f;
    G_BackFireObject.transform.localScale = new Vector3(fltScale, fltScale, 1);
  }
  /// <summary>
  /// キャラクタのTransformを取得
  /// </summary>
  public Transform GetTrans() {
      return G_Transform;
  }
  /// <summary>
  /// オブジェクトの移動
  /// </summary>
  public void SetPos(Vector3 _pos) {
      G_Transform.localPosition = _pos;
  }
  /// <summary>
  /// キャラクタ座標の取得
  /// </summary>
  public Vector3 GetPos() {
      return G_Transform.localPosition;
  }

  /// <summary>
  /// 攻撃のオフセット補正関係のキャラクタ当たり判定の大きさを返す
  /// </summary>
  public Vector2 GetBodySize() {
    // Fallback size used when either sprite or its atlas data is missing; it is not multiplied by
    // the character size.
    Vector2 CharaSize = new Vector2(60, 120);
    float CharaScl = RingCashManager.GetCharaSize(G_ObjIndex);

    if (G_SprList[(int)IMG_STS.IMG_03HEAD] != null && G_SprList[(int)IMG_STS.IMG_03BODY] != null) {
      UISpriteData HeadSprData = G_SprList[(int)IMG_STS.IMG_03HEAD].GetAtlasSprite();
      UISpriteData BodySprData = G_SprList[(int)IMG_STS.IMG_03BODY].GetAtlasSprite();

      if (HeadSprData != null && BodySprData != null) {
        // The smaller padding of head and body is kept on each side, so the result covers
        // whichever image reaches further.
        float PaddingLeft = HeadSprData.paddingLeft;
        if (PaddingLeft > BodySprData.paddingLeft) {
          PaddingLeft = BodySprData.paddingLeft;
        }
        float PaddingRight = HeadSprData.paddingRight;
        if (PaddingRight > BodySprData.paddingRight) {
          PaddingRight = BodySprData.paddingRight;
        }
        float PaddingTop = HeadSprData.paddingTop;
        if (PaddingTop > BodySprData.paddingTop) {
          PaddingTop = BodySprData.paddingTop;
        }
        float PaddingBottom = HeadSprData.paddingBottom;
        if (PaddingBottom > BodySprData.paddingBottom) {
          PaddingBottom = BodySprData.paddingBottom;
        }

        // Example: body localSize 200x300, left paddings 10/20 → 10 and right paddings 5/8 → 5, so
        // X = 200 − 15 = 185, then multiplied by the character size.
        float X_Size = G_SprList[(int)IMG_STS.IMG_03BODY].localSize.x - (PaddingRight + PaddingLeft);
        float Y_Size = G_SprList[(int)IMG_STS.IMG_03BODY].localSize.y - (PaddingTop + PaddingBottom);
        CharaSize = new Vector2(X_Size * CharaScl, Y_Size * CharaScl);
      }
    }

    return CharaSize;
  }

  /// <summary>
  /// 射出時の攻撃のオフセット補正
  /// </summary>
  public void SetShotPivot(Vector2 _st, Vector2 _ed) {
    // Clears the body and head offset first, so a shifted head from an earlier attack does not
    // carry into the angle work.
    SetBodyOffset(new Vector2(0, 0));   //攻撃時に額がずれていたら戻す
    // The end point is passed first and the start point second.
    double Angle = NikuMath.GetPoint2Ang(_ed, _st);
    
    UpdateShotOffset(Angle);
  }

  /// <summary>
  /// 攻撃のオフセット分の位置を返す
  /// </summary>
  public Vector2 UpdateShotOffset(double _ang) {
    // The vector length is half of G_SrcChrSizeY times the character size; for example 200/2 × 0.5
    // = 50 along _ang.
    Vector2 SizeData = NikuMath.GetAng2Vect( (G_SrcChrSizeY/2) * RingCashManager.GetCharaSize(G_ObjIndex), _ang);
    return SizeData;
  }

  //-----------------------------------------------------
  // キャラクター座標関連
  //-----------------------------------------------------
  public void AddPos(Vector3 _pos) {
      G_Transform.localPosition += _pos;
  }

  public void SetOffsetPos(Vector2 _pos) {
    G_OffsetPos = _pos;
    // The stored offset is applied at once, keeping the current z of G_TransChara.
    G_TransChara.localPosition = new Vector3(G_OffsetPos.x, G_OffsetPos.y, G_TransChara.localPosition.z);
  }
  private void _UpdateOffsetPos()
  {
      // Re-applies the stored offset without changing it, for callers that have changed
      // G_TransChara in other ways.
      G_TransChara.localPosition = new Vector3(G_OffsetPos.x, G_OffsetPos.y, G_TransChara.localPosition.z);
  }
  private void _UpdateOffsetPosWithEffectIcon()
  {
    G_TransChara.localPosition = new Vector3(G_OffsetPos.x, G_OffsetPos.y, G_TransChara.localPosition.z);
    // Moves the status-icon effect's parent by the same offset, using the z of the icon object
    // itself.
    G_BaseStatusIconEffectObj.GetParent().transform.localPosition = new Vector3(G_OffsetPos.x, G_OffsetPos.y, G_BaseStatusIconEffectObj.transform.localPosition.z);
  }
  public void ClrOffsetPos() {
    SetOffsetPos(new Vector2(0, 0));
  }
  /// <summary>
  /// オフセット補正分の移動を解除
  /// </summary>
  public void ResetOffsetPos() {
    // Folds the offset into the object position and then zeroes it; for example position (100,50)
    // with offset (10,-5) becomes position (110,45) and offset (0,0).
    SetPos(new Vector3(GetPos().x + GetOffsetPos().x, GetPos().y + GetOffsetPos().y, GetPos().z));
    ClrOffsetPos();
  }
  public Vector2 GetOffsetPos() {
    return G_OffsetPos;
  }

  //-----------------------------------------------------
  // キャラクター透明度 モーション系で使用
  //-----------------------------------------------------
  public float alpha {
    // The shadow is drawn at half the character's alpha, so reading it back is divided by 0.5;
    // setting 0.8 gives the shadow 0.4 and the body and head 0.8, and the getter returns 0.4 / 0.5
    // = 0.8.
    get { return ( G_SprList[( int )IMG_STS.IMG_02] ).alpha / 0.5f; }
    set {
      G_SprList[ ( int )IMG_STS.IMG_02 ].alpha = value * 0.5f;
      G_SprList[ ( int )IMG_STS.IMG_03BODY ].alpha = value;
      G_SprList[ ( int )IMG_STS.IMG_03HEAD ].alpha = value;
    }
  }

  /// <summary>
  /// キャラクターのパーツごとの倍率を変える
  /// </summary>
  public void SetBodyScale(Vector2 _scale) {
    // Both parts get the same x/y scale while each keeps its own z scale.
    G_TransBodyImg.localScale = new Vector3(_scale.x, _scale.y, G_TransBodyImg.localScale.z);
    G_TransHeadImg.localScale = new Vector3(_scale.x, _scale.y, G_TransHeadImg.localScale.z);
  }

  public Vector2 GetBodyScale() {
    // Reads only the body scale, on the assumption that the head was set to match it through
    // SetBodyScale.
    Vector2 xx = new Vector2(G_TransBodyImg.localScale.x, G_TransBodyImg.localScale.y);
    return xx;
  }

  /// <summary>
  /// 体のみのスケールを変更する
  /// </summary>
  public void SetBodyOnlyScale(Vector2 _scale) {
    G_TransBodyImg.localScale = new Vector3(_scale.x, _scale.y, G_TransBodyImg.localScale.z);
  }

  public void SetBodyOffset(Vector2 _offset) {
    // Body and head move together; SetBodyOnlyOffset and SetHeadOnlyOffset move one part alone.
    G_TransBodyImg.localPosition  = new Vector3(_offset.x, _offset.y, G_TransBodyImg.localPosition.z);
    G_TransHeadImg.localPosition  = new Vector3(_offset.x, _offset.y, G_TransHeadImg.localPosition.z);
  }

  /// <summary>
  /// 体のみ補正を行う 必要な時以外は呼ばない事
  /// </summary>
  public void SetBodyOnlyOffset(Vector2 _offset) {
    G_TransBodyImg.localPosition = new Vector3(_offset.x, _offset.y, G_TransBodyImg.localPosition.z);
  }

  public Vector3 GetBodyOffset() {
    // Returns the body's position including z, and does not look at the head.
    return G_TransBodyImg.localPosition;
  }

  /// <summary>
  /// 体の角度だけ変更する
  /// </summary>
  public void SetBodyOnlyAngle(float _angle) {
    G_TransBodyImg.localEulerAngles = Vector3.forward * _angle;
  }
  /// <summary>
  /// 額のみのオフセットを変更する
  /// キャターが被弾した際にのみ扱い
  /// 攻撃時のキャラクターの額のオフセットの変更に関しても行う
  /// </summary>
  /// <param name="_offset"></param>
  public void SetHeadOnlyOffset(Vector2 _offset) {
    G_TransHeadImg.localPosition = new Vector3(_offset.x, _offset.y, G_TransHeadImg.localPosition.z);
  }
  public void SetHeadOnlyAngle(float _angle) {
    G_TransHeadImg.localEulerAngles = Vector3.forward * _angle;
  }
  public float GetHeadOnlyAngle() {
    // Comes from eulerAngles, so the value lies in 0 to 360; a head set to -30 reads back as 330.
    return G_TransHeadImg.localRotation.eulerAngles.z;
  }

  /// <summary>
  /// キャラクター向き設定（Offsetは中心なのでオフセット変更しない）
  /// </summary>
  /// <param name="zz"></param>
  public void SetOffsetRotZ(float zz, bool _centerF = false) {
    // Only G_TransChara rotates; the status-icon effect object is left alone, unlike in
    // SetOffsetRotZWithEffectIcon.
    G_TransChara.localRotation = Quaternion.Euler(0, 0, zz);

    // Each active entry in G_DirectionStatusEffectList gets the new z angle; inactive ones keep
    // their old rotation until they are set again.
    foreach (NIKU_ENUMS.CHR_STS_EFECT_TYPE e in NIKU_ENUMS.G_DirectionStatusEffectList) {
      int i = (int)e;
      if (G_StatusEffects[i].activeSelf) {
        G_StatusEffects[i].transform.localRotation = Quaternion.Euler(G_StatusEffects[i].transform.localRotation.x, G_StatusEffects[i].transform.localRotation.y, zz);
      }
    }

    // Re-applies the stored offset after rotating.
    _UpdateOffsetPos();
  }
  /// <summary>
  /// キャラクター回転角の取得
  /// </summary>
  public float GetOffsetRotZ() {
    // Returned in 0 to 360, so SetOffsetRotZ(-45) reads back as 315.
    return G_TransChara.localRotation.eulerAngles.z;
  }

  /// <summary>
  /// 回転角度を指定（状態異常アイコンも回転対象）
  /// </summary>
  /// <param name="zz"></param>
  public void SetOffsetRotZWithEffectIcon(float zz, bool _centerF = false) {
    G_TransChara.localRotation = Quaternion.Euler(0, 0, zz);
    // The status-icon effect object turns with the character here, and its parent is moved by the
    // offset below.
    G_BaseStatusIconEffectObj.transform.localRotation = Quaternion.Euler(0,0,zz);

    foreach (NIKU_ENUMS.CHR_STS_EFECT_TYPE e in NIKU_ENUMS.G_DirectionStatusEffectList) {
      int i = (int)e;
      if (G_StatusEffects[i].activeSelf) {
        G_StatusEffects[i].transform.localRotation = Quaternion.Euler(G_StatusEffects[i].transform.localRotation.x, G_StatusEffects[i].transform.localRotation.y, zz);
      }
    }

    _UpdateOffsetPosWithEffectIcon();
  }
  /// <summary>
  /// 回転角（RotZ）のクリア
  /// </summary>
  public void ClearOffsetRotZ() {
      SetOffsetRotZ( 0 );
  }

  /// <summary>
  /// キャラクターベース全体の位置を変更する
  /// </summary>
  public void SetChrBasePos(Vector2 _pos) {
    // Moves the base transform while keeping its z; SetAbove animates this transform, so it stacks
    // with SetOffsetPos moves.
    G_TransChrBase.localPosition = new Vector3(_pos.x, _pos.y, G_TransChrBase.localPosition.z);
  }
  /// <summary>
  /// キャラクターベース全体の回転を変更する
  /// </summary>
  public void SetChrBaseRot(float _rot) {
    G_TransChrBase.localRotation = Quaternion.Euler( 0, 0, _rot);
  }

  //-----------------------------------------------------
  // 被弾アニメ管理
  //-----------------------------------------------------
  public void StartDamagedAnim() {
    if ( G_DmgAnimeTween != null ) {
      // Rewinds before playing so each hit restarts the animation from its first frame, even if
      // the tween is still running.
      G_DmgAnimeTween.ResetToBeginning();
      G_DmgAnimeTween.PlayForward();
    }
  }

  public void StopDamagedAnim() {
    // Clears the damage timers together with the tween, so no leftover knockback or damage face
    // remains.
    G_KnockbackTimer = 0.0f;
    G_DmgFaceFrame = 0.0f;

    if( G_DmgAnimeTween != null ) {
      G_DmgAnimeTween.ResetToBeginning();
      // Runs the tween's onFinished callbacks by hand after rewinding, so anything waiting for the
      // animation to end still runs when it is cut short.
      EventDelegate.Execute(G_DmgAnimeTween.onFinished);
      G_DmgAnimeTween.enabled = false;
    }
  }

  //-----------------------------------------------------
  // チャージ エフェクト
  //-----------------------------------------------------
  public void Charge(float _val) {
    // Example with _val 0.5: shake range ±4, body scale y 1.5, head scale (1.075, 1.15), body
    // raised by 25.
    SetCharaVibe(_val);
    G_TransBodyImg.localScale = new Vector3(1, 1 + (1 * _val), 1);
    G_TransHeadImg.localScale = new Vector3(1 + (0.15f * _val), 1 + (0.3f * _val), 1);
    G_TransBodyImg.localPosition = new Vector3(0, 50 * _val, 0);
  }
  public void ClrCharge() {
    // Restores every value Charge changes, with the body and head scale and the body position back
    // to identity.
    ClrCharaVibe();
    G_TransBodyImg.localScale = new Vector3(1, 1, 1);
    G_TransHeadImg.localScale = new Vector3(1, 1, 1);
    G_TransBodyImg.localPosition = new Vector3(0, 0, 0);
  }

  //-----------------------------------------------------
  // 揺れ関連
  //-----------------------------------------------------
  public void SetCharaVibe( float _val ) {
    if ( G_SpriteTweenPos == null ) {
      return;
    }

    // Shakes horizontally between −8×_val and +8×_val; _val 0.5 gives −4 to +4.
    G_SpriteTweenPos.from = new Vector3(-8 * _val, 0, 0);
    G_SpriteTweenPos.to = new Vector3(8 * _val, 0, 0);

    // Starts play only when the tween is not already running, so calling again while it runs
    // changes the range without restarting it.
    if( !G_SpriteTweenPos.enabled ) {
      G_SpriteTweenPos.Play( true );
    }
  }
  public void ClrCharaVibe() {
    if ( G_SpriteTweenPos == null ) {
      return;
    }

    // The tween transform is returned to the origin before the tween is disabled, so no part-way
    // shake offset is left.
    G_SpriteTweenPos.transform.localPosition = Vector3.zero;
    G_SpriteTweenPos.transform.localPosition = Vector3.zero;

    G_SpriteTweenPos.enabled = false;
  }
  public IEnumerator SetCharaVibeTime(float _val, float _time) {
    SetCharaVibe(_val);
    // Waits in fixed-time seconds before clearing the shake.
    yield return this.WaitForFixedSeconds( _time );
    ClrCharaVibe();
  }

  //-----------------------------------------------------
  // ショット量状態表示
  //-----------------------------------------------------
  public bool ChkShotFire(){
      // Returns the flag that InitChara clears.
      return G_ShotFireFlag;
  }

  //-----------------------------------------------------
  // ロープ選択処理の全キャラクター表示優先度設定
  //-----------------------------------------------------
  public void SetPriority( int _depth ) {
    // PVPの場合ロープが自分にかかった時に一番前に
    // 定点キャラには下側に自機 上側に敵機が表示されます
    if( SeqBattle.ChkCharaPlayer( G_ObjIndex ) ) {
      // Only player characters add G_ChrDepth; when it is 1500 and _depth is 500 or more, 500 is
      // taken back off. Example: _depth 600 gives 3100 + 600 + 1500 − 500 = 4700, and _depth 200
      // gives 3100 + 200 + 1500 = 4800.
      if( G_ChrDepth == 1500 ) {
        if( _depth >= 500 ) {
          G_BasePanel.startingRenderQueue = 3100 + _depth + G_ChrDepth - 500;
        }
        else {
          G_BasePanel.startingRenderQueue = 3100 + _depth + G_ChrDepth;
        }
      }
      else {
        G_BasePanel.startingRenderQueue = 3100 + _depth + G_ChrDepth;
      }
    }
    else {
      // Non-player characters ignore G_ChrDepth; _depth 200 gives 3100 + 200 = 3300.
      G_BasePanel.startingRenderQueue = 3100 + _depth;
    }

    // Panel depth follows _depth alone, for players and non-players alike.
    G_BasePanel.depth = 100 + _depth;
  }

  /// <summary>
  /// 現在の表示優先度を取得
  /// </summary>
  public int GetPriority() {
    // Returns the render queue, not the panel depth set alongside it.
    return G_BasePanel.startingRenderQueue;
  }

  //-----------------------------------------------------
  // ロープヒットエフェクト関連
  //-----------------------------------------------------
  public void SetDmageRopeInter() {
    // Each set puts the counter back to 10 without adding to it.
    G_DmageRopeInterCnt = 10;
  }
  public bool ChkDmageRopeInter() {
    // Returns true only once the counter is 0 or less, so after SetDmageRopeInter it stays false
    // until the counter is lowered.
    if ( G_DmageRopeInterCnt > 0 ) {
      return false;
    }

    return true;
  }

  //-----------------------------------------------------
  // ロープRecoverエフェクト関連
  //-----------------------------------------------------
  public void SetRecoverRopeInter() {
    // Same 10-count pattern as the damage rope counter, kept in its own field so the two do not
    // block each other.
    G_RecoverRopeInterCnt = 10;
  }
  public bool ChkRecoverRopeInter() {
    if ( G_RecoverRopeInterCnt > 0 ) {
      return false;
    }

    return true;
  }

  /// <summary>
  /// ブーストのロープ間隔制御開始
  /// </summary>
  public void SetBoostRopeInter() {
    // Same 10-count pattern, with its own field for boost ropes.
    G_BoostRopeInterCnt = 10;
  }
  /// <summary>
  /// ブーストロープ間隔制御中かどうか
  /// </summary>
  public bool ChkBoostRopeInter() {
    if( G_BoostRopeInterCnt > 0 ) {
      return false;
    }
    return true;
  }

  /// <summary>
  /// 倍率なしの変動前のオフセットを更新
  /// </summary>
  /// <param name="_offset"></param>
  public void SetNonScaleOffset( Vector2 _offset ) {
    // Keeps the transform's own z, so only x and y change.
    G_TransNonScaleOffset.localPosition = new Vector3( _offset.x, _offset.y, G_TransNonScaleOffset.localPosition.z );
  }

  /// <summary>
  /// 倍率なしのオフセットを返す
  /// </summary>
  public Vector2 GetNonScaleOffset() {
    // The Vector3 position is converted to Vector2, so z is dropped.
    return G_TransNonScaleOffset.localPosition;
  }

  //-----------------------------------------------------
  // 変身ゲーム演出などのアイコン隠し用rangeVal値変更
  //-----------------------------------------------------
  /// <summary>
  /// 額のみ表示領域調整用関数
  /// </summary>
  /// <param name="_amountVal">表示座標(100,0)(範囲0～1)</param>
  /// <param name="_invertFlag">表示を反転させるならtrue</param>
  /// <param name="_direction">(FillDirection.Horizontal,FillDirection.Vertical)</param>
  public void SetHeadPartDisp(float _amountVal, bool _invertFlag = true, UIBasicSprite.FillDirection _direction = UIBasicSprite.FillDirection.Vertical) {
    // Switches the head sprite to filled mode; for example 0.3 with Vertical shows 30% of the
    // head, and invert selects which end stays visible.
    headSprite.type = UIBasicSprite.Type.Filled;
    headSprite.fillDirection = _direction;
    headSprite.invert = _invertFlag;
    headSprite.fillAmount = _amountVal;
  }
  /// <summary>
  /// 額のフィル管理をクリアする
  /// </summary>
  /// <param name="_type">新しいSpriteのフィルタイプを設定する場合（ゲーム終了なら）Simple</param>
  public void ClearHeadPartDisp(UIBasicSprite.Type _type = UIBasicSprite.Type.Simple) {
    // Fill amount 1 and invert off restore the whole image before the type is switched back,
    // Simple by default.
    headSprite.fillAmount = 1;
    headSprite.invert = false;
    headSprite.type = _type;
  }
  /// <summary>
  /// 胴体のみ表示領域調整用関数
  /// </summary>
  /// <param name="_amountVal">表示座標(100,0)(範囲0～1)</param>
  /// <param name="_invertFlag">表示を反転させるならtrue</param>
  /// <param name="_direction">(FillDirection.Horizontal,FillDirection.Vertical)</param>
  public void SetBodyPartDisp(float _amountVal, bool _invertFlag = true, UIBasicSprite.FillDirection _direction = UIBasicSprite.FillDirection.Vertical) {
    // Same fill setup as SetHeadPartDisp, applied to the body sprite.
    bodySprite.type = UIBasicSprite.Type.Filled;
    bodySprite.fillDirection = _direction;
    bodySprite.invert = _invertFlag;
    bodySprite.fillAmount = _amountVal;
  }
  /// <summary>
  /// 胴体のフィル管理をクリアする。
  /// </summary>
  /// <param name="_type">新しいSpriteのフィルタイプを設定する場合（ゲーム終了なら）Simple</param>
  public void ClearBodyPartDisp(UIBasicSprite.Type _type = UIBasicSprite.Type.Simple) {
    // Same reset as ClearHeadPartDisp, applied to the body sprite.
    bodySprite.fillAmount = 1;
    bodySprite.invert = false;
    bodySprite.type = _type;
  }

  //-----------------------------------------------------
  // UI Function
  //-----------------------------------------------------
  protected virtual void OnClickInfo() {
    // Sends the message name set for click; Send ignores empty names.
    this.Send(this.G_FuncNameClick);
  }

  protected virtual void OnPressInfo() {
    this.Send(this.G_FuncNamePress);
  }

  protected virtual void OnReleaseInfo() {
    this.Send(this.G_FuncNameRelease);
  }

  
  // UI用送信処理
  protected override void Send(string functionName) {
    // Nothing is sent while this component is disabled.
    if (!base.enabled) {
      return;
    }

    if (string.IsNullOrEmpty(functionName)) {
      return;
    }

    if (TargetGameObj == null) {
      // A missing target falls back to this object, and this is stored in the field, so later
      // calls use it too.
      TargetGameObj = this.gameObject;
    }

    if (IncludeChildren) {
      // GetComponentsInChildren includes the target itself, and by default only active objects;
      // each one receives this object as the argument.
      Transform[] compArray = TargetGameObj.GetComponentsInChildren<Transform>();
      for (int i = 0, icnt = compArray.Length; i < icnt; i++) {
        Transform element = compArray[i];
        element.gameObject.SendMessage(functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
      }
    } else {
      // The single-target path sends G_ObjIndex as the argument instead of the game object;
      // DontRequireReceiver means an object without a handler raises no error.
      TargetGameObj.SendMessage(functionName, G_ObjIndex, SendMessageOptions.DontRequireReceiver);
    }
  }

  /// <summary>
  /// 現時点暫定。画像の向きなどを調整する為
  /// 引数の画像名と体画像名に値を代入する
  /// </summary>
  private void TempImages(ref string _headname, ref string _bodyname, Transform _trans) {
    // Picks head and body image names from G_PatID; the electric patterns use "_blank" for the
    // head and an alternating body frame, and every other pattern resets _trans rotation.
    switch (G_PatID) {
      case NIKU_ENUMS.DISPPAT.ELECTORIC:
        _headname = "_blank";
        _bodyname = ElectoricRopeAnimation(_trans, false);
        break;
      case NIKU_ENUMS.DISPPAT.ELECTORIC_RED:
        _headname = "_blank";
        _bodyname = ElectoricRopeAnimation(_trans, true);
        break;
      case NIKU_ENUMS.DISPPAT.ATACK:
        _trans.localRotation = Quaternion.Euler(0, 0, 0);
        _headname = "attack_head";
        _bodyname = "attack_body";
        break;
      // The damage pattern uses the same stay images as WAIT.
      case NIKU_ENUMS.DISPPAT.DMAGE:
        _trans.localRotation = Quaternion.Euler(0, 0, 0);
        _headname = "stay_head";
        _bodyname = "stay_body";
        break;
      case NIKU_ENUMS.DISPPAT.WAIT: {
          _trans.localRotation = Quaternion.Euler(0, 0, 0);
          _headname = "stay_head";
          _bodyname = "stay_body";
        } break;

      default: {
          _trans.localRotation = Quaternion.Euler(0, 0, 0);
          _headname = "stay_head";
          _bodyname = "stay_body";
        } break;
    }
  }
  private string ElectoricRopeAnimation(Transform _trans, bool _red_flg) {
    string bodyname;
    if (!_red_flg) {
      // Alternates frames on each call; G_ElectricCnt 0 gives "L-B1" and 1 gives "L-B2". The red
      // form gives "lb_01" and "lb_02".
      bodyname = "L-B" + ((G_ElectricCnt % 2) + 1).ToString();
    }
    else {
      bodyname = "lb_" + ((G_ElectricCnt % 2) + 1).ToString("d2");
    }

    // Any direction other than ROPE_LT mirrors the body with a 180° turn around the y axis.
    if (G_ElectricDir == NIKU_ENUMS.ROPEINF.ROPE_LT) {
      _trans.localRotation = Quaternion.Euler(0, 0, 0);
    }
    else {
      _trans.localRotation = Quaternion.Euler(0, 180, 0);
    }

    // Counting up after the name is built is what makes the next call choose the other frame.
    G_ElectricCnt++;
    G_ElectricTime = 0.1f;
    return bodyname;
  }

  private void AwakePvP() {

      // Only drops the references; the objects themselves are not destroyed here.
      G_PvpSpActObj = null;              // PVPスペシャルアクティブエフェクトの初期化

      G_FootCircleObj = null;            // キャラ足下の輪エフェクトの初期化
      G_FootCircleSpr = null;            // キャラ足下の輪エフェクトスプライトの初期化
  }

  /// <summary>
  /// SPスキル,KKDスキルについては影エフェクトで表現
  /// </summary>
  public void SetSpKkdAuraEffect(bool _dispset = true) {
    // false clears both icons; otherwise the special-ball check runs first, so when both checks
    // would pass only the SP icon is shown.
    if (!_dispset) {
      ClrSpKkdAuraEffect();
    }
    else if (SeqBattle.GetChrStatus(G_ObjIndex).chkSpecialBall()) {
      // Each branch clears the other skill's icon before showing its own, so at most one of the
      // two icons is on.
      _ClrKkdAuraEffect();

      SeqBattle.GetChrLife(G_ObjIndex).SetSpIcon(true);

      if (SeqBattle.ChkMyClientPlayer(G_ObjIndex)) {
        // The skill effect is only for the character owned by this client, and it is passed
        // whether the character is stopped.
        G_MyChrInfo.SetSkillEffectONdelay(SeqBattle.ChkCharaStop(G_ObjIndex));
      }
    }
    else if (SeqBattle.GetChrStatus(G_ObjIndex).chkKKDBall()) {
      _ClrSpAuraEffect();

      SeqBattle.GetChrLife(G_ObjIndex).SetKkdIcon(true);

      if (SeqBattle.ChkMyClientPlayer(G_ObjIndex)) {
        G_MyChrInfo.SetSkillEffectONdelay(SeqBattle.ChkCharaStop(G_ObjIndex));
      }
    }
  }
  public void ClrSpKkdAuraEffect() {
    //ライフ集約に伴いタイトル演出でアイコン表示は行わないように変更したが、
    //タイトル演出前のアイコンを消すのに使用
    SeqBattle.GetChrLife(G_ObjIndex).SetSpIcon(false);
    // Clears both icons no matter which one is showing.
    SeqBattle.GetChrLife(G_ObjIndex).SetKkdIcon(false);
  }

  private void _ClrSpAuraEffect() {
    SeqBattle.GetChrLife(G_ObjIndex).SetSpIcon(false);
  }
  private void _ClrKkdAuraEffect() {
    SeqBattle.GetChrLife(G_ObjIndex).SetKkdIcon(false);
  }

  //-----------------------------------------------------
  // キャラクタースポットライト表示処理 PVP専用
  //-----------------------------------------------------
  public void SetEnemyKkdSpotLight() {

    GameObject tempObj   = null;
    Vector3    effectPos = new Vector3(0.0f, 0.0f, 1.0f); // Z深度は 1.0 fで調整しています

    // Each call creates a new instance, parents it under G_TransShadowImg with local scale one and
    // z 1.0, and destroys it after 1.5 seconds, so repeated calls can overlap.
    tempObj = Instantiate(G_EffectObjects[56], effectPos, Quaternion.LookRotation(Vector3.forward)) as GameObject;

    // キャラクターの子に設定
    tempObj.transform.parent        = G_TransShadowImg;
    tempObj.transform.localScale    = new Vector3(1.0f, 1.0f, 1.0f);
    tempObj.transform.localPosition = effectPos;
    tempObj.transform.localRotation = Quaternion.identity;

    // 1.5 秒後に自動で削除
    if (tempObj != null) {
      Destroy(tempObj, 1.5f);
    }    
  }

  //-----------------------------------------------------
  // キャラクター SPアクティブエフェクト・影 PVP専用
  //-----------------------------------------------------
  public void SetSpActiveEffect() {
    if (G_PvpSpActObj == null) {
      // Created only while the field is null, so repeated calls make a single instance until
      // ClrSpActiveEffect clears it.
      G_PvpSpActObj = Instantiate(G_EffectObjects[59], Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
      // Put on this object's layer so it renders with the character.
      NGUITools.SetLayer(G_PvpSpActObj, this.gameObject.layer);
      G_PvpSpActObj.transform.parent        = G_TransShadow;
      G_PvpSpActObj.transform.localScale    = Vector3.one;
      G_PvpSpActObj.transform.localPosition = new Vector3(0f, -45f, 0f);
      G_PvpSpActObj.transform.localRotation = Quaternion.identity;
    }
  }
  public void ClrSpActiveEffect() {
    if (G_PvpSpActObj != null) {
      // The field is nulled after Destroy so the next SetSpActiveEffect makes a new instance.
      Destroy(G_PvpSpActObj);
      G_PvpSpActObj = null;
    }
  }

  public void SetFootCircle(int _mode) {

    if (G_FootCircleObj == null) {
      Vector3 effectPos = new Vector3(0.0f, -70.0f, 0.0f);
      // _mode selects the prefab by offset from index 57; while an instance exists, later calls
      // with another mode change nothing.
      G_FootCircleObj = Instantiate(G_EffectObjects[57 + _mode], effectPos, Quaternion.LookRotation(Vector3.forward)) as GameObject;

      // キャラクターの子に設定
      G_FootCircleObj.transform.parent         = G_TransShadow;
      G_FootCircleObj.transform.localScale     = Vector3.one;
      G_FootCircleObj.transform.localEulerAngles = Vector3.zero;
      G_FootCircleObj.transform.localPosition  = effectPos;
      G_FootCircleObj.transform.localRotation  = Quaternion.identity;
      // The child sprite is cached for use after creation.
      G_FootCircleSpr                          = G_FootCircleObj.GetComponentInChildren<UISprite>();
    }
  }

  /// <summary>
  /// キャラ足下輪表示
  /// </summary>
  public void FootCircleDispON() {
    // Does nothing until SetFootCircle has created the object.
    if (G_FootCircleObj != null) {
      G_FootCircleObj.SetActive( true );
    }
  }

  /// <summary>
  /// 指定座標まで一直線に突進する（オブジェクトの移動, _time 秒）
  /// </summary>
  public IEnumerator ChargeToPos(Vector2 _pos, float _time) {
    Vector3 startPos = GetPos();
    // Keeps the starting z, so only x and y move.
    Vector3 endPos = new Vector3(_pos.x, _pos.y, startPos.z);
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
      // Linear easing means equal distance per unit of time; SetPos moves G_Transform, not the
      // offset transform.
      SetPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
    }, _time));
  }
  //-----------------------------------------------------
  // 吐き出し演出
  //-----------------------------------------------------
  /// <summary>
  /// キャラクターベース全体を _top まで _count 回跳ね上げて戻す(_time 秒)。
  /// オフセット(SetOffsetPos)とは別の Transform なので、オフセット移動と重ねて動かせる
  /// </summary>
  public void SetAbove(Vector2 _top, int _count, float _time) {
    StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
      // Starts the coroutine without waiting on it, so the method returns at once; the base moves
      // between the origin and _top, _count times over _time seconds.
      SetChrBasePos(NikuEase.LerpWave(Vector3.zero, (Vector3)_top, _t, NikuEase.EASINGWAVE.QuadOutInWave, _count));
    }, _time));
  }

  /// <summary>
  /// _val の強さで _time 秒の揺れを _count 回分続ける
  /// </summary>
  public void StartVibe(float _time, int _count, float _val) {
    // Total shake time is _time × _count; for example 0.2 × 3 gives 0.6 seconds at strength _val.
    StartCoroutine(SetCharaVibeTime(_val, _time * _count));
  }

  /// <summary>
  /// 上から降りる光を受けて体が伸びる演出。体を縦 _stretch 倍へ _inTime で伸ばしつつ _lift 持ち上げて
  /// _startTilt から _tilt 度へ傾け、_stayTime の間 _vibe の強さで揺らして保ち、_outTime で戻して
  /// オフセットを (_endOffsetX, _endOffsetY) に置く
  /// </summary>
  public IEnumerator SpwTransDownLight(float _stretch, float _inTime, float _stayTime, float _outTime, float _lift, float _tilt, float _startTilt, float _vibe, float _endOffsetX, float _endOffsetY) {
    // The start scale is read from the body only; SetBodyScale then applies it to both body and
    // head.
    Vector2 baseScale = GetBodyScale();
    Vector2 topScale = new Vector2(baseScale.x, baseScale.y * _stretch);
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
      SetBodyScale(NikuEase.Lerp((Vector3)baseScale, (Vector3)topScale, _t, NikuEase.EASING.QuadOut));
      // Lifts along y alone, from 0 up to _lift, with the same QuadOut easing as the stretch.
      SetOffsetPos(Vector2.up * NikuEase.Lerp(0f, _lift, _t, NikuEase.EASING.QuadOut));
      SetOffsetRotZ(NikuEase.Lerp(_startTilt, _tilt, _t, NikuEase.EASING.Linear));
    }, _inTime));
    // Holds the stretched pose while shaking for _stayTime before the return phase starts.
    yield return StartCoroutine(SetCharaVibeTime(_vibe, _stayTime));
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
      SetBodyScale(NikuEase.Lerp((Vector3)topScale, (Vector3)baseScale, _t, NikuEase.EASING.QuadIn));
      // Moves the offset from (0, _lift) to the end offset instead of back to zero, so the
      // character can finish in a new place.
      SetOffsetPos(NikuEase.Lerp(Vector3.up * _lift, new Vector3(_endOffsetX, _endOffsetY, 0f), _t, NikuEase.EASING.QuadIn));
      // Turns back to _startTilt, the angle this effect started from.
      SetOffsetRotZ(NikuEase.Lerp(_tilt, _startTilt, _t, NikuEase.EASING.Linear));
    }, _outTime));
  }
}
