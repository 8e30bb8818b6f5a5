/*
 * Plays a bite each time the object is enabled. The two teeth reset to their start points, fade
 * in, close toward each other with an overshooting ease, hold, then fade out, about 0.53 s after
 * the first fixed update.
 */
using UnityEngine;
using Holoville.HOTween;

public class FGHTooth : Beltelio.Scene.BaseScript
{
    [SerializeField]
    ColorObject ToothUp;
    [SerializeField]
    ColorObject ToothDown;

    public override void OnEnable()
    {
        base.OnEnable();

        AnimationPlay();
    }

    Coroutine AnimationPlay()
    {
		ToothUp.gameObject.SetActive (false);
		ToothUp.gameObject.transform.localPosition = new Vector3 (0, 60, 0);
		ToothUp.alpha = 0;
		ToothDown.gameObject.SetActive (false);
		ToothDown.gameObject.transform.localPosition = new Vector3 (0, -60, 0);
		ToothDown.alpha = 0;

        return StartCoroutine(_AnimationPlay());
    }

    System.Collections.IEnumerator _AnimationPlay()
    {
        // イミディエイトに正しく表示できない為、一フレーム待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

        ToothUp.gameObject.SetActive(true);
        ToothDown.gameObject.SetActive(true);
        ToothUp.ChangeAlpha(1f, 0.03f);
        ToothDown.ChangeAlpha(1f, 0.03f);

		// The upper tooth travels from 60 to 0 and the lower from -60 to -10, so they stop 10
		// units apart.
		HOTween.To(ToothUp.transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack));
		HOTween.To(ToothDown.transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0, -10, 0)).Ease(EaseType.EaseOutBack));

		yield return this.WaitForFixedSeconds(0.5f);
		
        ToothUp.ChangeAlpha(0f, 0.03f);
        ToothDown.ChangeAlpha(0f, 0.03f);
        yield return this.WaitForFixedSeconds(0.03f);

        // Only the ColorObject components are disabled; the tooth objects stay active until the
        // next enable resets them.
        ToothUp.enabled = false;
        ToothDown.enabled = false;
    }
}
