/*
 * Scene group that opens on the gacha menu page scene.
 */
using UnityEngine;
using Niku;
using System;

public class GachaGroupScene : GroupSceneRoot
{
	public override Type topPageSceneType {
		get { return typeof(GachaMenuPageScene); }
	}
}
