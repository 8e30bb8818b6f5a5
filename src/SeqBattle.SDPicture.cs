/*
 * Runs one special-skill phase as a Unity coroutine. The skill user squashes, jumps and flashes. A
 * picture object then captures up to five targets found in a 90-degree cone ahead of the user and
 * flies to an attack point, and the user dives onto that point to damage every captured target at
 * once. The target list built at the start drives hiding, redisplay, damage, the hit jumps and the
 * closing slide. Every animation step is awaited in order, and the phase ends by destroying the
 * spawned objects, restoring the user and setting TURNEND. PhaseBakuretuStart is a separate entry
 * that sets a wait status and starts a different coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{

    /// <summary>
    /// The skill user is always slot G_SklUseID. The method must be run through StartCoroutine,
    /// because every stage yields and later stages read objects and lists filled by earlier ones.
    /// </summary>
    private System.Collections.IEnumerator _PhaseSP_SDPicture()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The distance limit for the target search. It is set to 320 just before the search loop.
        float _hitarea = 0f;
        GameObject go_flash = null;
        GameObject pictobj = null;
        SDPicture sdpict = null;
        Transform pictbase = null;
        Transform fadebase = null;
        GameObject fadeobj = null;
        BtlFlashEffect fadeefc = null;
        // tmplist holds every candidate that passes the cone test. chrlist holds the first five of
        // them after sorting and is the only list used from then on.
        List<PhotoChrList> tmplist = new List<PhotoChrList>();
        List<PhotoChrList> chrlist = new List<PhotoChrList>();
        // Damage is added only in the branch where targets were hit. It stays 0 when nothing was
        // captured, and spMobAnaStart is never called in that case.
        int damage_sum = 0;

        // 初期化
        G_ChrBall[G_SklUseID].ChgChrIdleOFF();
        AnotherEffectsDispOnOff(false , new List<int>{ G_SklUseID } , true , false);
        if (ChkMyClientEnemy(G_SklUseID))
        {
            G_ChrLife[G_SklUseID].SetGuageDispOFF();
        }
        // The camera zoom and the 0.5 s wait run before any position is read, so the search uses
        // the user's position after this pause.
        RingCamera.ZoomINCHR(G_SklUseID , G_SklUseID , 0.25f , null);
        yield return this.WaitForFixedSeconds(0.5f);

        // 範囲内チェック情報整理
        Vector2 _st = new Vector2(G_Ring.ChrList[G_SklUseID].nowpos.x , G_Ring.ChrList[G_SklUseID].nowpos.y);
        // The skill direction is in degrees. A negative value is shifted once by 360, so a
        // direction of -30 becomes 330 before the ±45 edges are built.
        double _angC = G_Ring.ChrList[G_SklUseID].getSklDir();
        double _angL = 0;
        double _angR = 0;
        if(_angC < 0)
        {
            _angC += 360;
        }
        // C# % keeps the sign of the dividend, so only results above 180 are folded back. Example:
        // _angC 350 gives _angL 395 % 360 = 35 and _angR 305, which folds to -55. Example: _angC
        // 10 gives _angL 55 and _angR -35, which is left as is.
        _angL = _angC + 45;
        _angL = _angL % 360;
        _angR = _angC - 45;
        _angR = _angR % 360;
        if(_angL > 180)
        {
            _angL -= 360;
        }
        if(_angR > 180)
        {
            _angR -= 360;
        }
        // _edL and _edR are the ends of the two cone edges, each AS_SHOT_RANGE long from the
        // user's position at ±45 degrees. ChkSide tests targets against these two lines.
        Vector2 _edL = new Vector2((float)(AS_SHOT_RANGE * System.Math.Cos((_angL / 180) * System.Math.PI)) + _st.x , (float)(AS_SHOT_RANGE * System.Math.Sin((_angL / 180) * System.Math.PI)) + _st.y);
        Vector2 _edR = new Vector2((float)(AS_SHOT_RANGE * System.Math.Cos((_angR / 180) * System.Math.PI)) + _st.x , (float)(AS_SHOT_RANGE * System.Math.Sin((_angR / 180) * System.Math.PI)) + _st.y);
        _hitarea = 320.0f;

        tmplist.Clear();
        chrlist.Clear();
        // Slots 0 to 19 are scanned. The user and non-target characters are skipped, and so is
        // anyone who fails the 320 distance check against the user.
        for(int id = 0 ; id < 20 ; id++)
        {
            if(id == G_SklUseID)
            {
                continue;
            }
            ChrStatus tmpball = G_Ring.ChrList[id];
            if(!tmpball.isTargetChr())
            {
                continue;
            }
            if(!NikuMath.ChkHitPosition(G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y, G_Ring.ChrList[id].nowpos.x, G_Ring.ChrList[id].nowpos.y, _hitarea))
            {
                continue;
            }

            Vector2 _chk = new Vector2(G_Ring.ChrList[id].nowpos.x , G_Ring.ChrList[id].nowpos.y);
            // A target is kept only if it is on the non-positive side of the left edge and the
            // non-negative side of the right edge, which means between the two edges.
            if(NikuMath.ChkSide(_chk , _st , _edL) > 0)
            {
                continue;
            }
            else if(NikuMath.ChkSide(_chk , _st , _edR) < 0)
            {
                continue;
            }
            else
            {
                PhotoChrList valtmp = new PhotoChrList();
                valtmp.ChrID = id;
                // Value is the distance to the user. Posi is stored for SetupPhoto to use.
                valtmp.Value = (float)(NikuMath.GetPoint2Dist(G_Ring.ChrList[G_SklUseID].nowpos , G_Ring.ChrList[id].nowpos));
                valtmp.Posi = G_Ring.ChrList[id].nowpos;
                tmplist.Add(valtmp);
            }
        }
        // Sort uses PhotoChrList's own ordering. After sorting, the loop copies at most the first
        // five entries into chrlist and skips the rest.
        tmplist.Sort();
        for(int ii = 0 ; ii < tmplist.Count ; ii++)
        {
            if(ii >= 5)
            {
                continue;
            }
            chrlist.Add(tmplist[ii]);
        }

        // 移動点計算
        Vector2 _flashpoint = NikuMath.GetAng2Vect(SD_LEN_FLASHPOINT , G_Ring.ChrList[G_SklUseID].getSklDir());
        _flashpoint = new Vector2(G_Ring.ChrList[G_SklUseID].nowpos.x + _flashpoint.x , G_Ring.ChrList[G_SklUseID].nowpos.y + _flashpoint.y);
        double _flashangle = NikuMath.GetPoint2Ang(new Vector2(G_Ring.ChrList[G_SklUseID].nowpos.x , G_Ring.ChrList[G_SklUseID].nowpos.y + SD_OFS_JUMPHEIGHT) , _flashpoint);

        // バトルステータス速度変更
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL , true);
        for(int id = 0 ; id < 20 ; id++)
        {
            bool chkf = false;
            for(int ii = 0 ; ii < chrlist.Count ; ii++)
            {
                if(chrlist[ii].ChrID == id)
                {
                    chkf = true;
                }
            }
            if(!chkf)
            {
                G_instance.G_Ring.ChrList[id].clrStatusFlag((uint)NIKU_ENUMS.STS_FLAG.NOTACTONTEXTDISP);
            }
        }

        // tmppos fixes the start position, so the squash animation moves down 17 and back from the
        // same base.
        Vector3 tmppos = G_Ring.ChrList[G_SklUseID].nowpos;

        // 溜め溜め演出
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            G_ChrBall[G_SklUseID].SetBodyScale(new Vector2(1.00f , Fade.Lerp(1.00f , 0.75f , _t , Easing.QuadOut)));
            G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(tmppos.x , tmppos.y - Fade.Lerp(0f , 17f , _t , Easing.QuadOut) , tmppos.z));
        } , 0.1f));
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            G_ChrBall[G_SklUseID].SetBodyScale(new Vector2(1.00f , Fade.Lerp(0.75f , 1.00f , _t , Easing.QuadIn)));
            G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(tmppos.x , tmppos.y - Fade.Lerp(17f , 0f , _t , Easing.QuadIn) , tmppos.z));
        } , 0.1f));

        // 移動演出
        double _charaangle = _flashangle;
        if(_charaangle > 90)
        {
            _charaangle -= 180;
        }
        else if(_charaangle <= -90)
        {
            _charaangle += 180;
        }
        // The jump height is reduced by however far the user is above SD_PHOTO_LIMITPOSY. Example:
        // 20 units over the limit gives a jump 20 units lower.
        float tmph = SD_OFS_JUMPHEIGHT;
        if(G_Ring.ChrList[G_SklUseID].nowpos.y > SD_PHOTO_LIMITPOSY)
        {
            tmph -= (G_Ring.ChrList[G_SklUseID].nowpos.y - SD_PHOTO_LIMITPOSY);
        }
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            G_ChrBall[G_SklUseID].SetOffsetPos(new Vector2(0 , Fade.Lerp(0f , tmph , _t , Easing.QuadOut)));
            G_ChrBall[G_SklUseID].SetOffsetRotZ(Fade.Lerp(0f , (float)_charaangle , _t , Easing.Linear));
        } , 0.15f));

        // 集中線を出す
        while(!_StartCutin(0 , true))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // キャラクター擬音を出す
        while(!_WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        _StartSkillOnomatopoeia(G_SklUseID , 100f , 120f , false);

        // 溜め演出
        go_flash = ParticleEffect.Instance.SetEffect(
            G_Ring.ChrList[G_SklUseID].nowpos.x , G_Ring.ChrList[G_SklUseID].nowpos.y + SD_OFS_JUMPHEIGHT , G_ChrBall[G_Ring.G_PhaseID].BallWidget , ParticleEffect.EFCNO.CNT , false , 0f);
        if(go_flash != null)
        {
            go_flash.transform.gameObject.SetActive(true);
            G_ChrBall[G_SklUseID].SetChrBottomLayer(go_flash);

            // The effect is flipped 180 degrees when the folded tilt is positive, so it faces the
            // same way the body leans. It is hidden after 0.5 s and destroyed during cleanup.
            if(_charaangle <= 0)
            {
                go_flash.transform.localRotation = Quaternion.Euler(0f , 0f , 0f);
            }
            else
            {
                go_flash.transform.localRotation = Quaternion.Euler(0f , 0f , 180f);
            }
            yield return this.WaitForFixedSeconds(0.5f);
            go_flash.SetActive(false);
        }

        // ホワイトフェードをかける
        while(true)
        {
            if(fadebase == null)
            {
                var t1 = fadebase = G_Transform.FindChild("LayerMove/LayerTOP/R4300");
                if(t1 == null)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }
            if(fadeobj == null)
            {
                var t2 = fadeobj = GameObject.Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.FLASHFADE) , Vector3.zero , Quaternion.LookRotation(Vector3.forward)) as GameObject;
                if(t2 == null)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }
            if(fadeobj != null)
            {
                fadeefc = fadeobj.GetComponent<BtlFlashEffect>();
                // The effect is parented under the found layer and given that layer's layer
                // number, so it draws with the rest of that UI tree.
                fadeefc.transform.parent = fadebase;
                fadeefc.transform.gameObject.SetActive(true);
                NGUITools.SetLayer(fadeobj , fadebase.gameObject.layer);
                break;
            }
        }
        // The white fade-out runs to the end, polled through AnimetionF, before the picture is
        // created behind it.
        fadeefc.SetWhiteFadeOut(0.1f);
        while(fadeefc.AnimetionF == true)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // ロリスキャットの生成
        while(true)
        {
            if(pictbase == null)
            {
                var t1 = pictbase = G_Transform.FindChild("LayerMove/LayerTOP/R3500");
                if(t1 == null)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }
            if(pictobj == null)
            {
                var t2 = pictobj = GameObject.Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.SDPICTURE) , Vector3.zero , Quaternion.LookRotation(Vector3.forward)) as GameObject;
                if(t2 == null)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }
            if(pictobj != null)
            {
                sdpict = pictobj.GetComponent<SDPicture>();
                sdpict.transform.parent = pictbase;
                sdpict.transform.localScale = new Vector3(1f , 1f , 1f);
                sdpict.transform.localPosition = new Vector3(0f + RingCamera.Instance.G_ScrValue.x , 85f + RingCamera.Instance.G_ScrValue.y , 0f);
                sdpict.transform.localRotation = Quaternion.Euler(0f , 0f , -20f);
                sdpict.transform.gameObject.SetActive(true);
                NGUITools.SetLayer(pictobj , pictbase.gameObject.layer);
                break;
            }
        }
        // キャラクター表示設定
        sdpict.SetupPhoto(chrlist , SD_INI_RENDERQUE);
        _SDSub_CharaOFF(chrlist);
        // フェイズキャラ元の位置へ
        G_ChrBall[G_SklUseID].SetOffsetPos(new Vector2(0f , 0f));
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0f);

        // ロリスキャットをフェードイン
        fadeefc.SetFadeIn(0.1f);
        while(fadeefc.AnimetionF == true)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // ロリスキャットをだす位置を決める
        float tmpofsx = 0;
        float tmpofsy = 0;
        Vector2 _atackpoint;
        // The flash point is used as is if it lies inside the box x in (-250, 250), y in (-210,
        // 390). Otherwise each axis that is outside is replaced on its own.
        if((_flashpoint.x > -250 && _flashpoint.x < 250) && (_flashpoint.y > -210 && _flashpoint.y < 390))
        {
            _atackpoint = _flashpoint;
        }
        else
        {
            float tmpposx = 0;
            float tmpposy = 0;
            if(_flashpoint.x > -250 && _flashpoint.x < 250)
            {
                tmpposx = _flashpoint.x;
            }
            else
            {
                // An out-of-range X is replaced by the user's X moved 110 units toward 0. Example:
                // flash point (300, 100) with user X 200 gives the attack point (90, 100).
                if(G_Ring.ChrList[G_SklUseID].nowpos.x < 0)
                {
                    tmpposx = (G_Ring.ChrList[G_SklUseID].nowpos.x + 110);
                }
                else
                {
                    tmpposx = (G_Ring.ChrList[G_SklUseID].nowpos.x - 110);
                }
            }
            if(_flashpoint.y > -210 && _flashpoint.y < 390)
            {
                tmpposy = _flashpoint.y;
            }
            else
            {
                // An out-of-range Y is replaced by the user's Y moved 30 units toward 85. A user
                // below 85 goes up and any other user goes down.
                if(G_Ring.ChrList[G_SklUseID].nowpos.y < 85)
                {
                    tmpposy = (G_Ring.ChrList[G_SklUseID].nowpos.y + 30);
                }
                else
                {
                    tmpposy = (G_Ring.ChrList[G_SklUseID].nowpos.y - 30);
                }
            }
            _atackpoint = new Vector2(tmpposx , tmpposy);
        }
        // tmpofsx and tmpofsy are the offsets from the user to the attack point. Every dive step
        // below moves through fractions of them.
        tmpofsx = _atackpoint.x - G_Ring.ChrList[G_SklUseID].nowpos.x;
        tmpofsy = _atackpoint.y - G_Ring.ChrList[G_SklUseID].nowpos.y;

        // ロリスキャット移動演出開始
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            sdpict.transform.localPosition = Fade.Lerp(new Vector3(0f + RingCamera.Instance.G_ScrValue.x , 85f + RingCamera.Instance.G_ScrValue.y , 0f) , new Vector3(_atackpoint.x , _atackpoint.y , 0f) , _t , Easing.Linear);
            sdpict.transform.localScale = Fade.Lerp(new Vector3(1f , 1f , 1f) , new Vector3(0.15f , 0.15f , 1f) , _t , Easing.Linear);
            sdpict.transform.localRotation = Quaternion.Euler(0f , 0f , Fade.Lerp(-20f , 0f , _t , Easing.Linear));
        } , 0.5f));
        sdpict.RenderQue = SD_ATK_RENDERQUE;

        // No target was captured, so the picture only fades out. There is no dive, no damage and
        // no redisplay, because nobody was hidden.
        if(chrlist.Count == 0)
        {
            // モロスキャットが当たらない
            yield return this.WaitForFixedSeconds(0.5f);

            // ロリスキャットをフェードアウトさせる
            sdpict.SetFadeOut(0.25f);
            yield return this.WaitForFixedSeconds(0.25f);
        }
        else
        {
            // 体当りの準備
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
            // tmppos is re-read after the picture flight so the second squash and the dive start
            // from the user's current position.
            tmppos = G_Ring.ChrList[G_SklUseID].nowpos;
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                G_ChrBall[G_SklUseID].SetBodyScale(new Vector2(1.00f , Fade.Lerp(1.00f , 0.75f , _t , Easing.QuadOut)));
                G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(tmppos.x , tmppos.y - Fade.Lerp(0f , 17f , _t , Easing.QuadOut) , tmppos.z));
            } , 0.1f));
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                G_ChrBall[G_SklUseID].SetBodyScale(new Vector2(1.00f , Fade.Lerp(0.75f , 1.00f , _t , Easing.QuadIn)));
                G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(tmppos.x , tmppos.y - Fade.Lerp(17f , 0f , _t , Easing.QuadIn) , tmppos.z));
            } , 0.1f));

            // 体当り追跡開始
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(tmppos.x + Fade.Lerp(0f , (tmpofsx * 2f / 3f) , _t , Easing.Linear) , tmppos.y + Fade.Lerp(0f , (tmpofsy * 2f / 3f) , _t , Easing.Linear) , tmppos.z));
                G_ChrBall[G_SklUseID].SetOffsetPos(new Vector2(0 , Fade.Lerp(0f , 200f , _t , Easing.CubicOut)));
                // The tilt path depends on which side the attack point lies. A positive X offset
                // uses KUMO_ROT_MOVERT2Z and -75. Any other offset uses 30 and SD_ROT_ATACKJUMP4.
                if(tmpofsx > 0)
                {
                    G_ChrBall[G_SklUseID].SetOffsetRotZ(Fade.Lerp(0f , KUMO_ROT_MOVERT2Z , _t , Easing.Linear));
                }
                else
                {
                    G_ChrBall[G_SklUseID].SetOffsetRotZ(Fade.Lerp(0f , 30f , _t , Easing.Linear));
                }
            } , 0.15f));

            // 体当り、打点の準備
            float tmphitofs = SD_HIT_PHOTOSIZE + G_Ring.ChrList[G_SklUseID].sizeH;
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(tmppos.x + Fade.Lerp((tmpofsx * 2f / 3f) , tmpofsx , _t , Easing.Linear) , tmppos.y + Fade.Lerp((tmpofsy * 2f / 3f) , tmpofsy , _t , Easing.Linear) , tmppos.z));
                G_ChrBall[G_SklUseID].SetOffsetPos(new Vector2(0 , Fade.Lerp(200f , tmphitofs , _t , Easing.CubicIn)));
                if(tmpofsx > 0)
                {
                    G_ChrBall[G_SklUseID].SetOffsetRotZ(Fade.Lerp(KUMO_ROT_MOVERT2Z , -75.0f , _t , Easing.CubicIn));
                }
                else
                {
                    G_ChrBall[G_SklUseID].SetOffsetRotZ(Fade.Lerp(30f , SD_ROT_ATACKJUMP4 , _t , Easing.CubicIn));
                }
            } , 0.1f));

            // 打点
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP , _atackpoint.x , _atackpoint.y + SD_HIT_PHOTOSIZE , 0.25f , 0f , 0 , 1.0f , 1.0f , HitEffect.HIT_REGIST_MODE.COMMON);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);

            // 跳ね返り
            G_BoundEffect.SetBoundEx(40 , 0.5f);
            yield return this.WaitForFixedSeconds(0.2f);

            // ロリスキャットをフェードアウトさせる（同時に体当り追跡終了）
            sdpict.SetFadeOut(0.25f);
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(tmppos.x + Fade.Lerp(tmpofsx , (tmpofsx * 2f / 3f) , _t , Easing.Linear) , tmppos.y + Fade.Lerp(tmpofsy , (tmpofsy * 2f / 3f) , _t , Easing.Linear) , tmppos.z));
                G_ChrBall[G_SklUseID].SetOffsetPos(new Vector2(0 , Fade.Lerp(tmphitofs , 200f , _t , Easing.CubicOut)));
                if(tmpofsx > 0)
                {
                    G_ChrBall[G_SklUseID].SetOffsetRotZ(Fade.Lerp(-75.0f , 0f , _t , Easing.CubicOut));
                }
                else
                {
                    G_ChrBall[G_SklUseID].SetOffsetRotZ(Fade.Lerp(SD_ROT_ATACKJUMP4 , 0f , _t , Easing.CubicOut));
                }
            } , 0.1f));

            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(tmppos.x + Fade.Lerp((tmpofsx * 2f / 3f) , 0f , _t , Easing.Linear) , tmppos.y + Fade.Lerp((tmpofsy * 2f / 3f) , 0f , _t , Easing.Linear) , tmppos.z));
                G_ChrBall[G_SklUseID].SetOffsetPos(new Vector2(0 , Fade.Lerp(200f , 0f , _t , Easing.QuadIn)));
                if(tmpofsx > 0)
                {
                    G_ChrBall[G_SklUseID].SetOffsetRotZ(Fade.Lerp(KUMO_ROT_DOWNPC , 0f , _t , Easing.Linear));
                }
                else
                {
                    G_ChrBall[G_SklUseID].SetOffsetRotZ(Fade.Lerp(SD_ROT_RETURNJUMP , 0f , _t , Easing.Linear));
                }
            } , 0.15f));

            // Chara灰色非表示
            if(ChkMyClientEnemy(G_SklUseID))
            {
                G_ChrLife[G_SklUseID].SetGuageDispON();
            }
            _SDSub_CharaON(chrlist);

            // アタック
            damage_sum += _SDSub_Atack(chrlist);

            // 当たったキャラをジャンプさせる
            for(int ii = 0 ; ii < chrlist.Count ; ii++)
            {
                int id = chrlist[ii].ChrID;
                int _hp = G_Ring.ChrList[id].getHitpoint();
                if(_hp <= 0 && ChkCharaCom(id))
                {
                    if(G_Ring.ChrList[id].isLBoss)
                    {
                        continue;
                    }
                }

                // The random value chooses the turn angle. Below 500 gives 90 degrees, and
                // anything else gives KMO_TURN_ROT.
                int _rand = (int)NikuMath.GetRand(1000 , 0);
                float _ang = 0;
                if(_rand < 500)
                {
                    _ang = 90;
                }
                else
                {
                    _ang = KMO_TURN_ROT;
                }
                G_ChrBall[id].SetCommonJumpTurn(G_Ring.ChrList[id].nowpos2 , G_Ring.ChrList[id].nowpos2 , 96f , 3f , 0 , _ang , 1);
            }
            // The coroutine polls each fixed update until every jumping target's ball reports
            // CONF_READY. If no one jumped, it passes straight through.
            while(true)
            {
                // ジャンプHITを含めて全員移動完了したらループを抜ける
                bool _chkf = false;
                for(int ii = 0 ; ii < chrlist.Count ; ii++)
                {
                    int id = chrlist[ii].ChrID;
                    int _hp = G_Ring.ChrList[id].getHitpoint();
                    if(_hp <= 0 && ChkCharaCom(id))
                    {
                        if(G_Ring.ChrList[id].isLBoss)
                        {
                            continue;
                        }
                    }

                    if(G_ChrBall[id].GetConf() != ChrBall.CONF_STS.CONF_READY)
                    {
                        _chkf = true;
                    }
                }
                
                if(_chkf)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                    continue;
                }
                break;
            }
            yield return StartCoroutine(spMobAnaStart(damage_sum));
            
            // 滑りポーズもどったらそのまま滑りだしてポーズを解除
            for(int ii = 0 ; ii < chrlist.Count ; ii++)
            {
                int id = chrlist[ii].ChrID;
                if(G_Ring.ChrList[id].chkAliveChara(false) && !G_Ring.ChrList[id].chkDeadChara(false) && !G_Ring.ChrList[id].chkLeaveChara())
                {
                    SetCharaPat(id , NIKU_ENUMS.DISPPAT.WAIT);
                    G_ChrBall[id].SetCommonJumpTurn(G_Ring.ChrList[id].nowpos2 , G_Ring.ChrList[id].nowpos2 , 64f * RingCashManager.GetCharaSize(G_Ring.ChrList[id].getChrid()) , 5f , 90f , 0f , 0);
                }
            }
        }

        // あたっていたら・あたっていなかったら
        if(go_flash != null)
        {
            GameObject.Destroy(go_flash);
            go_flash = null;
        }
        if(pictobj != null)
        {
            GameObject.Destroy(pictobj);
            pictobj = null;
        }
        if(fadeobj != null)
        {
            GameObject.Destroy(fadeobj);
            fadeobj = null;
        }
        RingCamera.ZoomOUT(0.25f);
        yield return this.WaitForFixedSeconds(0.5f);

        // Chara表示に戻す
        G_ChrBall[G_SklUseID].ChgChrIdleON();
        AnotherEffectsDispOnOff(true , new List<int>{ G_SklUseID } , true , false);
        if(ChkMyClientEnemy(G_SklUseID))
        {
            G_ChrLife[G_SklUseID].SetGuageDispON();
        }

        // フェイズステータス変更
        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }
    /// <summary>
    /// Hides each captured character and its extra effects while it is shown inside the picture. A
    /// computer character with a pending next special has that fire turned off. Otherwise, the boss
    /// slot, if bosses are in use, has its boss fire turned off. The gauge check is given the
    /// character's getChrid() value, not its slot.
    /// </summary>
    private void _SDSub_CharaOFF(List<PhotoChrList> _chrlist)
    {
        for(int id = 0 ; id < _chrlist.Count ; id++)
        {
            int cid = _chrlist[id].ChrID;
            AnotherEffectsDispOnOff(false , new List<int>{ cid } , true , true);
            G_ChrBall[cid].SetCharaDispOFF();

            if(ChkCharaCom(cid) && GetChrStatus(cid).getEmNextSp())
            {
                SetNextSpFireOff(cid);
            }
            else if(RingCashManager.ChkBossUse() && RingCashManager.GetBossSlot() == cid)
            {
                SetBossFireOFF(cid);
            }

            if(ChkMyClientEnemy(G_Ring.ChrList[cid].getChrid()))
            {
                G_ChrLife[cid].SetGuageDispOFF();
            }
        }
    }
    /// <summary>
    /// Reverses _SDSub_CharaOFF for the same list. In the pending-next-special case it turns that
    /// fire on and also turns boss fire off. Otherwise, the boss slot gets boss fire back on.
    /// </summary>
    private void _SDSub_CharaON(List<PhotoChrList> _chrlist)
    {
        for(int id = 0 ; id < _chrlist.Count ; id++)
        {
            int cid = _chrlist[id].ChrID;
            AnotherEffectsDispOnOff(true , new List<int>{ cid } , true , true);
            G_ChrBall[cid].SetCharaDispON();
            if(ChkCharaCom(cid) && GetChrStatus(cid).getEmNextSp())
            {
                SetNextSpFireOn(cid);
                SetBossFireOFF(cid);
            }
            else if(RingCashManager.ChkBossUse() && RingCashManager.GetBossSlot() == cid)
            {
                SetBossFireON(cid);
            }
            
            if(ChkMyClientEnemy(G_Ring.ChrList[cid].getChrid()))
            {
                G_ChrLife[cid].SetGuageDispON();
            }
        }
    }
    /// <summary>
    /// Applies skill damage to each captured target and returns the sum. The sum uses the value
    /// returned by ACTUAL_SP_UpdateDmage, not the smaller number that is displayed.
    /// </summary>
    private int _SDSub_Atack(List<PhotoChrList> _chrlist)
    {
        int _dmage = 0;
        int _allDmage = 0;
        for(int id = 0 ; id < _chrlist.Count ; id++)
        {
            int cid = _chrlist[id].ChrID;

            // ダメージパターン
            SetCharaPat(cid , NIKU_ENUMS.DISPPAT.DMAGE);

            // ダメージ計算
            bool _fweak = ChkHitWeak(cid , G_SklUseID);
            int _sklDmage = GetSkillDamageWeakCheck(cid , _fweak);
            _dmage = (int)this.ACTUAL_SP_UpdateDmage(cid , G_SklUseID , _sklDmage);

            // ダメージ0回収
            var _hp = G_Ring.ChrList[cid].getHitpoint();
            // A computer character at 0 HP that is not a large boss is only flagged KILLINPHASE
            // here, as the inline comment says. A large boss at 0 HP gets no flag.
            if((ChkCharaCom(cid)) && (_hp <= 0))
            {
                if(!G_Ring.ChrList[cid].isLBoss)
                {
                    // 死んだ場合はLoopPhaseでDeadPhaseをセットされるので、ここではフラグのみ
                    G_Ring.ChrList[cid].setStatusFlag((uint)NIKU_ENUMS.STS_FLAG.KILLINPHASE);
                }
            }

            // 打点出力
            _SetSkillHitEffect(G_SklUseID , cid , G_Ring.ChrList[cid].nowpos2 , 0.25f , false , _fweak , G_Ring.ChrList[G_SklUseID] , 1f , 1f , false);

            // ダメージ表記
            int _dmageTIS = G_Ring.ChrList[cid].getSklDmage();
            SetHitDmagePos(cid , G_SklUseID , _dmage - _dmageTIS , false , false , true);

            // 今回の合計値
            _allDmage += _dmage;
        }

        // 合計ダメージを返す
        return _allDmage;
    }
    /// <summary>
    /// A public entry point that forwards to the private start method.
    /// </summary>
    public void PhaseBakuretuStart()
    {
        _PhaseBakuretuStart();
    }
    /// <summary>
    /// The status is set to SKLEXECWAIT before the coroutine starts, so it is already in place when
    /// the coroutine's first step runs.
    /// </summary>
    private void _PhaseBakuretuStart()
    {
        // スキルアクションフェーズのコールバック開始
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseBakuretu());
    }


}
