/*
 * Drives a character's body double through a death-penalty effect by moving and scaling a child
 * offset transform and by vertically filling the head and body sprites inherited from
 * CommonBodyDouble. Initialize must run first, since the scale and both slide distances read
 * OriginalBody. The sink coroutine slides the offset down by two body heights while the sprites
 * empty. The surface coroutine slides it back up while they refill, and the instant method sets
 * the surfaced end state with no animation.
 */
using UnityEngine;
using System.Collections;

public class DeathPenaltyBodyDouble : CommonBodyDouble {
    [SerializeField]
    Transform offsetTransform;

    public override void Initialize(ChrStatus original, bool isInFront = true)
	{
		base.Initialize (original, isInFront);

        // Scale is 0.56 × 0.7 = 0.392 times the character scale, so a chrScale of 1.5 gives 0.588.
        offsetTransform.localScale = Vector2.one * 0.56f * 0.7f * OriginalBody.chrScale;
    }

    public void SetOffsetPos(Vector2 pos)
    {
        offsetTransform.localPosition = pos;
    }

    public void SetOffsetRotZ(float angle)
    {
        // Angle is in degrees about the Z axis.
        offsetTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
    }

    public IEnumerator SetOffsetSinkMoveDeathPenalty(float duration = 0.2f)
    {
        Vector2 G_MoveST = Vector2.zero;
        // The offset ends two body heights below its rest point; a sizeH of 100 gives (0, -200).
        Vector2 G_MoveED = new Vector2(0, -OriginalBody.sizeH * 2);
        yield return StartCoroutine(_StartSinkMoveOffsetDeathPenalty(G_MoveST, G_MoveED, duration));
    }
    private IEnumerator _StartSinkMoveOffsetDeathPenalty(Vector2 G_MoveST, Vector2 G_MoveED, float duration)
    {
        yield return YieldInstructionCache.WaitForEndOfFrame;

		HeadSprite.type = UIBasicSprite.Type.Filled;
		HeadSprite.fillAmount = 1f;
		HeadSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
		HeadSprite.invert = true;
		BodySprite.type = UIBasicSprite.Type.Filled;
		BodySprite.fillAmount = 1f;
		BodySprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
		BodySprite.invert = true;
		
		duration = 1f;
		
		// The slide is not awaited and lasts 1.52 times duration. That equals the body fade (0.52)
		// plus the head fade (1.0), so the offset reaches its end as the head finishes emptying.
		StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		                                  {
			SetOffsetPos(NORVIRIX.Fade.Lerp(G_MoveST, G_MoveED, t));
			
		}, duration + 0.52f * duration));
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		                                               {
			BodySprite.fillAmount = NORVIRIX.Fade.Lerp(1f, 0.52f, t);
		}, 0.52f * duration));
		// Once its fade ends, the body drops from 0.52 straight to empty.
		BodySprite.fillAmount = 0;
		
		Coroutine cr2 = StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		                                                  {
			HeadSprite.fillAmount = NORVIRIX.Fade.Lerp(1f, 0f, t);
		}, duration));
		
		// Polled on fixed updates until the head fade has taken the head down to 0.8 or below.
		while (HeadSprite.fillAmount > 0.8f)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
        BodySprite.fillAmount = 0f;
        yield return cr2;
    }

    public IEnumerator SetOffsetSurfaceMoveDeathPenalty(float duration = 0.2f)
    {
        Vector2 G_MoveST = new Vector2(0, -OriginalBody.sizeH * 2);
        Vector2 G_MoveED = Vector2.zero;
        yield return StartCoroutine(_StartSurfaceMoveOffsetDeathPenalty(G_MoveST, G_MoveED, duration));
    }
    private IEnumerator _StartSurfaceMoveOffsetDeathPenalty(Vector2 G_MoveST, Vector2 G_MoveED, float duration)
    {
        yield return YieldInstructionCache.WaitForEndOfFrame;

		HeadSprite.type = UIBasicSprite.Type.Filled;
		HeadSprite.fillAmount = 0f;
		HeadSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
		HeadSprite.invert = true;
		BodySprite.type = UIBasicSprite.Type.Filled;
		BodySprite.fillAmount = 0f;
		BodySprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
		BodySprite.invert = true;
		
		StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		                                  {
			SetOffsetPos(NORVIRIX.Fade.Lerp(G_MoveST, G_MoveED, t));
			
		}, duration + 0.52f * duration));
		
		// Here duration is the caller's value. At the default 0.2 the head fills over 0.2 s, the
		// body over 0.104 s and the slide over 0.304 s.
		Coroutine cr2 = StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		                                                  {
			HeadSprite.fillAmount = NORVIRIX.Fade.Lerp(0f, 1f, t);
		}, duration));
		
		while (HeadSprite.fillAmount <= 0.8f)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		yield return cr2;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
		                                               {
			BodySprite.fillAmount = NORVIRIX.Fade.Lerp(0.52f, 1f, t);
		}, 0.52f * duration));
		
		// Forcing full fills and a zero offset leaves the exact rest state, whatever values the
		// fades stopped at.
		HeadSprite.fillAmount = 1f;
		BodySprite.fillAmount = 1f;
		
		SetOffsetPos(Vector3.zero);
	}
    public void SetOffsetSurfaceInstantDeathPenalty()
    {
        HeadSprite.fillAmount = 1f;
        BodySprite.fillAmount = 1f;

        SetOffsetPos(Vector3.zero);
    }
}
