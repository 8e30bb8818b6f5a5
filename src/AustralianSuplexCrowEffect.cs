/*
 * Shows the crow object and swings it down on request. PlaySlashAnimation starts a coroutine that
 * waits one frame, activates the crow and tweens its local Z rotation to -45 degrees in 0.05 s
 * with HOTween. ResetCrow kills that tween, if one exists, and sets the rotation to +45 degrees.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

/// <summary>
/// オーストラリアン・ススプレックスで烏から斬られるエフェクトの挙動を管理します
/// </summary>
public class AustralianSuplexCrowEffect : MonoBehaviour
{
    #region フィールド
    /// <summary> 咥え烏のオブジェクト </summary>
    [SerializeField] private GameObject crowObj = null;
    /// <summary> 腕の振り降ろしアニメーションに利用しているTweenerのオブジェクト </summary>
    Tweener tweener = null;
    #endregion

    #region パブリックメソッド
    /// <summary> 斬るアニメーションを再生する </summary>
	public void PlaySlashAnimation()
    {
        StartCoroutine( coRouteAnimation());
    }
    #endregion

    #region プライベートメソッド
    /// <summary> 咥え烏のアニメーション制御ルーチン </summary>
    private IEnumerator coRouteAnimation()
    {
        //オブジェクトのactiveを1フレーム消す
        yield return null;
        // The yield above delays this activation by one frame after the call.
        crowObj.gameObject.SetActive(true);

        //烏を下ろす
        tweener = HOTween.To(
            crowObj.transform,
            0.05f,
            new TweenParms().Prop("localRotation", Quaternion.Euler(0.0f, 0.0f, -45.0f)).Ease(EaseType.Linear)
        );
    }

    /// <summary> 戻す </summary>
	public void ResetCrow()
    {
        // tweener stays null until a PlaySlashAnimation coroutine reaches its tween, so a reset
        // before then skips Kill.
        if(tweener != null)
        {
            tweener.Kill();
        }

        // This is set after Kill so a running tween cannot overwrite the pose.
        crowObj.transform.localRotation = Quaternion.Euler(0.0f ,0.0f, 45.0f);
    }
    #endregion
}
