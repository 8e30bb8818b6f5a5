/// <summary>
/// A debug panel that reports its labels and draws itself through OnGUI.
/// </summary>
public interface IDataInspector
{
    string dataInspectorCategory { get; }

    int fontSize { get; }
    string title { get; }
    string configText { get; }
    bool hasGUI { get; }
    bool isShowingGUI { get; set; }
    void OnGUI();
}
