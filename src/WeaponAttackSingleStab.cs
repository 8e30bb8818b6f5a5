/*
 * Plays one knife stab. The sprite is set to a full, opaque vertical fill, then moved along the
 * peck tween for 0.1 s while a parallel fill tween shortens it. The hit effect is reported once
 * the move finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

class WeaponAttackSingleStab : CrowBeakSinglePeck
{
  const float StabTime = 0.05f;

  #region Public

  public override IEnumerator PlayPeck(CrowBeakRandomPeck.CrowBeakPeckProperties peckProp, Action<int, Vector2> hitEffect)
  {
    // These fill settings are applied on every peck, so a sprite left part-filled or faded by an
    // earlier peck starts full and opaque again.
    CrowBeak.type = UIBasicSprite.Type.Filled;
    CrowBeak.fillAmount = 1f;
    CrowBeak.fillDirection = UIBasicSprite.FillDirection.Vertical;
    CrowBeak.invert = true;
    CrowBeak.alpha = 1f;

    // Started without waiting: the fill tween begins at about 0.025 s and its 0.05 s run ends near
    // 0.075 s, inside the 0.1 s move.
    StartCoroutine(Stab());

    var coroutineList = new List<Coroutine>();
    coroutineList.Add
    (
      StartCoroutine
      (
        HOTween.To
        (
          CrowBeak.gameObject.transform,
          0.1f,
          peckProp.PeckAnimationParameter
        ).WaitForCompletion()
      )
    );

    yield return this.WaitForCoroutineGroup(coroutineList);
    // The hit callback receives the peck's Id and a zero offset.
    hitEffect.Call(peckProp.Id, Vector2.zero);
  }

  #endregion

  #region Privates

  IEnumerator Stab()
  {
    yield return this.WaitForFixedSeconds(0.024999999f);
    yield return StartCoroutine
    (
      HOTween.To
      (
        CrowBeak,
        StabTime,
        new TweenParms().Prop("fillAmount", 0.6f)
      ).WaitForCompletion()
    );
  }

  #endregion
}
