/*
 * Reports AbyssGuardian as both its round gimmick type and its enemy trap type.
 */
using Niku.Models.Data;
using Valtetec.Models.Data;

public class RoundGimmickTypeParamAbyssGuardian : RoundGimmickTypeParam
{
	public override RoundGimmickData.Type type
	{
		get{ return RoundGimmickData.Type.AbyssGuardian; }
	}

	public override EnemyTrapData.Type enemyTrapType
	{
		get{ return EnemyTrapData.Type.AbyssGuardian; }
	}
}
