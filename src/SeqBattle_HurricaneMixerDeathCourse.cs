/*
 * Tuning values and per-use state for a single-attacker special that tracks which targets were hit
 * and how many bound hits remain. Initialize resets the counter to 3, creates a new hit dictionary
 * and zeroes the direction, so a reused instance starts fresh.
 */
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Util;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/**
	 * ハリケーンミキサー・デスコース構造体
	 * */
	private class HurricaneMixerDeathCourseInfo : SpAttackVar1vsNone
	{
		public int boundHitRemaining = 3;

		public Dictionary<int, bool> HitTargets;

		public float atkAngle;

		public Vector2 moveDirection;

		public float speed = 40f;

		public float decelerateTime = 1f;

		public float distanceModifier = -100f;

		public float flyHeight = 400f;

		public float flyDuration = 0.9f;

		public float rotationCount = 8f;

		public override void Initialize(int _atkId)
		{
			base.Initialize(_atkId);

			boundHitRemaining = 3;
			HitTargets = new Dictionary<int, bool>();
			moveDirection = new Vector2();
		}

		public float xDistanceModifier
		{
			// This is the direction component times -100; for example, moveDirection.x 0.5 gives
			// -50.
			get { return moveDirection.x * distanceModifier; }
		}

		public float yDistanceModifier
		{
			get { return moveDirection.y * distanceModifier; }
		}
	}
}
