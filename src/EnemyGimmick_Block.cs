/*
 * Implements a block gimmick with no state of its own. Every hit returns true and plays an effect
 * and sound at the midpoint between the character and the gimmick.
 */
using Niku.Models.Data;
using UnityEngine;
using Valtetec.Models.Data;

public class RoundGimmickTypeParamBlock : RoundGimmickTypeParam
{
    public override RoundGimmickData.Type type { get { return RoundGimmickData.Type.Block; } }
    public override EnemyTrapData.Type enemyTrapType { get { return EnemyTrapData.Type.Block; } }
}

public class EnemyGimmick_Block : RoundGimmickBase
{
    /// <summary>
    /// OnHitChr writes this and AnimationPlayHIT reads it; before any hit it is (0,0).
    /// </summary>
    Vector2 midPos = Vector2.zero;

	public override bool OnHitChr(ChrStatus chrStatus, int roundTurn)
	{
        midPos = Vector2.Lerp(chrStatus.nowpos2 , this.ringExObj.G_Position , 0.5f);

        this.HitAction();

		return true;
	}

    private void HitAction()
    {
        this.AnimationPlayHIT();
    }

    public override void AnimationPlayHIT()
    {
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.EFFECT_18, this.midPos.x, this.midPos.y);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_39, 1.0f);
    }
}
