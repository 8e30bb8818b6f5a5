/*
 * Extends a single magnet beam by sliding backLightObj from x = 1 to x = 800 over 0.3 s, holding
 * it for 0.9 s, then fading baseObj out over 0.3 s. Update stretches magnetPowerObj to follow: its
 * Y scale is the back light's x divided by 250, so the beam grows from 0.004 to 3.2 while X stays
 * at 1.5.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// マグネットパワー単体のエフェクト
/// </summary>
public class SingleMagnetPowerEffect : MonoBehaviour
{
    [SerializeField]
    private GameObject magnetPowerObj;

    [SerializeField]
    private GameObject backLightObj;

    [SerializeField]
    private ColorObject baseObj;

    public IEnumerator StartAnimationExec()
    {
        backLightObj.transform.localPosition = Vector3.right;
        yield return this.WaitForFixedSeconds(0.1f);
        // After the 0.1 s wait it waits one more fixed update before the beam starts to extend.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ビームを伸ばす
        Tweener tweener = HOTween.To(backLightObj.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.right * 800f));
        yield return StartCoroutine(tweener.WaitForCompletion());

        yield return this.WaitForFixedSeconds(0.9f);

        // フェードアウト
        tweener = HOTween.To(baseObj, 0.3f, new TweenParms().Prop("alpha", 0f));
        yield return StartCoroutine(tweener.WaitForCompletion());
    }

    public void Update()
    {
        magnetPowerObj.transform.localScale = new Vector3(1.5f, backLightObj.transform.localPosition.x / 250f, 1f);
    }
}
