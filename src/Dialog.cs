/*
 * Fills the title and body labels and adds one button per parameter set under a table, which is
 * laid out again at the end of SetUp. Format destroys those buttons and empties the list before
 * the base reset runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Scene;

public class Dialog : BaseScript {
	[SerializeField]
	UILabel titleLabel;

	[SerializeField]
	UILabel bodyLabel;

	[SerializeField]
	Button buttonPrefab;

	[SerializeField]
	UITable buttonContainerTable;

	internal List<GameObject> buttons = new List<GameObject>();

	public void SetUp(string title, string body, List<Button.Params> buttonParamsList,
			string note = null, int width = 480)
	{
		if (titleLabel != null) titleLabel.text = title;
		if (bodyLabel != null)
		{
			bodyLabel.text = body;
			// Both branches set the given width. Only the height differs: 160 when a title label
			// exists but the title is empty, 120 otherwise.
			if(titleLabel != null && string.IsNullOrEmpty(title))
			{
				bodyLabel.width = width;
				bodyLabel.height = 160;
			}
			else
			{
				bodyLabel.width = width;
				bodyLabel.height = 120;
			}
		}
		if (bodyLabel != null) bodyLabel.text = body;

		foreach (var p in buttonParamsList)
		{
			var obj = NGUITools.AddChild(buttonContainerTable.gameObject, buttonPrefab.gameObject);
			obj.gameObject.name = buttonPrefab.gameObject.name + buttons.Count.ToString("00");
			var b = obj.GetComponent<Button>();
			b.SetUp(p);
			// With three or more buttons, each one is narrowed to 154 and the table padding below
			// drops from 24 to 3.
			if( buttonParamsList.Count >= 3 )
			{
				b.SetWidth(154);
			}
			
			buttons.Add(obj);
		}
		if( buttonParamsList.Count >= 3 )
		{
			buttonContainerTable.padding.x = 3f;
		}
		else
		{
			buttonContainerTable.padding.x = 24f;
		}
		
		buttonContainerTable.Reposition();
	}
	
	public override void Format() {
		foreach (var obj in buttons) GameObject.Destroy(obj);
		buttons.Clear();
		
		base.Format();
	}
}
