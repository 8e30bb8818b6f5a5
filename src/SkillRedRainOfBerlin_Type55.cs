/*
 * Plays a slash with a lingering scar and blood particles each time the object is enabled. All
 * three start hidden. The slash then sweeps in, the scar and blood appear 0.05 s later, and the
 * slash and scar fade in turn.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// 敵赤ベルリン（type55）の演出クラス
/// </summary>
public class SkillRedRainOfBerlin_Type55 : MonoBehaviour
{
    [SerializeField]
    private ColorObject slash;
    [SerializeField]
    private ColorObject scar;
    [SerializeField]
    private ParticleSystem blood;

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
        slash.gameObject.SetActive(false);
        // The slash starts at z 90 and is tweened to -45, a 135-degree sweep over 0.5 s with
        // EaseOutExpo.
        slash.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
        slash.alpha = 1f;
        scar.gameObject.SetActive(false);
        scar.alpha = 1f;
        blood.gameObject.SetActive(false);
        // Clearing removes particles left over from an earlier run before blood is shown again.
        blood.Clear();

		StartCoroutine( coRouteAnimation() );
	}
    /// <summary>
    /// アニメーションのルート
    /// </summary>
    IEnumerator coRouteAnimation()
	{
		yield return null;
        yield return new WaitForSeconds(0.001f);
        slash.gameObject.SetActive(true);
        HOTween.To(slash.gameObject.transform, 0.5f, new TweenParms().Prop("localEulerAngles", new Vector3(0f, 0f, -45f)).Ease(EaseType.EaseOutExpo));
        yield return new WaitForSeconds(0.05f);
        scar.gameObject.SetActive(true);
        blood.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.45f);
        // The slash fade starts 0.5 s after the sweep begins. The scar fade starts 0.3 s after
        // that.
        slash.ChangeAlpha(0f, 0.5f);
        yield return new WaitForSeconds(0.3f);
        scar.ChangeAlpha(0f, 0.5f);
	}
}
