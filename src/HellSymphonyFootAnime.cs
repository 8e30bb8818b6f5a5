/*
 * Sizes a pair of foot sprites and slides them apart. Init centers both feet. SetupFoot picks the
 * sprite width by setup type and, for the attacking boss, also lowers and rescales the whole
 * object. CloseUpFootAnime then moves the right foot right and the left foot left by EndHorizontal
 * over MoveTakeTime.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;
using NORVIRIX;

public class HellSymphonyFootAnime : BaseScript
{
    /// <summary>
    /// Serves as the height of both sprites and as the width for every type except RcvBoss.
    /// </summary>
    const int NomalSlicedWidth = 500; // 変更前の高さ
    
    public enum SetupType
    {
        RcvBoss = 0,
        AtkBoss,
        Nomal,
    }

    [SerializeField] private UISprite FootRight;
    [SerializeField] private UISprite FootLeft;

    [SerializeField] private float EndHorizontal;
    [SerializeField] private float MoveTakeTime;

    [SerializeField] private int BossSlicedWidth; // ボス時の高さ
    [SerializeField] private Vector3 AttackBossScale; // 攻撃ボス時の足スプライトサイズ変更
    [SerializeField] private float AttackBossHeight; // 攻撃ボス時のＹ座標の高さ

    public override void Init()
    {
        // 足の座標を初期化
        if (FootRight != null) { FootRight.transform.localPosition = Vector3.zero; }
        if (FootLeft != null)  { FootLeft.transform.localPosition = Vector3.zero; }
    }

    public void SetupFoot(SetupType _type)
    {
        // ボスかどうかで基準値を変化
        int value = _type == SetupType.RcvBoss ? BossSlicedWidth : NomalSlicedWidth;

        if (FootRight != null)
        {
            // 初期化をかねてサイズ変更
            FootRight.SetDimensions(value, NomalSlicedWidth);
        }

        if (FootLeft != null)
        {
            // 初期化をかねてサイズ変更
            FootLeft.SetDimensions(value, NomalSlicedWidth);
        }

        // 攻撃時ボスだった場合は特殊変更
        if (_type == SetupType.AtkBoss)
        {
            // Moving and scaling the parent affects both feet together. Other types leave the
            // parent's position and scale unchanged.
            this.transform.localPosition = Vector3.down * AttackBossHeight;
            this.transform.localScale = AttackBossScale;
        }
    }

    public IEnumerator CloseUpFootAnime()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // Both feet start the move from the center no matter where they were, so the slide
            // always begins at zero.
            FootRight.transform.localPosition = NikuEase.Lerp(Vector3.zero, EndHorizontal * Vector3.right, _t, NikuEase.EASING.Linear);

            FootLeft.transform.localPosition = NikuEase.Lerp(Vector3.zero, EndHorizontal * Vector3.left, _t, NikuEase.EASING.Linear);
        }, MoveTakeTime));
    }
}
