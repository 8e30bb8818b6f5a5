/*
 * Puts the attached UIPanel on the window layer (300) plus its offset.
 */
using UnityEngine;
[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
public class WindowUIPanelDepthSetter : AbstractPanelDepthSetter
{
	protected override int baseDepth {get {return WindowUIPanelDepth;}}
}
