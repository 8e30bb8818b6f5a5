/*
 * Handles several parts of a ring battle turn: item pickup effects for PvE and PvP, the PvP kizuna
 * box lottery, collisions with stage gimmick objects, and the checks and dispatch for single and
 * tag skills. The PvP box lottery runs once in InitKizunaBoxParamPvP and stores its results in
 * G_PvpKizunaBoxParam, keyed by the turn on which each box appears. Later calls look that table up
 * with the current G_TurnNum. Each collision check walks the active ExObj list, keys per-object
 * hit records as 40 plus the object's entry ID in HitManager, and clears that record once contact
 * ends, so a touching object registers only once per contact. Skill helpers pick the tag or single
 * variant from G_SkillTagFlag, which must be set before they are called.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Niku.Models.Data;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// バトルシーケンス
/// </summary>
public partial class SeqBattle : UIBase
{
    /// <summary>
    /// アイテム取得時の分岐処理
    /// </summary>
    /// <param name="_type">アイテム種別</param>
    /// <param name="_paramVal">設定値</param>
    /// <param name="_slotno">スロット番号</param>
    private void _ItemResultBranchPvE(NIKU_ENUMS.ITEM_TYPE _type,int _paramVal,int _slotno) {

        // PvE item effects: heals scale with maximum life, skill items only top up a gauge that is
        // already charged, and power-up strength comes from stage data rather than _paramVal.
        switch(_type) {
        //体力回復
        case NIKU_ENUMS.ITEM_TYPE.GYUDON:
        case NIKU_ENUMS.ITEM_TYPE.GYUDON_OOMORI:
        case NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI:
            // Healing applies only to a player-side slot. An enemy slot that picks up a heal in
            // PvE gets nothing.
            if( ChkCharaPlayer(_slotno) ) {
                //体力回復 (強化対応済み 20120820)
                float tmpcoef = (float)_paramVal / 100.0f;
                int tmpval1 = (int)RingStatus.GetLifeMax();
                int tmpval2 = (int)NikuMath.MulIntFloatCeiling( tmpval1, tmpcoef );
                UpdatePlayerLife(tmpval2 , _slotno, SeqBattle_LogConst.RecoverType.GyuDon);
            }
            break;

        case NIKU_ENUMS.ITEM_TYPE.NINNIKU_S:
        case NIKU_ENUMS.ITEM_TYPE.NINNIKU_M:
        case NIKU_ENUMS.ITEM_TYPE.NINNIKU_L:
            //スキルゲージ回復
            if( G_Ring.ChrList[_slotno].getSkillCnt() > 0 ) {
                G_Ring.ChrList[_slotno].updateSkillCntValue( _paramVal );
                int tmpval = G_Ring.ChrList[_slotno].getSkillCnt();
                G_ChrInfo[_slotno].SetSkillChargeCntList( tmpval );
            }
            break;

        case NIKU_ENUMS.ITEM_TYPE.POWER_UP:
        case NIKU_ENUMS.ITEM_TYPE.POWER_UP_L:
            //パワーアップ
            G_Ring.ChrList[_slotno].buff_power_item_count = StageDataManager.Instance.GetBuffItemDuration(_type);
            int _coef = ( int )StageDataManager.Instance.GetItemParam( _type );
            G_Ring.ChrList[_slotno].buff_power_item_coef = ( float )_coef / 100f;

            break;
        case NIKU_ENUMS.ITEM_TYPE.SPEED_UP:
        case NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L:
            //スピードアップ
            G_Ring.ChrList[_slotno].addMoveSpd( _paramVal );
            break;
        }
    }
    /// <summary>
    /// PvP variant. The heal amount is _paramVal itself, not a percentage of max life. There is no
    /// NINNIKU case, so skill gauge items have no effect in PvP.
    /// </summary>
    private void _ItemResultBranchPvP(NIKU_ENUMS.ITEM_TYPE _type, int _paramVal, int _slotno)
    {

        switch (_type)
        {
            //体力回復
            case NIKU_ENUMS.ITEM_TYPE.GYUDON:
            case NIKU_ENUMS.ITEM_TYPE.GYUDON_OOMORI:
            case NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI:

                // A slot on a different team from the local client's team routes the heal to the
                // enemy life total instead of a player slot.
                if (GetCharaTeam(_slotno) != GetMyClientTeam())
                {
                    UpdateEnemyLifePvP(_paramVal);
                }
                else
                {
                    //体力回復 (強化対応済み 20120820)
                    UpdatePlayerLife(_paramVal, _slotno, SeqBattle_LogConst.RecoverType.GyuDon);
                }
                break;

            case NIKU_ENUMS.ITEM_TYPE.POWER_UP:
            case NIKU_ENUMS.ITEM_TYPE.POWER_UP_L:
                //パワーアップ
                G_Ring.ChrList[_slotno].buff_power_item_count = StageDataManager.Instance.GetBuffItemDuration(_type);
                int _coef = (int)StageDataManager.Instance.GetItemParam(_type);
                G_Ring.ChrList[_slotno].buff_power_item_coef = (float)_coef / 100f;

                break;
            case NIKU_ENUMS.ITEM_TYPE.SPEED_UP:
            case NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L:
                //スピードアップ
                G_Ring.ChrList[_slotno].addMoveSpd(_paramVal);
                break;
        }
    }

    /// <summary>
    /// Rebuilds the PvP box schedule for the 8 deck slots. Slots 0 to 3 use the red-team offset and
    /// 4 to 7 the other one. Each slot that wins a box gets one entry keyed by its appearance turn.
    /// </summary>
    public void InitKizunaBoxParamPvP()
    {
        G_PvpKizunaBoxParam = new Dictionary<int, PVP_KIZUNABOX_PARAM>();

        // Slots whose box lottery returns NOUSE add no entry, so no box appears on that slot's
        // turn.
        for (int i = 0; i < 8; i++)
        {
            var boxType = _RotKizunaBoxTypePvP(i);
            if (boxType == RingKizunaObjPvP.KIZUNABOX_TYPE.NOUSE)
            {
                continue;
            }
            var itemList = _RotKizunaBoxItemPvP(boxType);
            var param = new PVP_KIZUNABOX_PARAM(boxType, itemList);
            int startTurn = StageDataManager.Instance.GetKizunaLotteryStartTurn();
            bool isRedTeam = i < 4;
            if (isRedTeam)
            {
                // Red slots take even offsets when team A goes first and odd ones otherwise, while
                // the other team takes the opposite parity. This interleaves the teams, so all 8
                // keys differ and Dictionary.Add cannot hit a duplicate. Example with base turn 5
                // and team A first: slot 0 → 5, slot 4 → 6, slot 1 → 7, slot 5 → 8.
                startTurn += i * 2 + ( RingStatus.CheckIsTeamAFirst() ? 0 : 1 );
            }
            else
            {
                startTurn +=  i % 4 * 2 + (RingStatus.CheckIsTeamAFirst() ? 1 : 0);
            }
            G_PvpKizunaBoxParam.Add(startTurn, param);
        }
    }

    /// <summary>
    /// Decides whether a deck slot gets a box from its kizuna value. 99 or more always gives the
    /// double-item KIZUNA_MAX box. Otherwise a draw at or below kizuna gives a NORMAL box.
    /// </summary>
    RingKizunaObjPvP.KIZUNABOX_TYPE _RotKizunaBoxTypePvP(int _slotid)
    {
        RingKizunaObjPvP.KIZUNABOX_TYPE type = RingKizunaObjPvP.KIZUNABOX_TYPE.NOUSE;

        var pvpDeckHeros = StageDataManager.Instance.GetPvPDeckHerosListData;
        #region HardCoding
        if (pvpDeckHeros[_slotid].kizuna >= 99)
        {
            type = RingKizunaObjPvP.KIZUNABOX_TYPE.KIZUNA_MAX;
        }
        else
        {
            int rand = (int)NikuMath.GetRandLogic(KIZUNA_DROPITEM_ROTVAL, 0, true) + 1; // 1~100で抽選
            // With draws running 1 to 100, kizuna 30 wins on draws 1 through 30 and gets NOUSE on
            // 31 and above.
            if (pvpDeckHeros[_slotid].kizuna >= rand)
            {
                type = RingKizunaObjPvP.KIZUNABOX_TYPE.NORMAL;
            }
        }
        #endregion HardCoding

        return type;
    }

    /// <summary>
    /// Two-stage weighted draw: first a ring item category, then a concrete item within it. Each
    /// stage adds table weights until the running sum reaches the draw.
    /// </summary>
    NIKU_ENUMS.ITEM_TYPE _RotKizunaItem()
    {
        NIKU_ENUMS.RING_ITEM_TYPE ringItemType = NIKU_ENUMS.RING_ITEM_TYPE.HEAL;
        NIKU_ENUMS.ITEM_TYPE itemType = NIKU_ENUMS.ITEM_TYPE.GYUDON;

        // If the draw is larger than the sum of all category weights, no category is picked and
        // the GYUDON default is returned.
        int rand = (int)NikuMath.GetRandLogic(KIZUNA_DROPITEM_ROTVAL, 0, true);
        int randSumVal = 0;
        for (int i = 0; i < (int)NIKU_ENUMS.RING_ITEM_TYPE.CNT; i++)
        {
            randSumVal += StageDataManager.Instance.LotKizunaRingItemTypeTblPvP[i];
            // Example with weights 50, 30, 20 and a draw of 60: the sum reaches 50 (no) and then
            // 80 (yes), so index 1 is chosen.
            if (rand <= randSumVal)
            {
                ringItemType = (NIKU_ENUMS.RING_ITEM_TYPE)i;
                // A fresh draw and a reset sum are needed because the second stage uses its own
                // weight table.
                rand = (int)NikuMath.GetRandLogic(KIZUNA_DROPITEM_ROTVAL, 0, true);
                randSumVal = 0;

                switch (ringItemType)
                {
                    case NIKU_ENUMS.RING_ITEM_TYPE.HEAL:
                        for (int j = 0; j < 3; j++)
                        {
                            randSumVal += StageDataManager.Instance.LotKizunaHearItemTblPvP[j];
                            if (rand <= randSumVal)
                            {
                                // The result is an offset from GYUDON, so the heal item types must
                                // be consecutive in the enum starting at GYUDON.
                                itemType = (NIKU_ENUMS.ITEM_TYPE)(NIKU_ENUMS.ITEM_TYPE.GYUDON + j);
                                break;
                            }
                        }
                        break;

                    case NIKU_ENUMS.RING_ITEM_TYPE.ATTACK_UP:
                        for (int j = 0; j < 2; j++)
                        {
                            // Both the attack-up and speed-up branches read their two weights from
                            // LotKizunaRingItemTblPvP.
                            randSumVal += StageDataManager.Instance.LotKizunaRingItemTblPvP[j];
                            if (rand <= randSumVal)
                            {
                                itemType = (NIKU_ENUMS.ITEM_TYPE)(NIKU_ENUMS.ITEM_TYPE.POWER_UP + j);
                                break;
                            }
                        }
                        break;

                    case NIKU_ENUMS.RING_ITEM_TYPE.SPEED_UP:
                        for (int j = 0; j < 2; j++)
                        {
                            randSumVal += StageDataManager.Instance.LotKizunaRingItemTblPvP[j];
                            if (rand <= randSumVal)
                            {
                                itemType = (NIKU_ENUMS.ITEM_TYPE)(NIKU_ENUMS.ITEM_TYPE.SPEED_UP + j);
                                break;
                            }
                        }
                        break;
                    default:
                        break;
                }
                // Stops the category loop once a category has been handled, so only one item is
                // produced per call.
                break;
            }
        }

        return itemType;
    }


    /// <summary>
    /// A KIZUNA_MAX box holds two independent draws and any other box holds one. The same item type
    /// may appear twice.
    /// </summary>
    List<NIKU_ENUMS.ITEM_TYPE> _RotKizunaBoxItemPvP(RingKizunaObjPvP.KIZUNABOX_TYPE _type)
    {
        List<NIKU_ENUMS.ITEM_TYPE> itemList = new List<NIKU_ENUMS.ITEM_TYPE>();

        #region HardCoding
        itemList.Add(_RotKizunaItem());
        if (_type == RingKizunaObjPvP.KIZUNABOX_TYPE.KIZUNA_MAX)
        {
            itemList.Add(_RotKizunaItem());
        }
        #endregion HardCoding

        return itemList;
    }

    /// <summary>
    /// Must return true before GetKizunaBoxTypeBondPvP or GetDropItemTypeListBondPvP is used for
    /// the current turn, because those index the dictionary directly and throw KeyNotFoundException
    /// when the turn has no entry.
    /// </summary>
    public bool ChkKizunaBoxEntryBondPvP()
    {
        return G_PvpKizunaBoxParam.ContainsKey((int)Instance.G_TurnNum);
    }

    public RingKizunaObjPvP.KIZUNABOX_TYPE GetKizunaBoxTypeBondPvP()
    {
        return G_PvpKizunaBoxParam[(int)Instance.G_TurnNum].type;
    }

    public List<NIKU_ENUMS.ITEM_TYPE> GetDropItemTypeListBondPvP()
    {
        return G_PvpKizunaBoxParam[(int)Instance.G_TurnNum].item;
    }

    /// <summary>
    /// Converts the slot owner's 1-based player index into an icon value offset from OneP. It falls
    /// back to OneP when the session, deck, hero list or battle player is missing or the slot is
    /// out of range.
    /// </summary>
    public KizunaBoxOpenAnimationPvP.PlayerIconEnum GetDropKizunaPlayerIndexPvP(int _slotid)
    {
        var ret = KizunaBoxOpenAnimationPvP.PlayerIconEnum.OneP;
        if (K_PvpSession != null
            && K_PvpSession.playerDeck != null
            && K_PvpSession.playerDeck.pvpHeroList != null
            && K_PvpSession.playerDeck.pvpHeroList.Count > _slotid
            && K_PvpSession.playerDeck.pvpHeroList[_slotid].battlePlayer != null)
        {
            // A playerIndex of 2 yields OneP + 1. This assumes the enum values for players are
            // consecutive.
            ret = (KizunaBoxOpenAnimationPvP.PlayerIconEnum)(KizunaBoxOpenAnimationPvP.PlayerIconEnum.OneP + (K_PvpSession.playerDeck.pvpHeroList[_slotid].battlePlayer.playerIndex - 1));
        }
        
        return ret;
    }

    /// <summary>
    /// Same mapping as GetDropKizunaPlayerIndexPvP, but produces the enum of the max-box animation.
    /// </summary>
    public KizunaBoxMaxOpenAnimationPvP.PlayerIconEnum GetDropMaxKizunaPlayerIndexPvP(int _slotid)
    {
        var ret = KizunaBoxMaxOpenAnimationPvP.PlayerIconEnum.OneP;
        if (K_PvpSession != null
            && K_PvpSession.playerDeck != null
            && K_PvpSession.playerDeck.pvpHeroList != null
            && K_PvpSession.playerDeck.pvpHeroList.Count > _slotid
            && K_PvpSession.playerDeck.pvpHeroList[_slotid].battlePlayer != null)
        {
            ret = (KizunaBoxMaxOpenAnimationPvP.PlayerIconEnum)(KizunaBoxMaxOpenAnimationPvP.PlayerIconEnum.OneP + (K_PvpSession.playerDeck.pvpHeroList[_slotid].battlePlayer.playerIndex - 1));
        }

        return ret;
    }

    /// <summary>
    /// 回転物との反射チェック
    /// </summary>
    private bool _ChkExObjRoundGimmick(int _id,ref int _obj_id,bool hit_flg = true,bool _firstFlag=false,bool _isApplyToCom=false) {
        // Returns true and sets _obj_id only for the first object that actually reflects the
        // character. Otherwise _obj_id stays -1.
        bool ret = false;

        _obj_id = -1;
        ChrStatus tmpchr  = G_Ring.ChrList[_id];
        ChrBall tmpball   = G_ChrBall[_id];

        // 囚われていたならばチェックを停止
        if( tmpchr.isInExDamage ){
            return false;
        }

        // ExObjのポインタ取得
        List<RingExObj> tmpRingExObjList = RingExObjManager.GetActieExObjList();
        for( int i=0,cnt=tmpRingExObjList.Count; i<cnt ; i++ ){
            RingExObj tmpobj = tmpRingExObjList[i];
            Niku.Models.Data.EnemyTrapData.Type exobjType = tmpobj.G_ObjType;
            // Filtering uses the parameters of the object's base trap type, while the first-shot
            // flag, the anti animation and the type itself come from the derived type's own
            // parameters.
            var param = ExtendTrapDataClasses.GetParam(exobjType);
            var pparam = ExtendTrapDataClasses.GetParam( param.baseTrapType );
            // 回転物かどうかを判定
            if( !pparam.isRoundGimmick ){
                continue;
            }
            if(_isApplyToCom && !pparam.isAffectCom){
                continue;
            }
            // 第一当たり判定の場合は、衝突判定をスキップしなければいけない設定がある
            if(_firstFlag && !ExtendTrapDataClasses.GetParam(exobjType).isShotStartHit){
                continue;
            }
            if(IsThroughRoundGimmick(tmpchr, tmpobj)){
                continue;
            }
            
            // The offset of 40 puts gimmick object keys in their own range of HitManager IDs per
            // character.
            int tmpCallID = 40 + tmpobj.G_MyEntryID;

            if( NikuMath.ChkHitRect( tmpchr.nowpos2, tmpchr.sizeH, tmpobj.G_Position, tmpobj.G_HitRadius ) ){

                // An object flagged pass-through is ignored while contact lasts. The flag is reset
                // when contact ends.
                if( tmpobj.G_HitThroughFlg == true ){
                    continue;
                }
                
                //アンチギミック回避(反射)
                bool isAC=false;
                // An anti-gimmick character is not reflected. Only the anti animation plays when
                // isAC is set, and the loop continues to the next object.
                if(_isAntiGimmick(_id, exobjType, ref isAC, !_isApplyToCom)){
                    if(isAC){
                        ExtendTrapDataClasses.GetParam( exobjType ).SetAnimeAnti(tmpobj,_id);
                    }
                }else{
                    // 回転物でも停止中も有効な回転物かどうか
                    if(!pparam.isAffectOnStop && tmpchr.getMoveSpd() <= 0){
                        continue;
                    }
                    
                    // ヒットチェック
                    if( hit_flg ){
                        // With hit_flg set, an object already hit during this contact is skipped.
                        // When hit_flg is false, no hit is recorded and no reflection happens, but
                        // the first colliding object is still reported.
                        if( HitManager.chkHit( _id,tmpCallID  ) ){
                            continue;
                        }
                        HitManager.setHit( _id,tmpCallID,tmpchr.nowpos2 );
                    }
                    // In normal play, only a player-side character is reported. A colliding enemy
                    // just continues the loop.
                    bool isP = _isApplyToCom?true:ChkCharaPlayer( _id );
                    if( isP ){
                        _obj_id = tmpobj.G_MyEntryID;
                        
                        // 反射エフェクト(SE含む)
                        if( hit_flg ){
                            RoundGimmickReferect( tmpobj, tmpchr, _id );
                        }
                        
                        ret = true;
                        break;
                    }
                }
            }else{
                // When contact ends, the pass-through flag and hit record are cleared so the next
                // touch counts again.
                tmpobj.G_HitThroughFlg = false;
                HitManager.clrHit( _id, tmpCallID );
            }
        }
        return ret;
    }

    /// <summary>
    /// 回転物に対する物理演算軌道計算
    /// </summary>
    /// <param name="tmpObj">回転物のオブジェクト</param>
    /// <param name="myStatus">プレイヤのステータス</param>
    /// <param name="_checkId">プレイヤID</param>
    private void RoundGimmickReferect( RingExObj tmpObj, ChrStatus myStatus, int _checkId ) {
        // Does nothing unless the object type has isBound set. isBoundBrake chooses whether the
        // reflection may also change speed.
        EnemyTrapTypeParam tmpparam    = ExtendTrapDataClasses.GetParam(tmpObj.G_ObjType);
        bool isBoundBrake = tmpparam.isBoundBrake;

        if( tmpparam.isBound == true ){
            // プレイヤが反射オブジェクトにハマった時
            Vector3 _ballPos = myStatus.nowpos;
            float ball_tmp_x = _ballPos.x;
            float ball_tmp_y = _ballPos.y;

            // プレイヤの中心が壁に当たった可能性がある状態になる
            GetBackPosBall2Exobj( myStatus, tmpObj.G_Position, tmpObj.G_HitRadius, ref ball_tmp_x, ref ball_tmp_y );

            // プレイヤ座標を戻す (ここから移動する)
            myStatus.setNowPos(new Vector3( ball_tmp_x, ball_tmp_y, _ballPos.z ));

            double in_spd = myStatus.getMoveSpd();
            double in_dir = myStatus.getMoveDir();

            bool isReEntryGoal = false;

            if(isBoundBrake){
                if(ChkReferectExobj( _checkId, myStatus, tmpObj.G_Position, tmpObj.G_HitRadius, ref in_spd, ref in_dir ) ){
                    isReEntryGoal =  true;
                }
            }else{
                // The no-brake variant receives the speed by value, so only the direction can
                // change on this path.
                if(ChkReferectNoBrakeExobj( _checkId, myStatus, tmpObj.G_Position, tmpObj.G_HitRadius, in_spd, ref in_dir ) ){
                    isReEntryGoal =  true;
                }
            }

            // Only the character currently taking its turn has its shot fire effect switched off.
            if( isReEntryGoal && _checkId == G_Ring.G_PhaseID ) {
                G_ChrBall[_checkId].ShotFireOFF();
            }

            myStatus.setMoveSpd( in_spd );
            myStatus.setMoveDir( in_dir );

            // The attack sprite is rotated to match the new travel direction, offset by 90
            // degrees.
            if(myStatus.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK){
                myStatus.chrBall.SetOffsetRotZ( ( float )( myStatus.getMoveDir() + 90 ), true );
            }
        }
    }

    /// <summary>
    /// Computes a bounce direction off a circular object and leaves speed alone. It returns true on
    /// every path.
    /// </summary>
    private bool ChkReferectNoBrakeExobj( int _MyID, ChrStatus _MyBall, Vector2 _ObjPosi, float _ObjSize, double _MySPD, ref double _MyDIR ) {
        bool ret = true;
        double _tmpdir = 0;
        double _tmpdir2 = 0;

        Vector2 roll_pos = _MyBall.nowpos2;

        // 角度の整頓
        _MyDIR = NikuMath.ModRotVal( _MyDIR, 0 );

        _tmpdir = _MyDIR;
        // _tmpdir3 points from the character toward the object and _tmpdir4 points from the object
        // back to the character.
        double _tmpdir3 = NikuMath.GetPoint2Ang( roll_pos, _ObjPosi );
        double _tmpdir4 = NikuMath.GetPoint2Ang( _ObjPosi, roll_pos );

        // 上下ギミック用
        if( _MySPD == 0 ) {
            // With zero speed there is no travel direction to reflect, so the character is sent
            // straight away from the object's center.
            _tmpdir = _tmpdir3;
            ret = false;
        }

        _tmpdir2 = _tmpdir4;
        double _ImgChk1_y1 = AS_SHOT_RANGE;
        // A probe point AS_SHOT_RANGE ahead along the travel direction, used to tell which side of
        // the center line the path runs on.
        Vector2 _ImgChk1 = roll_pos + NikuMath.GetAng2Vect( _ImgChk1_y1, _tmpdir );

        if( !ret ) {
            _MyDIR = NikuMath.ModRotVal( _tmpdir3 + 180.0, 0 );
        } else if( !NikuMath.ChkEqualDir( _tmpdir, _tmpdir2, roll_pos, _ObjPosi ) ) {
            // 鈍角結果方向の跳ね返り(中心と半径によって異なる方向になる)
            int chkside = NikuMath.ChkSide( _ObjPosi, roll_pos, _ImgChk1 );
            // A probe exactly on the line through both centers means a head-on hit, so the
            // character reverses straight away from the object.
            if( chkside == 0 ) {
                _MyDIR = NikuMath.ModRotVal( _tmpdir3 + 180.0, 0 );
            } else {
                _MyDIR = NikuMath.ChkTurnDir3( _tmpdir, roll_pos, _ObjPosi );
            }
        }
        return true;
    }


    /// <summary>
    /// Returns true when IsAntiBlock reports that the character blocks this trap type.
    /// _ChkExObjRoundGimmick then skips the object entirely.
    /// </summary>
    private bool IsThroughRoundGimmick(ChrStatus _chrStatus, RingExObj _targetExObj)
    {
        EnemyTrapData.Type exobjType = _targetExObj.G_ObjType;
        if( IsAntiBlock(_chrStatus, exobjType) ){
            return true;
        }
        return false;
    }

    private bool IsAntiBlock(ChrStatus _chrStatus, EnemyTrapData.Type enemyTrapType)
    {
        return false;
    }

    #region スキル管理
    /// <summary>
    /// スキルの発動チェック
    /// </summary>
    private bool _GetActSkillType(ref SpecialData.Type _skltype1,ref TagSpecialData.Type _skltype2,ref bool _tagusef) {
        // Chooses the skill types for the character taking its turn. A tag skill is used only when
        // a matching partner exists and enough targets are available.
        _tagusef = false;

        // 発動可能かどうかのチェック
        if(G_Ring.G_PhaseID <= -1 || G_Ring.G_PhaseID >= 20){
            _skltype1 = SpecialData.Type.None;
            _skltype2 = TagSpecialData.Type.None;
            return false;
        }

        for( int i=0; i<20; i++ ) {
            // A partner must be usable, alive, free of action-disabling status, different from the
            // acting character, and its evolution hero ID (break state included) must match the
            // acting character's tag evolution ID.
            if( ChkSkillExec( i ) &&
                G_Ring.ChrList[i].chkUseChara() && G_Ring.ChrList[i].chkAliveChara()  && !G_Ring.ChrList[i].chkDeadChara() &&
                !ChkActionDisabledStatus( i ) &&
                i != G_Ring.G_PhaseID &&
                StageDataManager.Instance.GetTagEvolutionHeroId(G_Ring.G_PhaseID) == StageDataManager.Instance.GetEvolutionHeroId( i, G_Ring.ChrList[i].isBreakOn) ) {

                        // 残念スキルの発動条件を見直し (残念がタッグスキルを持っていなくても処理するように変更)
                        if (ChkCharaPlayer(G_Ring.G_PhaseID)) {
                            // On the player side the partner must also have a tag skill of its
                            // own. On the other side a match alone is enough.
                            if (G_Ring.ChrList[i].getSkillType2() != TagSpecialData.Type.None) {
                                _tagusef = true;
                            }
                        }else{
                            _tagusef = true;
                        }

                        break;
            }
        }

        bool isP = ChkCharaPlayer( G_Ring.G_PhaseID );
        // In tag debug mode, any other character able to run a skill enables the tag skill,
        // whether or not its hero ID matches.
        if( BattleDebug.IsTagSpecialDebugMode( isP ) ) {
            for( int i=0; i< 20 ; i++ ) {
                if( i != G_Ring.G_PhaseID && ChkSkillExec( i ) ) {
                    _tagusef = true;
                }
            }
        }

        var tmpStatus = G_Ring.ChrList[G_Ring.G_PhaseID];
        _skltype1 = tmpStatus.skill_type1;
        // _skltype2 is written only when a tag is possible, so otherwise the caller's value stays
        // and takes part in the None check below.
        if( _tagusef ) { _skltype2 = tmpStatus.skill_type2; }

        if( _tagusef ) {
            // Any tag target rule that fails turns off the tag flag. The single skill type may
            // still be used.
            if( G_TargetIDList.Count < _GetTagTargetCnt() ) { _tagusef = false; }
            switch( _GetTagSkillTargetType() ) {
                case NIKU_ENUMS.SKLTARGET.TARGET1:
                    if( G_AimTargetIdList.Count == 0 ) { _tagusef = false; } break;
                case NIKU_ENUMS.SKLTARGET.TARGET2:
                    if( G_AimTargetIdList.Count < 2 ) { _tagusef = false; } break;
                case NIKU_ENUMS.SKLTARGET.DIRECTION: default: break;
            }
        }
        // Returns true only when at least one skill type is set and the acting character itself
        // can run a skill.
        if( _skltype1 == SpecialData.Type.None && _skltype2 == TagSpecialData.Type.None ) {
            return false;
        }
        if( !ChkSkillExec(G_Ring.G_PhaseID) ) { return false; }

        return true;
    }

    /// <summary>
    /// 単体スキルを使用できるかチェック
    /// </summary>
    /// <param name="_slotid">キャラ番号</param>
    private bool _ChkSkillActSingle(int _slotid) {
        // Single skills only require that the character is free of action-disabling status.
        bool isOK = true;

        // 行動不能攻撃を受けていたならば攻撃不可
        if( ChkActionDisabledStatus( _slotid ) ) { isOK = false; }

        return isOK;
    }

    /// <summary>
    /// タッグスキルのターゲットが揃っているかチェック
    /// </summary>
    private bool _ChkSkillActTag(int _slotid, bool _condF = false, bool _execF = false) {
        // Checks whether _slotid can join the acting character's tag skill. The debug flag forces
        // true at first, but the target checks below can still clear it.
        bool isOK = false;

        //デバッグフラグがたっていたら確実に発動させる
        if( BattleDebug.isPlayerTagSpecialDebugMode ) { isOK = true; }

        if( G_Ring.ChrList[G_Ring.G_PhaseID].getSkillType2() != TagSpecialData.Type.None ) {
            // Applies only while the acting character is in its skill or when _execF forces the
            // check.
            if( G_Ring.ChrList[G_Ring.G_PhaseID].isInSkill || _execF ) {
                if(!ChkActionDisabledStatus( G_Ring.G_PhaseID ) && !ChkActionDisabledStatus( _slotid ) && StageDataManager.Instance.GetTagEvolutionHeroId(G_Ring.G_PhaseID) == StageDataManager.Instance.GetEvolutionHeroId( _slotid, G_Ring.ChrList[_slotid].isBreakOn) ){
                    // If the acting character can run a skill, the partner must also have a tag
                    // skill type. If it cannot, a hero ID match is enough.
                    if( ChkSkillExec( G_Ring.G_PhaseID ) ) {
                        if( G_Ring.ChrList[_slotid].getSkillType2() != TagSpecialData.Type.None ) {
                            isOK = true;
                        }
                    } else { isOK = true; }
                }
            }
        }
        if( isOK ) {
            if( G_TargetIDList.Count < _GetTagTargetCnt() ) { isOK = false; }
            switch( _GetTagSkillTargetType() ) {
                case NIKU_ENUMS.SKLTARGET.TARGET1:
                    if( G_AimTargetIdList.Count == 0 ) { isOK = false; } break;
                case NIKU_ENUMS.SKLTARGET.TARGET2:
                    if( G_AimTargetIdList.Count < 2 ) { isOK = false; } break;
                case NIKU_ENUMS.SKLTARGET.DIRECTION: default: break;
            }
        }

        return isOK;
    }

    /// <summary>
    /// 単体スキルの対象を探索
    /// 取得後スキル可となる
    /// </summary>
    private void _SerchTargetSingleID() {
        // Both lists are rebuilt from scratch, so targets from earlier calls never remain.
        G_TargetIDList.Clear();
        G_AimTargetIdList.Clear();

        NIKU_ENUMS.BTL_TEAM _team = GetTeamAtack();
        for( int i = 0 ; i < 20 ; i++ ) {
            ChrStatus tmpchr = G_Ring.ChrList[i];
            if( !tmpchr.chkUseChara()    ) { continue; }
            if( !tmpchr.chkAliveChara()  ) { continue; }
            if(  tmpchr.chkDeadChara()   ) { continue; }
            if(  tmpchr.chkSummonsChara()) { continue; }
            // Targets are only living, non-summoned characters that are not on the attacking team.
            if( _team == GetCharaTeam( i ) ) { continue; }

            G_TargetIDList.Add( i );
        }
        // Aim targets are collected from every character whose isTargetChr is set, with no team or
        // alive filter.
        G_Ring.ChrList.ForEach( (ChrStatus _cs) => { if(_cs.isTargetChr()) { G_AimTargetIdList.Add(_cs.chrid); } } );
    }

    /// <summary>
    /// 発動スキル時のスキルディレイが発生しているかをチェック
    /// </summary>
    private bool _ChkSkillDelay() {
        if( G_SkillTagFlag ) {
            return _GetTagSkillDelay();
        }
        return _GetSingleSkillDelay();
    }

    /// <summary>
    /// スキルの使用演出セッティング取得用
    /// 発動時、そのスキルがタッグスキルかシングルスキルかは取れているため、タッグスキルを出力
    /// </summary>
    /// <returns>スキルの使用演出セッティング</returns>
    private SpSetting GetSpSetting() {
        if(G_SkillTagFlag) {
			return SpClasses.GetSpSetting(G_SkillType2);
		}
		return SpClasses.GetSpSetting(G_SkillType1);
    }

    /// <summary>
    /// コンボ技起動判定
    /// </summary>
    private bool _ChkComboKick() {
        if( G_SkillTagFlag ) {
            return _GetTagSkillCombo();
        }
        return _GetSingleSkillCombo();
    }

    private NIKU_ENUMS.SKLCUTTM _GetCutTiming() {
        if( G_SkillTagFlag ) {
            return _GetTagSkillCutinTiming();
        }else{
            return _GetSingleSkillCutinTiming();
        }
    }

    private NIKU_ENUMS.SKLTARGET GetCharaSkillTgtType() {
        if( G_SkillTagFlag ) {
            return _GetTagSkillTargetType();
        }else{
            return _GetSingleSkillTargetType();
        }
    }

    #endregion スキル管理

    /// <summary>
    /// Maps a position to a corner post by the sign of x and whether y is beyond 85. For example, x
    /// = -10, y = 50 gives 3, and x = 10, y = 100 gives 1. A y of exactly 85 gives 0 on the left
    /// side and 2 on the right.
    /// </summary>
    private NIKU_ENUMS.ROPEINF _getChrPostId(float combo_sx,float combo_sy) {
        int tmpchanel = 0;
        if(combo_sx<0) {
            if( combo_sy < 85 ) {
                tmpchanel=3;//3
            }else{
                tmpchanel=0;//0
            }
        }else{
            if( combo_sy > 85 ) {
                tmpchanel=1;//1
            }else{
                tmpchanel=2;//2
            }
        }

        // 0:1P 1:2P 2:3P 3:4P
        return (NIKU_ENUMS.ROPEINF)tmpchanel;
    }
    /// <summary>
    /// Returns the diagonally opposite post of _getChrPostId for the same point: 3 becomes 1, 0
    /// becomes 2, 1 becomes 3, and 2 becomes 0.
    /// </summary>
    private NIKU_ENUMS.ROPEINF _getChrFarPostId(float combo_sx,float combo_sy) {
        int tmpchanel = 0;
        if(combo_sx<0) {
            if( combo_sy < 85 ) {
                tmpchanel=1;//1
            }else{
                tmpchanel=2;//2
            }
        }else{
            if( combo_sy > 85 ) {
                tmpchanel=3;//3
            }else{
                tmpchanel=0;//0
            }
        }

        // 0:1P 1:2P 2:3P 3:4P
        return (NIKU_ENUMS.ROPEINF)tmpchanel;
    }

    /// <summary>
    /// Puts the acting character into the skill-execution wait phase and resets its combo buff
    /// before dispatching on G_SkillTagFlag.
    /// </summary>
    private void skillExecBranch() {

        G_ChrBall[ G_Ring.G_PhaseID ].BottomFireOFF();
        SetPhaseSts( PHASE_STS.SKLEXECWAIT );

        // アニメーションバフ初期化
        _updateComboBuff( G_Ring.G_PhaseID );

        // A single QuarrelBomber keeps its current rotation and pose. Every other skill resets
        // rotation to 0 and switches to the wait pose.
        if( !G_SkillTagFlag && G_SkillType1 == SpecialData.Type.QuarrelBomber ) {
            //、残念の場合は起動時点で却下
        }else{
            G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( 0F,false );
            SetCharaPat( G_Ring.G_PhaseID,NIKU_ENUMS.DISPPAT.WAIT );
        }

        if( !G_SkillTagFlag ) {
            _singleSkillExecBranch();
        }else{
            _tagSkillExecBranch();
        }
    }

    /// <summary>
    /// 発動者のパートナーを取得
    /// </summary>
    private shielded_int getTagPartnerID() {
        // Returns the first in-use, skill-capable character on the attacking team other than the
        // acting one, scanning IDs 0 to 19, or -1 when there is none.
        int retval=-1;
        NIKU_ENUMS.BTL_TEAM myTeam = GetTeamAtack();


        for(int i=0;i<20;i++) {
            if( !G_Ring.ChrList[i].chkUseChara()         ) { continue; }
            if( !ChkSkillExec(i) ) { continue; }
            if( myTeam != GetCharaTeam( i ) ) { continue; }
            if( G_Ring.G_PhaseID == i )                  { continue; }

            retval = i;
            break;
        }

        return retval;
    }

    private bool CheckSkillHitWeak(int _chkid, Vector2 _mypos, float _mysize) {
        if( !G_SkillTagFlag ) {
            //単体スキルが当たったキャラの重さによるスキル終了範囲を算出
            return _CheckSingleSkillHitWeak( _chkid, _mypos, _mysize );
        }
        return _CheckTagSkillHitWeak( _chkid, _mypos,_mysize );
    }

    private NIKU_ENUMS.BOSS_KO_TYPE GetSkillBossKoType() {
		if(!G_SkillTagFlag) {
            return _GetSingleSkillBossKoType();
        }
        return _GetTagSkillBossKoType();
    }

	/// <summary>
	/// A character counts as alive only when it is in use, marked alive, not marked dead and has
	/// not left.
	/// </summary>
	public bool isChrAlive(int _chrid)
	{
		ChrStatus tmpchr = G_Ring.ChrList[_chrid];
		if( tmpchr.chkUseChara()
				&& tmpchr.chkAliveChara()
				&& tmpchr.chkDeadChara() == false
				&& tmpchr.chkLeaveChara() == false)
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// 竜巻クラスのギミックオブジェクトのターゲット判定処理
    /// </summary>
    /// <param name="_id">プレイヤのエントリーID</param>
    /// <param name="_obj_id">衝突判定をしたExObjコード</param>
    /// <returns>ture:衝突したオブジェクトが存在する</returns>
    private bool _ChkExObjBound(int _id, ref int _obj_id, bool _stackF=false, bool _firstFlag=false)
    {
        // Pushes the player back and reflects it off tornado-type objects. Unlike the round
        // gimmick check, it keeps looping after a hit, so several objects can be handled in one
        // call.
        bool ret = false;
        float tmpSpd = 0;
        int tmpCallID = 0;
        Niku.Models.Data.EnemyTrapData.Type _objtype;
        bool isAC = false;

        // Only a player-side character on its own turn is checked. Any other call returns false at
        // once.
        if (!ChkCharaPlayer(_id) || G_Ring.G_PhaseID != _id)
        {
            return ret;
        }
        ChrStatus myStatus = G_Ring.ChrList[_id];

        // ExObjのポインタ取得
        List<RingExObj> tmpRingExObjList = RingExObjManager.GetActieExObjList();
        foreach (RingExObj tmpobj in tmpRingExObjList)
        {
            //ExObjの当たった種別のチェック
            _objtype = tmpobj.G_ObjType;
            if(ExtendTrapDataClasses.GetParam(_objtype).baseTrapType != EnemyTrapData.Type.Tatumaki){
                continue;
            }
            if(_firstFlag && !ExtendTrapDataClasses.GetParam(_objtype).isShotStartHit){
                continue;
            }

            tmpCallID = 40 + tmpobj.G_MyEntryID;
            tmpSpd = myStatus.sizeH;

            // ヒットチェック
            if (NikuMath.ChkHitRect(myStatus.nowpos2, tmpSpd, tmpobj.G_Position, tmpobj.G_HitRadius))
            {
            
                // Bouncing applies only to types flagged as bound in stage data. Hit sound, effect
                // and counting below run for any colliding tornado object.
                if( StageDataManager.Instance.ChkExobjBound(_objtype) == true ){
                    bool isAntiGimmick = _isAntiGimmick(_id,_objtype,ref isAC,true);
                    // An anti-gimmick character without isAC skips the object entirely, including
                    // the hit sound and effect.
                    if( isAntiGimmick == true && isAC == false ) {
                        continue;
                    }
					
	                if( tmpobj.G_HitThroughFlg == true ){
	                    continue;
	                }
					
                    if( !myStatus.isInComboAttack ) {
                        // With isAC set, the player is still reflected when its attack type is
                        // Normal.
                        if(!isAC || RingCashManager.GetAttackType(_id,myStatus.isBreakOn) == AttackType.Normal){
                            // プレイヤが反射オブジェクトにハマった時
                            Vector3 _ballPos = myStatus.nowpos;
                            float ball_tmp_x = _ballPos.x;
                            float ball_tmp_y = _ballPos.y;

                            // プレイヤの中心が壁に当たった可能性がある状態になる
                            GetBackPosBall2Exobj(myStatus, tmpobj.G_Position, tmpobj.G_HitRadius, ref ball_tmp_x, ref ball_tmp_y);

                            // プレイヤ座標を戻す (ここから移動する)
                            myStatus.setNowPos(new Vector3(ball_tmp_x, ball_tmp_y, _ballPos.z));

                            double in_spd = myStatus.getMoveSpd();
                            double in_dir = myStatus.getMoveDir();

                            bool isReEntryGoal = false;
                            if (ChkReferectExobj(_id, myStatus, tmpobj.G_Position, tmpobj.G_HitRadius, ref in_spd, ref in_dir))
                            {
                                isReEntryGoal = true;
                            }

                            if (isReEntryGoal && _id == G_Ring.G_PhaseID)
                            {
                                G_ChrBall[_id].ShotFireOFF();
                            }
                            myStatus.setMoveSpd(in_spd);
                            myStatus.setMoveDir(in_dir);

                            ret = true;
                        }
                    }
                }
				// With _stackF set, nothing is registered. Otherwise each contact plays one sound
				// and effect, writes _obj_id and updates hit durability. If no hit is registered,
				// _obj_id keeps the caller's value.
				if(!_stackF){
					 if(HitManager.chkHit( _id,tmpCallID )) {
						 continue;
					 }
					 HitManager.setHit( _id,tmpCallID ,G_Ring.ChrList[_id].nowpos2 );
					 Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_20, 1.0F );

					 // エフェクトのProvide
					 var hitPos = NikuMath.GetMedPoint( G_Ring.ChrList[_id].nowpos2 , tmpobj.G_Position);

					 HitEffectManager.Instance.SetHitEffectPos( HitEffectManager.HIT_TYPE_STS.HITEFFECT_01 , hitPos.x , hitPos.y , 0.5F, 0f, 0f, 1f, 1f ,HitEffect.HIT_REGIST_MODE.COMMON);

					 // オブジェクト座標の取得
					 _obj_id = tmpobj.G_MyEntryID;

					 // 耐久のある台なら
					 if( StageDataManager.Instance.ChkExobjBreak(_objtype) == true ){
						 tmpobj.UpdateHitCount();
					 }

					 if(isAC == true){
						 ExtendTrapDataClasses.GetParam(_objtype).SetAnimeAnti(tmpobj,_id);
					 }
				}
            }
            else
            {
                tmpobj.G_HitThroughFlg = false;
                HitManager.clrHit(_id, tmpCallID);
            }
        }
        return ret;
    }

    /// <summary>
    /// ふわふわクラスのギミックオブジェクトのターゲット判定処理
    /// </summary>
    /// <param name="_id">プレイヤのエントリーID</param>
    /// <param name="_obj_id">衝突判定をしたExObjコード</param>
    /// <returns>ture:衝突したオブジェクトが存在する</returns>
    private bool _ChkExObjSlowDown(int _id, ref int _obj_id, ref Niku.Models.Data.EnemyTrapData.Type _objtype, bool _firstFlag=false)
    {
        // Reports the first web or wax object that slows the moving player on its own turn.
        // _obj_id is reset to -1 first.
        bool ret = false;
        float tmpSpd = 0;
        int tmpCallID = 0;
        bool isAC = false;

        if (!ChkCharaPlayer(_id) || G_Ring.G_PhaseID != _id)
        {
            return ret;
        }
        ChrStatus myStatus = G_Ring.ChrList[_id];

        // ExObjのポインタ取得
        List<RingExObj> tmpRingExObjList = RingExObjManager.GetActieExObjList();
        _obj_id = -1;
        foreach (RingExObj tmpobj in tmpRingExObjList)
        {
            // _objtype is written for every examined object, so when false is returned it holds
            // the type of the last object seen.
            _objtype = tmpobj.G_ObjType;
            EnemyTrapTypeParam param = ExtendTrapDataClasses.GetParam(_objtype);
            if (param.baseTrapType != EnemyTrapData.Type.KumoNoSu && param.baseTrapType != EnemyTrapData.Type.Wax) {
                continue;
            }
            if(_firstFlag && !param.isShotStartHit){
                continue;
            }
            tmpCallID = 40 + tmpobj.G_MyEntryID;
            tmpSpd = myStatus.sizeH;
            if (NikuMath.ChkHitRect(myStatus.nowpos2, tmpSpd, tmpobj.G_Position, tmpobj.G_HitRadius))
            {

                if (param.baseTrapType == EnemyTrapData.Type.KumoNoSu) {
                    // A canvas guard against webs or wax makes the player ignore that trap type
                    // entirely.
                    if (_isCanvasGuardWeb(_id)) {
                        continue;
                    }
                } else if (param.baseTrapType == EnemyTrapData.Type.Wax) {
                    if (_isCanvasGuardWax(_id)) {
                        continue;
                    }
                }

                //アンチギミック回避(ダメージなし)
                if (_isAntiGimmick(_id, _objtype, ref isAC,true))
                {
                    if(isAC){
                        ExtendTrapDataClasses.GetParam( _objtype ).SetAnimeAnti(tmpobj,_id);
                    }
                }else{
	                if( tmpobj.G_HitThroughFlg == true ){
	                    continue;
	                }
					
                    // A stopped player is not slowed and gets no hit record, so contact counts
                    // once it starts moving.
                    if (myStatus.getMoveSpd() <= 0)
                    {
                        continue;
                    }

                    if (HitManager.chkHit(_id, tmpCallID))
                    {
                        continue;
                    }

                    // The hit is recorded even during a combo attack, so that contact is not
                    // reported again after the combo ends.
                    HitManager.setHit(_id, tmpCallID, G_Ring.ChrList[_id].nowpos2);

                    // コンボ台は除く
                        if(!myStatus.isInComboAttack) {
                            _obj_id = tmpobj.G_MyEntryID;
                            ret = true;
                            break;
                        }
                }
            }
            else
            {
                tmpobj.G_HitThroughFlg = false;
                HitManager.clrHit(_id, tmpCallID);
            }
        }
        return ret;
    }

}
