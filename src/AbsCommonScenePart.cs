/*
 * Base for the common scene parts: each must take the current page scene, and may override four
 * scene-change hooks that do nothing by default.
 */
using Beltelio.Scene;
using UnityEngine;

public abstract class AbsCommonScenePart : BaseScript
{
	public abstract void SetCurrentPageScene(PageSceneRoot pageScene);

	public virtual void OnStartChangeGroupScene() {}
	public virtual void OnFinishChangeGroupScene() {}
	public virtual void OnStartChangePageScene() {}
	public virtual void OnFinishChangePageScene() {}
}
