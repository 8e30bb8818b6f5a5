/*
 * Loops a flying visual. Each time its position tween finishes, the next loop gets a shorter
 * duration, down to a one-second floor, and it shrinks faster once ToMaxSpeed is called.
 * FinishLoop stops the restart.
 */
using UnityEngine;

public class FullThrottleApolonPowerFlyingObject : MonoBehaviour {
  [SerializeField]
  TweenPosition tweenPosition;

  [SerializeField]
  GameObject jointObj;

  bool isToMaxSpeed;
  bool isFinishLoop;

  public void AttachObject(GameObject gameObject) {
    gameObject.transform.parent = jointObj.transform;
    gameObject.transform.Identify();

    var tween = gameObject.GetComponentInChildren<UITweener>();
    if (tween != null) {
      tween.enabled = false;
    }
  }

  public void ToMaxSpeed() {
    isToMaxSpeed = true;
  }

  public void FinishLoop() {
    isFinishLoop = true;
  }

  public void OnFinishedTweenPosition() {
    var duration = tweenPosition.duration;
    // From 2 s, normal loops run 1.8, 1.62 and 1.458 s. After ToMaxSpeed they run 1.5 and 1.125 s,
    // then 1.0 s because 0.84 is clamped. A duration already below 1 s is raised to 1 s.
    if (isToMaxSpeed) {
      duration *= 0.75f;
    } else {
      duration *= 0.9f;
    }
    duration = Mathf.Max(duration, 1.0f);
    tweenPosition.duration = duration;

    if (!isFinishLoop) {
      tweenPosition.ResetToBeginning();
      tweenPosition.enabled = true;
    }
  }

  public void SetDuration(float duration) {
    tweenPosition.duration = duration;
  }
}
