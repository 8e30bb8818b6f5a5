/*
 * Plays a bounce on one side of the ring rope. BoundSavannahRope sets _RopeBoundF and maps a
 * direction to the first of that side's four sprite slots. The coroutine hides the even slots and
 * shows the odd ones with their stored length and rotation. It then steps each odd slot through
 * the rope's sprite frames with per-frame waits and hands it back to its sprite animation.
 * _RopeBoundF is cleared only after every stepped slot has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Holoville.HOTween;

public class SavannahRope : KumoRope
{
	#region Own Methods
	public void BoundSavannahRope(NIKU_ENUMS.NIKUDIR _dir)
	{
		_RopeBoundF = true;

		int ii;
		ii = 0;
		switch (_dir)
		{
			case NIKU_ENUMS.NIKUDIR.UP:
				ii = 0;
				break;
			case NIKU_ENUMS.NIKUDIR.DW:
				ii = 4;
				break;
			case NIKU_ENUMS.NIKUDIR.LT:
				ii = 8;
				break;
			case NIKU_ENUMS.NIKUDIR.RT:
				ii = 12;
				break;
		}
		StartCoroutine(_BoundSavannahRopeSUB(ii));
	}

	private IEnumerator _BoundSavannahRopeSUB(int _id)
	{
		int adjId;
		for ( int ii=0; ii<4; ii++ )
		{
			adjId = _id + ii;
			// Only odd slots (1 and 3 within a side) play. Even slots are hidden, and odd ones
			// have their animator disabled so the loop below can set frames by hand.
			if ( (adjId & 0x1 ) == 0 )
			{
				G_RopeSpr[adjId].enabled = false;
			}
			else
			{
				G_RopeSpr[adjId].enabled = true;
				G_RopeAnm[adjId].enabled = false;

				G_RopeSpr[adjId].SetDimensions(G_RopeSpr[adjId].GetAtlasSprite().width, KumoRopeLen[adjId]);
				G_RopeTrn[adjId].localRotation = Quaternion.Euler(0, 0, KumoRopeRot[adjId]);
			}
		}

		bool[] anmexec = new bool[4];
		int[] anmstep = new int[4];
		float[] anmwait = new float[4];
		for ( int ii=0; ii<4; ii++ )
		{
			if ( (ii & 0x1) == 0 )
			{
				anmexec[ii] = false;
			}
			else
			{
				anmexec[ii] = true;
				anmstep[ii] = 0;
				anmwait[ii] = 0f;
			}
		}

		int ropedir = 0;

		bool anmloop = true;
		while ( anmloop )
		{
			for ( int ii=0; ii<4; ii++ )
			{
				adjId = _id + ii;

				if ( anmexec[ii] == false )
				{
					continue;
				}
				if ( (ii & 0x1) == 0 )
				{
					continue;
				}

				anmwait[ii] -= Time.deltaTime;
				if ( anmwait[ii] > 0 )
				{
					continue;
				}

				// Dividing the slot by 4 gives the side back; for example, slot 9 gives 2 and
				// takes its frame names from the left rope.
				ropedir = adjId / 4;
				if ( ropedir == 0 )
				{
					G_RopeSpr[adjId].spriteName = RingRope.Instance.TopRope.VisualData.GetRopeName(anmstep[ii]);
				}
				else if ( ropedir == 1 )
				{
					G_RopeSpr[adjId].spriteName = RingRope.Instance.BottomRope.VisualData.GetRopeName(anmstep[ii]);
				}
				else if ( ropedir == 2 )
				{
					G_RopeSpr[adjId].spriteName = RingRope.Instance.LeftRope.VisualData.GetRopeName(anmstep[ii]);
				}
				else if ( ropedir == 3 )
				{
					G_RopeSpr[adjId].spriteName = RingRope.Instance.RightRope.VisualData.GetRopeName(anmstep[ii]);
				}

				anmstep[ii]++;
				// Frame count and waits always come from the left rope's data, while frame names
				// come from each side's own rope.
				if ( anmstep[ii] >= RingRope.Instance.LeftRope.VisualData.RopeSpriteNum )
				{
					anmexec[ii] = false;
					anmwait[ii] = 0f;
					anmstep[ii] = 0;
					G_RopeAnm[adjId].namePrefix = ROPE_PREFIX_NAME;
					// The slot's animator is re-enabled with ROPE_PREFIX_NAME, so after the last
					// frame the slot goes back to its normal rope animation.
					G_RopeAnm[adjId].enabled = true;
				}
				else
				{
					anmwait[ii] = RingRope.Instance.LeftRope.VisualData.GetRopeWait(anmstep[ii]);
				}
			}

			// The loop repeats while any slot is still stepping, yielding one frame per pass.
			// Since anmwait starts at 0, the first frame is set on the first pass.
			anmloop = false;
			for ( int ii=0; ii<4; ii++ )
			{
				if ( anmexec[ii] == true )
				{
					anmloop = true;
				}
			}
			yield return null;
		}

		_RopeBoundF = false;
	}
	#endregion Own Methods
}
