/*
 * Places water spurt objects on two rings and controls their particles. SetupSpurt scales fixed
 * inner and outer radii from the requested radius and lays each ring out evenly. When a User has
 * been set, spurts that fail the ring test are hidden. The particle helpers apply Play, Stop or
 * StopAndClear to every particle system in every adapter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Beltelio.Scene;
using Beltelio;

public class EscapeWaterSpurt : BaseScript {
	const float BaseRadius = 100f;
	const float InnerCircleBase = 35;
	const float OuterCircleBase = 70;

	[SerializeField] List<Transform> firstCircle = null;
	[SerializeField] List<Transform> secondCircle = null;
	ChrStatus _user = null;
	[SerializeField] List<ParticleSystemAdapter> waterSpurts = null;
	/// <summary>
	/// Ring positions 4 to 8 get no extra depth offset.
	/// </summary>
	List<int> bottomIndex = new List<int> {
		4, 5, 6, 7, 8
	};

	public ChrStatus User {
		set {
			_user = value;
		}
	}

	[ContextMenu("SetRadius200")]
	void SetRadius200()
	{
		SetupSpurt(200f);
	}

	[ContextMenu("SetRadius300")]
	void SetRadius300()
	{
		SetupSpurt(300f);
	}

	public void SetupSpurt(float _radius)
	{
		// With a _radius of 200 the ratio is 2, so the rings sit at radii 70 and 140.
		float ratio = _radius / BaseRadius;
		SetupSpurtCircle(firstCircle,	InnerCircleBase * ratio);
		SetupSpurtCircle(secondCircle,	OuterCircleBase * ratio);
	}

	public void SetupSpurtCircle(List<Transform> _objList, float radius)
	{
		float perRad = 360f / _objList.Count;

		float startRad = 0;
		for (int j = 0; j < _objList.Count; j++)
		{
			// Starting straight up, each object is rotated 360 divided by the count further than
			// the last, e.g. 90 degrees apart for four.
			Vector3 pos = Vector3Extensions.GetZRotated(Vector3.up, startRad) * radius;
			// Depth follows y, with 50 added for indices outside bottomIndex.
			pos.z = pos.y + (bottomIndex.Contains(j)?0:50);
			_objList [j].localPosition = pos;
			startRad += perRad;
			// Objects hidden here are not reactivated by this method, so User must be assigned
			// before SetupSpurt for the check to apply.
			if (_user != null)
			{
				Vector2 userPos = _user.nowpos2 + (Vector2)pos;
				if (NikuMath.IsAroundRing(userPos, 0) == false)
					_objList [j].gameObject.SetActive(false);
			}
		}
	}

	[ContextMenu("StopAndClearAllParticles")]
	public void StopAndClearAllParticles()
	{
		RunThroughAllParticles(_ps => {
			_ps.StopAndClear();
		});
	}

	[ContextMenu("PlayAllParticles")]
	public void PlayAllParticles()
	{
		RunThroughAllParticles(_ps => {
			_ps.Play();
		});
	}

	[ContextMenu("StopAllParticles")]
	public void StopAllParticles()
	{
		RunThroughAllParticles(_ps => {
			_ps.Stop();
		});
	}

	void RunThroughAllParticles(Action<ParticleSystem> _action)
	{
		for (int i = 0; i < waterSpurts.Count; i++) {
			ParticleSystemAdapter particleSet = waterSpurts[i];
			for (int j = 0; j < particleSet.Count; j++) {
				_action.Call(particleSet[j]);
			}
		}
	}
}
