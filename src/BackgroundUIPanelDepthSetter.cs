/*
 * Puts the attached UIPanel on the background layer (-100) plus its offset.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
public class BackgroundUIPanelDepthSetter : AbstractPanelDepthSetter
{
	protected override int baseDepth {get {return BackgroundUIPanelDepth;}}
}
