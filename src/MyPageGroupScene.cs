/*
 * Sets MyPagePageScene as the top page of this group scene.
 */
using UnityEngine;
using Beltelio;
using Niku.Models.Data;


public class MyPageGroupScene : GroupSceneRoot {
	public override System.Type topPageSceneType { get { return typeof(MyPagePageScene); } }
}
