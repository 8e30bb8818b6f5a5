/*
 * Plays one bite. The beak is turned by the angle of its position, then tweened in while the two
 * jaw halves close. The hit callback fires with a scaled position, and after a short pause
 * everything tweens back and the jaws reopen. Tweens in each phase run in parallel, and the phase
 * ends when the whole group finishes. Update mirrors baseObj each frame depending on the object's
 * world Z rotation.
 */
using NORVIRIX;
using Beltelio.Scene;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

class DragonBiteSingleBite : CrowBeakSinglePeck
{
	[SerializeField]
	GameObject topFaceObj;
	[SerializeField]
	GameObject bottomFaceObj;
	[SerializeField]
	GameObject baseObj;
	
    //--------------------------------------------------
    // MonoBehaviour
    public void Update()
    {
        var angle = transform.rotation.eulerAngles.z;
		// eulerAngles.z lies in [0, 360); angles in (0, 180] mirror baseObj about Y, while 0 and
		// (180, 360) leave it unmirrored.
		if( 0.0f < angle && angle <= 180.0f )
		{
			baseObj.transform.localRotation = Quaternion.Euler(0,180,0);
		}else
		{
			baseObj.transform.localRotation = Quaternion.Euler(0,0,0);
		}
    }

    /// <summary>
    /// 再生処理。
    /// </summary>
    /// <param name="peckProp"></param>
    /// <param name="hitEffect"></param>
    /// <returns></returns>
    public override System.Collections.IEnumerator PlayPeck(CrowBeakRandomPeck.CrowBeakPeckProperties peckProp, System.Action<int, Vector2> hitEffect)
    {
		// The beak is turned by the Z angle of its local position minus 90 degrees.
		float angle = Vector3Extensions.GetAngleZ(CrowBeak.gameObject.transform.localPosition);
		CrowBeak.gameObject.transform.localRotation = Quaternion.Euler(0,0,angle-90);
		
        // 突進からの、押し畳む挙動。
        var coroutineList = new List<Coroutine>();
        coroutineList.Add(StartCoroutine(HOTween.To(CrowBeak.gameObject.transform, 0.2f, peckProp.PeckAnimationParameter).WaitForCompletion()));
        coroutineList.Add(StartCoroutine(HOTween.To(this.CrowBeak, 0.2f, new TweenParms().Prop("alpha", 1.0f)).WaitForCompletion()));

        // ごかごか動かすコード。
        // 上下。

        coroutineList.Add(StartCoroutine(HOTween.To(this.topFaceObj.transform, 0.2f, new TweenParms().Prop("localRotation", Quaternion.identity).Ease(EaseType.EaseInBack)).WaitForCompletion()));
        // Both jaws close to identity with EaseInBack over the same 0.2 s as the lunge.
        coroutineList.Add(StartCoroutine(HOTween.To(this.bottomFaceObj.transform, 0.2f, new TweenParms().Prop("localRotation", Quaternion.identity).Ease(EaseType.EaseInBack)).WaitForCompletion()));

        // Waits for all four 0.2 s tweens.
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coroutineList);

        // The ratio of the beak's world X scale to SeqBattle's adjusts its local position, and the
        // 0.7 factor then pulls the hit point 30% toward the parent origin.
        var scale = this.CrowBeak.gameObject.transform.lossyScale.x / SeqBattle.Instance.transform.lossyScale.x;

        // ヒット演出
        var hitPos = this.CrowBeak.gameObject.transform.localPosition * scale * 0.7f;
        // The callback receives the peck id together with the computed point.
        hitEffect.Call(peckProp.Id, (Vector2)hitPos);

        // ヒットストップ。
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

        // The list is reused for the return phase; the first-phase coroutines have already
        // completed.
        coroutineList.Clear();
        // 帰還演出。
        coroutineList.Add(StartCoroutine(HOTween.To(CrowBeak.gameObject.transform, 0.1f, peckProp.ReturnAnimationParameter).WaitForCompletion()));
		coroutineList.Add(StartCoroutine(HOTween.To(this.CrowBeak, 0.1f, new TweenParms().Prop("alpha", 0.0f)).WaitForCompletion()));
		// 上下。
		coroutineList.Add(StartCoroutine(HOTween.To(this.topFaceObj.transform, 0.1f, new TweenParms().Prop("localRotation", Quaternion.Euler(0,0,-10))).WaitForCompletion()));
		// Jaws open to -10 and +10 degrees, mirror images of each other, ready for the next bite.
		coroutineList.Add(StartCoroutine(HOTween.To(this.bottomFaceObj.transform, 0.1f, new TweenParms().Prop("localRotation", Quaternion.Euler(0,0,10))).WaitForCompletion()));

        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coroutineList);
    }
}
