/*
 * Positions and animates a tusk sprite on an NGUI panel. The setters store direction, length and
 * base scale, and each calls Rescale, which combines them into ScaleTransform's scale. Initialize
 * sets render queue 4100 and frame 1, and SetPriority can replace that queue. Play steps through
 * frames 1 to 3, then eases the X stretch from 1.2 back to 1, and returns the Coroutine so callers
 * can yield on it.
 */
using UnityEngine;
using System.Collections;

public class HellBlizzardTusk : MonoBehaviour
{
  private const float tuskFullLength = 92;
  private const float normalScale = 1f;
  private const float peakScale = 1.2f;

  [SerializeField] private Transform ScaleTransform;
  [SerializeField] private Transform RotateTransform;

  [SerializeField] private UISprite TuskSprite;
  [SerializeField] private UIPanel BasePanel;

  private float baseScale = 2.5f;
  private float animationScaleX = normalScale;
  private float directionModifier = 1;
  private float yScaleModifier = 1;
  private float lengthScaleModifier = 1;

  public void SetPriority(int renderQueue)
  {
    BasePanel.renderQueue = UIPanel.RenderQueue.StartAt;
    BasePanel.startingRenderQueue = renderQueue;
  }

  public void SetBaseScale(float scale)
  {
    // Reduces to 1.4 times scale, so 1 gives 1.4 and about 1.79 gives back the 2.5 default.
    baseScale = (2.5f) * (scale / (2.5f / 1.4f));
  }

  public void SetFrame(int index)
  {
    TuskSprite.spriteName = string.Format("101-102_1_Tusk_00{0}", index);
  }

  public void SetAngle(float angle, bool isRight)
  {
    RotateTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
    directionModifier = isRight ? 1f : -1f;
    yScaleModifier = angle >= 0 ? 1f : -1f;
    Rescale();
  }

  public void SetLength(float length)
  {
    lengthScaleModifier = length / tuskFullLength;
    Rescale();
  }

  private void Rescale()
  {
    // Full length facing right, at peak 1.2 and base 2.5, gives (3.0, 2.5, 0). A negative angle
    // flips Y and a left tusk flips X.
    ScaleTransform.localScale = new Vector3(lengthScaleModifier * directionModifier * animationScaleX, normalScale * yScaleModifier) * baseScale;
  }

  public void Initialize()
  {
    BasePanel.renderQueue = UIPanel.RenderQueue.StartAt;
    BasePanel.startingRenderQueue = 4100;

    SetFrame(1);
  }

  public Coroutine Play(float duration)
  {
    return StartCoroutine(TuskAnimation(duration));
  }

  IEnumerator TuskAnimation(float duration)
  {
    animationScaleX = peakScale;
    Rescale();

    SetFrame(1);
    // The stages take 20%, 20% and 60% of duration, so Play(1) spends 0.2, 0.2 and 0.6 seconds.
    yield return this.WaitForFixedSeconds(duration * 0.2f);
    SetFrame(2);
    yield return this.WaitForFixedSeconds(duration * 0.2f);
    SetFrame(3);
    yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
    {
      animationScaleX = NORVIRIX.Fade.Lerp(peakScale, normalScale, EaseInExpo(_t), NORVIRIX.Easing.Linear);
      Rescale();
    }, duration * 0.6f));
  }

  private float EaseInElastic(float _t)
  {
    return Mathf.Sin(13 * Mathf.PI / 2 * _t) * Mathf.Pow(2, 10 * (_t - 1));
  }

  private float EaseOutElastic(float _t)
  {
    return Mathf.Sin(-13 * Mathf.PI / 2 * (_t + 1)) * Mathf.Pow(2, -10 * _t) + 1;
  }

  private float EaseInExpo(float _t)
  {
    return Mathf.Pow(2, 10 * (_t - 1));
  }
}
