/*
 * Registers the first-gacha tutorial texts and shows them in one of two ways: through the shared
 * once-only path, or through ShowTutorial, which always shows and never touches the shown flags.
 * ShowTutorial reads the player's chosen side from selectedFirstGachaType to build the one message
 * that is not registered, so that side must be set before that message is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class FirstGachaTutorialManager : AbstractTutorialManager
{
	#region Constructors

	/// <summary>
	/// 初回ガチャチュートリアルマネージャ.
	/// </summary>
	public FirstGachaTutorialManager ()
	{
		// チュートリアルデータを設定.
		this.tutorialDataDict = new Dictionary<TutorialData.Code, TutorialData>();

		//ガチャスタート
		AddTutorialData (new TutorialData (TutorialData.Code.OnTutorialGachaStart, false, string.Empty, new string[]{"\n[000000]これでチュートリアルは終わりです!\nでは、これから一緒に闘ってくれる仲間を\n探しにいきましょう! [-]"}));

		//ガチャ選択画面
		AddTutorialData (new TutorialData (TutorialData.Code.OnTutorialSelectGacha1, true, "超人を仲間にしよう！", new string[]{"\n[000000]マッスルショット初プレイ記念として\n相性の良い超人をプレゼント！"}));

		//正義、悪魔選択
		AddTutorialData (new TutorialData (TutorialData.Code.OnTutorialSelectGacha2, false, string.Empty, new string[]{ "\n[000000]まずは、あなたのタイプを\n教えてください。\n選択したタイプの超人が仲間になります" }));

		//ガチャシーケンス後
		AddTutorialData (new TutorialData (TutorialData.Code.OnTutorialGachaSequence3, false, string.Empty, new string[]{ "[000000]す、、すごい！！\n[ff0000]★5[-]はレア度の高い超人です！\n\nおめでとうございます！！\n頼もしい仲間が増えましたね！" }));

		//パーティ編集説明終了
		AddTutorialData (new TutorialData (TutorialData.Code.OnTutorialGachaFinish, false, "！", new string[]{ "[000000]プレイヤーランクが上がると、プレイヤー同士で対戦を楽しめる[FF0000]コロシアム[-]が開放されます！その時にまた会いましょう！\nそれでは、マッスルショットを楽しんでくださいね！" }));
	}

	#endregion

	#region Static accessors

	/// <summary>
	/// 初回ガチャチュートリアルマネージャのインスタンス.
	/// </summary>
	/// <value>The instance.</value>
	public static FirstGachaTutorialManager instance
	{
		get
		{
			return SingletonContainer.GetInstance<FirstGachaTutorialManager>();
		}
	}

	#endregion

	#region Properties

	public FirstGachaType selectedFirstGachaType { get; set; }

	#endregion

	public enum FirstGachaType{
		///<summary>
		/// 正義
		/// </summary>
		SeigiChoujin,

		///<summary>
		/// 悪魔
		/// </summary>
		AkumaChoujin
	}

	public override IEnumerator ShowTutorialIfNeededCo (TutorialData.Code code)
	{
		// This stays false if the shown callback never runs, and then the loop below is skipped.
		// The shown callback sets it and the hidden callback clears it, which holds the coroutine
		// until the window closes.
		bool waitFlag = false;
		// Delegates to TutorialManager.instance rather than to this manager.
		TutorialManager.instance.ShowTutorialIfNeeded (code,
			() => {
				waitFlag = true;
			},
			() => {
				waitFlag = false;
			});

		while (waitFlag)
			yield return null;
		// One extra frame is yielded even when nothing was shown.
		yield return null;
	}
			
	public void ShowTutorial(TutorialData.Code code, Action onTutorialShown = null, Action onTutorialHidden = null)
	{
		onTutorialShown.Call();

		// Codes that are neither registered nor OnTutorialGachaSequence2 fall back to an empty
		// TutorialData.
		TutorialData tutorialData = new TutorialData ();
		if (tutorialDataDict.ContainsKey (code)) {
			tutorialData = tutorialDataDict [code];
		}

		//ガチャ先の選択に応じてテキストを変更
		else if(code == TutorialData.Code.OnTutorialGachaSequence2) {
			var description = string.Empty;
			// An unset selectedFirstGachaType is SeigiChoujin, the enum's first member, so the
			// text defaults to 正義.
			switch (selectedFirstGachaType) {
			case FirstGachaType.SeigiChoujin:
				description = "正義";
				break;
			case FirstGachaType.AkumaChoujin:
				description = "悪魔";
				break;
			}

			var descriptionWindow = string.Format("\n[000000]それではガチャを引いて\n{0}超人を仲間にしましょう！", description);

			tutorialData = new TutorialData (TutorialData.Code.OnTutorialGachaSequence2, false, string.Empty, new string[]{ descriptionWindow });
		}

		TutorialWindowScene.Open (tutorialData, () => {
			onTutorialHidden.Call();
		}, null);
	}

	public TutorialData GetTutorialData(TutorialData.Code code)
	{
		// Returns null for an unregistered code, unlike ShowTutorial, which substitutes an empty
		// TutorialData. OnTutorialGachaSequence2 is therefore null here.
		TutorialData tutorialData = null;
		if (tutorialDataDict.ContainsKey (code)) {
			tutorialData = tutorialDataDict [code];
		}
		return tutorialData;
	}
}
