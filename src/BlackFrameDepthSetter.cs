/*
 * Puts the attached UIPanel on the topmost black frame layer (500) plus its offset.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
public class BlackFrameDepthSetter : AbstractPanelDepthSetter
{
	protected override int baseDepth {get {return BlackFrameDepth;}}
}
