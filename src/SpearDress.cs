/*
 * Slides two shadow sprites found under Base toward y = 0. StartShadowAnim looks them up on first
 * use and only starts the movement once both are found.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;

public class SpearDress : MonoBehaviour
{
  bool isInit;
  Transform shadow1Trans;
  Transform shadow2Trans;

  void Awake()
  {
    isInit = false;
  }

  public void StartShadowAnim()
  {
    if (false == isInit)
      Init();

    // If either child is missing nothing plays, and the next call searches again.
    if (isInit)
      StartCoroutine(Animation());
  }

  void Init()
  {
    isInit = false;
    shadow1Trans = transform.FindChild("Base/Sprite2");
    shadow2Trans = transform.FindChild("Base/Sprite3");

    if (shadow1Trans && shadow2Trans)
      isInit = true;
  }

  IEnumerator Animation()
  {
    // Start positions are read at call time, so a repeat call during a run continues from the
    // current height.
    var startPos1 = shadow1Trans.transform.localPosition;
    StartCoroutine(Fade.FloatFade((_t) =>
    {
      shadow1Trans.transform.localPosition = new Vector3(startPos1.x, Fade.Lerp(startPos1.y, 0f, _t, Easing.QuadOut), startPos1.z);
    }, 0.35f));

    var startPos2 = shadow2Trans.transform.localPosition;
    yield return StartCoroutine(Fade.FloatFade((_t) =>
    {
      shadow2Trans.transform.localPosition = new Vector3(startPos2.x, Fade.Lerp(startPos2.y, 0f, _t, Easing.QuadOut), startPos2.z);
    }, 0.4f));
  }
}
