/// <summary>
/// Places an inspector in the "FW" category.
/// </summary>
public abstract class FWDataInspector : DataInspector
{
	public override string dataInspectorCategory { 
		get {
			return "FW";
		}
	}
}
