/*
 * Group scene for the operation feature; it opens on OperationTopPageScene and asks for BGM_21 as
 * its background music.
 */
using UnityEngine;
using System;

public class OperationGroupScene :HeroGroupScene {

	public override Type topPageSceneType {
		get {
			return typeof(OperationTopPageScene);
		}
	}

	public override GroupSceneRoot.GroupSceneBgmSetting bgmSetting {
		get {
			return new GroupSceneRoot.GroupSceneBgmSetting() {
				bgmId = BgmId.BGM_21
			};
		}
	}
}
