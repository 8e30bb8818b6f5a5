/*
 * Plays a star glow effect in which glow sprites start one after another. Each glow grows to
 * double scale and fades from StarColor toward black over StarLifetime. The shine particles start
 * right after the first interval. Setting a render-queue property switches that arm panel to an
 * explicit starting render queue.
 */
using System.Collections;
using System.Collections.Generic;

using Beltelio;

using UnityEngine;

public class BroncoSoulArmController : MonoBehaviour
{
	[SerializeField]
	protected UIPanel LeftArmPanel;

	[SerializeField]
	protected UIPanel RightArmPanel;

	public int LeftArmRenderQueue { get { return LeftArmPanel.startingRenderQueue; } set { LeftArmPanel.renderQueue = UIPanel.RenderQueue.StartAt; LeftArmPanel.startingRenderQueue = value; } }
	public int RightArmRenderQueue { get { return RightArmPanel.startingRenderQueue; } set { RightArmPanel.renderQueue = UIPanel.RenderQueue.StartAt; RightArmPanel.startingRenderQueue = value; } }

	[SerializeField]
	protected ParticleSystem ShineLine;

	[SerializeField]
	protected List<Transform> GlowTransform;

	[SerializeField]
	protected List<UISprite> GlowSprite;

	[SerializeField]
	protected Color StarColor;

	[SerializeField]
	protected float GlowDuration = 3f;

	[SerializeField]
	protected float StarLifetime = 2f;

	[ContextMenu("Play")]
	public void Play()
	{
		StartCoroutine(GlowAnimation());
	}

	public IEnumerator GlowAnimation()
	{
		// Clamping keeps the interval from going negative.
		if(StarLifetime > GlowDuration)
		{
			StarLifetime = GlowDuration;
		}
	    // Example: GlowDuration 3, StarLifetime 2 and four sprites give an interval of 0.25, so
	    // glows start at 0, 0.25, 0.5 and 0.75. GlowTransform needs at least as many entries as
	    // GlowSprite.
	    float interval = (GlowDuration - StarLifetime) / GlowSprite.Count;
		for(int i = 0; i < GlowSprite.Count; i++)
		{
			StartCoroutine(StarGlowAnim(GlowTransform[i], GlowSprite[i]));
			yield return this.WaitForFixedSeconds(interval);
			if(i == 0)
			{
				ShineLine.Play();
			}
		}
		// The loop waits one interval after the last start, so this final wait ends exactly when
		// the last glow finishes: 0.75 + 2 = 2.75 in the example.
		yield return this.WaitForFixedSeconds(StarLifetime - interval);
	}

	IEnumerator StarGlowAnim(Transform glowTransform, UISprite glowSprite)
	{
		yield return NORVIRIX.Fade.FloatFade(_t => {
				var scale = NikuEase.Lerp(0, 2, _t, NikuEase.EASING.QuadOut);
				glowTransform.localScale = Vector3.one * scale;
				glowSprite.color = NikuEase.Lerp(StarColor, Color.black, _t, NikuEase.EASING.ExpoIn);
			}
		, StarLifetime);
	}
}
