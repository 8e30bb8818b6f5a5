/*
 * Steps a WeakPointID around a fixed ring of eight positions: UL, UR, RU, RD, DR, DL, LD, LU
 * clockwise, and the reverse counter-clockwise. CNT maps to itself and any other value to NONE.
 * Jump and the JumpCW/JumpCCW helpers repeat single steps. GetNumberOfJumpTo walks both ways at
 * once to find the shorter signed distance to a target.
 */
using UnityEngine;

public static class WeakPointIDExtension
{
	public static NIKU_ENUMS.WeakPointID GetNextCW( this NIKU_ENUMS.WeakPointID _weakId )
	{
		switch( _weakId ) 
		{
		case NIKU_ENUMS.WeakPointID.UL: return NIKU_ENUMS.WeakPointID.UR;
		case NIKU_ENUMS.WeakPointID.UR: return NIKU_ENUMS.WeakPointID.RU;
		case NIKU_ENUMS.WeakPointID.RU: return NIKU_ENUMS.WeakPointID.RD;
		case NIKU_ENUMS.WeakPointID.RD: return NIKU_ENUMS.WeakPointID.DR;
		case NIKU_ENUMS.WeakPointID.DR: return NIKU_ENUMS.WeakPointID.DL;
		case NIKU_ENUMS.WeakPointID.DL: return NIKU_ENUMS.WeakPointID.LD;
		case NIKU_ENUMS.WeakPointID.LD: return NIKU_ENUMS.WeakPointID.LU;
		case NIKU_ENUMS.WeakPointID.LU: return NIKU_ENUMS.WeakPointID.UL;
		case NIKU_ENUMS.WeakPointID.CNT: return NIKU_ENUMS.WeakPointID.CNT;
		}
		
		return NIKU_ENUMS.WeakPointID.NONE;
	}

	public static NIKU_ENUMS.WeakPointID GetNextCCW( this NIKU_ENUMS.WeakPointID _weakId )
	{
		switch( _weakId ) 
		{
		case NIKU_ENUMS.WeakPointID.UL: return NIKU_ENUMS.WeakPointID.LU;
		case NIKU_ENUMS.WeakPointID.UR: return NIKU_ENUMS.WeakPointID.UL;
		case NIKU_ENUMS.WeakPointID.RU: return NIKU_ENUMS.WeakPointID.UR;
		case NIKU_ENUMS.WeakPointID.RD: return NIKU_ENUMS.WeakPointID.RU;
		case NIKU_ENUMS.WeakPointID.DR: return NIKU_ENUMS.WeakPointID.RD;
		case NIKU_ENUMS.WeakPointID.DL: return NIKU_ENUMS.WeakPointID.DR;
		case NIKU_ENUMS.WeakPointID.LD: return NIKU_ENUMS.WeakPointID.DL;
		case NIKU_ENUMS.WeakPointID.LU: return NIKU_ENUMS.WeakPointID.LD;
		case NIKU_ENUMS.WeakPointID.CNT: return NIKU_ENUMS.WeakPointID.CNT;
		}
		
		return NIKU_ENUMS.WeakPointID.NONE;
	}

	public static NIKU_ENUMS.WeakPointID Jump ( this NIKU_ENUMS.WeakPointID _weakId, int _jump )
	{
		if (_jump > 0) {
			// Positive counts go counter-clockwise, and negative counts go clockwise by their
			// absolute value. Zero returns the input unchanged.
			return JumpCCW (_weakId, System.Math.Abs (_jump));
		} else {
			return JumpCW (_weakId, System.Math.Abs (_jump));
		}
	}

	public static NIKU_ENUMS.WeakPointID JumpCW( this NIKU_ENUMS.WeakPointID _weakId, int _jump )
	{
		if (_jump <= 0) {
			return _weakId;
		}

		var ret = _weakId;

		// Each pass is one GetNextCW, so a jump of 8 returns to the start, and a NONE start stays
		// NONE.
		for (var i = 0; i < _jump; ++i) {
			ret = ret.GetNextCW();
		}

		return ret;
	}

	public static NIKU_ENUMS.WeakPointID JumpCCW( this NIKU_ENUMS.WeakPointID _weakId, int _jump )
	{
		if (_jump <= 0) {
			return _weakId;
		}

		var ret = _weakId;
		
		for (var i = 0; i < _jump; ++i) {
			ret = ret.GetNextCCW();
		}
		
		return ret;
	}

	//
	// _weakId から _chkWeakId に向かうには何ステップいる？
	//
	public static int GetNumberOfJumpTo( this NIKU_ENUMS.WeakPointID _weakId, NIKU_ENUMS.WeakPointID _chkWeakId )
	{
		if (_chkWeakId == _weakId) {
			return 0;
		}

		var cwJump = 0;
		var cwWeak = _weakId;
		var ccwJump = 0;
		var ccwWeak = _weakId;

		// Both walkers advance together, so the first to reach the target gives the shorter
		// distance. Clockwise wins a tie of 4, because it is tested first.
		while (cwWeak != _chkWeakId && ccwWeak != _chkWeakId) {
			cwWeak = cwWeak.GetNextCW ();
			// The clockwise distance counts down, so the result uses Jump's sign: UL to UR returns
			// -1 and UL to LU returns 1.
			--cwJump;
			ccwWeak = ccwWeak.GetNextCCW ();
			++ccwJump;
			// Returning to the start means the target is not on the ring, as with CNT or NONE, so
			// 0 is returned.
			if (cwWeak == _weakId) {
				return 0;
			}
		}

		return (cwWeak == _chkWeakId) ? cwJump : ccwJump;
	}

}
