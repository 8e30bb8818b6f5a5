/*
 * Fills a debug list row with a rope's name, id, type, bounce and gimmick fields.
 */
using System;
using UnityEngine;
using Niku.Models.Data;


public class DebugRopeListItem : DebugDataListItem
{
	public override void SetUp (ListItemParam listItemParam)
	{
		base.SetUp (listItemParam);
		
		// The label is set only for RopeData values; any other item value leaves it untouched
		// here.
		if (listItemParam.itemValue is RopeData) {
			this.SetRopeData((RopeData)listItemParam.itemValue);
		}
	}
	
	void SetRopeData(RopeData ropeData)
	{	
		// Type and gimmick type are each printed beside their enum form, separated by a dot.
		this.descriptionLabel.text = String.Format(
			"Name:{0} \n" + 
			"Id:{1} Type:{2}.{3} Bounce:{4} \n" +
			"GimmickType:{5}.{6} GimmickValue:{7}", 
			ropeData.name,
			ropeData.id, ropeData.type, ropeData.ropeType, ropeData.bounce,
			ropeData.gimmickType, ropeData.gimmickTypeEnum, ropeData.gimmickValue
		);
	}
}
