/*
 * Animates one arrow segment. A back light object travels along the segment's local up axis, and
 * Update stretches the magnet object in y to match its distance (y / 500). StartAnimationExec
 * grows a segment to a given length. StartAnimationLastExec first turns the segment toward a
 * target character and grows it to that distance, then hands the target to Update so the segment
 * keeps tracking it every frame.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class DendouMagnetPowerPartEffect : MonoBehaviour {
  [SerializeField]
  GameObject magnetPowerObj;

  [SerializeField]
  GameObject backLightObj;

  [SerializeField]
  ColorObject baseObj;

  public float magnetScaleX = .0001f;

  public ChrStatus targetStatus {
    get;
    set;
  }

  bool isReverse;

  public void Awake() {
    this.magnetPowerObj.SetActive(false);
    this.backLightObj.SetActive(false);
    this.backLightObj.transform.localPosition = Vector3.zero;
  }

  public IEnumerator StartAnimationExec(float length) {
    this.magnetPowerObj.SetActive(true);
    this.backLightObj.SetActive(true);

    this.magnetScaleX = .001f;
    this.backLightObj.transform.localPosition = Vector3.right;

    yield return this.WaitForFixedSeconds(.1f);

    yield return YieldInstructionCache.WaitForFixedUpdate;

    // Duration scales with length at 1 ms per unit, so 620 takes 0.62 s. The back light then ends
    // at (0, 620, 0), which gives Update a magnet scale of 1.24.
    var posTween = HOTween.To(this.backLightObj.transform, length * .001f, new TweenParms().Prop("localPosition", Vector3.up * length));
    HOTween.To(this, length * .001f, new TweenParms().Prop("magnetScaleX", Vector3.up * length));

    yield return StartCoroutine(posTween.WaitForCompletion());

    yield return this.WaitForFixedSeconds(.02f);
  }

  public IEnumerator StartAnimationLastExec(ChrStatus targetStatus, bool isReverse) {
    this.magnetPowerObj.SetActive(true);
    this.backLightObj.SetActive(true);

    this.magnetScaleX = .001f;
    this.isReverse = isReverse;

    // ターゲットに向かってアニメーション
    var posA = this.transform.localPosition + NIKU.RING_CENTER_POS3;
    var posB = targetStatus.nowpos + (Vector3)targetStatus.chrBall.GetOffsetPos();
    var lookVector = posB - posA;
    // The 90-degree offset turns the segment so its local up axis, along which the back light
    // moves, lies on the look vector.
    var angle = lookVector.ToVector2().GetAngle() - 90;
    this.transform.localRotation = Quaternion.Euler(0, 0, angle);

    var length = Vector2.Distance(posA, posB);

    this.backLightObj.transform.localPosition = Vector3.up * 0;

    yield return this.WaitForFixedSeconds(.1f);

    yield return YieldInstructionCache.WaitForFixedUpdate;

    var posTween = HOTween.To(this.backLightObj.transform, length * .001f, new TweenParms().Prop("localPosition", Vector3.up * length));
    HOTween.To(this, length * .001f, new TweenParms().Prop("magnetScaleX", 1f));

    yield return StartCoroutine(posTween.WaitForCompletion());

    yield return this.WaitForFixedSeconds(.02f);

    // Set only after the grow tween, so Update's tracking does not overwrite the back light
    // position while the tween is still moving it.
    this.targetStatus = targetStatus;
  }

  public void Update() {
    // ターゲットの追跡処理
    if (this.targetStatus != null) {
      var posA = this.transform.localPosition + NIKU.RING_CENTER_POS3;
      var posB = targetStatus.nowpos + (Vector3)targetStatus.chrBall.GetOffsetPos();
      var lookVector = posB - posA;
      var angle = lookVector.ToVector2().GetAngle() - 90;
      this.transform.localRotation = Quaternion.Euler(0, 0, angle);

      this.backLightObj.transform.localPosition = Vector3.up * lookVector.magnitude;
    }

    var scaleY = this.backLightObj.transform.localPosition.y / 500f;

    this.magnetPowerObj.transform.localScale = new Vector3(1, scaleY, 1);
  }
}
