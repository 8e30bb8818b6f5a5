using UnityEngine;
using UnityEngine.EventSystems;
using RoundGimmickData = Valtetec.Models.Data.RoundGimmickData;
using RoundGimmickActionData = Valtetec.Models.Data.RoundGimmickActionData;
using RoundGimmickDataGenerated = Niku.Models.Data.RoundGimmickDataGenerated;
using EnemyTrapData = Niku.Models.Data.EnemyTrapData;

/// <summary>
/// Gimmick base
/// </summary>
public class RoundGimmickBase : MonoBehaviour, IExobjEventMessage
{
	virtual public void Awake()
	{
	}

	/// <summary>
	/// ON
	/// </summary>
	virtual public void AnimationPlayON()
	{
	}

	/// <summary>
	/// IN
	/// </summary>
	virtual public void AnimationPlayIN(float duration)
	{
	}

	/// <summary>
	/// OUT
	/// </summary>
	virtual public void AnimationPlayOUT(float duration)
	{
	}

	virtual public void OnTurnStart()
	{
	}

	/// <summary>
	/// Hit by a character
	/// </summary>
	virtual public bool OnHitChr(ChrStatus chrStatus, int roundTurn)
	{
		return true;
	}

	/// <summary>
	/// HIT
	/// </summary>
	virtual public void AnimationPlayHIT()
	{
	}


    protected RingExObj ringExObj
    {
        // Expects the parent to hold a RingExObj; with no parent, transform.parent is null and
        // this throws.
        get { return transform.parent.gameObject.GetComponent<RingExObj>(); }
    }

    protected RoundGimmickData roundGimmickData
    {
        get
        {
            // With no RingExObj this falls back to the Null data, not null.
            var data = RoundGimmickDataGenerated.Null;

            if (ringExObj)
            {
                data = RoundGimmickData.GetDataById(ringExObj.G_OptionValue);
            }

            return data;
        }
    }

    /// <summary>
    /// Gimmick action of the current turn
    /// </summary>
    protected RoundGimmickActionData currentRoundGimmickActionData
    {
        // The derived turn properties call roundGimmickData on each access, so each does a fresh
        // lookup.
        get { return roundGimmickData.GetActionByRoundTurn((int)SeqBattle.Instance.G_RoundTurnNum); }
    }

    /// <summary>
    /// Gimmick action of the next turn
    /// </summary>
    protected RoundGimmickActionData nextRoundGimmickActionData
    {
        get { return roundGimmickData.GetActionByRoundTurn((int)SeqBattle.Instance.G_RoundTurnNum + 1); }
    }

    /// <summary>
    /// Gimmick state of the current turn
    /// </summary>
    protected RoundGimmickActionData currentRoundGimmickStateData
    {
        get { return roundGimmickData.GetStateByRoundTurn((int)SeqBattle.Instance.G_RoundTurnNum); }
    }

    /// <summary>
    /// Gimmick state of the next turn
    /// </summary>
    protected RoundGimmickActionData nextRoundGimmickStateData
    {
        get { return roundGimmickData.GetStateByRoundTurn((int)SeqBattle.Instance.G_RoundTurnNum + 1); }
    }
}
