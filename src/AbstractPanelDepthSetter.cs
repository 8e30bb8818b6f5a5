/*
 * Sets the depth of the UIPanel on the same object once in Awake. The depth is the layer base
 * chosen by each subclass plus a serialized per-object offset, and the layers run from background
 * (-100) up to the black frame (500).
 */
using UnityEngine;

public abstract class AbstractPanelDepthSetter : Beltelio.Scene.BaseScript
{
	public const int BackgroundUIPanelDepth = -100;
	public const int PageUIPanelDepth = 0;
	public const int PageHeaderUIPanelDepth = 100;
	public const int CommonUIPanelDepth = 200;
	public const int WindowUIPanelDepth = 300;
	public const int SystemDialogPanelDepth = 400;
	public const int BlackFrameDepth = 500;

	[SerializeField] private int offsetDepth;

	protected abstract int baseDepth { get; }

	private UIPanel _panel;

	public override void Awake ()
	{
		base.Awake ();
		this._panel = GetComponent<UIPanel>();

		if(this._panel != null)
		{
			// For example, a window setter with an offset of 5 gives depth 305. With no UIPanel
			// present, the depth is left unchanged.
			this._panel.depth = this.baseDepth + this.offsetDepth;
		}
	}
}
