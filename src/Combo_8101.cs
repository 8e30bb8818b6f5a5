/*
 * Orbits two groups of GameObjects around the local origin in stages, calling stepUp three times
 * at orbitTime intervals. Initialize must run first; it fixes the scale and orbit radius and sets
 * the flag that the reset and forward routines check. Radius fades write each group's radius into
 * groupToRadius while endless rotation loops read it, so radius and spin are animated
 * independently.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Combo_8101 : AbstractAnimatedObject 
{
	private enum Group
	{
		A,
		B,
	}
	
	#region SerializeField

	[SerializeField]
	private List<GameObject> groupA = new List<GameObject>();
	
	[SerializeField]
	private List<GameObject> groupB = new List<GameObject>();
	
	[SerializeField]
	private float singleObjectSize = 128;
	
	[SerializeField]
	private float orbitTime = 0.5f;
	
	[SerializeField]
	private float returnTime = 0.5f;

	#endregion SerializeField
	
	private bool isInitialized;
	private Action stepUp;
	private List<Coroutine> runningAnimation = new List<Coroutine>();
	
	private const float DefaultScale = 0.392f;
	private const float DefaultMaxRadius = 175f;
	
	private float maxRadius = 175f;
	private float orbitMaxRadius = 140f;
	private Dictionary<Group, float> groupToRadius = new Dictionary<Group, float>();

	private bool isPlacedInChrBall;
	private float userScale = 1f;

	/// <summary>
	/// In the ball this undoes the 0.392 default scale and the user scale: userScale 1 gives 1 /
	/// 0.392 ≈ 2.55; otherwise the factor is 1.
	/// </summary>
	private float NormalizedScale
	{
		get
		{
			if(this.isPlacedInChrBall)
				return 1 / (DefaultScale * this.userScale);
			
			return 1;
		}
	}
		

	public void Initialize(float _userScale, float _maxRadius, Action _stepUp, bool _isPlacedInChrBall = true)
	{
		this.isPlacedInChrBall = _isPlacedInChrBall;
		this.userScale = _userScale;

		this.maxRadius = _maxRadius;
		this.maxRadius *= this.NormalizedScale;

		// Leaves room for half an object: _maxRadius 175 and singleObjectSize 128 give 175 - 64 =
		// 111, about 283 after a 2.55 factor.
		this.orbitMaxRadius = _maxRadius - this.singleObjectSize * 0.5f;
		this.orbitMaxRadius *= this.NormalizedScale;
		
		this.stepUp = _stepUp;
		
		groupA.ForEach(_go => _go.transform.localScale = Vector3.one * this.NormalizedScale);
		groupB.ForEach(_go => _go.transform.localScale = Vector3.one * this.NormalizedScale);
		
		// On the first call isInitialized is still false, so ResetForward returns at once; on
		// later calls it stops the rotations and hides both groups.
		this.ResetForward();
		
		this.isInitialized = true;
	}
	
	private List<GameObject> GetGroupList(Group _group)
	{
		switch(_group)
		{
		case Group.A:
			return groupA;
		case Group.B:
			return groupB;
		// Any value outside A and B yields a new empty list, so callers iterate nothing.
		default:
			return new List<GameObject>();
		}
	}

	protected override void ResetForward()
	{
		if(this.isInitialized == false)
			return;
		
		// Only the rotation loops are stored in runningAnimation; the radius fades from the
		// forward play are not tracked here.
		this.runningAnimation.ForEach(_co => this.StopCoroutine(_co));
		this.runningAnimation.Clear();
		this.groupToRadius = new Dictionary<Group, float>()
		{
			{Group.A, 0} ,
			{Group.B, 0}
		};
		
		groupA.ForEach(_go => _go.SetActive(false));
		groupB.ForEach(_go => _go.SetActive(false));
	}

	
	protected override void ResetReverse()
	{
	}

	protected override IEnumerator AnimateForwardCoroutineImplementation()
	{
		if(this.isInitialized == false)
			yield break;
		
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// With orbitTime 0.5, group A's radius fade runs from 0 to 1.5 s and group B's from 0.5 to
		// 1.5 s, so both reach full radius together; stepUp fires at 0.5, 1.0 and 1.5 s.
		List<Coroutine> radiusCoroutine = new List<Coroutine>();

		//First
		radiusCoroutine.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			float radius = NikuEase.Lerp(0, this.orbitMaxRadius, _t, NikuEase.EASING.Linear);
			this.groupToRadius[Group.A] = radius;
		}, this.orbitTime * 3f, false)));

		runningAnimation.Add(StartCoroutine(this.StartGroupRotation(Group.A, this.orbitTime)));
		this.GetGroupList(Group.A).ForEach(_go => _go.SetActive(true));
		
		yield return this.WaitForFixedSeconds(this.orbitTime);
		this.stepUp.Call();

		//Second
		radiusCoroutine.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		                                                      {
			float radius = NikuEase.Lerp(0, this.orbitMaxRadius * 0.5f, _t, NikuEase.EASING.Linear);
			this.groupToRadius[Group.B] = radius;
		}, this.orbitTime * 2f, false)));
		
		runningAnimation.Add(StartCoroutine(this.StartGroupRotation(Group.B, this.orbitTime)));
		this.GetGroupList(Group.B).ForEach(_go => _go.SetActive(true));
		
		yield return this.WaitForFixedSeconds(this.orbitTime);
		this.stepUp.Call();

		yield return this.WaitForFixedSeconds(this.orbitTime);
		this.stepUp.Call();
		
		
		yield return this.WaitForCoroutineGroup(radiusCoroutine);
		yield return this.WaitForFixedSeconds(0.3f);
		
		// The return fades are not stored, and the rotation loops keep running after the objects
		// are hidden until ResetForward stops them.
		StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		                                  {
			float radius = NikuEase.Lerp(this.orbitMaxRadius * 0.5f, 0, _t, NikuEase.EASING.Linear);
			this.groupToRadius[Group.B] = radius;
		}, this.returnTime * 0.5f, false));
		
		StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		                                  {
			float radius = NikuEase.Lerp(this.orbitMaxRadius, 0, _t, NikuEase.EASING.Linear);
			this.groupToRadius[Group.A] = radius;
		}, this.returnTime, false));

		// Over the three thirds of returnTime, B's fade ends at half, B is hidden at two thirds,
		// and A is hidden at the end as its fade finishes.
		yield return this.WaitForFixedSeconds(this.returnTime / 3f);

		yield return this.WaitForFixedSeconds(this.returnTime / 3f);
		this.GetGroupList(Group.B).ForEach(_go => _go.SetActive(false));
		
		yield return this.WaitForFixedSeconds(this.returnTime / 3f);
		this.GetGroupList(Group.A).ForEach(_go => _go.SetActive(false));
	}

	private IEnumerator StartGroupRotation(Group _group, float _orbitTime)
	{
		List<GameObject> groupList = this.GetGroupList(_group);
		while(true)
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
			                                               {
				float angle = NikuEase.Lerp(0, 360, _t, NikuEase.EASING.Linear);
				
				for(int i = 0; i < groupList.Count; i++)
				{
					GameObject go = groupList[i];
					// Each pass sweeps 0 to 360 over _orbitTime, forever; objects are spaced
					// evenly, so 4 objects start at 0, 90, 180 and 270 degrees.
					float originalAngle = (float)i / (float)groupList.Count * 360f;
					float newAngle = originalAngle + angle;
					
					Vector3 direction = Vector3.up.GetZRotated(newAngle);
					// The radius is read on every step, so a fade changing it takes effect while
					// the group spins; each object is turned by the same angle about z.
					go.transform.localPosition = direction * this.groupToRadius[_group];
					go.transform.localRotation = Quaternion.AngleAxis(newAngle, Vector3.forward);
				}
			}, _orbitTime, false));
		}
	}

	private void SetObjectActive(List<GameObject> objList, List<int> indices, bool _activeState = true)
	{
		indices.ForEach(i => {
			// Negative or past-the-end indices are skipped rather than thrown on.
			if( i >= 0 && i < objList.Count)
				objList[i].SetActive(_activeState);
		});
	}
	
	
	protected override IEnumerator AnimateReverseCoroutineImplementation()
	{
		yield break;
	}

	protected override void SkipForward()
	{
		this.ResetForward();
	}

	protected override void SkipReverse()
	{
	}

}
