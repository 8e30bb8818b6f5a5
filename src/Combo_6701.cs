/*
 * Animates a segmented trunk that swings down and up twice toward a target, with a callback in
 * between. Setup aims and sizes it: the range is scaled against DEFAULT_NOSE_LENGTH, and the angle
 * decides whether the root is mirrored. StartAnimation fades BaseWidget in, runs two down-up
 * swings with the hit callback between them, then fades out. Each swing rotates RootTransform
 * along a sine curve of amplitude baseMod while every trunk part bends by trunkMod.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;


public class Combo_6701 : MonoBehaviour
{
  /// <summary>
  /// The range that gives the trunk a scale of 1.
  /// </summary>
  public const float DEFAULT_NOSE_LENGTH = 230f;

  #region Privates

  [SerializeField]
  Transform BaseTransform;
  [SerializeField]
  UIWidget BaseWidget;
  [SerializeField]
  Transform RootTransform;

  public List<UISprite> TrunkParts;

#region Settings

  /// <summary>
  /// baseMod is the peak swing of RootTransform in degrees. trunkMod is the bend of each trunk
  /// part, and Setup replaces it with 10 or -10 depending on which way the trunk faces.
  /// </summary>
  private float baseMod = 70f;
  private float trunkMod = 15f;
  private float timeScale = 400f / 1000f;

#endregion

  #endregion

  #region Publics

  public void Setup(float angle, float range)
  {
    // A range of 460 gives a trunk scale of 2.
    var trunkScale = range / DEFAULT_NOSE_LENGTH;
    // A non-negative cosine means the angle faces right, between -90 and 90 degrees. In that case
    // the base follows the angle and the root is mirrored in X. Otherwise the base turns a further
    // 180 degrees and is not mirrored, so 135 degrees becomes 315 with a positive X scale. Both
    // branches squash Y to 0.64 of the trunk scale.
    if(Mathf.Cos(angle * Mathf.Deg2Rad) >= 0)
    {
      trunkMod = 10f;
      BaseTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
      RootTransform.localScale = new Vector3(-1f * trunkScale, 0.64f * trunkScale, 1f);
    }else{
      trunkMod = -10f;
      BaseTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle + 180f));
      RootTransform.localScale = new Vector3(1f * trunkScale, 0.64f * trunkScale, 1f);
    }
  }

  public IEnumerator StartAnimation(System.Action hitCallback)
  {
    BaseWidget.alpha = 1f;
    TrunkParts.ForEach(part => part.transform.localRotation = Quaternion.Euler(0f, 0f, -trunkMod));
    // The start pose of 35 degrees equals baseMod times sin 30, which is the first value
    // Nose_MoveDown produces, so the first swing starts without a jump.
    RootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, baseMod / 2f));
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t => { BaseWidget.alpha = t; }, 0.15f));
    yield return StartCoroutine(Nose_MoveDown());
    yield return StartCoroutine(Nose_MoveUp());
    // The callback fires after the first upswing ends and before the second swing begins.
    hitCallback.Call();
    yield return StartCoroutine(Nose_MoveDown());
    yield return StartCoroutine(Nose_MoveUp());
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t => { BaseWidget.alpha = (1f - t); }, 0.1f));
  }

  private IEnumerator Nose_MoveDown()
  {
    TrunkParts.ForEach(part => part.transform
                       .localRotation = Quaternion.Euler(0f, 0f, -trunkMod));
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
                                                    {
                                                      // The eased angle runs from 30 to -90 degrees, so
                                                      // the root swings from 35 degrees (70 × 0.5) down to
                                                      // -70. The next step then rebounds to about -60.6
                                                      // degrees (70 × sin -60).
                                                      var zRot = baseMod * Mathf
                                                      .Sin(NORVIRIX.Fade.Lerp(30f, -90f, t, NORVIRIX.Easing.QuadIn) * Mathf.Deg2Rad);
                                                      RootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, zRot));
                                                    },
                                                    0.05f, true));
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
                                                    {
                                                      var zRot = baseMod * Mathf
                                                      .Sin(NORVIRIX.Fade.Lerp(-90f, -60f, t, NORVIRIX.Easing.QuadIn) * Mathf.Deg2Rad);
                                                      RootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, zRot));
                                                    },
                                                    0.01f));
    // Holds the pose for 0.05 s before the caller's next step.
    yield return this.WaitForFixedSeconds(0.05f);
  }
  private IEnumerator Nose_MoveUp()
  {
    // The parts bend the opposite way to the down stroke.
    TrunkParts.ForEach(part => part.transform
                       .localRotation = Quaternion.Euler(0f, 0f, trunkMod));
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
                                                    {
                                                      // This mirrors the down stroke: -30 to 90 degrees
                                                      // takes the root from -35 up to 70, and it then
                                                      // settles back to about 60.6.
                                                      var zRot = baseMod * Mathf
                                                      .Sin(NORVIRIX.Fade.Lerp(-30f, 90f, t, NORVIRIX.Easing.QuadIn) * Mathf.Deg2Rad);
                                                      RootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, zRot));
                                                    },
                                                    0.05f, true));
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
                                                    {
                                                      var zRot = baseMod * Mathf
                                                      .Sin(NORVIRIX.Fade.Lerp(90f, 60f, t, NORVIRIX.Easing.QuadIn) * Mathf.Deg2Rad);
                                                      RootTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, zRot));
                                                    },
                                                    0.01f));
    yield return this.WaitForFixedSeconds(0.05f);
  }

#endregion
}
