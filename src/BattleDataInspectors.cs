/*
 * Four BattleDataInspector subclasses, each pairing a fixed title with a configText dump of battle
 * state for display. The two that read SeqBattle.Instance return an empty string when no battle
 * sequence exists. The two section inspectors read SectionDataManager.instance directly: one dumps
 * the whole battle section data, the other only its stage data.
 */
using UnityEngine;

public class AttackBattleCounterInspector : BattleDataInspector 
{
	public override string title{
		get{
			return "アタックカウンター";
		}
	}
	
	public override string configText {
		get{
			string result = string.Empty;
			if( SeqBattle.Instance != null )
			{
				result = SeqBattle.Instance.GetDumpAttackCountText();
			}
			return result.ToString();
		}
	}
}

public class BattleSectionDataInspector : BattleDataInspector 
{
	public override string title{
		get{
			return "BattleSectionData";
		}
	}
	
	public override string configText {
		get{
			return SectionDataManager.instance.battleSectionData.GetDumpedText();
		}
	}
}

public class BattleSectionDataInspector2 : BattleDataInspector
{
	public override string title{
		get{
			return "BattleSectionData2";
		}
	}
	
	public override string configText {
		get{
			return SectionDataManager.instance.battleSectionData.stageData.GetDumpedData();
		}
	}
}

public class SeqBattleInspector : BattleDataInspector 
{
	public override string title{
		get{
			return "SeqBattle";
		}
	}
	
	public override string configText {
		get{
			string result = string.Empty;
			if( SeqBattle.Instance != null )
			{
				result = SeqBattle.Instance.GetDumpText();
			}
			return result.ToString();
		}
	}
}
