/*
 * Runs the coroutine-driven visuals for two Kagehoushi combo attacks, a body press and a missile
 * kick, and prepares the RisingDragon combo. For each of two target slots, an effect-creation
 * coroutine first instantiates a character effect and a thunder effect and stores them in
 * index-aligned lists on a params object. A per-slot sequence then shows the effect, flies it at
 * the target while the thunder stretches behind it, calls the battle hit check, plays a recoil and
 * plays a return or hide step. _EndCombo_KagehoushiMissileKick destroys everything in those lists,
 * resets the character and re-enables input, and it runs both on the no-target path and after the
 * sequences finish. Every step coroutine first checks list counts, so slots that were never
 * created are skipped rather than indexed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// キャラ玉 コンボ攻撃のコルーチン処理
/// コルーチン処理を作ってるクラス
/// </summary>
public partial class ChrBall : UIPartsBase
{
    #region Constants

    #endregion // Constants



    /// <summary>
    /// 影法師 体当たり 撃弾用エフェクト生成
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <param name="_thunderEffect">雷エフェクトのGameObject情報</param>
    /// <returns></returns>
    private IEnumerator CreateKagehoushiBodyPressEffect(KagehoushiBodyPressParams _param, GameObject _thunderEffect)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //エフェクトのPrefabを取得
        GameObject CharaPrefab = _getComboPrefab(false);
        // With no prefab nothing is created, and the later step coroutines see empty lists and
        // return at their Count checks.
        if (CharaPrefab == null)
            yield break;

        //攻撃対象の数だけGameObjectを作る
        for (int i = 0; i < 2; i++)
        {

            // キャラエフェクト用のGameObject作成
            int retryCnt = 0;
            // Each object gets up to 100 attempts, one fixed step apart; if every attempt fails,
            // the list for that slot ends up one entry short.
            while (retryCnt < 100)
            {
                GameObject chreffect = null;
                // A null result costs one extra fixed step here, on top of the wait at the bottom
                // of the loop.
                if ((chreffect = Instantiate(CharaPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
                    yield return YieldInstructionCache.WaitForFixedUpdate;

                //攻撃側の座標
                Vector3 atkPos = (Vector3)SeqBattle.GetChrStatus(G_ObjIndex).nowpos2;
                //防御側の座標
                Vector3 rcvPos = (Vector3)SeqBattle.GetChrStatus(_param.targetIDList[i]).nowpos2;
                //各プレイヤーの座標から角度を計算
                float targetAng = (float)NikuMath.GetPoint2Ang(atkPos, rcvPos);
                // Positions are read even on a failed attempt, but they are only used once an
                // instance exists.
                if(chreffect != null)
                {
                    //ParticleEffect.Instanceの親オブジェクトにする
                    chreffect.transform.SetParent(ParticleEffect.Instance.transform.parent);
                    // Spawns 70 units from the attacker along the attacker-to-target angle; with
                    // targetAng 90, Quaternion.Euler(0,0,90) turns Vector3.right into up, so the
                    // offset is (0, 70, 0).
                    chreffect.transform.localPosition = atkPos + Quaternion.Euler(0f, 0f, targetAng) * Vector3.right * 70f;  //自分位置に生成する
                    chreffect.transform.localRotation = Quaternion.identity;                                                //回転情報はつけない
                    // CharacterStartAnime sets the scale back to one, so the effect stays
                    // invisible until its slot's sequence begins.
                    chreffect.transform.localScale = Vector3.zero;                                                          //1フレーム表示したくないので、0でセット

                    //生成したエフェクトのリストに追加
                    _param.charaEffectObjectList.Add(chreffect);

                    //項に合わせてスクリプトを取得
                    Combo_6201 effectScrpt = chreffect.GetComponentInChildren<Combo_6201>();
                    // The script is only added when it is found, so charaEffectScriptList lines up
                    // with charaEffectObjectList by index only when every instance carries a
                    // Combo_6201.
                    if(effectScrpt != null)
                    {
                        // Later steps call SetCharaDisp and SetCharaNonDisp through this list
                        // using the slot number.
                        _param.charaEffectScriptList.Add(effectScrpt);
                    }
                    break;  //ここで抜ける
                }
                //繰り返し
                yield return YieldInstructionCache.WaitForFixedUpdate;
                retryCnt++;
            }
            // The counter is reset so the thunder object gets its own budget of 100 attempts.
            retryCnt = 0;

            while (retryCnt < 100)
            {
                // 雷エフェクト用のGameObject作成
                GameObject thunderObj = null;
                // Each slot gets its own copy of the thunder prefab passed in by the caller.
                if ((thunderObj = Instantiate(_thunderEffect, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
                    yield return YieldInstructionCache.WaitForFixedUpdate;

                // Thunder objects go under the character's parent, not the ParticleEffect parent
                // used for the character effect.
                if (thunderObj != null)
                {
                    //同じ親オブジェクトにしておく
                    thunderObj.transform.SetParent(G_TransChara.parent);
                    //出力位置を0にしておく
                    thunderObj.transform.Identify();

                    //生成したエフェクトのリストに追加
                    _param.thunderEffectObjectList.Add(thunderObj);

                    //リストに登録しておく
                    UISprite thunderSprite = null;
                    // The sprite is needed later for depth and for the alpha fade when the attack
                    // ends.
                    if ((thunderSprite = thunderObj.GetComponentInChildren<UISprite>()) != null)
                    {
                        _param.thunderEffectSpriteList.Add(thunderSprite);
                    }

                    // Indexing by i relies on every earlier slot having added a thunder object, so
                    // that the new one sits at position i.
                    _param.thunderEffectObjectList[i].SetActive(false);
                    // The thunder stays inactive until CharacterStartAnime turns it on with zero
                    // width.
                    break;  //ここで抜ける
                }
                //繰り返し
                yield return YieldInstructionCache.WaitForFixedUpdate;
                retryCnt++;
            }

        }
    }
    #region KagehoushiBodyPress

    /// <summary>
    /// 影法師 体当たり
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <param name="_chrno">キャラクタの位置番号</param>
    /// <returns></returns>
    private IEnumerator KagehoushiBodyPressMove(KagehoushiBodyPressParams _param, int _chrno)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //キャラの演出開始1
        yield return StartCoroutine(CharacterStartAnime(_param, _chrno));
        // A 0.25 s pause between the effect appearing and the dash.
        yield return this.WaitForFixedSeconds(0.25f);

        //体当たり演出 エフェクトを飛ばす
        yield return StartCoroutine(KagehoushiBodyPress(_param, _chrno));

        //当たり判定
        SeqBattle.Instance.KagehoushiBodyPressHitCheck(G_ObjIndex, _param.targetIDList[_chrno], _param.charaEffectObjectList[_chrno].transform.localPosition);

        //キャラの被ダメージ演出
        yield return StartCoroutine(KagehoushiBodyPressDamageScale(_param, _chrno));

        // A short hold after the recoil before the end animation runs.
        yield return this.WaitForFixedSeconds(0.2f);

        //戻る演出
        yield return StartCoroutine(KagehoushiBodyPressEndAnime(_param, _chrno));
    }

    /// <summary>
    /// キャラの開始時の演出
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <param name="_chrno">キャラクタの位置番号</param>
    /// <returns></returns>
    private IEnumerator CharacterStartAnime(KagehoushiBodyPressParams _param, int _chrno)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // If creation left any list shorter than the slot index, the whole start animation is
        // skipped.
        if (_param.charaEffectScriptList.Count <= _chrno
            || _param.thunderEffectSpriteList.Count <= _chrno
            || _param.thunderEffectObjectList.Count <= _chrno)
            yield break;

        //表示できるようにする
        _param.charaEffectObjectList[_chrno].transform.localScale = Vector3.one;
        
        //キャラを表示する演出
        _param.charaEffectSpriteList.Add(_param.charaEffectScriptList[_chrno].SetCharaDisp(_chrno));

        //攻撃側の座標
        Vector3 atkPos = (Vector3)SeqBattle.GetChrStatus(G_ObjIndex).nowpos2;
        //防御側の座標
        Vector3 rcvPos = (Vector3)SeqBattle.GetChrStatus(_param.targetIDList[_chrno]).nowpos2;
        //各プレイヤーの座標から角度を計算
        float targetAng = (float)NikuMath.GetPoint2Ang(atkPos, rcvPos);
        //キャラクタの角度情報をセット
        _param.charaEffectSpriteList[_chrno].transform.localEulerAngles = Vector3.forward * (targetAng + 90f);

        // The thunder appears 0.1 s after the character is shown.
        yield return this.WaitForFixedSeconds(0.1f);

        //サンダーの深さセット
        _param.thunderEffectSpriteList[_chrno].depth = 105;

        // The angle is recomputed here because the character positions may have changed during the
        // wait.
        Vector2 atkPos2 = SeqBattle.GetChrStatus(G_ObjIndex).nowpos2;
        Vector2 rcvPos2 = SeqBattle.GetChrStatus(_param.targetIDList[_chrno]).nowpos2;
        _param.thunderEffectObjectList[_chrno].transform.localEulerAngles = Vector3.forward * (float)NikuMath.GetPoint2Ang(atkPos2, rcvPos2);
        // X scale 0 makes the thunder zero length; KagehoushiBodyPress widens it as the effect
        // moves away.
        _param.thunderEffectObjectList[_chrno].transform.localScale = new Vector3(0f, 1f, 1f);
        _param.thunderEffectObjectList[_chrno].SetActive(true);
    }

    /// <summary>
    /// 影法師 体当たり 移動
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <param name="_chrno">キャラクタの位置番号</param>
    /// <returns></returns>
    private IEnumerator KagehoushiBodyPress(KagehoushiBodyPressParams _param, int _chrno)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // charaEffectSpriteList is checked as well, because it is only filled by
        // CharacterStartAnime.
        if (_param.charaEffectObjectList.Count <= _chrno
            || _param.thunderEffectObjectList.Count <= _chrno
            || _param.charaEffectSpriteList.Count <= _chrno)
            yield break;
        
        //取得情報セット
        ChrStatus atkSts = SeqBattle.GetChrStatus(G_ObjIndex);              //攻撃側
        // The target is looked up through targetIDList, which the combo setup pads to two entries.
        ChrStatus rcvSts = SeqBattle.GetChrStatus(_param.targetIDList[_chrno]);    //防御側
        Transform charaEffectTrans = _param.charaEffectObjectList[_chrno].transform;       //キャラエフェクト
        Transform charaEffectSpriteTrans = _param.charaEffectSpriteList[_chrno].transform; //キャラエフェクト内の演出
        Transform thunderEffectTrans = _param.thunderEffectObjectList[_chrno].transform;   //サンダーエフェクト

        //座標
        Vector3 atkPos = atkSts.nowpos;
        // This uses nowpos, while the start animation uses nowpos2.
        Vector3 rcvPos = rcvSts.nowpos;
        //各プレイヤーの座標から角度を計算
        float targetAng = (float)NikuMath.GetPoint2Ang(atkPos, rcvPos) + 90f;
        //キャラクタの角度情報をセット
        _param.charaEffectSpriteList[_chrno].transform.localEulerAngles = Vector3.forward * targetAng;

        //サンダーエフェクトの方向をセット
        Vector3 jumpHeight = Vector3.up * PolaNailAttackRadius;
        // The effect grows to 1.2 times its size by the end of the flight.
        Vector2 jumpScale = Vector2.one * 1.2f;
        // This initial value is replaced on every fade step inside the lambda.
        float tmpScale = (float)NikuMath.GetPoint2Dist(atkPos, charaEffectTrans.localPosition) / 256f;
        // FloatFade calls the lambda with the progress value _t over 0.25 s, and the coroutine
        // waits for it to end.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
                {
                    // The endpoint is read from rcvSts on each step, not from the rcvPos captured
                    // above.
                    charaEffectTrans.localPosition = NORVIRIX.Fade.Lerp(atkPos, rcvSts.nowpos, _t, NORVIRIX.Easing.Linear);
                    charaEffectTrans.localScale = NORVIRIX.Fade.Lerp(Vector2.one, jumpScale, _t, NORVIRIX.Easing.Linear);
                    // Only the child sprite is raised along a sine wave up to
                    // PolaNailAttackRadius, so the hop arc does not shift the ground position that
                    // the hit check reads.
                    charaEffectSpriteTrans.localPosition = new Vector3(jumpHeight.x, NikuMath.LerpWave(0f, jumpHeight.y, _t, NikuMath.EASINGWAVE.SinWave), jumpHeight.z); //放物線

                    // The visible point is the parent's local position plus the child's offset,
                    // and the thunder is aimed at it.
                    Vector2 wp = charaEffectTrans.localPosition + charaEffectSpriteTrans.localPosition;
                    // Thunder length is distance divided by 256; a visible point 512 units from
                    // the attacker gives an x scale of 2.
                    tmpScale = (float)NikuMath.GetPoint2Dist(atkPos, wp) / 256f;

                    thunderEffectTrans.localScale = new Vector3(tmpScale, 1f, 1f);
                    thunderEffectTrans.localEulerAngles = Vector3.forward * (float)NikuMath.GetPoint2Ang(atkPos, wp);
                },
            0.25f));
    }

    /// <summary>
    /// ダメージ時の演出
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <param name="_chrno">キャラクタの位置番号</param>
    /// <returns></returns>
    private IEnumerator KagehoushiBodyPressDamageScale(KagehoushiBodyPressParams _param, int _chrno)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Only the object list is used here, so only its count is checked.
        if (_param.charaEffectObjectList.Count <= _chrno)
            yield break;

        //キャラエフェクトのスケール変更
        Transform charaEffectTrans = _param.charaEffectObjectList[_chrno].transform;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
                {
                    // X and Y are driven through LerpWave between 1 and 1.2 over 0.1 s, and Z
                    // stays at 1.
                    charaEffectTrans.localScale = new Vector3(NikuMath.LerpWave(1f, 1.2f, _t, NikuMath.EASINGWAVE.LinearWave), NikuMath.LerpWave(1f, 1.2f, _t, NikuMath.EASINGWAVE.LinearWave), 1f);
                },
            0.1f));
    }

    /// <summary>
    /// 戻る演出
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <param name="_chrno">キャラクタの位置番号</param>
    /// <returns></returns>
    private IEnumerator KagehoushiBodyPressEndAnime(KagehoushiBodyPressParams _param, int _chrno)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Only the script list and the thunder sprite list are indexed here, so only they are
        // checked.
        if (_param.charaEffectScriptList.Count <= _chrno
            || _param.thunderEffectSpriteList.Count <= _chrno)
            yield break;

        //処理終了したらコルーチンを抜けるための変数
        List<Coroutine> coList = new List<Coroutine>();

        // Hiding the character and fading the thunder are started together so that they run in
        // parallel.
        coList.Add(StartCoroutine(_param.charaEffectScriptList[_chrno].SetCharaNonDisp(_chrno)));

        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) => 
                { 
                    // The thunder fades from alpha 1 to 0 over 0.1 s; the object itself is
                    // destroyed later in cleanup.
                    _param.thunderEffectSpriteList[_chrno].alpha = NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
                },
            0.1f)));

        // Returns only after both parallel coroutines have finished.
        yield return this.WaitForCoroutineGroup(coList);
    }
    #endregion

    #region KagehoushiMissileKick

    /// <summary>
    /// 影法師 撃弾
    /// </summary>
    public void SetCombo_KagehoushiMissileKick()
    {
        // Paired with ChgChrIdleON at the end of _EndCombo_KagehoushiMissileKick, which runs on
        // every exit path of the started coroutine.
        ChgChrIdleOFF();

        //必要なパラメータを設定しておく
        KagehoushiMissileParams param = new KagehoushiMissileParams();
        
        //待ち時間
        G_MoveWait = AURA_BASE_TIME;
        
        //攻撃開始
        StartCoroutine(_StartCombo_KagehoushiMissileKick(param));

        //なんか処理終わるまで入力できないようにしてる
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// 影法師 撃弾 コルーチン処理
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <returns></returns>
    private IEnumerator _StartCombo_KagehoushiMissileKick(KagehoushiMissileParams _param)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //設定された待ち時間分待つ
        while (G_MoveWait  > 0)
        {
            // Time.deltaTime is subtracted on each fixed-update yield until the AURA_BASE_TIME
            // wait set by the caller runs out.
            G_MoveWait -= Time.deltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //個別エフェクトをセット
        GameObject thunderEffect = SeqBattle.Instance._GetSpCommonEffectPrefab("MagnetPowerThunder");
                                      
        //対象を探索し、探索情報を取得（目立つエフェクトがあるかもしれないので後に起動)
        _param.targetIDList = SeqBattle.GetKagehoushiTarget(2, (Vector2)SeqBattle.GetCharaPosi(G_ObjIndex));

        //対象がいないため、処理を終了する
        if(_param.targetIDList[0] == -1)
        {
            // The early exit still goes through full cleanup, so the character state and input are
            // restored even with no effects.
            _EndCombo_KagehoushiMissileKick(_param);
            yield break;
        }
        
        //対象が一人なら同じ内容で生成する
        if (_param.targetIDList.Count < 2)
            _param.targetIDList.Add(_param.targetIDList[0]);
        
        //初期化エフェクト生成
        yield return StartCoroutine(CreateKagehoushiMissileKickEffect(_param, thunderEffect));

        //処理終了したらコルーチンを抜けるための変数
        List<Coroutine> coList = new List<Coroutine>();

        //生成された分コルーチンを起動
        for (int i = 0; i < 2; i++)
        {
            // The two slot sequences overlap, each starting 0.12 s after the previous one; this
            // order also makes slot 0 append its sprite entry before slot 1 does.
            coList.Add(StartCoroutine(KagehoushiMissileKickMove(_param, i)));
            yield return this.WaitForFixedSeconds(0.12f);
        }

        //その場飛ね演出終了まで待機
        yield return this.WaitForCoroutineGroup(coList);

        // The coroutine list is no longer needed once both sequences have finished.
        coList.Clear();

        //修飾系処理が終わったら終了
        _EndCombo_KagehoushiMissileKick(_param);
    }

    /// <summary>
    /// 撃弾 修飾系処理が終わったら終了
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    private void _EndCombo_KagehoushiMissileKick(KagehoushiMissileParams _param)
    {
        //キャラクタの待機モーション変更
        SeqBattle.ClrComboAtack(G_ObjIndex);
        // The character is returned to its wait pose, with direction -90 and speed 0.
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0);

        // The component lists are cleared; the GameObjects that hold them are destroyed just
        // below.
        _param.charaEffectScriptList.Clear();
        _param.charaEffectSpriteList.Clear();

        //charaEffect系プレハブを削除
        foreach (GameObject prefab in _param.charaEffectObjectList)
        {
            // Destroys each created character effect instance, not the prefab asset, despite the
            // loop variable's name.
            Destroy(prefab);
        }
        _param.charaEffectObjectList.Clear();

        //thunderEffect系プレハブを削除
        _param.thunderEffectSpriteList.Clear();
        foreach (GameObject prefab in _param.thunderEffectObjectList)
        {
            // Destroys each thunder instance, including ones that were never made active.
            Destroy(prefab);
        }
        _param.thunderEffectObjectList.Clear();

        //撃弾処理終了
        SeqBattle.ClrComboUse(G_ObjIndex);
        // Clears the status flag given by this constant, then marks the character ready and gives
        // input back.
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608ul);

        //キャラクタが反応できるようにする
        ChgChrIdleON();

        //入力ができるようにする
        SetConf(CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// 影法師 撃弾
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <param name="_chrno">キャラクタの位置番号</param>
    /// <returns></returns>
    private IEnumerator KagehoushiMissileKickMove(KagehoushiMissileParams _param, int _chrno)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //キャラの演出開始1
        yield return StartCoroutine(CharacterStartAnime(_param, _chrno));
        // The same 0.25 s pause between appearing and charging as the body press uses.
        yield return this.WaitForFixedSeconds(0.25f);

        //撃弾演出 エフェクトを飛ばす
        yield return StartCoroutine(KagehoushiMissileKick(_param, _chrno));

        //当たり判定
        SeqBattle.Instance.KagehoushiMissileKickHitCheck(G_ObjIndex, _param.targetIDList[_chrno], _param.charaEffectObjectList[_chrno].transform.localPosition);

        //ダメージを受けた時の処理
        yield return StartCoroutine(KagehoushiMisslieKickDamageWave(_param, _chrno));

        //少し待ってから
        yield return this.WaitForFixedSeconds(0.2f);

        //元のポジションに戻る
        yield return StartCoroutine(KagehoushiMissileKickReturnJump(_param, _chrno));

        //非表示にする
        yield return StartCoroutine(_param.charaEffectScriptList[_chrno].SetCharaNonDisp(_chrno));
    }

    /// <summary>
    /// 撃弾 初期化修飾系演出エフェクトの生成
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <param name="_thunderEffect">雷エフェクトのGameObject情報</param>
    /// <returns></returns>
    private IEnumerator CreateKagehoushiMissileKickEffect(KagehoushiMissileParams _param, GameObject _thunderEffect)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //エフェクトのPrefabを取得
        GameObject CharaPrefab = _getComboPrefab(false);
        // A missing prefab leaves the lists empty; the per-slot sequences then skip their steps at
        // the Count checks.
        if (CharaPrefab == null)
            yield break;

        //攻撃対象の数だけ生成する
        for (int i = 0; i < 2; i++)
        {


            // 撃弾エフェクト用のGameObject作成
            int retryCnt = 0;
            // Up to 100 tries per object, one fixed step apart, as in the body press creation.
            while (retryCnt < 100)
            {
                GameObject chreffect = null;
                // When the result is null, an extra fixed step is spent before the null check
                // below.
                if ((chreffect = Instantiate(CharaPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
                    yield return YieldInstructionCache.WaitForFixedUpdate;

                // Unlike the body press version, the positions are computed only after an instance
                // exists.
                if (chreffect != null)
                {
                    //攻撃側の座標
                    Vector3 atkPos = (Vector3)SeqBattle.GetChrStatus(G_ObjIndex).nowpos2;
                    //防御側の座標
                    Vector3 rcvPos = (Vector3)SeqBattle.GetChrStatus(_param.targetIDList[i]).nowpos2;
                    //各プレイヤーの座標から角度を計算
                    float targetAng = (float)NikuMath.GetPoint2Ang(atkPos, rcvPos);

                    //ParticleEffect.Instanceの親オブジェクトにする
                    chreffect.transform.SetParent(ParticleEffect.Instance.transform.parent);
                    // Starts 70 units from the attacker toward the target; with targetAng 0 the
                    // offset is (70, 0, 0).
                    chreffect.transform.localPosition = atkPos + Quaternion.Euler(0f, 0f, targetAng) * Vector3.right * 70f;  //自分位置に生成する
                    chreffect.transform.localRotation = Quaternion.identity;                                                //回転情報はつけない
                    // Scale zero keeps the effect hidden until CharacterStartAnime sets it to one.
                    chreffect.transform.localScale = Vector3.zero;                                                          //1フレーム表示したくないので、0でセット

                    //生成したエフェクトのリストに追加
                    _param.charaEffectObjectList.Add(chreffect);

                    // The missile kick reuses Combo_6201 for its display and hide calls.
                    Combo_6201 effectScrpt = chreffect.GetComponentInChildren<Combo_6201>();
                    if (effectScrpt != null)
                    {
                        // Skipped when the component is missing, which leaves this list shorter
                        // than the object list.
                        _param.charaEffectScriptList.Add(effectScrpt);
                    }

                    // Leaves the retry loop once one instance is stored.
                    break;  //ここで抜ける
                }
                //繰り返し
                yield return YieldInstructionCache.WaitForFixedUpdate;
                // Counts only attempts that failed.
                retryCnt++;
            }

            // The thunder creation gets a fresh budget of 100 attempts.
            retryCnt = 0;
            while (retryCnt < 100)
            {
                // 雷エフェクト用のGameObject作成
                GameObject thunderObj = null;
                // The thunder prefab comes from the common effect looked up by the combo
                // coroutine.
                if ((thunderObj = Instantiate(_thunderEffect, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
                    yield return YieldInstructionCache.WaitForFixedUpdate;

                // Parented beside the character and reset to the origin before being stored.
                if (thunderObj != null)
                {
                    //同じ親オブジェクトにしておく
                    thunderObj.transform.SetParent(G_TransChara.parent);
                    //出力位置を0にしておく
                    thunderObj.transform.Identify();

                    //生成したエフェクトのリストに追加
                    _param.thunderEffectObjectList.Add(thunderObj);

                    //リストに登録しておく
                    UISprite thunderSprite = null;
                    // The sprite is kept for its depth and alpha.
                    if ((thunderSprite = thunderObj.GetComponentInChildren<UISprite>()) != null)
                    {
                        _param.thunderEffectSpriteList.Add(thunderSprite);
                    }

                    // Index i assumes that each earlier slot added exactly one thunder object.
                    _param.thunderEffectObjectList[i].SetActive(false);
                    // Exits once this slot's thunder is stored and hidden.
                    break;  //ここで抜ける
                }
                //繰り返し
                yield return YieldInstructionCache.WaitForFixedUpdate;
                // Advances the thunder retry counter after a failed attempt.
                retryCnt++;
            }


        }
    }

    /// <summary>
    /// 撃弾 キャラの開始時の演出
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <param name="_chrno">キャラクタの位置番号</param>
    /// <returns></returns>
    private IEnumerator CharacterStartAnime(KagehoushiMissileParams _param, int _chrno)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // If any list needed here is shorter than the slot index, nothing is shown for this slot.
        if (_param.charaEffectScriptList.Count <= _chrno
            || _param.thunderEffectSpriteList.Count <= _chrno
            || _param.thunderEffectObjectList.Count <= _chrno)
            yield break;

        // Restores the scale that creation set to zero.
        _param.charaEffectObjectList[_chrno].transform.localScale = Vector3.one;

        //キャラを表示する演出
        _param.charaEffectSpriteList.Add(_param.charaEffectScriptList[_chrno].SetCharaDisp(_chrno));

        // Unlike the body press version, the sprite rotation is not set here;
        // KagehoushiMissileKick sets it.
        yield return this.WaitForFixedSeconds(0.1f);

        //サンダーの深さセット
        _param.thunderEffectSpriteList[_chrno].depth = 105;

        // Positions are read again after the delay because they may have moved.
        Vector2 atkPos2 = SeqBattle.GetChrStatus(G_ObjIndex).nowpos2;
        Vector2 rcvPos2 = SeqBattle.GetChrStatus(_param.targetIDList[_chrno]).nowpos2;
        _param.thunderEffectObjectList[_chrno].transform.localEulerAngles = Vector3.forward * (float)NikuMath.GetPoint2Ang(atkPos2, rcvPos2);
        // Zero width until the charge stretches the thunder toward the effect.
        _param.thunderEffectObjectList[_chrno].transform.localScale = new Vector3(0f, 1f, 1f);
        // The thunder becomes visible only after its depth and orientation are set.
        _param.thunderEffectObjectList[_chrno].SetActive(true);
    }

    /// <summary>
    /// 撃弾 突撃演出
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <param name="_chrno">キャラクタの位置番号</param>
    /// <returns></returns>
    private IEnumerator KagehoushiMissileKick(KagehoushiMissileParams _param, int _chrno)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The sprite list is checked too, because its entry is added in CharacterStartAnime.
        if (_param.charaEffectObjectList.Count <= _chrno
            || _param.thunderEffectObjectList.Count <= _chrno
            || _param.charaEffectSpriteList.Count <= _chrno)
            yield break;

        //取得情報セット
        ChrStatus atkSts = SeqBattle.GetChrStatus(G_ObjIndex);              //攻撃側
        // targetIDList holds two entries, with the first repeated when only one target was found.
        ChrStatus rcvSts = SeqBattle.GetChrStatus(_param.targetIDList[_chrno]);    //防御側

        // The root transform moves, and the thunder follows it.
        Transform charaEffectTrans = _param.charaEffectObjectList[_chrno].transform;       //キャラエフェクト
        Transform thunderEffectTrans = _param.thunderEffectObjectList[_chrno].transform;   //サンダーエフェクト

        //座標
        Vector3 atkPos = atkSts.nowpos;
        // The charge path uses nowpos, while the return jump uses nowpos2.
        Vector3 rcvPos = rcvSts.nowpos;
        //各プレイヤーの座標から角度を計算
        float targetAng = (float)NikuMath.GetPoint2Ang(atkPos, rcvPos) + 90f;
        //キャラクタの角度情報をセット
        _param.charaEffectSpriteList[_chrno].transform.localEulerAngles = Vector3.forward * targetAng;

        //最終位置の計算
        Vector3 chrEndPos = rcvPos - Quaternion.Euler(0f, 0f, targetAng - 90f) * Vector3.right * 70f;

        //サンダーエフェクトの方向をセット
        float tmpScale = (float)NikuMath.GetPoint2Dist(atkPos, charaEffectTrans.localPosition) / 256f;
        // Runs for 0.15 s with QuadIn easing, so the effect speeds up toward the target.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
                {
                    // The stop point is recomputed every step to stay 70 units short of the
                    // target; with targetAng - 90 equal to 0 it is rcvSts.nowpos - (70, 0, 0).
                    chrEndPos = rcvSts.nowpos - Quaternion.Euler(0f, 0f, targetAng - 90f) * Vector3.right * 70f;
                    //キャラエフェクト位置の更新
                    charaEffectTrans.localPosition = NORVIRIX.Fade.Lerp(atkPos, chrEndPos, _t, NORVIRIX.Easing.QuadIn);

                    //サンダーエフェクトの方向をセット
                    tmpScale = (float)NikuMath.GetPoint2Dist(atkPos, charaEffectTrans.localPosition) / 256f;

                    thunderEffectTrans.localScale = new Vector3(tmpScale, 1f, 1f);
                    // The thunder is aimed at the stop point, while its length follows the
                    // effect's actual position.
                    thunderEffectTrans.localEulerAngles = Vector3.forward * (float)NikuMath.GetPoint2Ang(atkPos, chrEndPos);
                },
            0.15f));
    }

    /// <summary>
    /// 撃弾 ダメージ時の演出
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <param name="_chrno">キャラクタの位置番号</param>
    /// <returns></returns>
    private IEnumerator KagehoushiMisslieKickDamageWave(KagehoushiMissileParams _param, int _chrno)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Only the effect object is moved, so only that list is checked.
        if (_param.charaEffectObjectList.Count <= _chrno)
            yield break;

        //攻撃側の座標
        Vector3 atkPos = (Vector3)SeqBattle.GetChrStatus(G_ObjIndex).nowpos2;
        //防御側の座標
        Vector3 rcvPos = (Vector3)SeqBattle.GetChrStatus(_param.targetIDList[_chrno]).nowpos2;

        // The start position is the effect's current position, wherever the charge left it.
        Transform charaEffectTrans = _param.charaEffectObjectList[_chrno].transform;       //キャラエフェクト

        //各プレイヤーの座標から角度を計算
        float targetAng = (float)NikuMath.GetPoint2Ang(atkPos, rcvPos);
        //開始
        Vector3 chrStartPos = charaEffectTrans.localPosition;
        //終了
        Vector3 chrEndPos = chrStartPos - Quaternion.Euler(0f, 0f, targetAng) * Vector3.right * 35f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
                {
                    // Moves through LerpWave toward a point 35 units back along the attack line
                    // over 0.1 s, and Z is forced to 0.
                    charaEffectTrans.localPosition = new Vector3(NikuMath.LerpWave(chrStartPos.x, chrEndPos.x, _t, NikuMath.EASINGWAVE.LinearWave), NikuMath.LerpWave(chrStartPos.y, chrEndPos.y, _t, NikuMath.EASINGWAVE.LinearWave), 0f);
                },
            0.1f));
    }

    /// <summary>
    /// 撃弾 戻る演出
    /// </summary>
    /// <param name="_param">パラメータクラス情報</param>
    /// <param name="_chrno">キャラクタの位置番号</param>
    /// <returns></returns>
    private IEnumerator KagehoushiMissileKickReturnJump(KagehoushiMissileParams _param, int _chrno)
    {
        //とりあえず1フレーム待つ用
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The sprite entry can be null because the list stores whatever SetCharaDisp returned, so
        // it is checked before its transform is used.
        if (_param.charaEffectObjectList.Count <= _chrno
            || _param.thunderEffectObjectList.Count <= _chrno
            || _param.charaEffectSpriteList.Count <= _chrno
            || _param.charaEffectSpriteList[_chrno] == null)
            yield break;

        //取得情報セット
        ChrStatus atkSts = SeqBattle.GetChrStatus(G_ObjIndex);                         //攻撃側
        ChrStatus rcvSts = SeqBattle.GetChrStatus(_param.targetIDList[_chrno]);    //防御側

        //座標
        Vector3 atkPos = atkSts.nowpos2;
        // These positions come from nowpos2 and are widened to Vector3.
        Vector3 rcvPos = rcvSts.nowpos2;

        Transform charaEffectTrans = _param.charaEffectObjectList[_chrno].transform;       //キャラエフェクト
        Transform charaEffectSpriteTrans = _param.charaEffectSpriteList[_chrno].transform; //キャラエフェクト内の演出
        Transform thunderEffectTrans = _param.thunderEffectObjectList[_chrno].transform;   //サンダーエフェクト

        //各プレイヤーの座標から角度を計算
        float startAng = (float)NikuMath.GetPoint2Ang(atkPos, rcvPos) + 90f;

        //開始
        Vector3 startPos = rcvPos - Quaternion.Euler(0f, 0f, startAng - 90f) * Vector3.right * 70f;

        // The hop height uses the same PolaNailAttackRadius as the body press arc.
        float jumpHeight = PolaNailAttackRadius;        //跳ねる高さ

        // This initial value is replaced on every step of the fade.
        float tmpScale = (float)NikuMath.GetPoint2Dist(atkPos, charaEffectTrans.localPosition) / 256f;
        // A 0.3 s return, longer than the 0.15 s charge.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
                {
                    // QuadOut easing moves fast at first and then settles at the attacker
                    // position.
                    charaEffectTrans.localPosition = NORVIRIX.Fade.Lerp(startPos, atkPos, _t, NORVIRIX.Easing.QuadOut);    //移動
                    // The sprite rotates from the attack angle to SPREAD_BULLET_ANGLE.
                    charaEffectSpriteTrans.localEulerAngles = NORVIRIX.Fade.Lerp(Vector3.forward * startAng, Vector3.forward * SPREAD_BULLET_ANGLE, _t, NORVIRIX.Easing.QuadOut);    //回転
                    // The hop is applied only to the child sprite's Y through QuadWave, so the
                    // root position stays on the straight return line.
                    charaEffectSpriteTrans.localPosition = new Vector3(0, NikuMath.LerpWave(0f, jumpHeight, _t, NikuMath.EASINGWAVE.QuadWave), 0f); //放物線

                    // The thunder shrinks toward the visible sprite position, which includes the
                    // hop offset.
                    Vector2 wp = charaEffectTrans.localPosition + charaEffectSpriteTrans.localPosition;
                    tmpScale = (float)NikuMath.GetPoint2Dist(atkPos, wp) / 256f;

                    thunderEffectTrans.localScale = new Vector3(tmpScale, 1f, 1f);
                    thunderEffectTrans.localEulerAngles = Vector3.forward * (float)NikuMath.GetPoint2Ang(atkPos, wp);
                },
            0.3f));
    }
    #endregion

    #region RisingDragon

    /// <summary>
    /// 兌輝閃 SPコンボ
    /// </summary>
    public void SetCombo_RisingDragon()
    {
        // The execution data carries all state for one run between the preparation and the
        // coroutine.
        var execData = new RisingDragonExecutionData();

        // Preparation runs synchronously, so comboObject is already set or left null when the
        // coroutine checks it.
        this._RisingDragon_Preparation(execData);

        //<時間管理>
        this.G_MoveWait = 0;    //<待ち時間>

        // No aura wait is used here, because G_MoveWait is 0.
        StartCoroutine(this.StartComboRisingDragon(execData));

        //なんか処理終わるまで入力できないようにしてる
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// コンボの実行を開始する
    /// </summary>
    /// <param name="execData">コンボ実行データ</param>
    /// <returns></returns>
    private IEnumerator StartComboRisingDragon(RisingDragonExecutionData execData)
    {
        // A one-step wait before anything is checked.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // comboObject is null when the prefab was missing or instantiation failed during
        // preparation.
        if (execData.comboObject == null)
        {
            // The end routine runs even on failure so that the combo state is released.
            this.EndComboRisingDragon(execData);
            yield break;
        }

        //<玉取得>
        yield return StartCoroutine(this._RisingDragon_GetBullet(execData));

        //2つ以上取れてなかったら中止
        if (execData.bulletIds.Count < 2)
        {
            // At least two bullet ids are needed; with fewer, the combo ends before any visuals
            // play.
            this.EndComboRisingDragon(execData);
            yield break;
        }

        // The onomatopoeia effect starts only once the combo is certain to run.
        _tsutenkaku_Onomatope();    //通天角が空中を駆け出すオノマトペ演出

        // Waits for the whole combo execution before cleanup.
        yield return StartCoroutine(this._RisingDragon_Execute(execData));  // コンボ実行

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The single normal exit point, which mirrors the early exits above.
        this.EndComboRisingDragon(execData);
    }

    /// <summary>
    /// 兌輝閃 コンボの準備
    /// </summary>
    private void _RisingDragon_Preparation(RisingDragonExecutionData execData)
    {
        // コンボ用データ初期化
        execData.Initialize(this.G_ObjIndex);

        // The animation object has to exist before the target lookup runs.
        this._RisingDragon_PrepareAnimation(execData);

        // Target selection runs during preparation, before the coroutine starts.
        this._RisingDragon_GetTarget(execData);
    }

    /// <summary>
    /// Creates the combo object hidden and positioned at the character; on any failure it leaves
    /// comboObject null.
    /// </summary>
    private void _RisingDragon_PrepareAnimation(RisingDragonExecutionData execData)
    {
        //エフェクトのPrefabを取得
        GameObject comboObjectPrefab = execData.myBall._getComboPrefab(false);
        // Returning here leaves comboObject null, and StartComboRisingDragon then ends the combo.
        if (comboObjectPrefab == null)
            return;


        // キャラクターエフェクト用のGameObject作成
        execData.comboObject = GameObject.Instantiate(comboObjectPrefab) as GameObject;
        // A null result also makes the coroutine end the combo early.
        if (execData.comboObject == null)
        {
            return;
        }

        //Layerの情報を付属する本体に合わせる
        NGUITools.SetLayer(execData.comboObject, execData.myBall.gameObject.layer);

        // Identify runs after reparenting, so the reset is relative to the BulletManager parent.
        execData.comboObject.transform.parent = BulletManager.Instance.gameObject.transform;
        execData.comboObject.transform.Identify();
        // nowpos is used as a local position under BulletManager.
        execData.comboObject.transform.localPosition = execData.myStatus.nowpos;
        execData.comboEffect = execData.comboObject.GetComponent<Combo_6301>();

        //実際の身体の半分ずらした位置に調整する
        execData.comboEffect.dragonPosOffset = execData.myStatus.sizeH / 1.5f;
        // Called after dragonPosOffset is assigned so that the new offset is used.
        execData.comboEffect.SetupDragonPosition();

        //とりあえず非表示
        execData.comboObject.SetActive (false);
    }
    #endregion
}
