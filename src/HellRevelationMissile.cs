/*
 * Flies a projectile from a start position to an end position and then plays a layered blast
 * there. MissileAnimation aims the tail and starts a coroutine that waits for the delay, tweens
 * localPosition linearly and calls BombAnimationPlay. That call resets the blast parts, sets the
 * base scale and runs the blast timeline, after which the object deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 投石爆発
/// </summary>
public class HellRevelationMissile : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// Read only by _bombBaseScale: at its initial 1 the blast base scale is 0.75 + 0.25 × 1 = 1.0.
    /// </summary>
    private int ComboRank = 1;
    private const float _Base_Scale = 0.75f;
    private const float _Add_Value = 0.25f;

    [SerializeField] private ColorObject bomb1;
    [SerializeField] private ColorObject bomb2;
    [SerializeField] private ParticleSystem Fire;
    [SerializeField] private Transform BombBaseTrans;
    [SerializeField] private GameObject tailObj;

    public override void Init()
    {
        bomb1.gameObject.SetActive(false);
        bomb2.gameObject.SetActive(false);
        Fire.gameObject.SetActive(false);
        BombBaseTrans.localScale = Vector3.one;
    }
public void MissileAnimation(Vector3 endPos, Vector3 startPos, float duration, float delay, bool playSound)
    {
        gameObject.transform.localPosition = startPos;

        // 進行方向を向く
        Vector3 dir = (endPos - startPos);
        // Turns only the tail toward the travel direction, using the Z angle of endPos - startPos
        // as given by GetAngleZ.
        tailObj.transform.localRotation = Quaternion.Euler(0, 0, dir.GetAngleZ());

        StartCoroutine(MissileAnimationExec(endPos, duration, delay, playSound));
    }
    private IEnumerator MissileAnimationExec(Vector3 endPos, float duration, float delay, bool playSound)
    {
        yield return this.WaitForFixedSeconds(delay);

        // SE再生
        if (playSound)
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_24, 1f);

        // Waits for the tween to complete so that the impact sound and the blast start on arrival.
        yield return StartCoroutine(HOTween.To(transform, duration, new TweenParms().Prop("localPosition", endPos).Ease(EaseType.Linear)).WaitForCompletion());

        // SE再生
        if (playSound)
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        BombAnimationPlay();
    }

    public void BombAnimationPlay()
    {
        bomb1.gameObject.SetActive(false);
        // Zero X/Y scale keeps each flash ring invisible until its tween grows it; Fire.Clear
        // drops particles left from an earlier blast.
        bomb1.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        bomb1.alpha = 0;

        bomb2.gameObject.SetActive(false);
        bomb2.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        bomb2.alpha = 0;

        Fire.gameObject.SetActive(false);
        Fire.Clear();

        _bombBaseScale();

        StartCoroutine(BombAnimationPlayExec());
    }
    //基準スケールを変える
    private void _bombBaseScale()
    {
        float Scale = _Base_Scale + _Add_Value * ComboRank;
        Vector3 BlastScale = new Vector3(Scale, Scale, 1.0f);
        BombBaseTrans.localScale = BlastScale;
    }
    private IEnumerator BombAnimationPlayExec()
    {
        yield return null;
        Fire.gameObject.SetActive(true);

        // Timeline: bomb1 grows to 4.5 over 0.4 s, bomb2 starts 0.1 s later, bomb1 fades from 0.2
        // s, bomb2 from 0.4 s, and the object is deactivated at 0.6 s.
        bomb1.gameObject.SetActive(true);
        bomb1.alpha = 1;
        HOTween.To(bomb1.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 4.5f).Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.1f);

        bomb2.gameObject.SetActive(true);
        bomb2.alpha = 1;
        HOTween.To(bomb2.transform, 0.4f, new TweenParms().Prop("localScale", Vector3.one * 4.5f).Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.1f);

        bomb1.ChangeAlpha(0.0f, 0.2f);
        yield return new WaitForSeconds(0.2f);

        bomb2.ChangeAlpha(0.0f, 0.2f);
        yield return new WaitForSeconds(0.2f);

        // Deactivating also stops any coroutine still running on this object.
        gameObject.SetActive(false);
    }
}
