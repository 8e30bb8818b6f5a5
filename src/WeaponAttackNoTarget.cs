/*
 * Fires a ring of twelve knives outward when there is no target. The forward animation launches
 * one knife every 0.02 s, each flying to MaxRadius at its own 30-degree step while a fill tween
 * shortens its sprite. Once all flights end, it waits one more travel time and then fades every
 * knife out together. The component and sprite lists are built lazily from knifeGOs, and
 * ResetForward restores position, alpha and fill.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;
using UnityEngine;
using Holoville.HOTween;

public class WeaponAttackNoTarget : CrowBeakGetsNowhere
{
  const int NumberOfKnives = 12;
  /// <summary>
  /// Twelve knives 30 degrees apart cover the full circle, and knifeGOs needs at least
  /// NumberOfKnives entries.
  /// </summary>
  const float AngleSpacing = 30f;
  const float KnifeTravelTime = 0.2f;
  const float KnifeStickTime = 0.03f;
  const float KnifeFadeOutTime = 0.4f;

  List<ColorObject> knifeCOs;
  List<UISprite> knifeSprites;

  [SerializeField]
  List<GameObject> knifeGOs = new List<GameObject>(NumberOfKnives);

  #region Properties

  List<ColorObject> KnifeCOs
  {
    get
    {
      if (null == knifeCOs)
      {
        // Built on first access and reused after that.
        knifeCOs = knifeGOs.Select(go => go.GetComponent<ColorObject>()).ToList();
      }
      return knifeCOs;
    }
  }

  List<UISprite> KnifeSprites
  {
    get
    {
      if (null == knifeSprites)
      {
        knifeSprites = knifeGOs.Select(go => go.GetComponent<UISprite>()).ToList();
        knifeSprites.ForEach(sprite =>
          {
            // The inverted vertical fill lets fillAmount shorten the sprite. This setup runs once,
            // when the list is first built.
            sprite.type = UIBasicSprite.Type.Filled;
            sprite.fillAmount = 1f;
            sprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
            sprite.invert = true;
          });
      }
      return knifeSprites;
    }
  }

  #endregion

  #region Public

  public override void Normalize(float parentScale)
  {
    // Z stays at 1, and a parent scale of 2 gives 0.28 in X and Y.
    var scale3D = new Vector3(0.56f / parentScale, 0.56f / parentScale, 1f);
    knifeGOs.ForEach(go =>
      {
        go.transform.localScale = scale3D;
      });
  }

  #endregion

  #region Main coroutines

  protected override IEnumerator AnimateForwardCoroutineImplementation()
  {
    var coList = new List<Coroutine>();
    for (int i = 0; i < NumberOfKnives; i++)
    {
      coList.Add(StartCoroutine(KnifeAnimation(i)));
      // The loop yields after each launch, so the last knife starts 0.22 s after the first.
      yield return this.WaitForFixedSeconds(0.02f);
    };
    yield return this.WaitForCoroutineGroup(coList);
    // The knives stay in place for one more travel time of 0.2 s before they fade.
    yield return this.WaitForFixedSeconds(KnifeTravelTime);
    yield return StartCoroutine(KnivesFadeOut());
  }

  IEnumerator KnifeAnimation(int index)
  {
    GameObject knifeGO = knifeGOs[index];
    UISprite knifeSprite = KnifeSprites[index];
    // Knife 4, for example, flies at 120 degrees.
    float angle = index * AngleSpacing;
    Vector2 direction = Vector2.up.GetRotated(angle);
    Vector3 endPosition = (Vector3)direction * MaxRadius;
    // The sprite is turned a further 180 degrees from its flight angle.
    knifeGO.transform.localRotation = Quaternion.Euler(Vector3.forward * (angle + 180f));
    knifeGO.SetActive(true);
    // The stab coroutine is not waited on, so it runs alongside the flight.
    StartCoroutine(KnifeStabAnimation(knifeSprite));
    yield return StartCoroutine
    (
      HOTween.To
      (
        knifeGO.transform,
        KnifeTravelTime,
        new TweenParms().Prop("localPosition", endPosition)
      ).WaitForCompletion()
    );
  }

  IEnumerator KnifeStabAnimation(UISprite knifeSprite)
  {
    // The 0.17 s wait plus the 0.03 s fill tween equals the 0.2 s travel time, so the sprite is
    // cut to 70% fill as the knife arrives.
    yield return this.WaitForFixedSeconds(0.17f);
    yield return StartCoroutine
    (
      HOTween.To
      (
        knifeSprite,
        KnifeStickTime,
        new TweenParms().Prop("fillAmount", 0.7f)
      ).WaitForCompletion()
    );
  }

  IEnumerator KnivesFadeOut()
  {
    List<Coroutine> coList = new List<Coroutine>();
    // Every knife fades to zero alpha over 0.4 s at the same time, and the coroutine waits for all
    // of them.
    KnifeCOs.ForEach(co =>
      {
        coList.Add(StartCoroutine
        (
          HOTween.To
          (
            co,
            KnifeFadeOutTime,
            new TweenParms().Prop("alpha", 0f)
          ).WaitForCompletion()
        ));
      });
    yield return this.WaitForCoroutineGroup(coList);
  }

  #endregion

  #region Extra settings

  protected override void ResetForward()
  {
    // Hides each knife and moves it back to the centre, then restores full alpha and fill so the
    // next run starts from the initial pose.
    knifeGOs.ForEach(go =>
      {
        go.SetActive(false);
        go.transform.localPosition = Vector3.zero;
      });
    KnifeCOs.ForEach(co => co.alpha = 1f);
    KnifeSprites.ForEach(sprite => sprite.fillAmount = 1f);
  }

  protected override void SkipForward()
  {
    // Skipping only hides the knives and leaves position, alpha and fill for ResetForward to
    // restore.
    knifeGOs.ForEach(go =>
      {
        go.SetActive(false);
      });
  }

  #endregion
}
