/// <summary>
/// Callback type that receives the dialog and an int identifying the pressed button.
/// </summary>
public delegate void DialogCallBack(UISystemDialog target, int pressButton);
