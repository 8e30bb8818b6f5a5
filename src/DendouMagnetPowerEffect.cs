/*
 * Lays out and plays two mirrored chains of arrow segments, one above and one below a start point,
 * that trace a rectangle and then reach for a target character. Initialize places and rotates four
 * segments per chain on the side given by isAtkRight. StartAnimationExec runs the top and bottom
 * chains in parallel and ends when both are done. Within a chain each segment grows in turn, and
 * the last one is aimed at the target through StartAnimationLastExec. Each list must hold at least
 * four entries, since indexes 0 to 3 are used directly.
 */
using NORVIRIX;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

[RequireComponent(typeof(UIWidget))]
public class DendouMagnetPowerEffect : MonoBehaviour {
  [SerializeField]
  GameObject startObj;

  [SerializeField]
  List<DendouMagnetPowerPartEffect> topMagnetPowerList;

  [SerializeField]
  List<DendouMagnetPowerPartEffect> bottomMagnetPowerList;

  Vector3 targetPos {
    get;
    set;
  }

  UIWidget widget {
    get {
      return this.GetComponent<UIWidget>();
    }
  }

  /// <summary>
  /// For isAtkRight the top path runs from (310, 0) up to (310, 360), across to (-310, 360) and
  /// down to (-310, 0). The other branch mirrors these x values and rotations, and the bottom chain
  /// mirrors the y values.
  /// </summary>
  public void Initialize(bool isAtkRight) {
    if (isAtkRight) {
      // 矢印の始点
      this.startObj.transform.localPosition = new Vector3(310f, 0);

      // Topの矢印
      this.topMagnetPowerList[0].transform.localPosition = new Vector3(310f, 0); // 右
      this.topMagnetPowerList[1].transform.localPosition = new Vector3(310f, 360);
      this.topMagnetPowerList[1].transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
      this.topMagnetPowerList[2].transform.localPosition = new Vector3(-310, 360);
      this.topMagnetPowerList[3].transform.localPosition = new Vector3(-310f, 0); // 左
      this.topMagnetPowerList[3].transform.localRotation = Quaternion.Euler(0f, 0f, -90f);

      // Bottomの矢印
      this.bottomMagnetPowerList[0].transform.localPosition = new Vector3(310f, 0); // 右
      this.bottomMagnetPowerList[1].transform.localPosition = new Vector3(310f, -360);
      this.bottomMagnetPowerList[1].transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
      this.bottomMagnetPowerList[2].transform.localPosition = new Vector3(-310, -360);
      this.bottomMagnetPowerList[3].transform.localPosition = new Vector3(-310f, 0); // 左
      this.bottomMagnetPowerList[3].transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
    } else {
      // 矢印の始点
      this.startObj.transform.localPosition = new Vector3(-310, 0);

      // Topの矢印
      this.topMagnetPowerList[0].transform.localPosition = new Vector3(-310f, 0);
      this.topMagnetPowerList[1].transform.localPosition = new Vector3(-310, 360);
      this.topMagnetPowerList[1].transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
      this.topMagnetPowerList[2].transform.localPosition = new Vector3(310, 360);
      this.topMagnetPowerList[3].transform.localPosition = new Vector3(310f, 0);
      this.topMagnetPowerList[3].transform.localRotation = Quaternion.Euler(0f, 0f, 90f);

      // Bottomの矢印
      this.bottomMagnetPowerList[0].transform.localPosition = new Vector3(-310f, 0);
      this.bottomMagnetPowerList[1].transform.localPosition = new Vector3(-310, -360);
      this.bottomMagnetPowerList[1].transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
      this.bottomMagnetPowerList[2].transform.localPosition = new Vector3(310, -360);
      this.bottomMagnetPowerList[3].transform.localPosition = new Vector3(310f, 0);
      this.bottomMagnetPowerList[3].transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
    }
  }

  [ContextMenu("Execute")]
  public IEnumerator StartAnimationExec(ChrStatus targetStatus) {
    var coList = new List<Coroutine>();

    coList.Add(StartCoroutine(this.StartTopAnimation(targetStatus)));
    coList.Add(StartCoroutine(this.StartBottomAnimation(targetStatus)));

    yield return this.WaitForCoroutineGroup(coList);
  }

  /// <summary>
  /// The lengths match the layout: 360 is the climb from y 0 to 360 and 620 is the span from x 310
  /// to -310, so each segment ends where the next one is placed. The last segment gets a nominal 1
  /// before it is aimed at the target.
  /// </summary>
  IEnumerator StartTopAnimation(ChrStatus targetStatus) {
    yield return StartCoroutine(this.topMagnetPowerList[0].StartAnimationExec(360f));
    yield return StartCoroutine(this.topMagnetPowerList[1].StartAnimationExec(620f));
    yield return StartCoroutine(this.topMagnetPowerList[2].StartAnimationExec(360f));
    yield return StartCoroutine(this.topMagnetPowerList[3].StartAnimationExec(1f));
    // The 0.2 s pause separates the rectangle trace from the reach toward the target.
    yield return this.WaitForFixedSeconds(.2f);
    yield return StartCoroutine(this.topMagnetPowerList[3].StartAnimationLastExec(targetStatus, false));
    yield return YieldInstructionCache.WaitForEndOfFrame;
  }

  IEnumerator StartBottomAnimation(ChrStatus targetStatus) {
    yield return StartCoroutine(this.bottomMagnetPowerList[0].StartAnimationExec(360f));
    yield return StartCoroutine(this.bottomMagnetPowerList[1].StartAnimationExec(620f));
    yield return StartCoroutine(this.bottomMagnetPowerList[2].StartAnimationExec(360f));
    yield return StartCoroutine(this.bottomMagnetPowerList[3].StartAnimationExec(1f));

    yield return this.WaitForFixedSeconds(.2f);

    yield return StartCoroutine(this.bottomMagnetPowerList[3].StartAnimationLastExec(targetStatus, true));

    yield return YieldInstructionCache.WaitForEndOfFrame;
  }

  public void Update() {
  }

  /// <summary>
  /// Fades the widget's alpha from 1 to 0 over 0.2 s without being waited on; the widget property
  /// fetches the required UIWidget on each access.
  /// </summary>
  public void Hide() {
    StartCoroutine(Fade.FloatFade(
            (float _t) => {
              var alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
              widget.alpha = alpha;
            },
            .2f
    ));
  }
}
