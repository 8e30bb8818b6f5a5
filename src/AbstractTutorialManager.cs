/*
 * Keeps a once-only rule for tutorial pop-ups: a subclass fills tutorialDataDict,
 * ShowTutorialIfNeeded checks a per-code flag stored with PlayerPrefsX, opens TutorialWindowScene
 * with the registered data, and sets the flag only when that window closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class AbstractTutorialManager
{
	#region Protected Member Variables

	/// <summary>
	/// The subclass constructor must create this before it calls AddTutorialData or any show
	/// method.
	/// </summary>
	protected Dictionary<TutorialData.Code, TutorialData> tutorialDataDict;

	#endregion

	#region Constructors
	protected AbstractTutorialManager () {}
	#endregion

	#region Abstract Public Methods

	public abstract IEnumerator ShowTutorialIfNeededCo (TutorialData.Code code);

	#endregion

	#region Protected Methods

	protected void AddTutorialData (TutorialData tutorialData)
	{
		// Indexer assignment, so a repeated code replaces the earlier data instead of throwing.
		tutorialDataDict [tutorialData.code] = tutorialData;
	}

	#endregion

	#region Public Virtual Methods

	public virtual void ShowTutorialIfNeeded (TutorialData.Code code, Action onTutorialShown = null, Action onTutorialHidden = null)
	{
		if(NeedShowTutorial(code))
		{
			onTutorialShown.Call();

			TutorialData tutorialData = new TutorialData ();
			if (tutorialDataDict.ContainsKey (code)) {
				tutorialData = tutorialDataDict [code];
			}

			TutorialWindowScene.Open (tutorialData, () => {
				// The flag is written on close, so a tutorial that was opened but never closed is
				// shown again next time.
				this.SetTutorialShown(code);
				onTutorialHidden.Call();
				},
				null);
		}
	}

	#endregion

	#region Protected Virtual Methods

	protected virtual bool NeedShowTutorial(TutorialData.Code code)
	{
		var key = GetShownFlagKey(code);
		var ret = PlayerPrefsX.GetBool(key);
		return !ret;
	}

	#endregion

	#region Protected Methods

	protected bool IsTutorialShown(TutorialData.Code code)
	{
		string key = GetShownFlagKey(code);
		return PlayerPrefsX.GetBool(key);
	}

	protected virtual void SetTutorialShown(TutorialData.Code code, bool shownValue = true)
	{
		var key = GetShownFlagKey(code);
		PlayerPrefsX.SetBoolAndSave(key, shownValue);
	}

	protected string GetShownFlagKey(TutorialData.Code code)
	{
		// Example: a code with int value 12 gives niku_tutorial_shown_12. Every manager uses this
		// scheme, so equal codes share one flag.
		var key = string.Format("niku_tutorial_shown_{0}", (int)code);
		return key;
	}
	#endregion
}
