/*
 * Animates an alternating elbow strike through the AbstractAnimatedObject hooks. Each forward run
 * picks one of four ColorObject elbows from the current side and its straight or angled state. The
 * elbow is tweened from its reset offset to the local origin while it fades in, then the hit
 * callback runs. The elbow is then pushed a short way out along its direction while fading out,
 * and ToggleSide selects the elbow for the next run. ResetForward and SkipForward always act on
 * whichever elbow is currently selected.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Elbow Rush.
/// </summary>
public class ElbowRush : AbstractAnimatedObject
{

	[SerializeField]
	public ColorObject leftElbow1;

	[SerializeField]
	public ColorObject leftElbow2;
	
	[SerializeField]
	public ColorObject rightElbow1;

	[SerializeField]
	public ColorObject rightElbow2;
	
	/// <summary>
	/// Four elbow slots: side combined with the straight (1) or angled (2) state, as chosen by
	/// ElbowPos.
	/// </summary>
	private enum ElbowPosition
	{
		Left1,
		Left2,
		Right1,
		Right2
	}

	/// <summary>
	/// Pairs an elbow object with the direction along which it is offset before a strike and pushed
	/// after it.
	/// </summary>
	private class ElbowInfo
	{
		public ElbowInfo(ColorObject elbow, Vector2 direction)
		{
			Elbow = elbow;
			Direction = direction;
		}

		public ColorObject Elbow {
			get;
			private set;
		}

		public Vector2 Direction {
			get;
			private set;
		}
	}
	
	private Dictionary<ElbowPosition, ElbowInfo> elbowDictionary;
	/// <summary>
	/// Built lazily on first access, after the serialized elbow fields are assigned; the angled
	/// entries use up rotated by 30 and -30, while the straight ones use up itself.
	/// </summary>
	private Dictionary<ElbowPosition, ElbowInfo> ElbowDictionary
	{
		get
		{			
			if (elbowDictionary == null)
			{
				elbowDictionary = new Dictionary<ElbowPosition, ElbowInfo>();
				elbowDictionary.Add(ElbowPosition.Left1, new ElbowInfo(leftElbow1, Vector2.up));
				elbowDictionary.Add(ElbowPosition.Left2, new ElbowInfo(leftElbow2, Vector2.up.GetRotated(30)));
				elbowDictionary.Add(ElbowPosition.Right1, new ElbowInfo(rightElbow1, Vector2.up));
				elbowDictionary.Add(ElbowPosition.Right2, new ElbowInfo(rightElbow2, Vector2.up.GetRotated(-30)));
			}
			return elbowDictionary;
		}
	}

	/// <summary>
	/// Falls back to 70 when SetChrStatus has not supplied a status; for example, 70 gives a reset
	/// offset of 140 units and a follow-through of 14 units along the elbow's direction.
	/// </summary>
	private float AtkHalfSize
	{
		get
		{
			if (atkStatus != null)
			{
				return atkStatus.sizeH;
			}
			return 70;
		}
	}

	/// <summary>
	/// Maps the side flag and that side's straight flag to a slot; for example, right hand with
	/// isRightStraightDown true gives Right1.
	/// </summary>
	private ElbowPosition ElbowPos
	{
		get 
		{
			if (isLeftHand)
			{
				if (isLeftStraightDown)
				{
					return ElbowPosition.Left1;
				}
				else
				{
					return ElbowPosition.Left2;
				}
			}
			else
			{
				if (isRightStraightDown)
				{
					return ElbowPosition.Right1;
				}
				else
				{
					return ElbowPosition.Right2;
				}
			}
		}
	}

	private ChrStatus atkStatus;
	
	private Action<bool> HitAction;

	/// <summary>
	/// The initial state selects Right1; successive ToggleSide calls then cycle Right1, Left2,
	/// Right2, Left1 and repeat.
	/// </summary>
	private bool isLeftHand = false;
	private bool isLeftStraightDown = false;
	private bool isRightStraightDown = true;

	/// <summary>
	/// Flips the straight/angled flag of the side just used before switching sides, so each side
	/// alternates its two elbows on every other strike.
	/// </summary>
	private void ToggleSide()
	{
		if (isLeftHand)
		{
			isLeftStraightDown = !isLeftStraightDown;
		}
		else
		{
			isRightStraightDown = !isRightStraightDown;
		}
		isLeftHand = !isLeftHand;
	}
	
	public void SetChrStatus(ChrStatus chrStatus)
	{
		atkStatus = chrStatus;
	}

	public void SetHitAction(Action<bool> action)
	{
		HitAction = action;
	}

	/// <summary>
	/// Makes all four elbows transparent before the base initialisation runs.
	/// </summary>
	public override void Init()
	{
		ElbowDictionary.ForEach(entry=>{
			entry.Value.Elbow.alpha = 0;
		});

		base.Init();
	}

	protected override IEnumerator AnimateForwardCoroutineImplementation()
	{
		var curr = ElbowDictionary[ElbowPos];
		var coroutineList = new List<Coroutine>();
		
		var posTween = HOTween.To(
			curr.Elbow.transform,
			0.15f,
			new TweenParms().Prop("localPosition", Vector3.zero));
		coroutineList.Add(StartCoroutine(posTween.WaitForCompletion()));
		
		curr.Elbow.ChangeAlpha(1, 0.05f);
		
		// Only the position tween is in the group; the alpha change is started but not awaited.
		yield return this.WaitForCoroutineGroup(coroutineList);
		
		if (HitAction != null)
		{
			// Runs before ToggleSide, so the flag reports the side of the elbow that just reached
			// the origin.
			HitAction(isLeftHand);
		}

		coroutineList.Clear();
		
		posTween = HOTween.To(
			curr.Elbow.transform,
			0.05f,
			new TweenParms().Prop("localPosition", (Vector3)curr.Direction * AtkHalfSize * 0.2f));
		coroutineList.Add(StartCoroutine(posTween.WaitForCompletion()));
		
		curr.Elbow.ChangeAlpha(0, 0.05f);		
		
		yield return this.WaitForCoroutineGroup(coroutineList);
		
		// Advances to the next elbow only after the follow-through tween ends, so a later
		// ResetForward positions the new elbow.
		ToggleSide();
	}

	protected override IEnumerator AnimateReverseCoroutineImplementation()
	{
		yield break;
	}

	protected override void ResetForward()
	{
		var curr = ElbowDictionary[ElbowPos];
		curr.Elbow.alpha = 0;
		curr.Elbow.gameObject.transform.localPosition = curr.Direction * AtkHalfSize * 2;
	}

	protected override void ResetReverse()
	{
	}


	/// <summary>
	/// Places the current elbow as ResetForward does and advances the side as a finished forward
	/// run does, keeping the Right1, Left2, Right2, Left1 cycle in step.
	/// </summary>
	protected override void SkipForward()
	{
		var curr = ElbowDictionary[ElbowPos];
		curr.Elbow.alpha = 0;
		curr.Elbow.gameObject.transform.localPosition = curr.Direction * AtkHalfSize * 2;
		ToggleSide();
	}


	protected override void SkipReverse()
	{
	}
}
