/*
 * Draws a two-segment rope as rotated, stretched sprites. Rope two always hangs from rope one's
 * end point. Every change to a pivot or end goes through a property setter, which calls
 * UpdateRope. That method sets each segment's position, angle and sprite height. A segment that
 * has not been pulled collapses to zero height at its pivot. Release coroutines swap in a bent
 * sprite and shrink its height to zero over a given time. They do not change the stored points or
 * the pulled flags.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Beltelio.Scene;

public class KenkaSappouRope : BaseScript
{
	#region Rope
	[SerializeField]
	private Transform ropeOne;
	[SerializeField]
	private UISprite ropeOneSprite;
	private Vector3 ropeOnePivot = NIKU.RING_CENTER_POS3;
	private Vector3 ropeOneEnd = NIKU.RING_CENTER_POS3;
	private bool isRopeOnePulled = false;
	
	[SerializeField]
	private Transform ropeTwo;
	[SerializeField]
	private UISprite ropeTwoSprite;
	private Vector3 ropeTwoPivot = NIKU.RING_CENTER_POS3;
	private Vector3 ropeTwoEnd = NIKU.RING_CENTER_POS3;
	private bool isRopeTwoPulled = false;

	/// <summary>
	/// The setters below refresh both segments on every assignment, so callers never call
	/// UpdateRope themselves.
	/// </summary>
	private Vector3 RopeOnePivot
	{
		get { return ropeOnePivot; }
		set
		{
			ropeOnePivot = value;
			UpdateRope();
		}
	}

	private Vector3 RopeOneEnd
	{
		get { return ropeOneEnd; }
		set
		{
			ropeOneEnd = value;
			UpdateRope();
		}
	}

	private Vector3 RopeTwoPivot
	{
		get { return ropeTwoPivot; }
		set
		{
			ropeTwoPivot = value;
			UpdateRope();
		}
	}
	
	private Vector3 RopeTwoEnd
	{
		get { return ropeTwoEnd; }
		set
		{
			ropeTwoEnd = value;
			UpdateRope();
		}
	}

	#endregion

	private const string RopeSpriteName = "rope_01";
	private const string BendedRopeSpriteName = "rope_02";

	public override void Init()
	{
		base.Init ();

		ropeOneSprite.spriteName = RopeSpriteName;
		ropeOneSprite.MakePixelPerfect();
		// Height 0 hides each segment until it is pulled. MakePixelPerfect would otherwise give it
		// the sprite's native size.
		ropeOneSprite.height = 0;

		ropeTwoSprite.spriteName = RopeSpriteName;
		ropeTwoSprite.MakePixelPerfect();
		ropeTwoSprite.height = 0;
	}

	public void SetPivot(Vector3 _pivot)
	{
		RopeOnePivot = _pivot;
	}

	public void PullRopeOne(Vector3 _pullPos)
	{
		isRopeOnePulled = true;
		RopeOneEnd = _pullPos;
	}

	public void PullRopeTwo(Vector3 _pullPos)
	{
		isRopeTwoPulled = true;
		RopeTwoEnd = _pullPos;
	}

	private void UpdateRope()
	{
		ropeOne.localPosition = RopeOnePivot;
		if(isRopeOnePulled)
		{
			// The sprite height is the pivot-to-end distance, truncated to an int and measured in
			// x and y only. For example, pivot (0,0) and end (30,40) give a height of 50.
			float ropeOneAngle = NikuMath.GetPoint2AngF(RopeOnePivot, RopeOneEnd);
			float ropeOneDistance = Vector2.Distance(RopeOnePivot, RopeOneEnd);

			ropeOne.localRotation = Quaternion.AngleAxis(ropeOneAngle, Vector3.forward);
			ropeOneSprite.height = (int)ropeOneDistance;
		}
		else
		{
			// This writes the field, not the property, because the property setter would call
			// UpdateRope again and recurse.
			ropeOneEnd = RopeOnePivot;
			ropeOne.localRotation = Quaternion.identity;
			ropeOneSprite.height = 0;
		}
		
		// Rope two's pivot follows rope one's current end. If rope one is unpulled, rope two
		// therefore starts at rope one's pivot.
		ropeTwoPivot = RopeOneEnd;
		ropeTwo.localPosition = RopeTwoPivot;
		if(isRopeTwoPulled)
		{
			float ropeTwoAngle = NikuMath.GetPoint2AngF(RopeTwoPivot, RopeTwoEnd);
			float ropeTwoDistance = Vector2.Distance(RopeTwoPivot, RopeTwoEnd);
			
			ropeTwo.localRotation = Quaternion.AngleAxis(ropeTwoAngle, Vector3.forward);
			ropeTwoSprite.height = (int)ropeTwoDistance;
		}
		else
		{
			ropeTwoEnd = RopeTwoPivot;
			ropeTwo.localRotation = Quaternion.identity;
			ropeTwoSprite.height = 0;
		}
	}

	public IEnumerator ReleaseRopeOne(float _time)
	{
		yield return ReleaseRope(_time, ropeOneSprite);
	}

	public IEnumerator ReleaseRopeTwo(float _time)
	{
		yield return ReleaseRope(_time, ropeTwoSprite);
	}

	private IEnumerator ReleaseRope(float _time, UISprite _rope)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// MakePixelPerfect resets the sprite to its native size, so the pulled length is saved
		// first and put back after the sprite swap.
		int savedRopeHeight = _rope.height;
		_rope.spriteName = BendedRopeSpriteName;
		_rope.MakePixelPerfect();
		_rope.height = savedRopeHeight;
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var heightLerp = SimpleTuple.Create(_rope.height, 0);
		yield return NORVIRIX.Fade.FloatFade((_t) => 
		                                {
			_rope.height = (int)NikuEase.Lerp(heightLerp.Item1, heightLerp.Item2, _t, NikuEase.EASING.QuadOut);
		},
		                                _time);
		// The height is forced to zero after the fade so a rounded last frame cannot leave a
		// sliver showing.
		_rope.height = 0;
	}
}
