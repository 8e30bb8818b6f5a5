/*
 * Drives a timed special-attack sequence. Init spawns one fall-object container per hit character.
 * The AttackAnimation coroutine then spawns flying objects in two side containers, runs a
 * repeating hit-and-damage loop per character, spins the containers and finally plays the
 * containers' fall animations. The hit loops are steered only through the
 * hitEffectAnimationPlaying and hitEffectAnimationPause flags, which AttackAnimation and
 * RotateContainerAnimation set while the loops poll them. Init must run before AttackAnimation,
 * because it fills execInfo, chrList and fallContainerList.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

/// <summary>
/// M2演出：スーパーコンポでアポローンがゲロニモを焼き払うエフェクトのコントロール
/// </summary>
public class FullThrottleApolonPowerEffect : MonoBehaviour
{
    /// <summary>
    /// Supplies the attacker status and attack id for every hit, and collects the summed damage of
    /// all hits in totalDamage.
    /// </summary>
    private SpAttackVar1vsBase execInfo;

    private List<ChrStatus> chrList = new List<ChrStatus>();
    private List<FullThrottleApolonPowerFallObjectContainer> fallContainerList = new List<FullThrottleApolonPowerFallObjectContainer>();

    /// <summary>
    /// Set by StartHitEffectAnimation and cleared by StopHitEffectAnimation; each per-character
    /// loop exits the next time its while test reads this flag.
    /// </summary>
    private bool hitEffectAnimationPlaying;
    /// <summary>
    /// While true, the hit loops keep cycling through their waits but deal no hits or damage;
    /// RotateContainerAnimation holds it true for the whole container spin.
    /// </summary>
    private bool hitEffectAnimationPause;

    [SerializeField]
    private GameObject rightFlyingObjectContainer;
    [SerializeField]
    private GameObject leftFlyingObjectContainer;
    [SerializeField]
    private GameObject sdCharacterObj;

    [SerializeField]
    private FullThrottleApolonPowerFlyingObject flyingObjectPrefab;
    [SerializeField]
    private FullThrottleApolonPowerFallObjectContainer fallObjectContainerPrefab;
    [SerializeField]
    private List<GameObject> prefabList;

    private int FlyingObjectCount = 15;
    private float MaxInterval = 0.25f;
    private float MinInterval = 0.05f;

    /// <summary>
    /// Upper bound of the random waits in one GenerateObjectAnimation run: 15 × 0.25 = 3.75
    /// seconds, not counting its first fixed-update wait.
    /// </summary>
    private float MaxGenerateTime
    {
        get
        {
            return FlyingObjectCount * MaxInterval;
        }
    }

    public void Init(SpAttackVar1vsBase execInfo, List<ChrStatus> hitChrList)
    {
        this.execInfo = execInfo;
        // Stores a reference to the caller's list, so later changes to hitChrList are also seen by
        // the hit loops and FallObjectAnimation.
        chrList = hitChrList;

        // 対象キャラの位置に応じてオブジェクト生成
        sdCharacterObj.transform.localScale = Vector3.one * execInfo.atkStatus.chrScale;
        chrList.ForEach(aChrStatus => {
            FullThrottleApolonPowerFallObjectContainer aObjContainer = Instantiate(fallObjectContainerPrefab) as FullThrottleApolonPowerFallObjectContainer;
            aObjContainer.transform.parent = transform;
            aObjContainer.transform.Identify();
            // Places each container at the character's position minus the ring centre, within this
            // object's local space.
            aObjContainer.transform.localPosition = aChrStatus.nowpos - NIKU.RING_CENTER_POS3;
            aObjContainer.Init(execInfo.atkStatus, aChrStatus, prefabList);
            fallContainerList.Add(aObjContainer);
        });
    }

    #region 攻撃演出
    /// <summary>
    /// スーパーコンポの攻撃演出
    /// </summary>
    public IEnumerator AttackAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // SEの再生
        SoundManagerUI.Instance.PlayLoopSE(SeId.SE_42);

        // Shaking runs concurrently; this coroutine waits only its own one second before the next
        // phase.
        StartCoroutine(ShakeAnimation());
        yield return this.WaitForFixedSeconds(1.0f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_126);


        StartCoroutine(GenerateObjectAnimation(rightFlyingObjectContainer));
        StartCoroutine(GenerateObjectAnimation(leftFlyingObjectContainer));
        yield return this.WaitForFixedSeconds(1.0f);

        // Hits start one second after spawning began, and the 3.75 s wait below brings the total
        // past the spawning's longest run, so both containers are filled before
        // RotateContainerAnimation collects them.
        StartCoroutine(StartHitEffectAnimation());
        yield return this.WaitForFixedSeconds(MaxGenerateTime);

        yield return StartCoroutine(RotateContainerAnimation());

        // Collected after the rotation so that late-spawned objects are included; ToMaxSpeed and
        // FinishLoop both act on this same snapshot.
        var flyingObjectList = GetComponentsInChildren<FullThrottleApolonPowerFlyingObject>().ToList();

        flyingObjectList.ForEach(aObj => {
            aObj.ToMaxSpeed();
        });

        yield return this.WaitForFixedSeconds(1.0f);

        flyingObjectList.ForEach(aObj => { aObj.FinishLoop(); });

        // Only clears the flag, so a hit loop already inside its wait still reaches the pause
        // check and can deal one more hit before its while test sees the cleared flag.
        StopHitEffectAnimation();
        BoundEffect.instance.SetBoundFinish();

        yield return this.WaitForFixedSeconds(1.0f);

        // The containers are hidden one second after FinishLoop, and the looping SE stops at the
        // same moment.
        rightFlyingObjectContainer.SetActive(false);
        leftFlyingObjectContainer.SetActive(false);

        // SEの停止
        SoundManagerUI.Instance.StopLoopSE();

        yield return this.WaitForFixedSeconds(1.0f);

        yield return StartCoroutine(FallObjectAnimation());

        yield return this.WaitForFixedSeconds(1.0f);
    }

    private IEnumerator ShakeAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        BoundEffect.instance.SetBoundEndless(0.5);
        yield return this.WaitForFixedSeconds(0.5f);
        BoundEffect.instance.SetBoundEndless(1.0);
        yield return this.WaitForFixedSeconds(0.5f);
        BoundEffect.instance.SetBoundEndless(1.5);
        yield return this.WaitForFixedSeconds(0.5f);
    }

    private IEnumerator GenerateObjectAnimation(GameObject baseObj)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Each call spawns FlyingObjectCount objects at random points within ±310 by ±500 of the
        // ring centre, in baseObj's local space, spaced by a random 0.05–0.25 s.
        for (int i = 0; i < FlyingObjectCount; i++)
        {
            float posX = UnityEngine.Random.Range(-310f, 310f);
            float posY = UnityEngine.Random.Range(-500f, 500f);

            Vector3 pos = new Vector3(posX, posY) + NIKU.RING_CENTER_POS3;

            FullThrottleApolonPowerFlyingObject aFlyingObj = Instantiate(flyingObjectPrefab) as FullThrottleApolonPowerFlyingObject;
            aFlyingObj.transform.parent = baseObj.transform;
            aFlyingObj.transform.Identify();

            aFlyingObj.transform.localPosition = pos;

            GameObject aObj = Instantiate(prefabList[UnityEngine.Random.Range(0, prefabList.Count - 1)]) as GameObject;
            aFlyingObj.AttachObject(aObj);

            yield return this.WaitForFixedSeconds(UnityEngine.Random.Range(MinInterval, MaxInterval));
        }
    }

    private IEnumerator StartHitEffectAnimation()
    {
        // The flag is set before any loop starts, so each loop's first while test passes.
        hitEffectAnimationPlaying = true;

        foreach (ChrStatus aChrStatus in chrList)
        {
            // Loops start one fixed update apart so that the characters' hits are staggered.
            StartCoroutine(ChrHitEffectAnimation(aChrStatus));
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    private void StopHitEffectAnimation()
    {
        hitEffectAnimationPlaying = false;
    }

    private IEnumerator ChrHitEffectAnimation(ChrStatus chrStatus)
    {
        float intervalBase = 1.0f;
        // Example with three targets: the floor is 0.4 + 3 × 0.05 = 0.55, so intervalBase steps
        // through 1.0, 0.9, 0.8, 0.7 and 0.6, then stays at 0.55.
        float intervalMin = 0.4f + chrList.Count * 0.05f; // 対象数が増えたら引っ込みを増やす

        while (hitEffectAnimationPlaying)
        {

            // 0.6～1.4
            yield return this.WaitForFixedSeconds(intervalBase + 0.4f * (float)NikuMath.GetRandFLogic(intervalBase, -intervalBase));

            // 徐々に狭める
            intervalBase = Mathf.Max(intervalMin, intervalBase - 0.1f);

            if (!hitEffectAnimationPause)
            {
                // The hit point is offset from the character's current position by random values
                // bounded by its sizeH on each axis.
                float offsetX = (float)NikuMath.GetRandFLogic(chrStatus.sizeH, -chrStatus.sizeH);
                float offsetY = (float)NikuMath.GetRandFLogic(chrStatus.sizeH, -chrStatus.sizeH);
                Vector3 offsetPos = new Vector3(offsetX, offsetY);

                HitEffect(execInfo.atkStatus, chrStatus, chrStatus.nowpos + offsetPos);

                // Damage is derived from the attacker's skill damage through SeqBattle, added to
                // the running total, shown as a damage number for atkId, and followed by a
                // knockback.
                float skillDamage = SeqBattle.Instance.GetSkillDmage(execInfo.atkStatus.chrid);
                int damage = (int)SeqBattle.Instance.BKUP_SP_UpdateDmage(chrStatus.chrid, execInfo.atkStatus.chrid, (int)skillDamage, 1,
                                                                    NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                execInfo.totalDamage += damage;

                SoundManagerUI.Instance.PlaySE(SeId.SE_20);

                SeqBattle.Instance.SetHitDmagePos(chrStatus.chrid, execInfo.atkId, damage, false, false);
                chrStatus.chrBall.SetKnockBack();
            }
        }
    }

    /// <summary>
    /// Pairings where a killer is active get the killer hit effect and all others the normal one;
    /// the Vector3 the caller passes converts to Vector2 and loses its z.
    /// </summary>
    private void HitEffect(ChrStatus atkStatus, ChrStatus rcvStatus, Vector2 hitPos)
    {
        bool isKiller = RingCashManager.IsActiveAnyKiller(atkStatus.chrid, rcvStatus.chrid, atkStatus.isBreakOn, rcvStatus.isBreakOn);

        // 属性ダメージ減少率が50%（2/4）以下の場合のみ
        HitEffectHelper.ShowReductionHitEffectIfNeeded(atkStatus.chrid, rcvStatus.chrid);

        // 置き換わらないヒットエフェクトを表示
        if (isKiller)
        {
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER,
                                                      hitPos, 0.1f, 0, 0, 1.0f, 1.0f, global::HitEffect.HIT_REGIST_MODE.COMMON);
        }
        else
        {
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01,
                                                      hitPos, 0.1f, 0, 0, 1.0f, 1.0f, global::HitEffect.HIT_REGIST_MODE.COMMON);
        }
    }

    private IEnumerator RotateContainerAnimation()
    {
        // Snapshot of the flying objects present now; the fade below keeps updating this same
        // list.
        List<FullThrottleApolonPowerFlyingObject> flyObjectList = base.GetComponentsInChildren<FullThrottleApolonPowerFlyingObject>().ToList();

        Debug.Log("flyObjectList.Count=" + flyObjectList.Count);

        flyObjectList.ForEach(aFlyObj => { aFlyObj.SetDuration(5f); });
        // Hits stay paused through the 1.5 s hold and the 0.5 s spin, and resume only after the
        // spin ends.
        hitEffectAnimationPause = true;
        yield return this.WaitForFixedSeconds(1.5f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // Over 0.5 s the right container turns from 0 to 90 degrees and the left from 0 to
            // -90, while the duration value falls from 10 to 1; at t = 0.5 that gives 45 degrees
            // and 5.5.
            float angle = NikuEase.Lerp(0, 90, _t, NikuEase.EASING.Linear);
            float duration = NikuEase.Lerp(10, 1f, _t, NikuEase.EASING.Linear);

            rightFlyingObjectContainer.transform.localRotation = Quaternion.Euler(0, 0, angle);
            leftFlyingObjectContainer.transform.localRotation = Quaternion.Euler(0, 0, -angle);

            flyObjectList.ForEach(aFlyObj => { aFlyObj.SetDuration(duration); });
        }, 0.5f));

        hitEffectAnimationPause = false;
    }

    #endregion

    #region 対象キャラ位置での演出

    /// <summary>
    /// スーパコンポの対象キャラが存在する位置に
    /// 巨大な棒が登場する演出
    /// </summary>
    private IEnumerator FallObjectAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        List<Coroutine> aCorList = new List<Coroutine>();
        // Every container's fall starts in the same frame, and this coroutine does not wait for
        // any of them to finish.
        fallContainerList.ForEach(aFallContainer => 
        {
            aCorList.Add(StartCoroutine(aFallContainer.StartFallAnimation(execInfo)));
        });

        yield return YieldInstructionCache.WaitForFixedUpdate;
        SoundManagerUI.Instance.PlaySE(SeId.SE_47);

        // Containers are hidden 0.45 s plus one fixed update after their falls began.
        yield return this.WaitForFixedSeconds(0.45f);

        fallContainerList.ForEach(aFallContainer => {
            aFallContainer.Hide();
        });

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }
    #endregion
}
