/*
 * Moves one bullet through three straight legs. It goes from the ball's position down to y -280,
 * up to y 460, then back to the ball. The OnTurnUp and OnTurnDown hooks run between legs, and
 * OnAttackFinish runs before BulletManager stops the bullet. Each leg sets the bullet position
 * through BulletManager and runs the hit check on every progress step. Subclasses supply scale,
 * state and screen-turn behaviour through the empty virtual hooks.
 */
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

/// <summary>
/// ダイアモンドダストの中で発射される<br />
/// 弾の親クラス
/// </summary>
public abstract class DiamondDustBulletBase : MonoBehaviour
{
    protected const float DD_MOVE_DEFALTSPD = 0.4f;     // 移動時間

    //移動処理
    public virtual IEnumerator _MoveAttack(int _BulletId, GameObject _BulletObj, int objIndex, int skillRank)
    {
        yield return new WaitForFixedUpdate();

        ChrStatus myStatus = SeqBattle.GetChrStatus(objIndex);
        // The ball position is read again whenever a leg's end point is built. If the ball moves,
        // later legs use its current x, and the last leg ends wherever the ball is then.
        ChrBall myBall = SeqBattle.GetChrBall(objIndex);

        //キャラの状態
        SetChrState(myStatus);
        SetBulletScale(myStatus);

        //始点作成
        var startPos = (Vector2)myBall.GetPos();
        //終点作成
        var endPos = new Vector2(myBall.GetPos().x, -280.0f);

        //前進
        yield return StartCoroutine(_MoveAttackPart(startPos, endPos, _BulletId, objIndex, skillRank));

        //画面の回転を上向きに
        yield return StartCoroutine(OnTurnUp());

        //終点をそのまま始点に
        startPos = endPos;
        //終点作成
        endPos = new Vector2(myBall.GetPos().x, 460.0f);

        // 移動
        yield return StartCoroutine(_MoveAttackPart(startPos, endPos, _BulletId, objIndex, skillRank));

        //画面の回転を元に戻す
        yield return StartCoroutine(OnTurnDown());

        //終点をそのまま始点に
        startPos = endPos;
        //終点作成
        endPos = new Vector2(myBall.GetPos().x, myBall.GetPos().y);

        // 移動
        yield return StartCoroutine(_MoveAttackPart(startPos, endPos, _BulletId, objIndex, skillRank));

        yield return StartCoroutine(OnAttackFinish());

        BulletManager.StopBullet(_BulletId);
    }


    /// <summary>
    /// 動きにおける動きを決める
    /// </summary>
    protected virtual IEnumerator _MoveAttackPart(Vector3 startPos, Vector3 endPos, int _BulletId, int objIndex, int skillRank)
    {
        float moveDistance = (endPos - startPos).magnitude;
        // Duration scales with distance. The 740-unit middle leg (-280 to 460) takes 0.4 * 740 /
        // 700, about 0.42 s, and a zero-length leg gets zero duration.
        float duration = DD_MOVE_DEFALTSPD * (moveDistance / 700.0f);

        // The hit check runs on every progress callback, so one leg can report several hits. Its
        // bool result is not used here.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            //移動
            BulletManager.SetBulletPos(_BulletId,
                NORVIRIX.Fade.Lerp(startPos, endPos, _t, NORVIRIX.Easing.Linear));

            //当たり判定
            _DiamondDustHitCheck(_BulletId, objIndex, skillRank);

        }, duration));
    }


    // 当たり判定の大きさが必要なので、共通計算処理
    protected float GetHitAreaRadius(int skillRank)
    {
        // 見た目に合わせて判定用のサイズを小さくする
        const float AREA_RATE = 0.85f;

        // The combo hit size table is indexed from zero, so skillRank 1 reads entry 0. The size is
        // then cut to 85 percent, so 100 becomes 85.
        float hitSize = SeqBattle.Instance.GetComboHitSize(ComboData.Type.DiamondDust, skillRank - 1);
        hitSize *= AREA_RATE;

        return hitSize;
    }


    // 当たり判定
    protected virtual bool _DiamondDustHitCheck(int bulletId, int objIndex, int skillRank)
    {
        float hitSize = GetHitAreaRadius(skillRank);

        // The attack rate also depends on whether the user's break state is on.
        float atkRate = RingCashManager.GetCharaComboAtackRate(objIndex, SeqBattle.GetChrStatus(objIndex).isBreakOn);
        return SeqBattle.CheckComboBulletHit(objIndex, bulletId, hitSize, atkRate);
    }


    //キャラの状態の変更
    protected virtual void SetChrState(ChrStatus chrStatus)
    {
    }


    //弾の大きさの設定
    protected virtual void SetBulletScale(ChrStatus chrStatus)
    {
    }


    //画面を上向きに
    protected virtual IEnumerator OnTurnUp()
    {
        //中身はサブクラスに
        yield return new WaitForFixedUpdate();
    }

    //画面を下向きに
    protected virtual IEnumerator OnTurnDown()
    {
        //中身はサブクラスに
        yield return new WaitForFixedUpdate();
    }


    //攻撃が終わった時
    protected virtual IEnumerator OnAttackFinish()
    {
        //中身はサブクラスに
        yield return new WaitForFixedUpdate();
    }
}
