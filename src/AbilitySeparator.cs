/*
 * Shows a list separator row with a name and a count. Setup casts its parameter to the nested
 * Parameter type and copies both strings into two labels.
 */
using UnityEngine;

public class AbilitySeparator : ListItemSeparator
{
	public class Parameter
	{
		public string name = string.Empty;
		public string count = string.Empty;
		public Parameter( string name = "", string count =""  )
		{
			this.name = name;
			this.count = count;
		}
	}
	
	[SerializeField] private UILabel separatorName;
	[SerializeField] private UILabel countLabel;

	public override void Setup( object parameter )
	{
		base.Setup( parameter );
		
		// Setup expects a Parameter instance, and any other object type fails at this cast.
		SetSeparatorParameter(  (Parameter)parameter );
	}
	
	public void SetSeparatorParameter( Parameter param  )
	{
		separatorName.text = param.name;
		countLabel.text = param.count;
	}
}
