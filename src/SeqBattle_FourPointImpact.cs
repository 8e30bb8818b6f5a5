/*
 * Builds a randomized list of destination points around the ring for a one-on-one special.
 * GenerateShukuchiCoords clears the shared shukuchiCoords list and adds one jittered point for
 * each ring quadrant that neither character occupies. It then shuffles the order.
 * GetRandomPositionOffset supplies the jitter.
 */
using Niku;
using Niku.Models.Data;
using Niku.Util;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private partial class FourPointImpactExecutionData : SpAttackVar1vs1
	{
		public void GenerateShukuchiCoords()
		{
			shukuchiCoords.Clear();

			// Top-left
			if (!((AtkPos - NIKU.RING_CENTER_POS3).x < 0 && (AtkPos - NIKU.RING_CENTER_POS3).y > 0 || (RcvPos - NIKU.RING_CENTER_POS3).x < 0 && (RcvPos - NIKU.RING_CENTER_POS3).y > 0))
			{
				// This is the midpoint between the ring center and a fixed corner point.
				Vector3 position = 0.5f * (new Vector3(-300, 440) + NIKU.RING_CENTER_POS3);
				shukuchiCoords.Add(position + GetRandomPositionOffset());
			}

			// Top-right
			if (!((AtkPos - NIKU.RING_CENTER_POS3).x >= 0 && (AtkPos - NIKU.RING_CENTER_POS3).y > 0 || (RcvPos - NIKU.RING_CENTER_POS3).x >= 0 && (RcvPos - NIKU.RING_CENTER_POS3).y > 0))
			{
				Vector3 position = 0.5f * (new Vector3(300, 440) + NIKU.RING_CENTER_POS3);
				shukuchiCoords.Add(position + GetRandomPositionOffset());
			}

			// Bottom-right
			if (!((AtkPos - NIKU.RING_CENTER_POS3).x >= 0 && (AtkPos - NIKU.RING_CENTER_POS3).y <= 0 || (RcvPos - NIKU.RING_CENTER_POS3).x >= 0 && (RcvPos - NIKU.RING_CENTER_POS3).y <= 0))
			{
				Vector3 position = 0.5f * (new Vector3(300, -260) + NIKU.RING_CENTER_POS3);
				shukuchiCoords.Add(position + GetRandomPositionOffset());
			}

			// Bottom-left
			if (!((AtkPos - NIKU.RING_CENTER_POS3).x < 0 && (AtkPos - NIKU.RING_CENTER_POS3).y <= 0 || (RcvPos - NIKU.RING_CENTER_POS3).x < 0 && (RcvPos - NIKU.RING_CENTER_POS3).y <= 0))
			{
				Vector3 position = 0.5f * (new Vector3(-300, -260) + NIKU.RING_CENTER_POS3);
				shukuchiCoords.Add(position + GetRandomPositionOffset());
			}


			shukuchiCoords.Shuffle(true);
		}

		private Vector3 GetRandomPositionOffset()
		{
			// A random angle from 0 to 360 and a random distance from 20 to 100 rotate an up
			// vector, which scatters the point around its quadrant base.
			float angle = (float) NikuMath.GetRandFLogic(0, 360);
			float distance = (float) NikuMath.GetRandFLogic(20, 100);

			return Vector3.up.GetZRotated(angle) * distance;
		}
	}
}
