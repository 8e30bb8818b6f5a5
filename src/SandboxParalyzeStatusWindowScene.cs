/*
 * Popup window for choosing a status effect name and a count of remaining turns. Open passes the
 * names and a callback through the scene manager. InitWithParam fills the type popup and keeps
 * both labels in step with the popups. OK closes the window and reports the chosen index and
 * turns.
 */
using UnityEngine;
using System.Collections.Generic;

public class SandboxParalyzeStatusWindowScene : WindowSceneRoot
{
	public class SceneParam : SceneParamsBase
	{
		public List<string> types;
		public int turnLeft;
		public Callback callback;
	}

	public delegate void Callback(int selectedIndex, int remainingTurn);

	[SerializeField]
	UILabel selectedType;
	[SerializeField]
	UILabel turnLeft;
	[SerializeField]
	UIPopupList typesPopupList;
	[SerializeField]
	UIPopupList turnLeftPopupList;

	private Callback callback;

	public override void InitWithParam(object param)
	{
		var sceneParam = param as SceneParam;
		typesPopupList.items = sceneParam.types;
		typesPopupList.value = string.Empty;
		// The type starts empty, so OK without a choice gives index -1 unless the list holds an
		// empty entry.
		turnLeftPopupList.value = "0";
		
		callback = sceneParam.callback;
		
		EventDelegate.Add(typesPopupList.onChange, this.UpdateDisplay);
		EventDelegate.Add(turnLeftPopupList.onChange, this.UpdateDisplay);
	}
	
	public void UpdateDisplay()
	{
		selectedType.text = typesPopupList.value;
		turnLeft.text = turnLeftPopupList.value;
	}

	public static void Open(List<string> types, Callback callback)
	{
		var param = new SceneParam();
		param.types = types;
		param.callback = callback;
		Beltelio.Singleton<SceneManager>.Instance.AddScene<SandboxParalyzeStatusWindowScene>(null, param);
	}

	public void OnOkButton()
	{
		Close();
		var selectedIndex = typesPopupList.items.IndexOf(typesPopupList.value);
		// Close runs before the callback, and the turn popup text must parse as an integer.
		var turnLeftRemaining = int.Parse(turnLeftPopupList.value);
		if(callback != null)
			callback(selectedIndex, turnLeftRemaining);
	}
	
	public void OnCancelButton()
	{
		Close();
	}
}
