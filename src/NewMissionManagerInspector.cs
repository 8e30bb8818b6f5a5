/*
 * Shows NewMissionManager's dumped text under a fixed title in a NikuDataInspector view.
 */
using UnityEngine;

public class NewMissionManagerInspector : NikuDataInspector 
{

	public override string title{
		get{
			return "NewMissionManager";
		}
	}
	
	public override string configText {
		get{
			return NewMissionManager.instance.GetDumpedText();
		}
	}
}
