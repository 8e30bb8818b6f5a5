/*
 * Puts the attached UIPanel on the page header layer (100) plus its offset.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
public class PageHeaderUIPanelDepthSetter : AbstractPanelDepthSetter
{
	protected override int baseDepth {get {return PageHeaderUIPanelDepth;}}
}
