/*
 * Plays one cut. The sprite fades in quickly while the rotation object sweeps from +50 to -50
 * degrees and the beak tweens along its peck parameters. After 0.1 s the hit callback fires with
 * the position captured at the start, and the sprite then fades out. The coroutine ends once every
 * tween has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class WingCutterSingleCut : CrowBeakSinglePeck
{
    //--------------------------------------------------
    // Inspector
    [SerializeField]
    private Transform   flipBase;               // 左右反転させる用。
    [SerializeField]
    private Transform   rotationObj;            // ありがちな回転。
    [SerializeField]
    private UISprite    sprite;                 // スプライト。

    //--------------------------------------------------
    // Calculate property.

    /// <summary>
    /// 回転開始角。
    /// </summary>
    public Quaternion StartAngle
    {
        get { return Quaternion.AngleAxis(50.0f, Vector3.forward); }
    }

    /// <summary>
    /// 回転終了角。
    /// </summary>
    public Quaternion EndAngle
    {
        get { return Quaternion.AngleAxis(-50.0f, Vector3.forward); }
    }

    /// <summary>
    /// Alpha値のセッター。
    /// </summary>
    /// <param name="alpha"></param>
    public void SetAlpha(float alpha){
        sprite.alpha = alpha;
    }

    /// <summary>
    /// 左右反転処理。
    /// </summary>
    public void FlipSprite()
    {
        // 180 degrees about Y mirrors the children horizontally; a second call sets the same
        // rotation, so it does not undo the flip.
        this.flipBase.localRotation = Quaternion.AngleAxis(180.0f, Vector3.up);
    }

    //--------------------------------------------------
    // 再生処理

    /// <summary>
    /// 再生処理。
    /// </summary>
    /// <param name="peckProp"></param>
    /// <param name="hitEffect"></param>
    /// <returns></returns>
    public override IEnumerator PlayPeck(CrowBeakRandomPeck.CrowBeakPeckProperties peckProp, System.Action<int, Vector2> hitEffect)
    {
        // Captured before any tween so the hit is reported at the start position, not where the
        // beak has moved.
        var startingPos = transform.localPosition;
        // Snaps to the start angle so each play sweeps the full 100 degrees.
        rotationObj.localRotation = this.StartAngle;

        var coList = new List<Coroutine>();
        coList.Add(base.StartCoroutine(HOTween.To(this.sprite, 0.03f, new TweenParms().Prop("alpha", 1.0f)).WaitForCompletion()));
        coList.Add(base.StartCoroutine(HOTween.To(this.rotationObj, 0.15f, new TweenParms().Prop("localRotation", this.EndAngle)).WaitForCompletion()));
        coList.Add(base.StartCoroutine(HOTween.To(this.CrowBeak.gameObject.transform, 0.15f, peckProp.PeckAnimationParameter).WaitForCompletion()));

		// The hit fires 0.1 s in, before the 0.15 s sweep and move have finished.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

        // ヒット演出。
        hitEffect.Call(peckProp.Id, (Vector2)startingPos);

        // The fade-out joins the same list, so the wait covers it and any first-phase tweens still
        // running, about 0.15 s in all.
        coList.Add(base.StartCoroutine(HOTween.To(this.sprite, 0.05f, new TweenParms().Prop("alpha", 0.0f)).WaitForCompletion()));
        
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);
    }
}
