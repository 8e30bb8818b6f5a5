/*
 * Group scene for the friend pages, whose top page is FriendMenuPageScene.
 */
using System;

public class FriendGroupScene : GroupSceneRoot
{
	public override Type topPageSceneType {
		get {
			return typeof(FriendMenuPageScene);
		}
	}
}
