/*
 * Places an inspector in the "Unity" category.
 */
using UnityEngine;

public abstract class UnityDataInspector : DataInspector
{
	public override string dataInspectorCategory { 
		get {
			return "Unity";
		}
	}
}
