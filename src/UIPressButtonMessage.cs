/*
 * Turns a long press into a message. Pressing schedules Send after pressTime seconds, and
 * releasing or starting a drag cancels it. Send calls functionName on target, or on this object if
 * target is null. Unless isClickEnable is set, Send also disables this object's OnClick
 * UIButtonMessage components so the release does not also act as a click.
 */
using UnityEngine;
using System.Collections;

public class UIPressButtonMessage : MonoBehaviour
{
  public GameObject target;
  public string functionName;
  public bool isClickEnable;
  public float pressTime = 0.6f;

  void OnPress(bool isPressed)
  {
    if (isPressed == true)
    {
      Invoke("Send", pressTime);
    }
    else
    {
      CancelSend();
    }
  }

  void OnDragStart()
  {
    CancelSend();
  }

  IEnumerator CoResetClick()
  {
    // Re-enabling waits until the end of the frame, so the click that follows the release in that
    // same frame is still blocked.
    yield return YieldInstructionCache.WaitForEndOfFrame;

    if (isClickEnable == false)
    {
      SetClickEnable(true);
    }
  }

  void SetClickEnable(bool isEnable)
  {
    UIButtonMessage[] msgs = gameObject.GetComponents<UIButtonMessage>();
    foreach (UIButtonMessage msg in msgs)
    {
      if (msg.trigger == UIButtonMessage.Trigger.OnClick)
      {
        msg.enabled = isEnable;
      }
    }
  }

  void CancelSend()
  {
    CancelInvoke("Send");
    StartCoroutine(CoResetClick());
  }

  void Send()
  {
    if (string.IsNullOrEmpty(functionName))
    {
      return;
    }

    if (target == null)
    {
      target = gameObject;
    }

    target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    if (isClickEnable == false)
    {
      SetClickEnable(false);
    }
  }
}
