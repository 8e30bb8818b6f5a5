/*
 * Maps each round gimmick type to its enemy trap type through one subclass per gimmick. On first
 * use, GetParam builds a lookup of every concrete subclass by reflection. It answers a type that
 * has no subclass with the shared None instance.
 */
using System.Collections.Generic;
using RoundGimmickData = Valtetec.Models.Data.RoundGimmickData;
using EnemyTrapData = Niku.Models.Data.EnemyTrapData;

/// <summary>
/// Gimmick type parameter
/// </summary>
public abstract class RoundGimmickTypeParam
{
	public abstract RoundGimmickData.Type type { get; }
	public abstract EnemyTrapData.Type enemyTrapType { get; }

	private static RoundGimmickTypeParam _None = new RoundGimmickTypeParamNone();
	public static RoundGimmickTypeParam None
	{
		get
		{
			return _None;
		}
	}
}

public static class RoundGimmickTypeExtensions
{
	static Dictionary<RoundGimmickData.Type, RoundGimmickTypeParam> _typeParamDict = null;

	private static Dictionary<RoundGimmickData.Type, RoundGimmickTypeParam> typeParamDict
	{
		get
		{
			if (_typeParamDict == null)
			{
				_typeParamDict = new Dictionary<RoundGimmickData.Type, RoundGimmickTypeParam>();
				var getTypeParamList = ReflectionHelper.GetConcreteClassInstanceList<RoundGimmickTypeParam>();
				getTypeParamList.ForEach(aTypeParam =>
				{
					// If two subclasses report the same type, the one enumerated later replaces
					// the earlier one.
					_typeParamDict[aTypeParam.type] = aTypeParam;
				});
			}

			return _typeParamDict;
		}
	}

	public static RoundGimmickTypeParam GetParam(this RoundGimmickData.Type _type)
	{
		// An unknown type falls back to None, whose trap type is EnemyTrapData.Type.None.
		var param = RoundGimmickTypeParam.None;

		if (typeParamDict.ContainsKey(_type))
		{
			param = typeParamDict[_type];
		}

		return param;
	}
}

public class RoundGimmickTypeParamNone : RoundGimmickTypeParam
{
	public override RoundGimmickData.Type type
	{
		get { return RoundGimmickData.Type.None; }
	}
	public override EnemyTrapData.Type enemyTrapType
	{
		get { return EnemyTrapData.Type.None; }
	}
}
