/*
 * Plays a rapid seven-strike rush and a final blow each time the object is enabled. AnimationPlay
 * hides all eight ColorObjects, flattens them to y scale 0 and sets alpha 0, then starts the
 * coroutine. One frame later all eight are activated, but they stay invisible until their alpha is
 * raised. The rush cycles Rush1 to Rush7 six times, then LastPunch appears alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 黄金の握撃の演出クラス
/// </summary>
public class SaintMusclePunch : MonoBehaviour
{
    /// <summary>
    /// Rush1 to Rush7 are shown one after another, in this order, on each pass of the rush loop.
    /// </summary>
    [SerializeField]
	private ColorObject Rush1;
	[SerializeField]
	private ColorObject Rush2;
	[SerializeField]
	private ColorObject Rush3;
	[SerializeField]
	private ColorObject Rush4;
	[SerializeField]
	private ColorObject Rush5;
	[SerializeField]
	private ColorObject Rush6;
	[SerializeField]
	private ColorObject Rush7;
	/// <summary>
	/// The final strike, shown once after the rush loop ends.
	/// </summary>
	[SerializeField]
	private ColorObject LastPunch;

    private void OnEnable()
    {
        AnimationPlay();
    }

	/// <summary>
	///アニメーション設定
	/// </summary>
	void AnimationPlay()
	{
		//初期化
        Rush1.gameObject.SetActive(false);
        // A y scale of 0 flattens each strike, so the later tween to (1,1,1) makes it stretch open
        // along y.
        Rush1.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
        Rush1.alpha = 0f;
        Rush2.gameObject.SetActive(false);
        Rush2.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
        Rush2.alpha = 0f;
        Rush3.gameObject.SetActive(false);
        Rush3.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
        Rush3.alpha = 0f;
        Rush4.gameObject.SetActive(false);
        Rush4.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
        Rush4.alpha = 0f;
        Rush5.gameObject.SetActive(false);
        Rush5.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
        Rush5.alpha = 0f;
        Rush6.gameObject.SetActive(false);
        Rush6.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
        Rush6.alpha = 0f;
        Rush7.gameObject.SetActive(false);
        Rush7.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
        Rush7.alpha = 0f;
        LastPunch.gameObject.SetActive(false);
        LastPunch.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
        LastPunch.alpha = 0f;

		StartCoroutine( coRouteAnimation() );
	}
    /// <summary>
    /// アニメーションのルート
    /// </summary>
    IEnumerator coRouteAnimation()
	{
        yield return null;

        Rush1.gameObject.SetActive(true);
        Rush2.gameObject.SetActive(true);
        Rush3.gameObject.SetActive(true);
        Rush4.gameObject.SetActive(true);
        Rush5.gameObject.SetActive(true);
        Rush6.gameObject.SetActive(true);
        Rush7.gameObject.SetActive(true);
        // Activation alone shows nothing, because every alpha is still 0 from AnimationPlay.
        LastPunch.gameObject.SetActive(true);

        // Six passes of seven 0.03 s steps give 42 strikes over about 6 × 0.21 = 1.26 s.
        for (int i = 0; i < 6; i++)
        {
            // Each strike snaps alpha to 1 and opens its y scale in 0.03 s with EaseOutBack. When
            // the next strike begins, it gets ChangeAlpha toward 0 over 0.03 s, so roughly one
            // strike shows at a time.
            Rush1.alpha = 1f;
            HOTween.To(Rush1.transform, 0.03f, new TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(0.03f);
            Rush1.ChangeAlpha(0f, 0.03f);
            Rush2.alpha = 1f;
            HOTween.To(Rush2.transform, 0.03f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(0.03f);
            Rush2.ChangeAlpha(0f, 0.03f); 
            Rush3.alpha = 1f;
            HOTween.To(Rush3.transform, 0.03f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(0.03f);
            Rush3.ChangeAlpha(0f, 0.03f); 
            Rush4.alpha = 1f;
            HOTween.To(Rush4.transform, 0.03f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(0.03f);
            Rush4.ChangeAlpha(0f, 0.03f); 
            Rush5.alpha = 1f;
            HOTween.To(Rush5.transform, 0.03f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(0.03f);
            Rush5.ChangeAlpha(0f, 0.03f); 
            Rush6.alpha = 1f;
            HOTween.To(Rush6.transform, 0.03f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(0.03f);
            Rush6.ChangeAlpha(0f, 0.03f);
            Rush7.alpha = 1f;
            HOTween.To(Rush7.transform, 0.03f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
            yield return new WaitForSeconds(0.03f);
            Rush7.ChangeAlpha(0f, 0.03f);
            // The strikes are flattened again at the end of each pass so the next pass's tweens
            // start from y 0. Without this, later passes would tween from 1 to 1 and never open.
            Rush1.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
            Rush2.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
            Rush3.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
            Rush4.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
            Rush5.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
            Rush6.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
            Rush7.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
        }
        // LastPunch starts about 1.26 + 0.45 = 1.71 s after the rush begins. It opens in 0.1 s,
        // holds until 0.3 s after its start, and then goes toward alpha 0.
        yield return new WaitForSeconds(0.45f);

        LastPunch.alpha = 1f;
        HOTween.To(LastPunch.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
        yield return new WaitForSeconds(0.3f);
        LastPunch.ChangeAlpha(0f, 0.1f);
	}
}
