/*
 * Drives the game's tutorial prompt windows and its one-off tutorial actions, keeping their
 * progress as boolean flags in PlayerPrefsX. The constructor fills tutorialDataDict with the
 * window content for each prompt code. NeedShowTutorial decides from the completion flag and the
 * code's tutorialOnly attribute whether a prompt is due, and ShowTutorial opens the window and
 * marks the code shown when it closes. Closing OnTutorialGachaFinish sets the overall completion
 * flag. Actions are a separate track: DoTutorialIfNeeded runs a callback only while the tutorial
 * is incomplete and the matching prompt has been shown, then records a done flag keyed by the
 * action's integer value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Niku;
using Niku.Models.Data;
using UnityEngine;

/// <summary>
/// チュートリアルマネージャ
/// </summary>
public class TutorialManager : AbstractTutorialManager
{
	#region 列挙

    /// <summary>
    /// チュートリアル用のイベントコード
    /// </summary>
    public enum ActionCode
    {
        /// <summary>
        /// なし
        /// </summary>
        None,
        /// <summary>
        /// The integer values here (PierceAttackStart = 1 up to TutorialBattleFinish = 5) become
        /// part of the stored done-flag keys, so inserting or reordering members would point
        /// existing saved flags at different actions.
        /// </summary>
        PierceAttackStart,
        PierceAttackDone,
        EnableSpecial,
        EnableTagSpecial,
        TutorialBattleFinish,
    }
	
	#endregion

	#region フラグ

    /// <summary>
    /// チュートリアルが完了しているかどうか
    /// </summary>
    public bool isTutorialCompleted
    {
        get
        {
            // Read by both NeedShowTutorial and NeedDoTutorial. SetTutorialShown turns it on when
            // the OnTutorialGachaFinish prompt closes, after which tutorial-only prompts and every
            // action stop.
            return PlayerPrefsX.GetBool("niku_is_tutorial_completed");
        }
        set
        {
            PlayerPrefsX.SetBoolAndSave("niku_is_tutorial_completed", value);
        }
    }
	
    /// <summary>
    /// チュートリアル新規ユーザーの初回起動完了しているか
    /// </summary>
    public bool isInitialDownloadCompleted
    {
		get
		{
            return PlayerPrefsX.GetBool("niku_is_after_tutorial_dl_completed");
		}
		set
		{
			PlayerPrefsX.SetBoolAndSave("niku_is_after_tutorial_dl_completed", value);
		}
		
    }

    /// <summary>
    /// ガチャチュートリアルが完了しているかどうか
    /// </summary>
    public bool isGachaTutorialCompleted
    {
        get
        {
            return PlayerPrefsX.GetBool("niku_is_gacha_tutorial_completed");
        }
        set
        {
            PlayerPrefsX.SetBoolAndSave("niku_is_gacha_tutorial_completed", value);
        }
    }

	#endregion
	
    /// <summary>
    /// インスタンス取得
    /// </summary>
    /// <returns></returns>
	public static TutorialManager instance
	{
		get
		{
			return SingletonContainer.GetInstance<TutorialManager>();
		}
	}
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
	public TutorialManager()
	{
		// Each entry maps a prompt code to its window content. Codes added without a Character
		// argument fall back to MeatKunBattleTutorial, and every entry here uses its own code as
		// the caption texture code. Codes with no entry can still be shown, with an empty default
		// TutorialData.
		tutorialDataDict = new Dictionary<TutorialData.Code, TutorialData>();

		AddTutorialData(new TutorialData(
			TutorialData.Code.OnBattleStart,
            TutorialData.Character.Kinnikuman,
            true,
            "攻撃方法",

            "[000000]よーし、ワニ地獄に入るぞッ! \n" +
            "私を引っ張って敵にぶつけてくれ! \n" +
            "壁や敵にぶつけると\n" +
            "反射してリング上を走るぞ! [-]"));
		
		AddTutorialData(new TutorialData(
			TutorialData.Code.OnPierceTypeTurn,
            TutorialData.Character.Kinnikuman,
            true,
			"貫通攻撃",

            "[000000]超人の中には貫通して攻撃する \nタイプもいるぞ! [-]"));
		
		AddTutorialData(new TutorialData(
			TutorialData.Code.OnRoundClear,
            TutorialData.Character.Kinnikuman,
            false,
            "ラウンドクリア",

            "[000000]スニゲーターとプラネットマン\n" +
            "恐ろしい敵だった... [-]"));
		
		AddTutorialData(new TutorialData(
			TutorialData.Code.OnRoundClearAfter,
            TutorialData.Character.Mayumi,
            false,
            "ラウンドクリア後",

            "[000000]スグル!喜ぶのは早い! \n" +
            "次の敵を倒しにいって、黄金のマスクを \n" +
            "奪い返すんじゃ![-]"));

		AddTutorialData(new TutorialData(
			TutorialData.Code.OnAshuramanBossSerifu,
            TutorialData.Character.Ashuraman,
            false,
            "アシュラマンセリフ",

            "[000000]フフフフフッ。\n" +
            "勝負だ、 アイドル超人![-]"));

		AddTutorialData(new TutorialData(
			TutorialData.Code.OnTerimanBossSerifu,
            TutorialData.Character.Teriman,
            false,
            "テリーマんセリフ",

            "[000000]とうとう姿を現しやがったな、\n" +
            "悪魔どもめ![-]"));

		AddTutorialData(new TutorialData(
			TutorialData.Code.OnInvokeCombo,
			true,
			"友情アタック",
            
            "[000000]仲間の超人にぶつけると、\n" +
            "「友情アタック」が発動しますよ！\n" +
            "仲間と協力して敵を倒していきましょう！[-]"));
		
		AddTutorialData(new TutorialData(
			TutorialData.Code.OnItemGet,
            TutorialData.Character.RobinMask,
            true,
            "アイテム",

            "[000000]なっなんて強いんだ...\n" +
            "リング上に登場する\n" +
            "アイテムを取って\n" +
            "回復や能力をアップするんだ![-]"));
		
		AddTutorialData(new TutorialData(
			TutorialData.Code.OnBossAppearShocked,
            TutorialData.Character.Kinnikuman,
            false,
            "ボス弱点の前",

            "[000000]悪魔将軍!\n" +
            "貴様を必ず倒してやる![-]"));

		AddTutorialData(new TutorialData(
			TutorialData.Code.OnBossApeer,
            TutorialData.Character.Teriman,
            true,
            "ボス弱点",

            "[000000]その意気だ!キン肉マン!\n" +
            "弱点にぶつけて大ダメージを狙うんだ![-]"));

		AddTutorialData(new TutorialData(
			TutorialData.Code.OnEnableSpecial,
			true,
            "必殺技",

            "[000000]王子!ターンが経過すると必殺技が使えます!\n" +
            "今回は特別につかえるようにしたので、\n" +
            "必殺技で悪魔将軍を倒してください![-]"));
		
		AddTutorialData(new TutorialData(
			TutorialData.Code.OnOverBody,
            TutorialData.Character.Kinnikuman,
            false,
            "オーバーボディー",

            "[000000]悪魔将軍の正体が...\n" +
            "ゴールドマンだったなんて...[-]"));
		
		AddTutorialData(new TutorialData(
			TutorialData.Code.OnTagSerifu,
			true,
			"タッグ技",

			"[000000]みなさん、チカラをあわせて、\n" +
			"ゴールドマンを倒してください!\n" +
			"今回はタッグ技をすぐにつかえるよう \n" +
			"にしました！ [-]"));

		AddTutorialData(new TutorialData(
			TutorialData.Code.OnTagLearned1,
			true,
			"タッグ技",
			
			"[000000]おおっ、タッグ技を覚えましたね！\n" +
			"タッグ技は、2人の必殺技を消費して繰り出す\n" +
			"超強力な技です！\n" +
			"タッグ相手を手に入れて、デッキにセット\n" +
			"しましょう！[-]"));

		AddTutorialData(new TutorialData(
			TutorialData.Code.OnTagLearned2,
			true,
			"タッグ技",
			
			"[000000]必殺技カウントがOKになったらアイコンを\n" +
			"タップして、2人とも「必」の状態にしてください！\n" +
			"弾いて攻撃すると、タッグ技が発動しますよ！\n" +
			"さあ、頑張って敵を倒していきましょう！[-]"));

        AddTutorialData(new TutorialData(
            TutorialData.Code.OnRateReview,
            TutorialData.Character.MeatKunPVPTutorial,
            false,
            "レビュー改善",
            
			"[000000]いつもマッスルショットで遊んでいただき、\n" +
			"ありがとうございます！ \n" +
			"\n" +
            "よろしければ、ゲームの評価を\n" +
            "お聞かせください！[-]"));

        AddTutorialData(new TutorialData(
            TutorialData.Code.OnRateThanks,
            TutorialData.Character.MeatKunPVPTutorial,
            false,
            "レビュー感謝",

			"[000000]レビューにご協力いただき、\n" +
			"ありがとうございました！\n" +
			"\n" +
			"頂いたご意見は開発、運用の参考にさせて\n" +
			"いただきます。[-]"));

		AddTutorialData(new TutorialData(
			TutorialData.Code.OnFeedbackThanks,
			TutorialData.Character.MeatKunNormal,
			false,
			"意見感謝",

			"[000000]ご意見・ご要望をお寄せいただき、\n" +
			"ありがとうございました。\n" +
			"\n" +
			"頂いたご意見は開発、運用の参考にさせて\n" +
			"いただきます。[-]"));

        AddTutorialData(new TutorialData(
            TutorialData.Code.OnOpenWarsTower,
            false,
            "ウォーズタワーを開放",
            
            "[000000]ウォーズマンの中枢機能が\n" +
            "止まってしまいました！\n" +
            "体内の敵をすべて倒して、\n" +
            "ウォーズマンを助けてください！[-]"));
        
        AddTutorialData(new TutorialData(
            TutorialData.Code.OnAllClearWarsTower,
            TutorialData.Character.Mayumi,
            false,
            "ウォーズタワーを全てクリア",

            "[000000]おお！\n" +
            "ウォーズマンの意識がもどったぞ!![-]"));

        // The only entry with two message strings; the extra params arguments are collected into
        // the messages list in order.
        AddTutorialData(new TutorialData(
            TutorialData.Code.ReturnMatchTutorial,
            true,
            "リターンマッチ機能が登場!!",

            "[000000]イベントスケジュールに表示されている\n" +
            "過去の超人たちに\n" +
            "リターンマッチを挑めるようになりました![-]",

            "[000000]今回は特別に3回リターンマッチ\n" +
            "できるようにしておきました! \n" +
            "ぜひリターンマッチ機能をつかってみて\n" +
            "ください![-]"));
    }
	
    /// <summary>
    /// Tutorial表示キック候補コルーチンwrapper
    /// </summary>
	public override IEnumerator ShowTutorialIfNeededCo(TutorialData.Code code)
	{
		// waitFlag becomes true through the shown callback and false through the hidden one. The
		// loop below therefore spins one frame at a time only if the window has been reported
		// shown and not yet closed when the call returns; if no prompt is shown, the coroutine
		// ends after one extra frame.
		bool waitFlag = false;
		TutorialManager.instance.ShowTutorialIfNeeded(
			code,
			() => { waitFlag = true; },
			() => { waitFlag = false; });
		
		while (waitFlag)
		{
			yield return null;
		}
		
		yield return null;
	}

    /// <summary>
    /// チュートリアルの表示を行う
    /// </summary>
    /// <param name="code">チュートリアルコード</param>
    /// <param name="onTutorialShown">チュートリアル表示されたらよばれるスルーできるコールバック</param>
	/// <param name="onTutorialHidden">チュートリアル非表示になったらよばれるコールバック</param>
    public void ShowTutorial(TutorialData.Code code, Action onTutorialShown = null, Action onTutorialHidden = null)
    {
		// ウィンドウ表示
		onTutorialShown.Call();
		
		// Fallback when the code has no registered content: the default constructor gives
		// Code.None, an empty title, no messages and showWindow true.
		TutorialData data = new TutorialData();
        if (tutorialDataDict.ContainsKey(code))
        {
            data = tutorialDataDict[code];
        }

		// The close callback marks the code shown before notifying the caller, so code run from
		// onTutorialHidden already finds the prompt marked shown. If the window never closes, the
		// prompt stays due and can appear again.
		TutorialWindowScene.Open(
			data, 
			() =>
			{
				SetTutorialShown(code);
				onTutorialHidden.Call();
			},
			null);
    }
	

    /// <summary>
    /// チュートリアル表示判定
    /// </summary>
    /// <param name="code">チュートリアルコード</param>
    /// <returns>表示するかどうか</returns>
    protected override bool NeedShowTutorial(TutorialData.Code code)
    {
        bool isShow = false;

        // Before completion every code is eligible; afterwards only codes whose attribute has
        // tutorialOnly false. For example, after completion OnBattleStart (default tutorialOnly
        // true) is never shown, while OnColloseumStart is still shown until its shown flag is set.
        if (!isTutorialCompleted || !code.IsTutorialOnly())
        {
            string key = GetShownFlagKey(code);
            bool isShown = PlayerPrefsX.GetBool(key);
            isShow = !isShown;
        }

        return isShow;
    }

    /// <summary>
    /// チュートリアル表示済設定
    /// </summary>
    /// <param name="code">チュートリアルコード</param>
    /// <param name="shownValue">表示済みの値</param>
    protected override void SetTutorialShown(TutorialData.Code code, bool shownValue = true)
    {
        string key = GetShownFlagKey(code);
        PlayerPrefsX.SetBoolAndSave(key, true);

        // Closing the gacha-finish prompt is the point at which the whole tutorial counts as
        // complete.
        if (code == TutorialData.Code.OnTutorialGachaFinish)
        {
            isTutorialCompleted = true;
        }
    }




	// ----------------------------------------------------------------
	// アクション表示
	// ----------------------------------------------------------------

    /// <summary>
    /// 必要な場合チュートリアルアクションを行う
    /// </summary>
	/// <param name="actionCode">アクションコード</param>
    /// <param name="tutorialAction">アクション実行後の挙動コールバック</param>
    public void DoTutorialIfNeeded(ActionCode actionCode, Action tutorialAction = null)
    {
        // The action runs before the done flag is written. Because some conditions depend on a
        // different action's flag, recording this one does not always stop a repeat.
        if (NeedDoTutorial(actionCode))
        {
			tutorialAction.Call();
			
			// チュートリアルアクション済
			SetTutorialDone(actionCode);
        }
    }

    /// <summary>
    /// チュートリアルアクション表示判定
    /// </summary>
	/// <param name="actionCode">アクションコード</param>
    /// <returns>表示するかどうか</returns>
    private bool NeedDoTutorial(ActionCode actionCode)
    {
        // isDo stays false for None and TutorialBattleFinish, which have no branch below, and for
        // every code once the tutorial is complete.
        bool isDo = false;
		
        // PierceAttackStart and PierceAttackDone share one condition, so Start keeps returning
        // true on each call until PierceAttackDone is recorded. EnableSpecial and EnableTagSpecial
        // each stop after their own flag is set.
        if (!isTutorialCompleted)
        {
			// チュートリアル完了前のみアクションある
			if (actionCode == ActionCode.PierceAttackStart)
			{
				// 「貫通」チュートリアル表示後、「貫通」ターン発生直後のみ実施
				isDo = IsTutorialShown(TutorialData.Code.OnPierceTypeTurn) && !IsTutorialDone(ActionCode.PierceAttackDone);
			}
			else if (actionCode == ActionCode.PierceAttackDone)
			{
				// 貫通「ターン発生直後」までは実施
				isDo = IsTutorialShown(TutorialData.Code.OnPierceTypeTurn) && !IsTutorialDone(ActionCode.PierceAttackDone);
			}
			else if (actionCode == ActionCode.EnableSpecial)
			{
				// 「OnEnableSpecial」チュートリアル表示後、「必殺技開始」直後まで実施
				isDo = IsTutorialShown(TutorialData.Code.OnEnableSpecial) && !IsTutorialDone(ActionCode.EnableSpecial);
			}
			else if (actionCode == ActionCode.EnableTagSpecial)
			{
				// 「OnTagSerifu」チュートリアル表示後、「タッグ技開始」直後まで実施
				isDo = IsTutorialShown(TutorialData.Code.OnTagSerifu) && !IsTutorialDone(ActionCode.EnableTagSpecial);
			}
        }
		
        return isDo;
    }


	/// <summary>
    /// チュートリアルアクション表示済判定
    /// </summary>
	/// <param name="actionCode">アクションコード</param>
    /// <returns>表示済みかどうか</returns>
    public bool IsTutorialDone(ActionCode actionCode)
    {
        string key = GetDoneFlagKey(actionCode);
		// Reads the same key that SetTutorialDone writes; both build it through GetDoneFlagKey.
		return PlayerPrefsX.GetBool(key);
    }

    /// <summary>
    /// チュートリアルアクション済設定
    /// </summary>
	/// <param name="actionCode">アクションコード</param>
    public void SetTutorialDone(ActionCode actionCode)
    {
		// Checking first skips a save when the flag is already set, so repeated calls write at
		// most once.
		if (!IsTutorialDone(actionCode))
		{
	        string key = GetDoneFlagKey(actionCode);
			PlayerPrefsX.SetBoolAndSave(key, true);
		}
    }
	
	/// <summary>
    /// アクション表示フラグキー取得
    /// </summary>
    /// <param name="actionCode">アクションコード</param>
    /// <returns>キー</returns>
	private string GetDoneFlagKey(ActionCode actionCode)
	{
        // Example: EnableSpecial has value 3 and yields niku_tutorial_done_3, so the key depends
        // on the member's position in ActionCode, not on its name.
        string key = string.Format("niku_tutorial_done_{0}", (int)actionCode);
		return key;
	}
}
