/// <summary>
/// GUIパネルの基底。パネルの表示優先度(SetPriority に渡す深度)を持つ
/// </summary>
public class BaseGUIPanel
{
	public enum PANEL_PR
	{
		RING_CHRBALL_3 = 848,
		RING_CHRBALL_HIGH3 = 856,
	}
}
