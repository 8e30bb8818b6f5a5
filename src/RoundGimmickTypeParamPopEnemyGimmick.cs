using EnemyTrapData = Niku.Models.Data.EnemyTrapData;
using RoundGimmickData = Valtetec.Models.Data.RoundGimmickData;

/// <summary>
/// Type parameter of the enemy trap spawning gimmick
/// </summary>
public class RoundGimmickTypeParamPopEnemyGimmick : RoundGimmickTypeParam
{
	/// <summary>
	/// Must be unique among type parameters, since the reflection-built mapping keys on it and a
	/// duplicate would overwrite an entry.
	/// </summary>
	public override RoundGimmickData.Type type
	{
		get { return RoundGimmickData.Type.PopEnemyGimmick; }
	}

	public override EnemyTrapData.Type enemyTrapType
	{
		get { return EnemyTrapData.Type.PopEnemyGimmick; }
	}
}
