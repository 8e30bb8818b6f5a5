/*
 * Puts the attached UIPanel on the page layer (0) plus its offset.
 */
using UnityEngine;
[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
public class PageUIPanelDepthSetter : AbstractPanelDepthSetter
{
	protected override int baseDepth {get {return PageUIPanelDepth;}}
}
