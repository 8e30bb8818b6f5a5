/*
 * Shows a spider-shaped curse gimmick that puts a curse effect on the first uncursed character to
 * hit it, then hides for a number of turns before reappearing. ringExObj.G_ObjLifeTime holds the
 * round turn whose state is in use, with -1 meaning not yet popped; G_HitCount holds the turns
 * left before re-pop. OnTurnStart drives the cycle: it counts G_HitCount down and replays
 * ShowAnimation, or, when not yet popped, pops on a valid BlackWidowCursePopUp action for the next
 * turn. The state's valueD strength picks the head sprite and colours, valueB is shown on the
 * counter, and valueA sets the re-pop delay.
 */
using Niku.Models.Data;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Valtetec.Models.Data;

/// <summary>
/// Maps this gimmick to BlackWidowCurse in both the round-gimmick and enemy-trap type enums.
/// </summary>
public class RoundGimmickTypeParamBlackWidowCurse : RoundGimmickTypeParam
{
    public override RoundGimmickData.Type type { get { return RoundGimmickData.Type.BlackWidowCurse; } }
    public override EnemyTrapData.Type enemyTrapType { get { return EnemyTrapData.Type.BlackWidowCurse; } }
}

public class EnemyGimmick_BlackWidowCurse : RoundGimmickBase
{
    [SerializeField] private Transform spriteBase;
    
    [SerializeField] private ColorObject blackWidowColor;
    [SerializeField] private Transform headBodyBase;
    [SerializeField] private UISprite blackWidowHead;
    [SerializeField] private UISprite blackWidowBody;

    [SerializeField] private Transform legBase;
    [SerializeField] private UISprite blackWidowLeg;

    [SerializeField] private ParticleSystem aura;
    [SerializeField] private ParticleSystem summonAlpha;
    [SerializeField] private ParticleSystem summonAdditive;
    
    [SerializeField] private ColorObject counterBgCo;
    [SerializeField] private UISprite counterAuraSprite;
    [SerializeField] private UISprite counterAuraSprite2;

    [SerializeField] private ColorObject currentCountCO;
    [SerializeField] private UISprite currentCountSprite;
    [SerializeField] private BlackWidowCounter currentCount;

    /// <summary>
    /// Everything starts hidden and the particles cleared, so nothing shows until AnimationPlayON
    /// or ShowAnimation.
    /// </summary>
    public void OnEnable()
    {
        blackWidowColor.alpha = 0;
        currentCountCO.alpha = 0;
        counterBgCo.alpha = 0;
        aura.StopAndClear();
        summonAlpha.StopAndClear();
        summonAdditive.StopAndClear();
    }

    /// <summary>
    /// The sprite number is filled in, so strength 2 gives "Stay_Face_2".
    /// </summary>
    private const string BlackWidowHeadSpriteName = "Stay_Face_{0}";

    /// <summary>
    /// Aura colours are keyed by strength 1 to 3; the two tables below use the same keys.
    /// </summary>
    private static readonly Dictionary<int, Color> AuraColorMap = new Dictionary<int, Color> 
    {
        { 1 , new Color(5f / 255f, 76f / 255f, 193f / 255f) },
        { 2, new Color(134f / 255f,26f /255f,182f / 255f)},
        { 3, new Color(1,43f / 255f, 38f / 255f)},
    };
    private static readonly Dictionary<int, Color> CounterNumColorDict = new Dictionary<int, Color> 
    {
        { 1 , new Color(138f / 255f, 153f / 255f, 1) },
        { 2, new Color(244f / 255f,69f /255f,1)},
        { 3, new Color(1,0,0)}
    };
    private static readonly Dictionary<int, Color> CounterAuraColorDict = new Dictionary<int, Color> 
    {
        { 1 , new Color(107f / 255f, 104f / 255f, 1) },
        { 2, new Color(183f / 255f,61 /255f,1)},
        { 3, new Color(217f / 255f,0,0)}
    };

    /// <summary>
    /// A strength is valid only if all three tables hold it, which with the current tables means 1,
    /// 2 or 3.
    /// </summary>
    public static bool IsValidStrength(int _strength)
    {
        return AuraColorMap.ContainsKey(_strength) &&
               CounterNumColorDict.ContainsKey(_strength) &&
               CounterAuraColorDict.ContainsKey(_strength);
    }

    /// <summary>
    /// Unknown strengths fall back to white rather than throwing.
    /// </summary>
    public static Color GetAuraColor(int _strength)
    {
        if (!AuraColorMap.ContainsKey(_strength))
            return Color.white;
        
        return AuraColorMap[_strength];
    }
    
    public static Color GetCounterNumColor(int _strength)
    {
        if (!CounterNumColorDict.ContainsKey(_strength))
            return Color.white;
        
        return CounterNumColorDict[_strength];
    }
    
    public static Color GetCounterAuraColor(int _strength)
    {
        if (!CounterAuraColorDict.ContainsKey(_strength))
            return Color.white;
        
        return CounterAuraColorDict[_strength];
    }
    
    /// <summary>
    /// An invalid strength falls back to sprite 1, so strength 5 gives "Stay_Face_1".
    /// </summary>
    public static int GetSpriteNumber(int _strength)
    {
        if (!IsValidStrength(_strength))
            return 1;
        return _strength;
    }
    
    /// <summary>
    /// Entrance sequence: summon particles, a body slide and fill, a delayed head fill, and then
    /// the aura and the counter fading in. It relies on G_ObjLifeTime already pointing at the
    /// state's turn.
    /// </summary>
    private IEnumerator ShowAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        var roundGimmickData = RoundGimmickData.GetDataById(ringExObj.G_OptionValue);
        var actionData = roundGimmickData.GetStateByRoundTurn(ringExObj.G_ObjLifeTime);
        
        blackWidowHead.spriteName = string.Format(BlackWidowHeadSpriteName, GetSpriteNumber(actionData.valueD));
        
        summonAlpha.startColor = GetAuraColor(actionData.valueD);
        summonAlpha.Play();
        summonAdditive.startColor = GetAuraColor(actionData.valueD);
        summonAdditive.Play();

        // headShowStart is 0.35 and headShowTime is 0.2625. The head fill starts once, the first
        // time the body fade's _t reaches 0.35, and runs for 0.2625.
        var showTime = 0.7f;
        var headShowStart = showTime * 0.5f;
        var headShowTime = showTime * (3f/8f);

        // Collecting the head coroutine lets WaitForCoroutineGroup wait for the head fill, which
        // can end after the body fade.
        var summonCo = new List<Coroutine>();
        
        // This flag keeps the head fill from starting again on later frames of the body fade.
        var isBlackWidowHeadFilling = false;
        blackWidowHead.fillAmount = 0;
        blackWidowBody.fillAmount = 0;
        blackWidowColor.alpha = 1;

        // The body slides up from 120 units below its resting position.
        var blackWidowStartPos = Vector3.down * 120;
        spriteBase.localPosition = blackWidowStartPos;
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            spriteBase.localPosition = NikuEase.Lerp(blackWidowStartPos, Vector3.zero, _t, NikuEase.EASING.Linear);
            blackWidowBody.fillAmount = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.Linear);
            
            if (!isBlackWidowHeadFilling && _t >= headShowStart)
            {
                isBlackWidowHeadFilling = true;
                summonCo.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_tb =>
                {
                    blackWidowHead.fillAmount = NikuEase.Lerp(0, 1, _tb, NikuEase.EASING.Linear);
                }, headShowTime)));
            }
        }, showTime);

        // Summon particles stop only after the head has finished filling.
        yield return this.WaitForCoroutineGroup(summonCo);
        summonAlpha.Stop();
        summonAdditive.Stop();

        aura.startColor = GetAuraColor(actionData.valueD);
        aura.Play();
        
        currentCountSprite.color = GetCounterNumColor(actionData.valueD);
        // The counter and its background start transparent and fade in together over 0.3 with
        // QuadOut.
        currentCountCO.alpha = 0;
        currentCount.SetCounterTo(actionData.valueB);

        var counterAuraColor = GetCounterAuraColor(actionData.valueD);
        counterAuraSprite.color = counterAuraColor;
        counterAuraSprite2.color = counterAuraColor;
        counterBgCo.alpha = 0;
        
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            var alpha = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.QuadOut);
            currentCountCO.alpha = alpha;
            counterBgCo.alpha = alpha;
        }, 0.3f);
    }

    public override void AnimationPlayON()
    {
        // A popped gimmick that is not waiting (G_HitCount 0) is shown at once in its final state
        // without the entrance animation; otherwise everything is hidden.
        if (ringExObj.G_ObjLifeTime != -1 && ringExObj.G_HitCount == 0)
        {
            var roundGimmickData = RoundGimmickData.GetDataById(ringExObj.G_OptionValue);
            var actionData = roundGimmickData.GetStateByRoundTurn(ringExObj.G_ObjLifeTime);
            
            blackWidowHead.spriteName = string.Format(BlackWidowHeadSpriteName, GetSpriteNumber(actionData.valueD));

            blackWidowColor.alpha = 1;
            
            currentCount.SetCounterTo(actionData.valueB);
            currentCountSprite.color = GetCounterNumColor(actionData.valueD);
            currentCountCO.alpha = 1;

            var counterAuraColor = GetCounterAuraColor(actionData.valueD);
            counterAuraSprite.color = counterAuraColor;
            counterAuraSprite2.color = counterAuraColor;
            counterBgCo.alpha = 1;

            aura.startColor = GetAuraColor(actionData.valueD);
            aura.Play();
            summonAlpha.StopAndClear();
            summonAdditive.StopAndClear();
        }
        else
        {
            blackWidowColor.alpha = 0;
            currentCountCO.alpha = 0;
            counterBgCo.alpha = 0;
            aura.StopAndClear();
            summonAlpha.StopAndClear();
            summonAdditive.StopAndClear();
        }
    }

    public override void AnimationPlayOUT(float duration)
    {
        blackWidowColor.alpha = 0;
        
        currentCountCO.alpha = 0;

        counterBgCo.alpha = 0;

        aura.StopAndClear();
        summonAlpha.StopAndClear();
        summonAdditive.StopAndClear();
    }

    /// <summary>
    /// There is no hit while unpopped, while waiting to re-pop, or when the character already
    /// carries the curse.
    /// </summary>
    public override bool OnHitChr(ChrStatus chrStatus, int roundTurn)
    {
        if (ringExObj.G_ObjLifeTime == -1)
            return false;

        if (isWaitingToRePop)
            return false;

        if(chrStatus.blackWidowCurse.FLAG)
            return false;

        HitStop.Instance.SetHitStop(chrStatus.chrid, NIKU_ENUMS.HITTYPE.ITEM, true, (float)chrStatus.getMoveSpd2Val());

        var roundGimmickData = RoundGimmickData.GetDataById(ringExObj.G_OptionValue);
        var actionData = roundGimmickData.GetStateByRoundTurn(ringExObj.G_ObjLifeTime);
        // The curse takes valueB, valueC and valueD from the state at G_ObjLifeTime.
        chrStatus.chrBall.StartBlackWidowCurseEffect(actionData.valueB, actionData.valueC,false , -1 , actionData.valueD);
        
        AnimationPlayOUT(0);
        isWaitingToRePop = true;
        // valueA becomes the wait in turns. With 2, the next turn start leaves 1 and the one after
        // reaches 0 and replays ShowAnimation.
        ringExObj.G_HitCount = actionData.valueA;

        return true;
    }

    /// <summary>
    /// isInitialized marks that the first OnTurnStart has run. isWaitingToRePop means the gimmick
    /// is hidden after a hit and counting down G_HitCount.
    /// </summary>
    private bool isInitialized = false;
    private bool isWaitingToRePop = false;

    public override void OnTurnStart()
    {
        if (!isInitialized)
        {
            // On the first turn start, a popped gimmick whose G_HitCount is already above zero
            // starts in the waiting state.
            if (ringExObj.G_ObjLifeTime != -1)
            {
                isWaitingToRePop = ringExObj.G_HitCount > 0;
            }

            isInitialized = true;
        }
        
        if (isWaitingToRePop)
        {
            // The value is decremented before the test and clamped at 0. A wait of 0 or 1
            // therefore re-pops on the very next turn start.
            if (--ringExObj.G_HitCount <= 0)
            {
                ringExObj.G_HitCount = 0;
                StartCoroutine(ShowAnimation());
                isWaitingToRePop = false;
            }
        }

        if (ringExObj.G_ObjLifeTime == -1)
        {
            // An unpopped gimmick looks at the action for the next combined round turn.
            var nextAction = roundGimmickData.GetActionByRoundTurn((int)SeqBattle.Instance.G_BothSideRoundTurnNum + 1);
            if (nextAction.actionTypeEnum != RoundGimmickActionData.ActionType.BlackWidowCursePopUp)
                return;
            // An invalid strength is logged and the gimmick stays unpopped; the check runs again
            // on later turn starts.
            if (!IsValidStrength(nextAction.valueD))
            {
                var error = "BlackWidowCurse - OnTurnStart : 不当な「黒後家蜘蛛の呪い」の強度が設定されます。強度：" + nextAction.valueD;
                Debug.Log(error);
                DebugScreen.LogError(error);
                return;
            }

            // Storing the action's turn makes later GetStateByRoundTurn lookups resolve to this
            // pop-up state.
            ringExObj.G_ObjLifeTime = nextAction.turn;
            StartCoroutine(ShowAnimation());
            isWaitingToRePop = false;
        }
    }
}
