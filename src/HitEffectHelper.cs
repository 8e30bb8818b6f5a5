/// <summary>
/// Turns on the receiving character's shield effect when StageDataManager reports an active
/// reduction between the given attacker and receiver ids.
/// </summary>
public class HitEffectHelper
{
	private static StageDataManager stageDataManager { get { return StageDataManager.Instance; } }
	private static HitEffectManager hitEffectManager { get { return HitEffectManager.Instance; } }

	/// <summary>
	/// 減算スキルを受けた場合、ヒットエフェクトを出す
	/// </summary>
	public static void ShowReductionHitEffectIfNeeded(int atkId, int rcvId, float scale = 0.5f)
	{
		bool isActive = stageDataManager.IsActiveAnyReduction(atkId, rcvId);
		if (isActive)
		{
			ChrStatus cs = RingStatus.Instance.ChrList[rcvId];
            cs.chrBall.SetShieldEffectON();
		}
	}
}
