/*
 * Names HeroMenuPageScene as the first page type opened in this scene group.
 */
using System;

public class HeroGroupScene : GroupSceneRoot
{
	public override Type topPageSceneType
	{
		get
		{
			return typeof(HeroMenuPageScene);
		}
	}
}
