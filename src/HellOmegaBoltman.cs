/*
 * Drives a three-part UI figure (body, door and face), each drawn by its own UIPanel. Priority
 * properties map small offsets onto absolute render queues, and SetPriority spaces them so the
 * face draws over the door and the door over the body. Door open, door close and shake animations
 * run as coroutines on this component and return their Coroutine, so callers can yield on them.
 */
using System;
using System.Collections;
using UnityEngine;

public class HellOmegaBoltman : MonoBehaviour
{
	[SerializeField] private Transform      MainBody;

	[SerializeField] private Transform      OpenDoor;
	[SerializeField] private Transform      ClosedDoor;

	[SerializeField] private UIPanel        BodyPanel;
	[SerializeField] private UIPanel        DoorPanel;
	[SerializeField] private UIPanel        FacePanel;

	/// <summary>
	/// The setter switches the panel to StartAt mode and stores 3100 + value, while the getter
	/// returns the absolute queue: setting 2 reads back 3102, not 2.
	/// </summary>
	public int BodyPriority
	{
		get
		{
			return this.BodyPanel.startingRenderQueue;
		}
		set
		{
			this.BodyPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			this.BodyPanel.startingRenderQueue = 3100 + value;
		}
	}
	
	public int DoorPriority
	{
		get
		{
			return this.DoorPanel.startingRenderQueue;
		}
		set
		{
			this.DoorPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			this.DoorPanel.startingRenderQueue = 3100 + value;
		}
	}
	
	public int FacePriority
	{
		get
		{
			return this.FacePanel.startingRenderQueue;
		}
		set
		{
			this.FacePanel.renderQueue = UIPanel.RenderQueue.StartAt;
			this.FacePanel.startingRenderQueue = 3100 + value;
		}
	}

	/// <summary>
	/// 指定の優先順位からボディ, ドア, 顔それぞれの描画を優先に行う
	/// </summary>
	/// <param name="targetPriority">対象の優先度</param>
	/// <param name="clampTargetPriority">ボディの優先度を2下げるかどうか</param>
	public void SetPriority(int targetPriority, bool clampTargetPriority = false)
	{
		// Example: targetPriority 10 gives body 3110 (3108 with clampTargetPriority), door 3112
		// and face 3114; the 2-step gaps leave room for the door and face between layers.
		if (clampTargetPriority)
		{
			this.BodyPriority = targetPriority - 2;
		}
		else
		{
			this.BodyPriority = targetPriority;
		}
		
		this.DoorPriority = targetPriority + 2;
		
		// ドアよりは手前
		this.FacePriority = targetPriority + 4;
	}
	
	public Coroutine PlayOpenAnimation(float openDuration)
	{
		return StartCoroutine(this.OpenDoorAnimation(openDuration));
	}

	private IEnumerator OpenDoorAnimation(float duration)
	{
		// The open door stays visible after the animation ends. Only X is scaled, from 0.8 to 1.2
		// with an elastic-out overshoot; the two-argument Vector3 sets Z to 0.
		this.OpenDoor.gameObject.SetActive(true);
		this.ClosedDoor.gameObject.SetActive(false);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		{
			float scale = NikuEase.Lerp(0.8f, 1.2f, t, NikuEase.EASING.ElasticOut);
			this.OpenDoor.localScale = new Vector3(scale, 1f);
			
		}, duration, false));
	}

	public Coroutine PlayCloseAnimation(float closeDuration)
	{
		return StartCoroutine(this.CloseDoorAnimation(closeDuration));
	}

	private IEnumerator CloseDoorAnimation(float duration)
	{
		// Closing starts from the open door, shrinks it back from 1.2 to 0.8 with quad-in, and
		// only then swaps in the closed door.
		this.OpenDoor.gameObject.SetActive(true);
		this.ClosedDoor.gameObject.SetActive(false);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		{
			float scale = NikuEase.Lerp(1.2f, 0.8f, t, NikuEase.EASING.QuadIn);
			this.OpenDoor.localScale = new Vector3(scale, 1f);
			
		}, duration, false));
		
		// これ以上ゆれるとなんともイヤらしいので、ここで終了
		this.OpenDoor.gameObject.SetActive(false);
		this.ClosedDoor.gameObject.SetActive(true);
	}

	/// <summary>
	/// 与えたパラメータに従って行われています
	/// </summary>
	public Coroutine PlayShakeAnimation(float shakeDuration, int shakeCount, float power = 1f)
	{
		return StartCoroutine(this.ShakeAnimation(shakeDuration, shakeCount, power));
	}

	private IEnumerator ShakeAnimation(float duration, int shakeCount, float power)
	{
		// Positions captured once before the loop and restored after it, so the shake offsets
		// never accumulate into the resting positions.
		Vector3 bodyOriginalPos = this.MainBody.localPosition;
		Vector3 doorOriginalPos = this.ClosedDoor.localPosition;
		Vector3 faceOriginalPos = this.FacePanel.transform.localPosition;

		for (int i = 0; i < shakeCount; i++)
		{
			// Random.Range on ints excludes 100, so the value is 0–99 and its parity picks a
			// direction of +1 or -1 per axis, chosen anew for each shake.
			int x = (UnityEngine.Random.Range(0, 100) % 2) == 0 ? 1 : -1;
			int y = (UnityEngine.Random.Range(0, 100) % 2) == 0 ? 1 : -1;

			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
			{
				// t is first shaped by the LinearWave curve, then ElasticInOut maps the result to
				// an offset between 0 and the current power.
				float t2 = NikuMath.LerpWave(0.0f, 1.0f, t, NikuMath.EASINGWAVE.LinearWave);
				float mod = NikuEase.Lerp(0, power, t2, NikuEase.EASING.ElasticInOut);
				
				this.MainBody.localPosition = bodyOriginalPos + new Vector3(mod * x, mod * y);
				this.FacePanel.transform.localPosition = faceOriginalPos + new Vector3(mod * x, mod * y);
				this.ClosedDoor.localPosition = doorOriginalPos + new Vector3(mod * x, mod * y);
				
			}, duration / (float)shakeCount, false));
			// Strength decays by 5% per shake: 1, 0.95, 0.9025 and so on.
			power *= 0.95f;
		}

		this.FacePanel.transform.localPosition = faceOriginalPos;
		this.MainBody.localPosition = bodyOriginalPos;
		this.ClosedDoor.localPosition = doorOriginalPos;
	}
}
