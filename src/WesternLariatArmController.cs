/*
 * Animates a left or right arm through sprite frames and rotation. ArmOnHip, OpenArm and LiftArm
 * each reset the chosen arm and play the bend frames. They then rotate the arm widget to 45, 90 or
 * 135 degrees, negated for the right arm, while crossfading between bend, straight and lift
 * sprites, and flex three times. OpenArmToHip and HipToOpenArm move between the 90 and 45 degree
 * poses. Every frame sequence goes through AnimateSprite, which builds sprite names from a format
 * and frame number and waits 1/fps between frames.
 */
using NORVIRIX;
using Beltelio;
using System.Collections;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class WesternLariatArmController : MonoBehaviour
{
	[SerializeField] protected Transform LeftArmWidget = null;
	[SerializeField] protected UISprite LeftBendArm = null;
	[SerializeField] protected UISprite LeftStraightArm = null;
	[SerializeField] protected UISprite LeftLiftArm = null;

	[SerializeField] protected Transform RightArmWidget = null;
	[SerializeField] protected UISprite RightBendArm = null;
	[SerializeField] protected UISprite RightStraightArm = null;
	[SerializeField] protected UISprite RightLiftArm = null;

	[SerializeField] protected string StraightArmNameFormat = "arm_01_{0:D3}";
	[SerializeField] protected int StraightFrameCount = 3;

	[SerializeField] protected string BendArmNameFormat = "arm_02_{0:D3}";
	[SerializeField] protected int BendFrameCount = 4;

	public IEnumerator ArmOnHip(float transformDuration, float intervalDuration, float openDuration, float muscleFlexDuration, bool isLeftArm = true)
	{
		var ArmWidget = isLeftArm ? LeftArmWidget : RightArmWidget;
		var BendArm = isLeftArm ? LeftBendArm : RightBendArm;
		var StraightArm = isLeftArm ? LeftStraightArm : RightStraightArm;
		var LiftArm = isLeftArm ? LeftLiftArm : RightLiftArm;
		// directionMod mirrors the rotation so the right arm turns the opposite way to the left.
		int directionMod = isLeftArm ? 1 : -1;

		ArmWidget.localRotation = Quaternion.Euler(Vector3.zero);
		BendArm.alpha = 0;
		StraightArm.alpha = 0;
		// The straight and lift sprites are made active but transparent, so later alpha crossfades
		// can reveal them without toggling objects.
		StraightArm.cachedGameObject.SetActive(true);

		LiftArm.alpha = 0;
		LiftArm.cachedGameObject.SetActive(true);

		// fps is frames over duration, so the frames fill transformDuration exactly: 4 frames over
		// 0.4 s gives 10 fps, 0.1 s each.
		yield return AnimateSprite(BendArm, BendArmNameFormat, BendFrameCount, (float)BendFrameCount / transformDuration);
		yield return this.WaitForFixedSeconds(intervalDuration);
		yield return Fade.FloatFade(_t =>
		{
			float EuclerZ = NikuEase.Lerp(0, 45, _t, NikuEase.EASING.QuadOut) * directionMod;
			ArmWidget.localRotation = Quaternion.Euler(Vector3.forward * EuclerZ);
		}, openDuration);
		yield return this.WaitForFixedSeconds(intervalDuration);
		// Flexing cycles bend frames 2 to BendFrameCount three times; with 4 frames that is 3
		// frames times 3 loops, so 0.9 s gives 10 fps.
		yield return AnimateSprite(BendArm, BendArmNameFormat, 2, BendFrameCount, (float)(BendFrameCount - 1) * 3 / muscleFlexDuration, 3);
	}

	public IEnumerator OpenArm(float transformDuration, float intervalDuration, float openDuration, float muscleFlexDuration, bool isLeftArm = true)
	{
		var ArmWidget = isLeftArm ? LeftArmWidget : RightArmWidget;
		var BendArm = isLeftArm ? LeftBendArm : RightBendArm;
		var StraightArm = isLeftArm ? LeftStraightArm : RightStraightArm;
		var LiftArm = isLeftArm ? LeftLiftArm : RightLiftArm;
		int directionMod = isLeftArm ? 1 : -1;

		ArmWidget.localRotation = Quaternion.Euler(Vector3.zero);
		BendArm.alpha = 0;
		StraightArm.alpha = 0;
		StraightArm.cachedGameObject.SetActive(true);
		LiftArm.alpha = 0;
		LiftArm.cachedGameObject.SetActive(true);

		yield return AnimateSprite(BendArm, BendArmNameFormat, BendFrameCount, (float)BendFrameCount / transformDuration);
		yield return this.WaitForFixedSeconds(intervalDuration);
		yield return Fade.FloatFade(_t =>
		{
			// The crossfade input reaches 1 halfway through openDuration, while the rotation keeps
			// going until the end.
			float alpha = NikuEase.Lerp(0, 1, _t * 2, NikuEase.EASING.Linear);
			BendArm.alpha = 1 - alpha;
			StraightArm.alpha = alpha;
			float EuclerZ = NikuEase.Lerp(0, 90, _t, NikuEase.EASING.QuadOut) * directionMod;
			ArmWidget.localRotation = Quaternion.Euler(Vector3.forward * EuclerZ);
		}, openDuration);
		yield return this.WaitForFixedSeconds(intervalDuration);
		// The straight arm flexes over all StraightFrameCount frames from frame 1, three loops
		// within muscleFlexDuration.
		yield return AnimateSprite(StraightArm, StraightArmNameFormat, StraightFrameCount, (float)StraightFrameCount * 3 / muscleFlexDuration, 3);
	}

	public IEnumerator LiftArm(float transformDuration, float intervalDuration, float openDuration, float muscleFlexDuration, bool isLeftArm = true)
	{
		var ArmWidget = isLeftArm ? LeftArmWidget : RightArmWidget;
		var BendArm = isLeftArm ? LeftBendArm : RightBendArm;
		var StraightArm = isLeftArm ? LeftStraightArm : RightStraightArm;
		var LiftArm = isLeftArm ? LeftLiftArm : RightLiftArm;
		int directionMod = isLeftArm ? 1 : -1;

		ArmWidget.localRotation = Quaternion.Euler(Vector3.zero);
		BendArm.alpha = 0;
		StraightArm.alpha = 0;
		StraightArm.cachedGameObject.SetActive(true);
		LiftArm.alpha = 0;
		LiftArm.cachedGameObject.SetActive(true);

		yield return AnimateSprite(BendArm, BendArmNameFormat, BendFrameCount, (float)BendFrameCount / transformDuration);
		yield return this.WaitForFixedSeconds(intervalDuration);
		yield return Fade.FloatFade(_t =>
		{
			// The turn is split into thirds: bend fades into straight in the first, nothing
			// changes in the middle, and straight fades into lift in the last, each crossfade
			// rescaled to a 0 to 1 input.
			if (_t <= 1f / 3)
			{
				float alpha = NikuEase.Lerp(0, 1, _t * 3, NikuEase.EASING.Linear);
				BendArm.alpha = 1 - alpha;
				StraightArm.alpha = alpha;
			}
			else if (1 - _t <= 1f / 3)
			{
				float alpha = NikuEase.Lerp(0, 1, (_t - 2f / 3) * 3, NikuEase.EASING.Linear);
				StraightArm.alpha = 1 - alpha;
				LiftArm.alpha = alpha;
			}
			float EuclerZ = NikuEase.Lerp(0, 135, _t, NikuEase.EASING.QuadOut) * directionMod;
			ArmWidget.localRotation = Quaternion.Euler(Vector3.forward * EuclerZ);
		}, openDuration);
		yield return this.WaitForFixedSeconds(intervalDuration);
		// The lift sprite flexes using the bend frame names, frames 2 onward.
		yield return AnimateSprite(LiftArm, BendArmNameFormat, 2, BendFrameCount, (float)(BendFrameCount - 1) * 3 / muscleFlexDuration, 3);
	}

	public IEnumerator OpenArmToHip(float duration, bool isLeftArm = true)
	{
		// Unlike the pose methods, these transitions don't reset the arm, so they expect it to
		// already be at the starting angle with the matching sprites shown.
		var ArmWidget = isLeftArm ? LeftArmWidget : RightArmWidget;
		var BendArm = isLeftArm ? LeftBendArm : RightBendArm;
		var StraightArm = isLeftArm ? LeftStraightArm : RightStraightArm;
		var LiftArm = isLeftArm ? LeftLiftArm : RightLiftArm;
		int directionMod = isLeftArm ? 1 : -1;

		yield return Fade.FloatFade(_t =>
		{
			float alpha = NikuEase.Lerp(0, 1, _t * 2, NikuEase.EASING.Linear);
			BendArm.alpha = alpha;
			StraightArm.alpha = 1 - alpha;
			// Mirrors HipToOpenArm: bend fades in as the arm turns from 90 back to 45 degrees.
			float EuclerZ = NikuEase.Lerp(90, 45, _t, NikuEase.EASING.QuadOut) * directionMod;
			ArmWidget.localRotation = Quaternion.Euler(Vector3.forward * EuclerZ);
		}, duration);
	}

	public IEnumerator HipToOpenArm(float duration, bool isLeftArm = true)
	{
		var ArmWidget = isLeftArm ? LeftArmWidget : RightArmWidget;
		var BendArm = isLeftArm ? LeftBendArm : RightBendArm;
		var StraightArm = isLeftArm ? LeftStraightArm : RightStraightArm;
		var LiftArm = isLeftArm ? LeftLiftArm : RightLiftArm;
		int directionMod = isLeftArm ? 1 : -1;

		yield return Fade.FloatFade(_t =>
		{
			float alpha = NikuEase.Lerp(0, 1, _t * 2, NikuEase.EASING.Linear);
			BendArm.alpha = 1 - alpha;
			StraightArm.alpha = alpha;
			float EuclerZ = NikuEase.Lerp(45, 90, _t, NikuEase.EASING.QuadOut) * directionMod;
			ArmWidget.localRotation = Quaternion.Euler(Vector3.forward * EuclerZ);
		}, duration);
	}

	public IEnumerator MuscleFlexAnimation(bool isLeftArm, bool isBendArm, float duration, int loop = 1)
	{
		// Bend flexing skips frame 1 and straight flexing uses every frame; fps spreads all loops
		// over duration, e.g. bend frames 2 to 4 with 2 loops in 0.6 s gives 10 fps.
		int startFrame = isBendArm ? 2 : 1;
		int endFrame = isBendArm ? BendFrameCount : StraightFrameCount;
		string nameFormat = isBendArm ? BendArmNameFormat : StraightArmNameFormat;

		UISprite targetSprite = isLeftArm
			? (isBendArm ? LeftBendArm : LeftStraightArm)
			: (isBendArm ? RightBendArm : RightStraightArm);

		yield return AnimateSprite(targetSprite, nameFormat, startFrame, endFrame, (float)(endFrame - startFrame + 1) * loop / duration, loop);
	}

	public IEnumerator AnimateSprite(UISprite targetSprite, string spriteNameFormat, int frameCount, float fps, int loop = 1)
	{
		yield return AnimateSprite(targetSprite, spriteNameFormat, 1, frameCount, fps, loop);
	}

	public IEnumerator AnimateSprite(UISprite targetSprite, string spriteNameFormat, int startFrame, int endFrame, float fps, int loop = 1)
	{
		// A loop of 0 plays nothing; otherwise the sprite is shown at full alpha and the frame
		// range repeats loop times, the do-while running at least once.
		if (loop == 0) yield break;

		targetSprite.cachedGameObject.SetActive(true);
		targetSprite.alpha = 1;

		float durationPerFrame = 1f / fps;
		do
		{
			for (int i = startFrame; i <= endFrame; i++)
			{
				targetSprite.spriteName = string.Format(spriteNameFormat, i);
				yield return this.WaitForFixedSeconds(durationPerFrame);
			}
			loop--;
		}
		while(loop != 0);
	}
}
