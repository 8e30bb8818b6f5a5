/// <summary>
/// Base for the inspector pages: subclasses give a title and configText, usually built with Format1
/// or Format2, which colour the value red. Category, font size 22 and GUI are overridable defaults.
/// </summary>
public abstract class DataInspector : IDataInspector
{
	protected const string Format1 = " {0}\n[ff0000]{1}[-]\n";
	protected const string Format2 = " {0} = [ff0000]{1}[-]\n";

	public abstract string title { get; }
	public abstract string configText { get; }

	public virtual string dataInspectorCategory { 
		get {
			return string.Empty;
		}
	}
	public virtual int fontSize { 
		get { 
			return 22;
		}
	}
	public virtual bool hasGUI { 
		get {
			return false;
		}
	}
	public bool isShowingGUI { get; set; }

	public virtual void OnGUI () 
	{
	}
}
