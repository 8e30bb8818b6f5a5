/*
 * Shows one category of debug buttons at a time in a grid, built from the IDebugButtonConfig
 * instances returned by ReflectionHelper. Awake builds the current category's buttons, and the
 * next/prev handlers step a saved category index and rebuild. Update refreshes every button label
 * from its config in buttonDictionary every 0.1 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class ButtonDebugScreenPage : Beltelio.Scene.BaseScript
{
	[SerializeField]
	UIGrid debugButtonGrid;

	[SerializeField]
	Button debugButtonPrefab;

	[SerializeField]
	UILabel
		currentCategoryNameLabel;

	[SerializeField]
	UILabel
		currentCategoryIndexLabel;

	/// <summary>
	/// Maps each button on screen to its config. ClearButton replaces it on each rebuild, so it
	/// only ever holds the current category.
	/// </summary>
	Dictionary<IDebugButtonConfig, Button> buttonDictionary;

	List<IDebugButtonConfig> _debugButtonConfigList;

	List<IDebugButtonConfig> debugButtonConfigList {
		get {
			if (_debugButtonConfigList == null) {
				_debugButtonConfigList = ReflectionHelper.GetConcreteClassInstanceList<IDebugButtonConfig> ();
			}

			return _debugButtonConfigList;
		}
	}

	List<string> _categoryNameList;

	/// <summary>
	/// Distinct category names, built once. Their order is whatever the HashSet yields, not sorted,
	/// and that order fixes which category each saved index points to.
	/// </summary>
	List<string> categoryNameList {
		get {
			if (_categoryNameList == null) {
				var categoryNameSet = new HashSet<string> ();
				debugButtonConfigList.ForEach ((aConfig) => {
					categoryNameSet.Add (aConfig.GetCategory ());
				});
				_categoryNameList = categoryNameSet.ToList ();
			}
			return _categoryNameList;
		}
	}

	int currentCategoryIndex {
		get {
			// The saved value persists across sessions and is passed through CustomModulo with the
			// category count before use. The ++ and -- in the click handlers read this reduced
			// value, so with 3 categories at index 2 the next click saves 3. At least one config
			// must exist for there to be any category.
			var result = PlayerPrefsX.GetInt ("niku_current_debug_button_page_index", 0);
			return result.CustomModulo (categoryNameList.Count);
		}
		set {
			PlayerPrefsX.SetIntAndSave ("niku_current_debug_button_page_index", value);
		}
	}

	string currentCategoryName {
		get {
			return categoryNameList [currentCategoryIndex];
		}
	}

	public override void Awake ()
	{
		base.Awake ();
		SetupCurrentCategoryButton ();
	}

	IntervalUpdater intervalUpdater = new IntervalUpdater (0.1f);

	public void Update ()
	{
		intervalUpdater.UpdateIfFired (() => {
			UpdateLabel ();
		});
	}

	void UpdateLabel ()
	{
		foreach (var pair in buttonDictionary) {
			var aConfig = pair.Key;
			var button = pair.Value;

			button.labelText = aConfig.GetLabelText ();
		}
	}

	void SetupCurrentCategoryButton ()
	{
		currentCategoryNameLabel.text = currentCategoryName;
		currentCategoryIndexLabel.text = string.Format ("{0}/{1}", currentCategoryIndex + 1, categoryNameList.Count);

		ClearButton ();

		var sameCategoryConfigs = debugButtonConfigList;
		sameCategoryConfigs = sameCategoryConfigs.FindAll (aConfig => {
			return aConfig.GetCategory () == currentCategoryName;
		});
		sameCategoryConfigs.ForEach ((aConfig) => {
			AddDebugButton (aConfig);
		});
		Reposition ();
	}

	void ClearButton ()
	{
		buttonDictionary = new Dictionary<IDebugButtonConfig, Button> ();

		debugButtonGrid.transform.DestroyAllChildren ();
	}

	void AddDebugButton (IDebugButtonConfig debugButton)
	{
		var button = Instantiate (debugButtonPrefab) as Button;

		button.SetUp (new Button.Params (debugButton.GetLabelText (), debugButton.OnClicked));
		button.gameObject.name = string.Format ("{0}.DebugButton{0}", debugButton.GetType ().Name);
		button.transform.parent = debugButtonGrid.transform;
		button.transform.Identify ();

		buttonDictionary [debugButton] = button;
	}

	void Reposition ()
	{
		debugButtonGrid.Reposition ();
		// After the grid lays out its children, the whole grid is placed 150 units below its
		// parent's origin.
		debugButtonGrid.transform.localPosition = Vector3.down * 150;
	}

	public void OnClickNextCategory ()
	{
		currentCategoryIndex++;
		SetupCurrentCategoryButton ();
	}

	public void OnClickPrevCategory ()
	{
		currentCategoryIndex--;
		SetupCurrentCategoryButton ();
	}
}
