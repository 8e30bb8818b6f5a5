/*
 * Fills the base class's per-beak lists with random approach paths. Each bite starts 437 units out
 * along a random direction, moves in to 207 units and returns to 437 along the same line.
 */
using UnityEngine;
using Holoville.HOTween;

class DragonBiteRandomBite : CrowBeakRandomPeck
{
  public override void PrepareVariables()
  {
    // Clearing first lets the method run again without keeping old entries, and afterwards entry i
    // of each list belongs to beak i.
    maskStartingPosition.Clear();
    peckMovementParms.Clear();
    returnMovementParms.Clear();

    for (int i = 0; i < NumberOfBeaks; i++)
    {
      float angleZ = UnityEngine.Random.Range(30f, 150f) * ((UnityEngine.Random.Range(0, 2) != 0) ? 1 : -1);
      Vector3 normal = Vector3Extensions.GetZRotated(Vector3.right, angleZ + 90.0f);

      // All three positions share one direction from the centre, so each bite travels 230 units in
      // and back out.
      Vector3 startingPosition = normal * 437f;
      Vector3 endPosition = normal * 207f;
      Vector3 exitPosition = normal * 437f;

      maskStartingPosition.Add(startingPosition);
      peckMovementParms.Add(new TweenParms().Prop("localPosition", endPosition));
      returnMovementParms.Add(new TweenParms().Prop("localPosition", exitPosition));
    }
  }
}
