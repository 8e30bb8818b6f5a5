/*
 * Builds and drops a group of falling objects onto the receiving character, then applies the hit.
 * Init stores both characters and creates ten fall objects under this transform, each with a
 * random visual and its own spread value. StartFallAnimation runs all falls in parallel, then
 * plays the impact sound and shake, shows the hit effect, applies damage, adds it to
 * execInfo.totalDamage and reparents the container.
 */
using NORVIRIX;
using Beltelio;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FullThrottleApolonPowerFallObjectContainer : MonoBehaviour {
  [SerializeField]
  FullThrottleApolonPowerFallObject fallObjectPrefab;

  List<FullThrottleApolonPowerFallObject> fallObjectList = new List<FullThrottleApolonPowerFallObject>();

  ChrStatus atkStatus;
  ChrStatus rcvStatus;

  UIPanel panel {
    get {
      return this.gameObject.GetComponent<UIPanel>();
    }
  }

  public void Init(ChrStatus atkStatus, ChrStatus rcvStatus, List<GameObject> prefabList) {
    this.atkStatus = atkStatus;
    this.rcvStatus = rcvStatus;

    const int ObjNum = 10;
    for (int ii = 0; ii < ObjNum; ii++) {
      var fallObjectInstance = Instantiate(fallObjectPrefab);
      fallObjectInstance.transform.parent = this.transform;
      fallObjectInstance.transform.Identify();
      fallObjectInstance.transform.localPosition = Vector3.zero;

      // The first argument spreads evenly from 0 to 1 across the ten objects; for example, ii = 3
      // gives 3 / 9 = 0.333.
      fallObjectInstance.Init(((float)ii / ((float)ObjNum - 1)), rcvStatus.sizeH);

      GameObject usePrefab;
      // Half the time a random entry other than the last is chosen, since Random.Range's int
      // maximum is exclusive; otherwise the last entry is used. With a single entry, both branches
      // pick it.
      if (UnityEngine.Random.Range(0, 2) == 0) {
        usePrefab = Instantiate(prefabList[UnityEngine.Random.Range(0, prefabList.Count - 1)]);
      } else {
        usePrefab = Instantiate(prefabList[prefabList.Count - 1]);
      }

      // Switches off the instanced visual's own UITweeners so they do not animate it while it
      // falls.
      usePrefab.GetComponentsInChildren<UITweener>().ForEach(aTweener => {
        aTweener.enabled = false;
      });

      fallObjectInstance.AttachObject(usePrefab);

      fallObjectList.Add(fallObjectInstance);
    }
  }

  public IEnumerator StartFallAnimation(SpAttackVar1vsBase execInfo) {
    yield return YieldInstructionCache.WaitForFixedUpdate;

    var coList = new List<Coroutine>();
    foreach (var obj in fallObjectList) {
      coList.Add(StartCoroutine(obj.StartFallAnimation()));
    }

    yield return this.WaitForCoroutineGroup(coList);

    Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 100 / 100.0f);

    BoundEffect.instance.SetBoundEx(60f, 0.5f);

    SeqBattle.Instance.FullThrottleApolonPowerHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos, atkStatus);

    var skillDmage = (int)SeqBattle.Instance.GetSkillDmage(rcvStatus.chrid);

    var resultDmg = (int)SeqBattle.Instance.BKUP_SP_UpdateDmage(rcvStatus.chrid, atkStatus.chrid, skillDmage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

    execInfo.totalDamage += resultDmg;
    SeqBattle.Instance.SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, resultDmg, false, false, true);
    rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

    // Requires a scene object named "LayerMED"; GameObject.Find returns null otherwise, and this
    // line throws.
    this.transform.parent = GameObject.Find("LayerMED").transform;
  }

  public void Hide() {
    StartCoroutine(Fade.FloatFade(
      (float _t) => {
        panel.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
      },
      .5f));
  }
}
