using UnityEngine;
using Beltelio;
using At.Pkgs.Extensions;
using Niku.Component.Story;
using Niku.Component.Parts;
using Niku.Component.Part;
using Niku.Component.NotificationBalloon;
using Niku.Component.DownloadBalloonButton;
using Niku.Component.PageChangeTrigger;
using Niku.Model.Cache;
using Niku.Models.Data;


public class MyPageGroupScene : GroupSceneRoot {
	/// <summary>
	/// The home screen group always opens on MyPagePageScene as its first page.
	/// </summary>
	public override System.Type topPageSceneType { get { return typeof(MyPagePageScene); } }
}
