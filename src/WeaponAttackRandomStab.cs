/*
 * Builds a stab path for each knife from the base class's maskRotationDegrees, and fades every
 * knife out on clean-up. Each path starts at a 576-length vector, moves to that point plus a
 * 504-length vector taken at the opposite angle, and returns to the start.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

class WeaponAttackRandomStab : CrowBeakRandomPeck
{
  #region private const

  const float KnifeHalfVerticalLength = 144f;

  #endregion

  #region public

  public override void PrepareVariables()
  {
    // Cleared first so repeated calls rebuild the lists rather than append to them.
    // maskRotationDegrees needs at least NumberOfBeaks entries.
    maskStartingPosition.Clear();
    peckMovementParms.Clear();
    returnMovementParms.Clear();

    for (int i = 0; i < NumberOfBeaks; i++)
    {
      Vector3 startingPosition = NikuMath.GetAng2Vect(576d, maskRotationDegrees[i] + 90.0f);
      // The angle for this vector is 180 degrees away from the start vector's angle.
      Vector3 endPosition = NikuMath.GetAng2Vect(504d, maskRotationDegrees[i] - 90.0f);
      maskStartingPosition.Add(startingPosition);
      peckMovementParms.Add(new TweenParms().Prop("localPosition", startingPosition + endPosition));
      returnMovementParms.Add(new TweenParms().Prop("localPosition", startingPosition));
    }
  }

  #endregion

  #region protected

  protected override IEnumerator ClearUp_Inner()
  {
    var coList = new List<Coroutine>();
    // Fades every knife in the shuffled list to zero alpha over 0.5 s in parallel, then waits for
    // all of them.
    shuffledPeckList.ForEach(cbpp =>
      {
        coList.Add(StartCoroutine
        (
          HOTween.To
          (
            cbpp.SinglePeck.CrowBeak,
            0.5f,
            new TweenParms().Prop("alpha", 0f)
          ).WaitForCompletion()
        ));
      });
    yield return this.WaitForCoroutineGroup(coList);
  }

  #endregion
}
