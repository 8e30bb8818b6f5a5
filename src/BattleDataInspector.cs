/*
 * Base for inspectors in the "Battle" category, giving them the battle section data held by
 * SectionDataManager.instance.
 */
using UnityEngine;

public abstract class BattleDataInspector : DataInspector
{
	public override string dataInspectorCategory { 
		get {
			return "Battle";
		}
	}

	public BattleSectionData battleSectionData {
		get {
			return SectionDataManager.instance.battleSectionData;
		}
	}
}
