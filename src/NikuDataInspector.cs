/// <summary>
/// Places an inspector in the "Niku" category.
/// </summary>
public abstract class NikuDataInspector : DataInspector
{
	public override string dataInspectorCategory { 
		get {
			return "Niku";
		}
	}
}
