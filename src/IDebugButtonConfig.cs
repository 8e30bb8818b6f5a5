/// <summary>
/// A debug button that supplies its category and label and acts in OnClicked.
/// </summary>
public interface IDebugButtonConfig
{
    string GetCategory();
    string GetLabelText();
    void OnClicked();
}
