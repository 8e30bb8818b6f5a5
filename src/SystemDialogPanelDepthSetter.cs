/*
 * Puts the attached UIPanel on the system dialog layer (400) plus its offset.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
public class SystemDialogPanelDepthSetter : AbstractPanelDepthSetter
{
	protected override int baseDepth {get {return SystemDialogPanelDepth;}}
}
