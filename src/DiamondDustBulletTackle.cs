/*
 * Moves a bullet in a straight line to endPos at a fixed speed, one step per fixed update, and
 * checks for hits after each step.
 */
using UnityEngine;
using System.Collections;

public abstract class DiamondDustBulletTackle : DiamondDustBulletBase
{
    protected override IEnumerator _MoveAttackPart(Vector3 startPos, Vector3 endPos, int _BulletId, int objIndex, int skillRank)
    {
        // With a fixed step of 0.02 seconds this is about 31.1 units per step.
        var movePerFrame = 1555.5555f * Time.fixedDeltaTime;
        while (BulletManager.GetBulletPos(_BulletId) != endPos.ToVector2())
        {
            var moveVector = (endPos.ToVector2() - BulletManager.GetBulletPos(_BulletId)).normalized * movePerFrame;
            yield return YieldInstructionCache.WaitForFixedUpdate;
            BulletManager.AddBulletPos(_BulletId, moveVector);
            if (_DiamondDustHitCheck(_BulletId, objIndex, skillRank))
            {
                yield return this.WaitForFixedSeconds(0.1f);
            }
            // The loop exits only on an exact position match, so snapping the last short step to
            // endPos is what ends it. A hit adds a 0.1-second pause before this check.
            if ((endPos.ToVector2() - BulletManager.GetBulletPos(_BulletId)).magnitude < movePerFrame)
            {
                BulletManager.SetBulletPos(_BulletId, endPos.ToVector2());
            }
        }
    }
}
