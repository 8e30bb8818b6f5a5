/*
 * Puts the attached UIPanel on the common UI layer (200) plus its offset.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
public class CommonUIPanelDepthSetter : AbstractPanelDepthSetter
{
	protected override int baseDepth {get {return CommonUIPanelDepth;}}
}
