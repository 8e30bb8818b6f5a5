/*
 * Plays a cut-in skill effect on a UI panel. OnOpenUI shows the effect and runs a startup step.
 * CutinEffectInit puts every part into its hidden starting pose, and CoPlayAnimation runs a timed
 * sequence of scaling, fading and shaking before it sets the state to EXIT. Initialize turns the
 * panel off, and CutinEffectInit turns it back on only as its last step. All waits are fixed-step,
 * so EXIT is set about 2.2 seconds into the sequence while the final white fade keeps running.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;


public class CutinEffect001 : CutinEffectBase
{
    public override IEnumerator OnOpenUI()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Show();

        // Counts the fixed updates spent retrying Initialize; after 216000 tries the loop gives up
        // and the failure warning is logged.
        int _initCounter = 0;

        while (_initCounter < 216000)
        {
            // As shown, Initialize returns true on its first call, so the loop breaks at once with
            // _initCounter at 0, and the success message reports 0 frames.
            _CutinEffectInit = Initialize();
            if (_CutinEffectInit) break;
            yield return YieldInstructionCache.WaitForFixedUpdate;
            _initCounter++;
        }
        if (!_CutinEffectInit)
        {
            Debug.LogWarning(string.Format("[{0}]{1}", this.GetType().FullName, "初期化失敗"));
        }
        else
        {
            Debug.LogWarning(string.Format("({0}){1}", _initCounter, "フレームで初期化成功"));
        }
    }

    private bool Initialize()
    {
        CutinEffectPanel.enabled = false;

        // Only x is reset to 0; y and z keep their current values.
        _Transform.localPosition = new Vector3(0f, _Transform.localPosition.y, _Transform.localPosition.z);
        return true;
    }

    protected override void CutinEffectInit()
    {
        base.CutinEffectInit();

        chara.gameObject.SetActive(false);
        name.gameObject.SetActive(false);

		bgEffect.gameObject.SetActive(false);
		bgEffect.Clear();

        charaAlpha.gameObject.SetActive(false);
        // The afterimage copy starts at 0.6 alpha and unit scale; CoPlayAnimation fades it to 0
        // while growing it to 2x.
        charaAlpha.alpha = 0.6f;
        charaAlpha.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

        // Starting at 6x lets the opening tween shrink the character down to 1x.
        chara.transform.localScale = new Vector3(6f, 6f, 1f);

        // The white plate stays active but transparent; it flashes in near the end of
        // CoPlayAnimation.
        whitePlate.gameObject.SetActive(true);
        whitePlate.alpha = 0f;

        foreach (MotionObject _obj in bg)
        {
            _obj.gameObject.SetActive(false);
            _obj.alpha = 0f;
        }

        CutinEffectPanel.enabled = true;
    }

    protected override IEnumerator CoPlayAnimation()
    {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		PlaySound();
		chara.gameObject.SetActive(true);
		// Picks the background for the skill's rarity, clamped to a valid index: with three
		// backgrounds, rarity 1 gives index 0, rarity 5 gives 4 clamped to 2, and rarity 0 or less
		// gives 0.
		MotionObject bgMotionObject = bg[Mathf.Clamp(SkillRarity - 1, 0, bg.Length - 1)];
		bgMotionObject.gameObject.SetActive(true);

		HOTween.To(chara.gameObject.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
		bgMotionObject.ChangeAlpha(1f, 0.2f);

		bgEffect.gameObject.SetActive(true);
		bgEffect.Play();

		// Cumulative times from here: afterimage burst at 0.2 s, continuous shake at 0.3 s, name
		// shown at 0.4 s, exit zoom at 2.0 s, hide at 2.2 s.
		yield return this.WaitForFixedSeconds(0.2f);

		charaAlpha.gameObject.SetActive(true);
		charaAlpha.ChangeAlpha(0f, 0.4f);
        HOTween.To(charaAlpha.gameObject.transform, 0.4f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 1f)).Ease(EaseType.Linear));

		chara.Shake(20f, null, 0.1f);

		yield return this.WaitForFixedSeconds(0.1f);

        // After the single 0.1 s shake, the character keeps shaking until ShakeStop at the 2.0 s
        // mark.
        chara.ShakeLoop(3.0f, 0.03f);

		yield return this.WaitForFixedSeconds(0.1f);

		name.gameObject.SetActive(true);
        HOTween.To(name.gameObject.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear));
		name.Shake(20f, null, 0.1f);

		yield return this.WaitForFixedSeconds(1.6f);

		name.gameObject.SetActive(false);
		chara.ShakeStop();

		// Reverses the opening: the character zooms back to 6x and fades out with the background
		// while the white plate flashes in.
		HOTween.To(chara.gameObject.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(6f, 6f, 1f)).Ease(EaseType.EaseOutQuart));
		chara.ChangeAlpha(0f, 0.3f);
		bgMotionObject.ChangeAlpha(0f, 0.3f);

		whitePlate.gameObject.SetActive(true);
		whitePlate.ChangeAlpha(1f, 0.2f);

		yield return this.WaitForFixedSeconds(0.2f);

		chara.gameObject.SetActive(false);
		bgEffect.gameObject.SetActive(false);

		whitePlate.ChangeAlpha(0f, 0.5f);

        // EXIT is set right after the plate's 0.5 s fade starts, without waiting for it to finish.
        _CutinEffectConf = CUTINEF_CONF_STS.EXIT;
    }
}
