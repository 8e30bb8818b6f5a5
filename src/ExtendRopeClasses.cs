/*
 * Maps each RopeData.Type to one shared ExtendRopeType object that supplies the rope's gimmick
 * type, bounce type, damage kind, particle name and debug values. GetExtendRopeType is an
 * extension method on RopeData.Type. On first use it fills a static dictionary from the instances
 * returned by ReflectionHelper.GetConcreteClassInstanceList, keyed by each instance's type
 * property. Subclasses override only the properties that differ from the base defaults, and
 * composite ropes such as FireFence split their gimmick type from their bounce type. Types with no
 * entry resolve to ExtendRopeType.None.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;

/// <summary>
/// ロープ種別から拡張ロープ情報を取得する
/// </summary>
public static class ExtendRopeClasses
{
	/// <summary>
	/// Stays null until the first lookup, then the ropeTypeExtendRopeTypeDict getter builds it once
	/// and every later call reuses it.
	/// </summary>
	private static Dictionary<RopeData.Type, ExtendRopeType> _ropeTypeExtendRopeTypeDict = null;

	public static ExtendRopeType GetExtendRopeType(this RopeData.Type _type)
	{
		// Starting from None means an unmapped type, including one whose subclass the helper did
		// not return, yields the shared None object rather than null, so callers can read its
		// properties without a null check.
		ExtendRopeType l_ret = ExtendRopeType.None;
		if (ropeTypeExtendRopeTypeDict.ContainsKey(_type)) {
			l_ret = ropeTypeExtendRopeTypeDict[_type];
		}
		return l_ret;
	}

	private static Dictionary<RopeData.Type, ExtendRopeType> ropeTypeExtendRopeTypeDict {
		get {
			if (_ropeTypeExtendRopeTypeDict == null) {
				_ropeTypeExtendRopeTypeDict = new Dictionary<RopeData.Type, ExtendRopeType>();
				// Every entry comes from this list, so a new rope kind is added by writing an
				// ExtendRopeType subclass that the helper returns; the lookup code itself needs no
				// edit.
				List<ExtendRopeType> l_list = ReflectionHelper.GetConcreteClassInstanceList<ExtendRopeType>();
				l_list.ForEach((ExtendRopeType aExtendRopeType) =>
				{
					// Indexer assignment rather than Add: if two subclasses report the same type,
					// the later one in the list replaces the earlier instead of throwing.
					_ropeTypeExtendRopeTypeDict[aExtendRopeType.type] = aExtendRopeType;
				});
			}
			return _ropeTypeExtendRopeTypeDict;
		}
	}
}

public class ExtendRopeTypeNone : ExtendRopeType
{
	public override RopeData.Type type { get { return RopeData.Type.None; } }
}

public abstract class ExtendRopeType
{
	/// <summary>
	/// Dictionary key; each subclass must return a distinct value, or it overwrites another
	/// subclass in the lookup.
	/// </summary>
	public abstract RopeData.Type type { get; }

	private static ExtendRopeType _None = new ExtendRopeTypeNone();
	public static ExtendRopeType None { get { return _None; } }

	/// <summary>
	/// The defaults below describe a plain rope: no gimmick, no special bounce, no extra damage, no
	/// particle, a debugBounce of 100 and zero debug gimmick values.
	/// </summary>
	public virtual RopeData.Type ropeGimickType { get { return RopeData.Type.None; } }
	public virtual RopeData.Type ropeBoundType { get { return RopeData.Type.None; } }
	public virtual NIKU_ENUMS.EXDMAGE ropeDamageType { get { return NIKU_ENUMS.EXDMAGE.NONE; } }
	public virtual string ropeParticleName { get { return string.Empty; } }
	public virtual int debugBounce { get { return 100; } }
	public virtual int debugGimmickType { get { return 0; } }
	public virtual int debugGimmickValue { get { return 0; } }
}

public class ExtendRopeSteel : ExtendRopeType
{
	public override RopeData.Type type { get { return RopeData.Type.Steel; } }
	/// <summary>
	/// Steel uses itself as both gimmick and bounce type but keeps the base NONE damage.
	/// </summary>
	public override RopeData.Type ropeGimickType { get { return type; } }
	public override RopeData.Type ropeBoundType { get { return type; } }
}

public class ExtendRopeFence : ExtendRopeType
{
	public override RopeData.Type type { get { return RopeData.Type.Fence; } }
	public override RopeData.Type ropeGimickType { get { return type; } }
	public override RopeData.Type ropeBoundType { get { return type; } }
}

public class ExtendRopeElectric : ExtendRopeType
{
	public override RopeData.Type type { get { return RopeData.Type.Electric; } }
	public override RopeData.Type ropeGimickType { get { return type; } }
	public override RopeData.Type ropeBoundType { get { return type; } }
	public override NIKU_ENUMS.EXDMAGE ropeDamageType { get { return NIKU_ENUMS.EXDMAGE.ELECTORIC; } }
}

public class ExtendRopeBarbedWire : ExtendRopeType
{
	public override RopeData.Type type { get { return RopeData.Type.BarbedWire; } }
	public override RopeData.Type ropeGimickType { get { return type; } }
	public override RopeData.Type ropeBoundType { get { return type; } }
	public override NIKU_ENUMS.EXDMAGE ropeDamageType { get { return NIKU_ENUMS.EXDMAGE.BARDEWIRE; } }
}

public class ExtendRopeFire : ExtendRopeType
{
	public override RopeData.Type type { get { return RopeData.Type.Fire; } }
	public override RopeData.Type ropeGimickType { get { return type; } }
	public override RopeData.Type ropeBoundType { get { return type; } }
	public override NIKU_ENUMS.EXDMAGE ropeDamageType { get { return NIKU_ENUMS.EXDMAGE.FIRE; } }
}

public class ExtendRopeIce : ExtendRopeType
{
	public override RopeData.Type type { get { return RopeData.Type.Ice; } }
	public override RopeData.Type ropeGimickType { get { return type; } }
	public override RopeData.Type ropeBoundType { get { return type; } }
	public override NIKU_ENUMS.EXDMAGE ropeDamageType { get { return NIKU_ENUMS.EXDMAGE.ICE; } }
}

public class ExtendRopeFireFence : ExtendRopeType
{
	public override RopeData.Type type { get { return RopeData.Type.FireFence; } }
	/// <summary>
	/// Composite rope: gimmick and damage come from Fire while the bounce comes from Fence, so a
	/// FireFence reports ropeGimickType Fire and ropeBoundType Fence.
	/// </summary>
	public override RopeData.Type ropeGimickType { get { return RopeData.Type.Fire; } }
	public override RopeData.Type ropeBoundType { get { return RopeData.Type.Fence; } }
	public override NIKU_ENUMS.EXDMAGE ropeDamageType { get { return NIKU_ENUMS.EXDMAGE.FIRE; } }
}

public class ExtendRopeBarbedWireFence : ExtendRopeType
{
	public override RopeData.Type type { get { return RopeData.Type.BarbedWireFence; } }
	public override RopeData.Type ropeGimickType { get { return RopeData.Type.BarbedWire; } }
	public override RopeData.Type ropeBoundType { get { return RopeData.Type.Fence; } }
	public override NIKU_ENUMS.EXDMAGE ropeDamageType { get { return NIKU_ENUMS.EXDMAGE.BARDEWIRE; } }
}

public class ExtendRopeIcicle : ExtendRopeType
{
	public override RopeData.Type type { get { return RopeData.Type.IcicleRope; } }
	/// <summary>
	/// Both gimmick and bounce map to Ice, while the damage kind ICECLE differs from the plain Ice
	/// rope's ICE.
	/// </summary>
	public override RopeData.Type ropeGimickType { get { return RopeData.Type.Ice; } }
	public override RopeData.Type ropeBoundType { get { return RopeData.Type.Ice; } }
	public override NIKU_ENUMS.EXDMAGE ropeDamageType { get { return NIKU_ENUMS.EXDMAGE.ICECLE; } }
}

public class ExtendRopePoison : ExtendRopeType
{
	public override RopeData.Type type { get { return RopeData.Type.PoisonRope; } }
	public override RopeData.Type ropeGimickType { get { return RopeData.Type.PoisonRope; } }
	public override RopeData.Type ropeBoundType { get { return RopeData.Type.PoisonRope; } }
	public override NIKU_ENUMS.EXDMAGE ropeDamageType { get { return NIKU_ENUMS.EXDMAGE.POISON; } }
	/// <summary>
	/// The only rope here that overrides the particle name; all others keep the empty string.
	/// </summary>
	public override string ropeParticleName { get { return "PoisonRopeSmoke"; } }
}

public class ExtendRopeElectricWireNetRope : ExtendRopeType
{
	public override RopeData.Type type { get { return RopeData.Type.ElectricWireNetRope; } }
	/// <summary>
	/// Electric gimmick and damage on a Fence bounce, the same split as the other fence composites.
	/// </summary>
	public override RopeData.Type ropeGimickType { get { return RopeData.Type.Electric; } }
	public override RopeData.Type ropeBoundType { get { return RopeData.Type.Fence; } }
	public override NIKU_ENUMS.EXDMAGE ropeDamageType { get { return NIKU_ENUMS.EXDMAGE.ELECTORIC; } }
}
