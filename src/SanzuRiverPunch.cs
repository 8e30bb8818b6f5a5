/*
 * Animates a left fist and a right fist that strike toward a target and pull back. The UserStatus
 * and TargetStatus setters must be called first: they scale both fists and decide which side faces
 * the target, and every later method reads userStatus and targetStatus without checks. Punch and
 * Pull use the fist on the target's side, while PunchCombo alternates fists with random angle
 * jitter and reports a hit point between the strike and the pull-back.
 */
using System.Collections;
using UnityEngine;

public class SanzuRiverPunch : Beltelio.Scene.BaseScript
{
    // パンチ系の情報
    internal class PunchInfo {
        public bool isRightPunch;   // 右パンチかどうか
        public Transform rotation;  // 回転
        public Transform position;  // 移動
        public Transform scale;     // スケール
        public UISprite sprite;     // 表示
    }

    // パンチの基礎情報
    [SerializeField] Transform leftPunchRotation;   // パンチが出てくる方向を決める
    [SerializeField] Transform leftPunchPos;        // 相手側への移動量(相手がどこにいるかで決まる)
    [SerializeField] Transform leftPunchScale;      // 自分たちの距離とかで調整がいる
    [SerializeField] UISprite leftPunchSprite;
    [SerializeField] Transform rightPunchRotation;
    [SerializeField] Transform rightPunchPos;
    [SerializeField] Transform rightPunchScale;
    [SerializeField] UISprite rightPunchSprite;

    ChrStatus userStatus;
    bool isTargetOnRight;
    ChrStatus targetStatus;
    PunchInfo leftPunch;
    PunchInfo rightPunch;
    public ChrStatus UserStatus {
        set {
            // 自身の設定
            userStatus = value;
            
            var scale = userStatus.chrScale;
            var vec = new Vector3(scale,scale,1);
            // 距離調整
            leftPunchScale.localScale = vec;
            var leftPos = leftPunchScale.localPosition;
            // This scales the current offset, so each assignment compounds it; for example, x 50
            // with chrScale 2 becomes 100, and setting it again with 2 gives 200.
            leftPos.x *= scale;
            leftPunchScale.localPosition = leftPos;
            rightPunchScale.localScale = vec;
            var rightPos = rightPunchScale.localPosition;
            rightPos.x *= scale;
            rightPunchScale.localPosition = rightPos;
        }
    }

    // 相手
    public ChrStatus TargetStatus {
        set {
            targetStatus = value;
            // Only a positive nowpos.x counts as the right side; a target at x 0 counts as on the
            // left.
            isTargetOnRight = 0 < targetStatus.nowpos.x;
        }
    }

    int punchNumber = 6;
    public int PunchNumber { set { punchNumber = value; } }

    // 左パンチ
    PunchInfo LeftPunch {
        get {
            // Built once and cached, so every later call shares this instance and its transforms.
            if (leftPunch == null) {
                leftPunch = new PunchInfo();
                leftPunch.isRightPunch = false;
                leftPunch.rotation = leftPunchRotation;
                leftPunch.position = leftPunchPos;
                leftPunch.scale = leftPunchScale;
                leftPunch.sprite = leftPunchSprite;
            }
            return leftPunch;
        }
    }

    // 右パンチ
    PunchInfo RightPunch {
        get {
            if (rightPunch == null) {
                rightPunch = new PunchInfo();
                rightPunch.isRightPunch = true;
                rightPunch.rotation = rightPunchRotation;
                rightPunch.position = rightPunchPos;
                rightPunch.scale = rightPunchScale;
                rightPunch.sprite = rightPunchSprite;
            }
            return rightPunch;
        }
    }

    // パンチ用のFlash
    public Coroutine Punch() {
        // The reach points straight down in the fist's local frame and is turned by the rotation
        // below; for example, sizeH 30 gives (0, -60, 0).
        var punchMaxPos = Vector3.down * userStatus.sizeH * 2;
        // パンチする側を取得
        if(!isTargetOnRight) {
            // The left fist is turned 180 degrees about z and the right fist 0 degrees, so the
            // same downward reach faces the target's side.
            LeftPunch.rotation.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
            return StartCoroutine(PunchAnim_Punch(punchMaxPos,LeftPunch));
        }
        else {
            RightPunch.rotation.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
            return StartCoroutine(PunchAnim_Punch(punchMaxPos,RightPunch));
        }
    }
    public Coroutine Pull() {
        var punchMaxPos = Vector3.down * userStatus.sizeH * 2;
        // パンチする側を取得
        if(!isTargetOnRight) {
            LeftPunch.rotation.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
            return StartCoroutine(PunchAnim_Pull(punchMaxPos,LeftPunch));
        }
        else {
            RightPunch.rotation.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
            return StartCoroutine(PunchAnim_Pull(punchMaxPos,RightPunch));
        }
    }

    // 連打攻撃の時に使用
    public Coroutine PunchCombo(int punchCount, System.Action<Vector3> hitEffect) { return StartCoroutine(PunchCombo_Inner(punchCount,hitEffect)); }
    public IEnumerator PunchCombo_Inner(int punchCount, System.Action<Vector3> hitEffect) {
        // The first fist is chosen at random, and the fists then alternate.
        bool isRight = NikuMath.GetRandBoolLogic();
        // The angle is computed once from the two nowpos2 values, so it does not follow either
        // character if they move during the combo.
        var angle = (targetStatus.nowpos2 - userStatus.nowpos2).GetAngleZ();
        // The post-decrement runs exactly punchCount punches, so 3 gives three; a count of zero or
        // less gives none.
        while(0 < punchCount--) {
            if(isRight) {
                yield return StartCoroutine(PunchAnim(angle, 20, hitEffect, RightPunch)); // 右ブレはずっと一定でいいや(横じゃない場合右ブレだと当たらない可能性あり)
            }
            else {
                yield return StartCoroutine(PunchAnim(angle, 20, hitEffect, LeftPunch));
            }
            isRight = !isRight; // 左右で交互に出す
        }
    }

    // アニメーション部分
    IEnumerator PunchAnim(float _angle, float _maxRandom, System.Action<Vector3> _hitEffect, PunchInfo _punchInfo) {
        // 角度処理
        var _maxRndAngle = (_punchInfo.isRightPunch ? 1 : -1) *_maxRandom;
        var randomizeAngle = NikuMath.GetRandFLogic(_maxRndAngle, 0f);
        var punchMaxPos = Vector3.down * userStatus.sizeH * 2;
        // エフェクト
        _punchInfo.sprite.alpha = 0;
        _punchInfo.rotation.localRotation = Quaternion.AngleAxis(_angle + randomizeAngle, Vector3.forward);
        // パンチ
        yield return StartCoroutine(PunchAnim_Punch(punchMaxPos,_punchInfo));
        // 吹き出し
        _hitEffect.Call<Vector3>(NikuMath.GetMedPoint(targetStatus.nowpos2,userStatus.nowpos2));

        // 元の位置に戻す
        yield return StartCoroutine(PunchAnim_Pull(punchMaxPos,_punchInfo));
    }
    IEnumerator PunchAnim_Punch(Vector3 punchMaxPos, PunchInfo _punchInfo) {
        // パンチパーツを有効化
        _punchInfo.rotation.gameObject.SetActive(true);
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) => {
                // 透明度変化
                var alpha = NikuEase.Lerp(0,1,_t,NikuEase.EASING.ExpoOut);
                // 座標移動
                var pos = NikuEase.Lerp(Vector3.zero,punchMaxPos,_t,NikuEase.EASING.BackOut);
                // 移動量調整
                _punchInfo.sprite.alpha = alpha;
                _punchInfo.position.localPosition = pos;
            }, 0.1f)
        );
    }
    IEnumerator PunchAnim_Pull(Vector3 punchMaxPos, PunchInfo _punchInfo) {
        // 元の位置に戻す
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) => {
                // 透明度変化
                var alpha = NikuEase.Lerp(1,0,_t,NikuEase.EASING.ExpoIn);
                // 座標移動
                var pos = NikuEase.Lerp(punchMaxPos, Vector3.zero, _t, NikuEase.EASING.Linear);
                // 移動量調整
                _punchInfo.sprite.alpha = alpha;
                _punchInfo.position.localPosition = pos;
            }, 0.05f)
        );
        // パンチパーツを無効化
        _punchInfo.rotation.gameObject.SetActive(false);
    }
}
