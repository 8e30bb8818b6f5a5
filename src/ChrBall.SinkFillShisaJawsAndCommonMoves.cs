/*
 * Drives the character's two layered sprites (G_SprList[1] and G_SprList[2]) and its offset for
 * sinking, surfacing, sneaking and biting effects, and fills the shared move fields (G_MoveST,
 * G_MoveED, G_MoveSPD, G_MoveFRM) that timed moves, jumps and turns read. The effects switch
 * sprites to vertical Filled mode and animate fillAmount in coroutines beside SetOffsetPos moves,
 * and the reset methods put them back to full, unflipped Sliced drawing with zero offset. Many
 * fills split progress on a 1.52 scale: sprite 2 moves between 1 and 0.52 over a 0.52 share, and
 * sprite 1 moves over the other 1.0 share. State-driven moves store their parameters and call
 * SetConf. The _ChrBallSub_ methods and coroutines shown here advance those moves and set
 * CONF_READY when done, which WaitForConfReady polls for.
 */
using Beltelio;
using System;
using System.Collections;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	/// <summary>
	/// Restores both sprites to full, unflipped Sliced drawing but leaves the offset where it is;
	/// SetFillModeOff and the surface resets do the same steps and also zero the offset.
	/// </summary>
	public void ThunderBeatHeadSinkOff()
	{
		G_SprList[1].fillAmount = 1f;
		G_SprList[2].fillAmount = 1f;
		G_SprList[1].type = UIBasicSprite.Type.Sliced;
		G_SprList[1].flip = UIBasicSprite.Flip.Nothing;
		G_SprList[2].type = UIBasicSprite.Type.Sliced;
		G_SprList[2].flip = UIBasicSprite.Flip.Nothing;
	}

	/// <summary>
	/// Prepares a sink of twice the character height downward with both sprites full, vertical and
	/// inverted, then runs it to completion. The coroutine reads G_MoveST and G_MoveED but takes
	/// its timing only from its parameter.
	/// </summary>
	public IEnumerator SetOffsetSinkMoveDeathPenalty(float duration = 0.2f)
	{
		float speedRate = duration;
		G_MoveST = Vector2.zero;
		G_MoveED = new Vector2(0f, 0f - SeqBattle.GetChrStatus(G_ObjIndex).sizeH * 2f);
		G_MoveSPD = speedRate;
		G_MoveFRM = 0f;
		G_SprList[1].type = UIBasicSprite.Type.Filled;
		G_SprList[1].fillAmount = 1f;
		G_SprList[1].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[1].invert = true;
		G_SprList[2].type = UIBasicSprite.Type.Filled;
		G_SprList[2].fillAmount = 1f;
		G_SprList[2].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[2].invert = true;
		yield return StartCoroutine(_StartSinkMoveOffsetDeathPenalty(duration));
	}

	private IEnumerator _StartSinkMoveOffsetDeathPenalty(float duration)
	{
		// The offset move lasts 1.52 times the duration so it ends with the two fills: with the
		// default 0.2 s, sprite 2 takes 0.104 s and sprite 1 another 0.2 s, 0.304 s in all. It is
		// not awaited, so it runs beside the fill steps.
		StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			SetOffsetPos(NORVIRIX.Fade.Lerp(G_MoveST, G_MoveED, _t, NORVIRIX.Easing.Linear));
		}, duration + 0.52f * duration));
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(1f, 0.52f, _t, NORVIRIX.Easing.Linear);
		}, 0.52f * duration));
		// Sprite 2 goes straight from 0.52 to empty once its share ends, before sprite 1 starts
		// emptying.
		G_SprList[2].fillAmount = 0f;
		Coroutine fade = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_SprList[1].fillAmount = NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
		}, duration));
		// Polls each fixed update until sprite 1 has lost a fifth of its fill, then clears sprite
		// 2 again before waiting for the sprite 1 fade to end.
		while (G_SprList[1].fillAmount > 0.8f)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		G_SprList[2].fillAmount = 0f;
		yield return fade;
	}

	/// <summary>
	/// Mirror of the sink: the offset starts 2 * sizeH below and returns to zero while both
	/// sprites, set empty here, fill back up.
	/// </summary>
	public IEnumerator SetOffsetSurfaceMoveDeathPenalty(float duration = 0.2f)
	{
		float speedRate = duration;
		G_MoveST = new Vector2(0f, 0f - SeqBattle.GetChrStatus(G_ObjIndex).sizeH * 2f);
		G_MoveED = Vector2.zero;
		G_MoveSPD = speedRate;
		G_MoveFRM = 0f;
		G_SprList[1].type = UIBasicSprite.Type.Filled;
		G_SprList[1].fillAmount = 0f;
		G_SprList[1].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[1].invert = true;
		G_SprList[2].type = UIBasicSprite.Type.Filled;
		G_SprList[2].fillAmount = 0f;
		G_SprList[2].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[2].invert = true;
		yield return StartCoroutine(_StartSurfaceMoveOffsetDeathPenalty(duration));
	}

	private IEnumerator _StartSurfaceMoveOffsetDeathPenalty(float duration)
	{
		// Same 1.52 * duration offset move as the sink, not awaited, so with 0.2 s it runs 0.304 s
		// while sprite 1 fills over 0.2 s and sprite 2 over the following 0.104 s.
		StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			SetOffsetPos(NORVIRIX.Fade.Lerp(G_MoveST, G_MoveED, _t, NORVIRIX.Easing.Linear));
		}, duration + 0.52f * duration));
		Coroutine fade1 = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_SprList[1].fillAmount = NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.Linear);
		}, duration));
		// Sprite 2 stays empty until sprite 1's fade has ended; both the poll and the awaited fade
		// hold it back.
		while (G_SprList[1].fillAmount <= 0.8f)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return fade1;
		// Sprite 2 jumps from empty to 0.52 and fills the rest of the way, the reverse of the
		// sink's first step.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(0.52f, 1f, _t, NORVIRIX.Easing.Linear);
		}, 0.52f * duration));
		G_SprList[1].fillAmount = 1f;
		G_SprList[2].fillAmount = 1f;
		SetOffsetPos(Vector3.zero);
		G_SprList[1].type = UIBasicSprite.Type.Sliced;
		G_SprList[1].flip = UIBasicSprite.Flip.Nothing;
		G_SprList[2].type = UIBasicSprite.Type.Sliced;
		G_SprList[2].flip = UIBasicSprite.Flip.Nothing;
	}

	/// <summary>
	/// Ends a death-penalty sink at once, reaching the same final state as the animated surface
	/// without any fade.
	/// </summary>
	public void SetOffsetSurfaceInstantDeathPenalty()
	{
		G_SprList[1].fillAmount = 1f;
		G_SprList[2].fillAmount = 1f;
		SetOffsetPos(Vector3.zero);
		G_SprList[1].type = UIBasicSprite.Type.Sliced;
		G_SprList[1].flip = UIBasicSprite.Flip.Nothing;
		G_SprList[2].type = UIBasicSprite.Type.Sliced;
		G_SprList[2].flip = UIBasicSprite.Flip.Nothing;
	}

	/// <summary>
	/// Puts both sprites in Filled mode at full fill with one shared direction and invert setting,
	/// the starting point for SetFill and SetFillHead.
	/// </summary>
	public void SetFillModeOn(bool inverted = true, UIBasicSprite.FillDirection direction = UIBasicSprite.FillDirection.Vertical)
	{
		G_SprList[1].type = UIBasicSprite.Type.Filled;
		G_SprList[1].fillAmount = 1f;
		G_SprList[1].fillDirection = direction;
		G_SprList[1].invert = inverted;
		G_SprList[2].type = UIBasicSprite.Type.Filled;
		G_SprList[2].fillAmount = 1f;
		G_SprList[2].fillDirection = direction;
		G_SprList[2].invert = inverted;
	}

	public void SetFill(float fillRate, bool fromBottom = true, UIBasicSprite.FillDirection direction = UIBasicSprite.FillDirection.Vertical, bool isWaitPose = true)
	{
		// Inversion is on when fromBottom and isWaitPose agree, so fromBottom false with the
		// default isWaitPose flips the fill direction.
		SetFillModeOn(fromBottom == isWaitPose, direction);
		// Clamping keeps emptyLevel within 0 to 1.52, so the branches below cover every input;
		// only fillRate 1 reaches the emptyLevel <= 0 case.
		fillRate = Mathf.Clamp(fillRate, 0f, 1f);
		if (direction == UIBasicSprite.FillDirection.Vertical)
		{
			// Maps fillRate onto a combined scale of 1.52, where sprite 2 covers 0.52 and sprite 1
			// covers 1.0. For example fillRate 0.75 gives emptyLevel 0.38, which falls in the sprite 2
			// band (0.38 / 0.52 ≈ 0.73 of the way from 1 to 0.52).
			float emptyLevel = (1f - fillRate) * 1.52f;
			// From the bottom, fillRate 0.5 gives emptyLevel 0.76: past the 0.52 band, so sprite 2
			// is empty and sprite 1 shows Lerp(1, 0, 0.24) = 0.76.
			if (fromBottom)
			{
				if (emptyLevel <= 0f)
				{
					G_SprList[2].fillAmount = 1f;
					G_SprList[1].fillAmount = 1f;
				}
				else if (emptyLevel <= 0.52f)
				{
					G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(1f, 0.52f, emptyLevel / 0.52f, NORVIRIX.Easing.Linear);
					G_SprList[1].fillAmount = 1f;
				}
				else
				{
					G_SprList[2].fillAmount = 0f;
					// emptyLevel - 0.52 runs from 0 to 1 in this band, so the Lerp input needs no further
					// scaling.
					G_SprList[1].fillAmount = NORVIRIX.Fade.Lerp(1f, 0f, emptyLevel - 0.52f, NORVIRIX.Easing.Linear);
				}
			}
			else if (emptyLevel <= 0f)
			{
				G_SprList[2].fillAmount = 1f;
				G_SprList[1].fillAmount = 1f;
			}
			else if (emptyLevel <= 1f)
			{
				// From the top the same fillRate 0.5 (emptyLevel 0.76) lands here, keeping sprite
				// 2 full and setting sprite 1 to 0.24.
				G_SprList[2].fillAmount = 1f;
				G_SprList[1].fillAmount = NORVIRIX.Fade.Lerp(1f, 0f, emptyLevel, NORVIRIX.Easing.Linear);
			}
			else
			{
				// From the top the order is reversed: sprite 1 empties first across emptyLevel 0 to 1,
				// then sprite 2 runs from 0.52 down to 0 across the last 0.52.
				G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(0.52f, 0f, (emptyLevel - 1f) / 0.52f, NORVIRIX.Easing.Linear);
				G_SprList[1].fillAmount = 0f;
			}
		}
		else
		{
			// Any non-vertical direction skips the 1.52 split and gives both sprites the clamped
			// fillRate.
			G_SprList[2].fillAmount = fillRate;
			G_SprList[1].fillAmount = fillRate;
		}
	}

	/// <summary>
	/// Fills without inversion and empties sprite 1 before sprite 2, the reverse order of SetFill
	/// from the bottom.
	/// </summary>
	public void SetFillHead(float fillRate)
	{
		SetFillModeOn(false);
		fillRate = Mathf.Clamp(fillRate, 0f, 1f);
		// Same 1.52 scale as SetFill, but sprite 1 takes the first 0.52 band and sprite 2 the
		// remaining 1.0. In the last branch emptyLevel - 0.52 can reach 1, which brings sprite 2 down to
		// 0.
		float emptyLevel = (1f - fillRate) * 1.52f;
		if (emptyLevel <= 0f)
		{
			G_SprList[2].fillAmount = 1f;
			G_SprList[1].fillAmount = 1f;
		}
		else if (emptyLevel <= 0.52f)
		{
			// fillRate 0.9 gives emptyLevel 0.152, inside the first band: sprite 2 stays full and
			// sprite 1 drops to 1 - 0.152 / 0.52, about 0.71.
			G_SprList[2].fillAmount = 1f;
			G_SprList[1].fillAmount = NORVIRIX.Fade.Lerp(1f, 0f, emptyLevel / 0.52f, NORVIRIX.Easing.Linear);
		}
		else
		{
			G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(0.52f, 0f, emptyLevel - 0.52f, NORVIRIX.Easing.Linear);
			G_SprList[1].fillAmount = 0f;
		}
	}

	/// <summary>
	/// Leaves fill mode with full unflipped Sliced sprites and zero offset;
	/// SetOffsetSurfaceMoveTenshoJizaiNoJutsu and SetOffsetSurfaceInstantDeathPenalty run the same
	/// steps.
	/// </summary>
	public void SetFillModeOff()
	{
		G_SprList[1].fillAmount = 1f;
		G_SprList[2].fillAmount = 1f;
		SetOffsetPos(Vector3.zero);
		G_SprList[1].type = UIBasicSprite.Type.Sliced;
		G_SprList[1].flip = UIBasicSprite.Flip.Nothing;
		G_SprList[2].type = UIBasicSprite.Type.Sliced;
		G_SprList[2].flip = UIBasicSprite.Flip.Nothing;
	}

	/// <summary>
	/// A shallower sink than the death penalty, 0.7 * sizeH, and only sprite 2 is put in fill mode;
	/// sprite 1 keeps whatever type it already has.
	/// </summary>
	public IEnumerator SetOffsetSinkMoveTenshoJizaiNoJutsu(float duration = 0.5f)
	{
		float speedRate = duration;
		G_MoveST = Vector2.zero;
		G_MoveED = new Vector2(0f, 0f - SeqBattle.GetChrStatus(G_ObjIndex).sizeH * 0.7f);
		G_MoveSPD = speedRate;
		G_MoveFRM = 0f;
		G_SprList[2].type = UIBasicSprite.Type.Filled;
		G_SprList[2].fillAmount = 1f;
		G_SprList[2].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[2].invert = true;
		yield return StartCoroutine(_StartSinkMoveOffsetTenshoJizaiNoJutsu(duration));
	}

	private IEnumerator _StartSinkMoveOffsetTenshoJizaiNoJutsu(float duration)
	{
		// Offset and sprite 2 fill share one duration, so the sinking stops just as sprite 2
		// reaches 0.52; nothing here restores it, SetOffsetSurfaceMoveTenshoJizaiNoJutsu does
		// that.
		StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			SetOffsetPos(NORVIRIX.Fade.Lerp(G_MoveST, G_MoveED, _t, NORVIRIX.Easing.Linear));
		}, duration));
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(1f, 0.52f, _t, NORVIRIX.Easing.Linear);
		}, duration));
	}

	public void SetOffsetSurfaceMoveTenshoJizaiNoJutsu()
	{
		G_SprList[1].fillAmount = 1f;
		G_SprList[2].fillAmount = 1f;
		SetOffsetPos(Vector3.zero);
		G_SprList[1].type = UIBasicSprite.Type.Sliced;
		G_SprList[1].flip = UIBasicSprite.Flip.Nothing;
		G_SprList[2].type = UIBasicSprite.Type.Sliced;
		G_SprList[2].flip = UIBasicSprite.Flip.Nothing;
	}

	/// <summary>
	/// Sets up a sneak that sinks 4.5 * sizeH with both sprites full and inverted, and only records
	/// it through SetConf(CONF_DSSNEAK); the animation itself is started by
	/// _ChrBallSub_OFFSETSNEAKMOVE.
	/// </summary>
	public void SetOffsetSneakMove(float _spd = 1f)
	{
		G_MoveST = Vector2.zero;
		G_MoveED = new Vector2(0f, 0f - SeqBattle.GetChrStatus(G_ObjIndex).sizeH * 4.5f);
		G_MoveSPD = _spd;
		G_MoveFRM = 0f;
		G_SprList[1].type = UIBasicSprite.Type.Filled;
		G_SprList[1].fillAmount = 1f;
		G_SprList[1].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[1].invert = true;
		G_SprList[2].type = UIBasicSprite.Type.Filled;
		G_SprList[2].fillAmount = 1f;
		G_SprList[2].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[2].invert = true;
		SetConf(CONF_STS.CONF_DSSNEAK);
	}

	/// <summary>
	/// Moves the state on to CONF_DSSNEAK_WAIT right after starting the coroutine, so it no longer
	/// reads CONF_DSSNEAK; _StartSnekMoveOffset sets CONF_READY at the end.
	/// </summary>
	private void _ChrBallSub_OFFSETSNEAKMOVE()
	{
		StartCoroutine(_StartSnekMove());
		SetConf(CONF_STS.CONF_DSSNEAK_WAIT);
	}

	private IEnumerator _StartSnekMove()
	{
		StartCoroutine(_StartSnekMoveOffset());
		// Here G_MoveSPD is the length of the offset move in seconds, unlike the rate-per-second
		// use in _ChrBallSub_RAINTAILCORNERJUMP.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			SetOffsetPos(NORVIRIX.Fade.Lerp(G_MoveST, G_MoveED, _t, NORVIRIX.Easing.Linear));
		}, G_MoveSPD));
	}

	private IEnumerator _StartSnekMoveOffset()
	{
		NORVIRIX.Fade _tmpfade = new NORVIRIX.Fade();
		// Each fill step lasts G_MoveSPD / 2.8: with _spd 1 that is about 0.357 s, and sprite 2
		// passes 0.52 after about 0.171 s.
		float _f = G_MoveSPD / 2.8f;
		bool _FadeStopFlag1 = false;
		StartCoroutine(_tmpfade.FloatFade_Stoppable(delegate(float _t)
		{
			if (_FadeStopFlag1)
			{
				_tmpfade.StopCurrentFade();
			}
			else
			{
				G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
			}
		}, _f));
		// Sprite 1 only starts emptying once sprite 2 is past its 0.52 mark.
		while (G_SprList[2].fillAmount > 0.52f)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		Coroutine fade2 = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_SprList[1].fillAmount = NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
		}, _f));
		while (G_SprList[1].fillAmount > 0.8f)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// Sprite 1 reaches 0.8 about 0.68 of a step after the sprite 2 fade began, so that fade
		// still has time left and would keep writing; the flag makes its next callback stop it,
		// and sprite 2 is then cleared.
		_FadeStopFlag1 = true;
		G_SprList[2].fillAmount = 0f;
		yield return fade2;
		// READY comes after about 1.48 steps, roughly 0.53 of G_MoveSPD, so with these durations
		// the state is ready while the offset move in _StartSnekMove still runs.
		SetConf(CONF_STS.CONF_READY);
	}

	/// <summary>
	/// Sets the surfacing move back up from 4.5 * sizeH below; it leaves the sprite types alone, so
	/// the fills in _StartSurfaceOffset only show while the sprites are still Filled, as after a
	/// sneak.
	/// </summary>
	public void SetOffsetSurfaceMove(float _spd = 1f)
	{
		G_MoveST = new Vector2(0f, 0f - SeqBattle.GetChrStatus(G_ObjIndex).sizeH * 4.5f);
		G_MoveED = Vector2.zero;
		G_MoveSPD = _spd;
		G_MoveFRM = 0f;
		SetConf(CONF_STS.CONF_DSSURFACE);
	}

	/// <summary>
	/// Uses the same CONF_DSSNEAK_WAIT state as the sneak while its coroutines run.
	/// </summary>
	private void _ChrBallSub_OFFSETSURFACEMOVE()
	{
		StartCoroutine(_StartSurfaceMove());
		SetConf(CONF_STS.CONF_DSSNEAK_WAIT);
	}

	private IEnumerator _StartSurfaceMove()
	{
		StartCoroutine(_StartSurfaceOffset());
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			SetOffsetPos(NORVIRIX.Fade.Lerp(G_MoveST, G_MoveED, _t, NORVIRIX.Easing.Linear));
		}, G_MoveSPD));
	}

	private IEnumerator _StartSurfaceOffset()
	{
		NORVIRIX.Fade _tmpfade = new NORVIRIX.Fade();
		// With _spd 1 each fill takes 0.4 s: after the 0.15 s pause sprite 1 reaches 0.65 at about
		// 0.41 s, and sprite 2 fills from then to about 0.81 s, inside the 1 s offset move.
		float _f = G_MoveSPD / 2.5f;
		bool _FadeStopFlag1 = false;
		// The sprites keep their current fill for the first 0.15 s of the offset move.
		yield return this.WaitForFixedSeconds(0.15f);
		StartCoroutine(_tmpfade.FloatFade_Stoppable(delegate(float _t)
		{
			if (_FadeStopFlag1)
			{
				_tmpfade.StopCurrentFade();
			}
			else
			{
				G_SprList[1].fillAmount = NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.Linear);
			}
		}, _f));
		while (G_SprList[1].fillAmount < 0.65f)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		Coroutine fade2 = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.Linear);
		}, _f));
		yield return fade2;
		// Only the types are reset here; both fill amounts end at the values their fades left.
		G_SprList[1].type = UIBasicSprite.Type.Sliced;
		G_SprList[1].flip = UIBasicSprite.Flip.Nothing;
		G_SprList[2].type = UIBasicSprite.Type.Sliced;
		G_SprList[2].flip = UIBasicSprite.Flip.Nothing;
		SetConf(CONF_STS.CONF_READY);
	}

	/// <summary>
	/// Jumps from the current local position to the top of the given corner post; G_MoveSPD is a
	/// rate here, so the default 2 finishes in about 0.5 s. The height 160 goes to G_JumpBody,
	/// while the shadow target and offset fields are only stored.
	/// </summary>
	public void SetRainTailCornerJump(NIKU_ENUMS.ROPEINF _postid, float _spd = 2f)
	{
		G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_StartPOS = G_MoveST;
		G_MoveED = NIKU_DATA.ComboPostTop[(int)_postid];
		G_ShadowMoveED = NIKU_DATA.MountainPostShadowArea[(int)_postid];
		G_MoveSPD = _spd;
		G_MoveFRM = 0f;
		G_MoveRopePost = _postid;
		G_MoveOffsetST = new Vector2(0f, 50f);
		G_MoveOffsetED = new Vector2(0f, 200f);
		G_JumpBody.SetJump(160f, G_MoveSPD, 1);
		SetConf(CONF_STS.CONF_RAINTAILCORNERJUMP);
	}

	private void _ChrBallSub_RAINTAILCORNERJUMP()
	{
		float _posX = 0f;
		float _posY = 0f;
		// Advances progress by elapsed time times the rate; on reaching 1 it plays SE_24 and
		// returns before writing a position, so the last position set is the one from the step
		// before.
		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1f)
		{
			SoundManagerUI.Instance.PlaySE(SeId.SE_24);
			G_MoveWait = 0f;
			SetConf(CONF_STS.CONF_READY);
			return;
		}
		// Linear interpolation in x and y; z keeps the transform's current depth.
		_posX = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
		_posY = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
		Vector3 _pos = new Vector3(_posX, _posY, G_Transform.localPosition.z);
		SeqBattle.SetCharaPosi(G_ObjIndex, _pos);
	}

	/// <summary>
	/// Runs _num * 2 + 1 jitters 0.02 s apart, each a random x and y offset within plus or minus
	/// _value * 2 from zero rather than from the previous jitter. For example _num 3 and _value 1.5
	/// give 7 jitters of up to 3 units over about 0.14 s; a negative _num skips the loop.
	/// </summary>
	public IEnumerator MixerShake(int _num, double _value)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int _Bound = _num * 2;
		for (float _gul = 0f; _Bound > -1; _Bound--)
		{
			_gul = (float)(_value * 2.0);
			G_TransChrBase.localPosition = Vector3.zero;
			float _rand_x = (float)NikuMath.GetRandF(0f - _gul, _gul);
			float _rand_y = (float)NikuMath.GetRandF(0f - _gul, _gul);
			G_TransChrBase.localPosition = new Vector3(G_TransChrBase.localPosition.x + _rand_x, G_TransChrBase.localPosition.y + _rand_y, G_TransChrBase.localPosition.z);
			yield return this.WaitForFixedSeconds(0.02f);
		}
		// Ends at zero so the shake leaves no displacement behind.
		G_TransChrBase.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Makes a hidden copy of the character base under the same parent, layer and scale, with every
	/// child UISprite at alpha 0.6; the caller must activate it, and a failed instantiation returns
	/// null.
	/// </summary>
	public GameObject CloneMyChrImg()
	{
		GameObject val = null;
		val = (UnityEngine.Object.Instantiate(G_TransChrBase.gameObject, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);
		if (val != null)
		{
			NGUITools.SetLayer(val, G_TransChrBase.gameObject.layer);
			val.transform.parent = G_TransChrBase.parent;
			val.transform.localScale = G_TransChrBase.localScale;
			val.transform.localPosition = Vector3.zero;
			UISprite[] componentsInChildren = val.GetComponentsInChildren<UISprite>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].alpha = 0.6f;
			}
			val.SetActive(false);
		}
		return val;
	}

	/// <summary>
	/// Sets G_ElectricDir to ROPE_LT when x is at or below 0 and ROPE_RT otherwise, then refreshes
	/// the display every 0.1 s for about 3.5 s.
	/// </summary>
	public IEnumerator _SetElectoricStatus()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_ElectricTime = 0.1f;
		G_ElectricCnt = 0;
		if (GetPos().x <= 0f)
		{
			G_ElectricDir = NIKU_ENUMS.ROPEINF.ROPE_LT;
		}
		else
		{
			G_ElectricDir = NIKU_ENUMS.ROPEINF.ROPE_RT;
		}
		SoundManagerUI.Instance.PlaySE(SeId.SE_51);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.ELECTORIC);
		float _time = 3.5f;
		// Each step waits 0.1 seconds and counts the time down by 0.1, as the variant below does.
		while (_time >= 0f)
		{
			// Counting 3.5 down by 0.1 gives about 36 passes; float rounding decides whether the
			// pass at zero runs.
			yield return this.WaitForFixedSeconds(0.1f);
			_UpdateChrDisp();
			_time -= 0.1f;
		}
		// Clears the electric fields but leaves the ELECTORIC pattern set;
		// _SetRakuraiElectoricStatus also returns to WAIT and idle.
		G_ElectricCnt = 0;
		G_ElectricTime = 0.1f;
		G_ElectricDir = NIKU_ENUMS.ROPEINF.ROPE_NONE;
	}

	/// <summary>
	/// _init false turns on soft clipping with center y at _y and the fourth component 180; _init
	/// true puts center y at 0, the fourth component at 200 and turns clipping off. In both, the
	/// third component takes the previous fourth.
	/// </summary>
	public void SetHeadRingDives(bool _init = true, float _y = 0f)
	{
		if (!_init)
		{
			// Clipping is only assigned when it differs from the wanted mode.
			if (G_BasePanel.clipping != UIDrawCall.Clipping.SoftClip)
			{
				G_BasePanel.clipping = UIDrawCall.Clipping.SoftClip;
			}
			G_BasePanel.baseClipRegion = new Vector4(G_BasePanel.baseClipRegion.x, _y, G_BasePanel.baseClipRegion.w, 180f);
		}
		else
		{
			G_BasePanel.baseClipRegion = new Vector4(G_BasePanel.baseClipRegion.x, 0f, G_BasePanel.baseClipRegion.w, 200f);
			if (G_BasePanel.clipping != UIDrawCall.Clipping.None)
			{
				G_BasePanel.clipping = UIDrawCall.Clipping.None;
			}
		}
	}

	/// <summary>
	/// Same steps as _SetElectoricStatus but for 3 s, about 31 passes, ending with the WAIT pattern
	/// and ChgChrIdleON.
	/// </summary>
	public IEnumerator _SetRakuraiElectoricStatus()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		G_ElectricTime = 0.1f;
		G_ElectricCnt = 0;
		if (GetPos().x <= 0f)
		{
			G_ElectricDir = NIKU_ENUMS.ROPEINF.ROPE_LT;
		}
		else
		{
			G_ElectricDir = NIKU_ENUMS.ROPEINF.ROPE_RT;
		}
		SoundManagerUI.Instance.PlaySE(SeId.SE_51);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.ELECTORIC);
		float _time = 3f;
		while (_time >= 0f)
		{
			yield return this.WaitForFixedSeconds(0.1f);
			_UpdateChrDisp();
			_time -= 0.1f;
		}
		G_ElectricCnt = 0;
		G_ElectricTime = 0.1f;
		G_ElectricDir = NIKU_ENUMS.ROPEINF.ROPE_NONE;
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		ChgChrIdleON();
	}

	/// <summary>
	/// Hides the given number of pixels of sprite 2's atlas height: height 130 with 13 pixels gives
	/// fill 0.9, and the default 0 shows it whole.
	/// </summary>
	public void ShisaJawsInit(float mustBeHiddenPixelSize = 0f)
	{
		int height = G_SprList[2].GetAtlasSprite().height;
		float fill = 1f - mustBeHiddenPixelSize / (float)height;
		G_SprList[2].type = UIBasicSprite.Type.Filled;
		G_SprList[2].fillAmount = fill;
		G_SprList[2].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[2].invert = true;
	}

	/// <summary>
	/// Closes from mustBeHiddenPixelSize to maxHiddenPixelSize hidden: with height 130 and the
	/// defaults, the fill goes from 1 to 1 - 65 / 130 = 0.5 over duration.
	/// </summary>
	public IEnumerator ShisaJawsBite(float duration = 1f, float mustBeHiddenPixelSize = 0f, float maxHiddenPixelSize = 65f)
	{
		int height = G_SprList[2].GetAtlasSprite().height;
		float maxFill = 1f - mustBeHiddenPixelSize / (float)height;
		G_SprList[2].type = UIBasicSprite.Type.Filled;
		G_SprList[2].fillAmount = maxFill;
		G_SprList[2].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[2].invert = true;
		yield return StartCoroutine(ShisaJawsBite_Inner(duration, 1f - maxHiddenPixelSize / (float)height, maxFill));
	}

	private IEnumerator ShisaJawsBite_Inner(float duration, float fillAmount, float maxFillAmount)
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(maxFillAmount, fillAmount, _t, NORVIRIX.Easing.Linear);
		}, duration));
	}

	/// <summary>
	/// Reverse of ShisaJawsBite: sprite 2 jumps to the maxHiddenPixelSize fill and opens back to
	/// the mustBeHiddenPixelSize fill.
	/// </summary>
	public IEnumerator ShisaJawsOpen(float duration = 1f, float mustBeHiddenPixelSize = 0f, float maxHiddenPixelSize = 65f)
	{
		int height = G_SprList[2].GetAtlasSprite().height;
		float maxFill = 1f - mustBeHiddenPixelSize / (float)height;
		float fill = 1f - maxHiddenPixelSize / (float)G_SprList[2].GetAtlasSprite().height;
		G_SprList[2].type = UIBasicSprite.Type.Filled;
		G_SprList[2].fillAmount = fill;
		G_SprList[2].fillDirection = UIBasicSprite.FillDirection.Vertical;
		G_SprList[2].invert = true;
		yield return StartCoroutine(ShisaJawsOpen_Inner(duration, fill, maxFill));
	}

	private IEnumerator ShisaJawsOpen_Inner(float duration, float fillAmount, float maxFillAmount)
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			G_SprList[2].fillAmount = NORVIRIX.Fade.Lerp(fillAmount, maxFillAmount, _t, NORVIRIX.Easing.Linear);
		}, duration));
	}

	/// <summary>
	/// Undoes the jaws setup on sprite 2 only and zeroes the offset; sprite 1 is not touched.
	/// </summary>
	public void ShisaJawsResetSink()
	{
		G_SprList[2].fillAmount = 1f;
		SetOffsetPos(Vector3.zero);
		G_SprList[2].type = UIBasicSprite.Type.Sliced;
		G_SprList[2].flip = UIBasicSprite.Flip.Nothing;
	}

	/// <summary>
	/// Makes a hidden copy of the head image under _target and on its layer, shown with the
	/// "damage_head" sprite at 0.7 times the character size; depth 102 unless _isNormalDepth.
	/// </summary>
	public GameObject AriDangoCloneMyChrImg(GameObject _target, bool _isNormalDepth = false)
	{
		GameObject val = UnityEngine.Object.Instantiate(G_TransHeadImg.gameObject);
		if (val != null)
		{
			NGUITools.SetLayer(val, _target.layer);
			val.transform.parent = _target.transform;
			float charaSize = RingCashManager.GetCharaSize(G_ObjIndex);
			UISprite component = val.GetComponent<UISprite>();
			if ((bool)component)
			{
				component.spriteName = "damage_head";
				component.MakePixelPerfect();
				if (!_isNormalDepth)
				{
					component.depth = 102;
				}
			}
			val.transform.localScale = new Vector3(charaSize * 0.7f, charaSize * 0.7f, 1f);
			val.transform.localPosition = Vector3.zero;
			val.SetActive(false);
		}
		return val;
	}

	/// <summary>
	/// Only records the move and sets CONF_COMMONMOVE; IsCommonMoveFinish and WaitForConfReady can
	/// then be used to track it.
	/// </summary>
	public void SetCommonMove(Vector2 _st, Vector2 _ed, float _spd = 1f)
	{
		G_MoveST = _st;
		G_MoveED = _ed;
		G_MoveSPD = _spd;
		G_MoveFRM = 0f;
		SetConf(CONF_STS.CONF_COMMONMOVE);
	}

	public void SetCommonMoveTo(Vector2 _ed, float _spd = 1f)
	{
		SetCommonMove(GetPos(), _ed, _spd);
	}

	/// <summary>
	/// Stores the arc height in G_MoveVAL and passes 131072 to SeqBattle.SetCharaStatus before
	/// switching to CONF_COMMONJUMP.
	/// </summary>
	public void SetCommonJump(Vector2 _st, Vector2 _ed, float _height, float _speed)
	{
		G_MoveST = _st;
		G_MoveED = _ed;
		G_MoveSPD = _speed;
		G_MoveFRM = 0f;
		G_MoveVAL = _height;
		SeqBattle.SetCharaStatus(G_ObjIndex, 131072uL);
		SetConf(CONF_STS.CONF_COMMONJUMP);
	}

	/// <summary>
	/// With start and end both at the current position this jumps in place.
	/// </summary>
	public void SetCommonJump(float _height, float _speed)
	{
		SetCommonJump(GetPos(), GetPos(), _height, _speed);
	}

	public void SetCommonJumpTo(Vector2 _ed, float _height, float _speed)
	{
		SetCommonJump(GetPos(), _ed, _height, _speed);
	}

	/// <summary>
	/// Always yields one fixed update before the first check, so it never returns at once even if
	/// the state is already ready.
	/// </summary>
	public IEnumerator WaitForConfReady()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while (!IsConfReady())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	public void SetOffsetMove(Vector2 _st, Vector2 _ed, float _spd = 1f)
	{
		G_MoveST = _st;
		G_MoveED = _ed;
		G_MoveSPD = _spd;
		G_MoveFRM = 0f;
		SetConf(CONF_STS.CONF_OFFSETMOVE);
	}

	/// <summary>
	/// Starts from GetOffsetPos rather than GetPos, so it moves only the offset.
	/// </summary>
	public void SetOffsetMoveTo(Vector2 _ed, float _spd = 1f)
	{
		SetOffsetMove(GetOffsetPos(), _ed, _spd);
	}

	public void SetCommonJumpTurn(Vector2 _st, Vector2 _ed, float _height, float _speed, float _stang = 0f, float _edang = 0f, int _loopCnt = 0)
	{
		G_MoveST = _st;
		G_MoveED = _ed;
		G_MoveSPD = _speed;
		G_MoveFRM = 0f;
		G_MoveVAL = _height;
		G_TurnST = _stang;
		G_TurnED = _edang;
		G_TurnAng = (float)NikuMath.GetRot2RotVal(G_TurnST, G_TurnED);
		// _loopCnt adds full turns in the direction of G_TurnAng's sign: -90 with 2 loops becomes
		// -810 and 90 becomes 810; a turn of 0 counts as positive.
		if (_loopCnt != 0)
		{
			if (G_TurnAng < 0f)
			{
				G_TurnAng -= 360f * (float)_loopCnt;
			}
			else
			{
				G_TurnAng += 360f * (float)_loopCnt;
			}
		}
		SeqBattle.SetCharaStatus(G_ObjIndex, 131072uL);
		SetConf(CONF_STS.CONF_COMMONJUMPTURN);
	}

	public void SetCommonJumpTurnTo(Vector2 _ed, float _height, float _speed, float _edang = 0f, int _loopCnt = 0)
	{
		// The start angle is read from the local Euler angle around z, in degrees.
		SetCommonJumpTurn(GetPos(), _ed, _height, _speed, G_TransChara.localEulerAngles.z, _edang, _loopCnt);
	}

	/// <summary>
	/// Rotation only: G_MoveST and G_MoveED keep their previous values, while G_MoveFRM restarts at
	/// 0.
	/// </summary>
	public void SetCommonRot(float _stang, float _edang, float _speed)
	{
		G_MoveFRM = 0f;
		G_MoveSPD = _speed;
		G_TurnST = _stang;
		G_TurnED = _edang;
		G_TurnAng = (float)NikuMath.GetRot2RotVal(G_TurnST, G_TurnED);
		SetConf(CONF_STS.CONF_COMMONROT);
	}

	/// <summary>
	/// SetCommonMove / SetCommonJump / SetCommonJumpTurn の移動が終点まで進んだか
	/// </summary>
	public bool IsCommonMoveFinish()
	{
		// SetCommonMove, SetCommonJump, SetCommonJumpTurn, SetCommonRot, SetOffsetMove and the
		// corner jump all reset G_MoveFRM to 0, so any of them makes this false again until the
		// counter reaches 1.
		return G_MoveFRM >= 1.0f;
	}

	/// <summary>
	/// 山越えジャンプ: _st から _ed へ跳び下がり、_post のコーナーポストへ跳び乗って、そこから _backSt へ跳び降りる.
	/// ポストから跳び降りる間が CONF_JUMPING. _backEd が _ed と違うときは最後に _backSt から _backEd へもう一跳びする.
	/// _time は一跳びの秒数、_height は跳びの高さ. 全て終わると CONF_READY.
	/// </summary>
	public void SetMountainJump(Vector2 _st, Vector2 _ed, Vector2 _backSt, Vector2 _backEd, NIKU_ENUMS.ROPEINF _post, float _time, float _height)
	{
		// CONF_FADE holds for the first two arcs, until _MountainJump switches to CONF_JUMPING.
		SetConf(CONF_STS.CONF_FADE);
		StartCoroutine(_MountainJump(_st, _ed, _backSt, _backEd, NIKU.PostPosList[(int)_post], _time, _height));
	}

	private IEnumerator _MountainJump(Vector2 _st, Vector2 _ed, Vector2 _backSt, Vector2 _backEd, Vector2 _postPos, float _time, float _height)
	{
		// Each arc lasts _time, so the whole jump takes 3 * _time, or 4 * _time with the extra
		// hop.
		yield return StartCoroutine(_MountainJumpArc(_st, _ed, _time, _height));
		yield return StartCoroutine(_MountainJumpArc(_ed, _postPos, _time, _height));
		SetConf(CONF_STS.CONF_JUMPING);
		yield return StartCoroutine(_MountainJumpArc(_postPos, _backSt, _time, _height));
		if (_backEd != _ed)
		{
			yield return StartCoroutine(_MountainJumpArc(_backSt, _backEd, _time, _height));
		}
		SetConf(CONF_STS.CONF_READY);
	}

	// COMMONJUMP と同じ弧: 進み具合 0..1 を 0..180 度に当てた sin で高さを足す
	private IEnumerator _MountainJumpArc(Vector2 _from, Vector2 _to, float _time, float _height)
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			// The height follows sin(pi * t): with _height 80 it is about 56.6 at t 0.25 and 80 at
			// t 0.5, then falls back toward 0.
			SetOffsetPos(new Vector2(0f, _height * Mathf.Sin(_t * Mathf.PI)));
			Vector2 _pos = Vector2.Lerp(_from, _to, _t);
			SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(_pos.x, _pos.y, G_Transform.localPosition.z));
		}, _time));
		// Zeroes the offset after the fade so no height from the last callback carries into the
		// next arc.
		SetOffsetPos(Vector2.zero);
	}
}
