/*
 * Pairs the Kenzan round gimmick type with the Kenzan enemy trap type, so GetParam finds it
 * through the reflection-built lookup.
 */
using EnemyTrapData = Niku.Models.Data.EnemyTrapData;
using RoundGimmickData = Valtetec.Models.Data.RoundGimmickData;

/// <summary>
/// Type parameter of the Kenzan gimmick
/// </summary>
public class RoundGimmickTypeParamKenzan : RoundGimmickTypeParam
{
	public override RoundGimmickData.Type type
	{
		get { return RoundGimmickData.Type.Kenzan; }
	}

	public override EnemyTrapData.Type enemyTrapType
	{
		get { return EnemyTrapData.Type.Kenzan; }
	}
}
