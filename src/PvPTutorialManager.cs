/*
 * Drives the first-time colosseum tutorials for two chains: team (tag) matches and solo matches.
 * The constructor registers a TutorialData for each step, all with the same character, and the two
 * step tables below link each code to the one after it, ending in None. ShowTutorialIfNeededCo
 * runs a step through the inherited once-only path and waits until its window closes; it skips the
 * second formation step by flagging that step shown. GetNextTutorialCode finds where a player is
 * in a chain, and ForceResetTutorial and ForceClearTutorial rewrite the shown flags of a whole
 * chain at once.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// コロシアムの初回チュートリアルマネージャクラス.
/// </summary>
class PvPTutorialManager : AbstractTutorialManager
{
	#region Constructors

	/// <summary>
	/// 初回コロシアムチュートリアルマネージャ.
	/// </summary>
	public PvPTutorialManager ()
	{
		// チュートリアルデータを設定.
		this.tutorialDataDict = new Dictionary<TutorialData.Code, TutorialData>();
		//コロシアム初回開始
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumStart, TutorialData.Character.MeatKunPVPTutorial, false, "コロシアム", new string[]{"[000000]コロシアムへようこそ！\nコロシアムでは、全国のプレイヤーと[-]\n[FF0000]2vs2のタッグマッチ[-][000000]を楽しめます！\nさぁ、まずはタッグを編成しましょう！[-]"}));

		//タッグ編成
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumTagFormation1, TutorialData.Character.MeatKunPVPTutorial, false, "タッグ編成", new string[]{"[000000]バトルに連れて行きたい[-][FF0000]タッグ[-][000000]\nを選びましょう。\n\nタッグ編成が完了したら、\n「戻る」をタップしてください。[-]"}));

		//タッグ編成戻る
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumTagFormation3, TutorialData.Character.MeatKunPVPTutorial, false, "タッグ編成", new string[]{"[000000]これがあなたの組んだタッグですね！\n強そうです！\n\n次にタッグマッチの内容を説明しますよ[-]"}));

		//タッグマッチ
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumTagMatch1, TutorialData.Character.MeatKunPVPTutorial, true, "タッグマッチ", new string[]{"[000000]まずは、仲間を募集しましょう！[-]"}));

		//172.仲間待機中
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumTagMatch2, TutorialData.Character.MeatKunPVPTutorial, true, "タッグマッチ", new string[]{"[000000]仲間とマッチングしたら、[-][FF0000]制限時間以内[-]\n[000000]にOKを押しましょう。\n\nマッチングしてからの退室は[-]\n[FF0000]スタミナを消費[-][000000]します。[-]"}));

		//174.対戦相手マッチング前
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumTagMatch3, TutorialData.Character.MeatKunPVPTutorial, true, "タッグマッチ", new string[]{"[000000]お互いがOKになると、対戦相手の\nマッチングを行います！[-]"}));

		//173.対戦相手マッチング前
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumTagMatch4, TutorialData.Code.OnColloseumTagMatch3, TutorialData.Character.MeatKunPVPTutorial, true, "タッグマッチ", new string[]{"[000000]この画面以降に[-][FF0000]アプリを閉じたり、\n通信を切断したりするとタッグマッチに\n必要なスタミナを消費し、敗北として\n記録[-][000000]されます。[-]"}));

		//174.対戦相手マッチング前
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumTagMatch5, TutorialData.Code.OnColloseumTagMatch3, TutorialData.Character.MeatKunPVPTutorial, true, "タッグマッチ", new string[]{"[000000]また、敗北時の報酬も獲得できません。[-]\n\n[FF0000]通信環境の良い場所[-]\n[000000]でプレイしてください。[-]"}));

		//175.対戦相手マッチング開始
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumTagMatch6, TutorialData.Character.MeatKunPVPTutorial, true, "タッグマッチ", new string[]{"[000000]対戦相手が決まると、いよいよ\nバトルスタートです！[-]\n\n[FF0000]相手のHPを0にしたチームの勝利[-][000000]です。\n仲間と協力してライバルを倒しましょう！[-]"}));

		//176.必殺玉の説明開始
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumSpecialBall1, TutorialData.Character.MeatKunPVPTutorial, true, "必殺玉", new string[]{"[000000]タッグマッチでは[-][FF0000]必殺玉[-][000000]を持っていると、\n必殺技を使用できます。\n\n必殺玉を持っている超人には、[-]\n[FF0000]弱点が表示[-][000000]されます。[-]"}));

		//177.必殺玉の説明終了
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumSpecialBall2, TutorialData.Code.OnColloseumSpecialBall1, TutorialData.Character.MeatKunPVPTutorial, true, "必殺玉", new string[]{"[000000]1ターン中に[-][FF0000]弱点へ3HIT以上攻撃[-][000000]すると、\n相手の[-][FF0000]必殺玉を奪取[-][000000]できます！[-]"}));

		//178.火事場のクソ力説明開始
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumKKD1, TutorialData.Character.MeatKunPVPTutorial, true, "火事場のクソ力", new string[]{"[FF0000]HPが残り少なくなる[-][000000]と、[-][FF0000]火事場のクソ力[-]\n[000000]が発動することがあります。[-]"}));

		//179.火事場のクソ力説明終了
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumKKD2, TutorialData.Code.OnColloseumKKD1, TutorialData.Character.MeatKunPVPTutorial, true, "火事場のクソ力", new string[]{"[000000]火事場のクソ力が発動すると、[-]\n[FF0000]チーム全員が必殺技を発動できる[-]\n[000000]ようになります！[-]"}));

		//180.絆BOXの説明開始
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumKizunaBox, TutorialData.Character.MeatKunPVPTutorial, true, "絆BOX", new string[]{"[000000]超人の[-][FF0000]絆値が高い[-][000000]ほど、絆BOXが\n出現しやすくなります。\n\n絆BOXからは、[-][FF0000]バトルを有利[-][000000]に\n進めやすくなるアイテムが出現します！[-]"}));

		//KINメダル
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumMedal1, TutorialData.Character.MeatKunPVPTutorial, true, "メダル", new string[]{"[000000]バトルが終了すると、[-][FF0000]KINメダル[-]\n[000000]を獲得できます！\n\nKINメダルを集めて、[-][FF0000]超人やアイテム\nと交換[-][000000]しましょう！[-]"}));

		//フィニッシュホールド
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumMedal2, TutorialData.Code.OnColloseumMedal1, TutorialData.Character.MeatKunPVPTutorial, true, "メダル", new string[]{"[FF0000]必殺技やタッグ技で勝利[-][000000]すると、[-]\n[FF0000]フィニッシュホールドボーナス[-]\n[000000]も貰えます！\n\n積極的に狙っていきましょう！[-]"}));

		//コロシアム終了
		AddTutorialData (new TutorialData (TutorialData.Code.OnColloseumFinish, TutorialData.Character.MeatKunPVPTutorial, false, "コロシアム", new string[]{"[000000]さぁ、あとはリングに上がるだけです！\n激闘のタッグマッチをお楽しみください！\n詳しい説明をみたいときは、[-]\n[FF0000]ホーム > メニュー > ヘルプ[-]\n[000000]も読んでみてください。[-]"}));

		// Solo PvP 
		//コロシアム初回開始
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColiseumStart, TutorialData.Character.MeatKunPVPTutorial, false, "コロシアム", new string[]{"[000000]コロシアムへようこそ！\nシングルマッチでは、[-][FF0000]全国のプレイヤーと\n1vs1の対戦[-][000000]を楽しめます！\nさぁ、まずはデッキ編成しましょう！[-]"}));

		//タッグ編成
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumTagFormation1, TutorialData.Character.MeatKunPVPTutorial, false, "タッグ編成", new string[]{"[000000]バトルに連れて行きたい[-][FF0000]超人[-][000000]\nを選びましょう。\n\n編成が完了したら、\n「戻る」をタップしてください。[-]"}));

		//タッグ編成戻る
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumTagFormation3, TutorialData.Character.MeatKunPVPTutorial, false, "タッグ編成", new string[]{"[000000]これがあなたのチームですね！\n強そうです！\n\n次にバトルの内容を説明しますよ[-]"}));

		//ソロコロシアム説明
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumDescription1, TutorialData.Character.MeatKunPVPTutorial, false, "シングルマッチ", new string[]{"[000000]シングルマッチのボタンを押すと\n対戦相手のマッチングを行います！！[-]"}));

		//ソロコロシアム説明
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumDescription2, TutorialData.Code.OnColloseumTagMatch3, TutorialData.Character.MeatKunPVPTutorial, true, "シングルマッチ", new string[]{"[000000]対戦相手の決定後に[-][FF0000]アプリを閉じたり、\n通信が切断されるとシングルマッチに\n必要なスタミナを消費し、敗北として\n記録[-][000000]されます。[-]"}));

		//ソロコロシアム説明
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumDescription3, TutorialData.Code.OnColloseumTagMatch3, TutorialData.Character.MeatKunPVPTutorial, true, "シングルマッチ", new string[]{"[000000]また、敗北時の報酬も獲得できません。[-]\n\n[FF0000]通信環境の良い場所[-]\n[000000]でプレイしてください。[-]"}));

		//ソロコロシアム説明
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumDescription4, TutorialData.Character.MeatKunPVPTutorial, true, "シングルマッチ", new string[]{"[000000]対戦相手が決まると、いよいよ\nバトルスタートです！[-]\n\n[FF0000]相手のHPを0にしたチームの勝利[-][000000]です。[-]"}));

		//ソロ176.必殺玉の説明開始
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumSpecialBall1, TutorialData.Code.OnColloseumSpecialBall1, TutorialData.Character.MeatKunPVPTutorial, true, "必殺玉", new string[]{"[000000]バトルでは[-][FF0000]必殺玉[-][000000]を持っていると、\n必殺技を使用できます。\n\n必殺玉を持っている超人には、[-]\n[FF0000]弱点が表示[-][000000]されます。[-]"}));

		//ソロ177.必殺玉の説明終了
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumSpecialBall2, TutorialData.Code.OnColloseumSpecialBall1, TutorialData.Character.MeatKunPVPTutorial, true, "必殺玉", new string[]{"[000000]1ターン中に[-][FF0000]弱点へ3HIT以上攻撃[-][000000]すると、\n相手の必殺玉を奪取できます！\n[-]"}));

		//ソロ178.火事場のクソ力説明開始
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumKKD1, TutorialData.Code.OnColloseumKKD1, TutorialData.Character.MeatKunPVPTutorial, true, "火事場のクソ力", new string[]{"[FF0000]HPが残り少なくなる[-][000000]と、[-][FF0000]火事場のクソ力[-]\n[000000]が発動することがあります。[-]"}));

		//ソロ179.火事場のクソ力説明終了
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumKKD2, TutorialData.Code.OnColloseumKKD1, TutorialData.Character.MeatKunPVPTutorial, true, "火事場のクソ力", new string[]{"[000000]火事場のクソ力が発動すると、[-]\n[FF0000]チーム全員が必殺技を発動できる[-]\n[000000]ようになります！[-]"}));

		//ソロ180.絆BOXの説明開始
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumKizunaBox, TutorialData.Code.OnColloseumKizunaBox, TutorialData.Character.MeatKunPVPTutorial, true, "絆BOX", new string[]{"[000000]超人の[-][FF0000]絆値が高い[-][000000]ほど、絆BOXが\n出現しやすくなります。\n\n絆BOXからは、[-][FF0000]バトルを有利[-][000000]に\n進めやすくなるアイテムが出現します！[-]"}));

		//ソロKINメダル
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumMedal1, TutorialData.Code.OnColloseumMedal1, TutorialData.Character.MeatKunPVPTutorial, true, "KINメダル", new string[]{"[000000]バトルが終了すると、[-][FF0000]KINメダル[-]\n[000000]を獲得できます！\n\nKINメダルを集めて、[-][FF0000]超人やアイテム\nと交換[-][000000]しましょう！[-]"}));

		//ソロフィニッシュホールド
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumMedal2, TutorialData.Code.OnColloseumMedal1, TutorialData.Character.MeatKunPVPTutorial, true, "KINメダル", new string[]{"[FF0000]必殺技やタッグ技で勝利[-][000000]すると、[-]\n[FF0000]フィニッシュホールドボーナス[-]\n[000000]も貰えます！\n\n積極的に狙っていきましょう！[-]"}));

		//ソロコロシアム終了
		AddTutorialData (new TutorialData (TutorialData.Code.OnSoloColloseumFinish, TutorialData.Character.MeatKunPVPTutorial, false, "シングルマッチ", new string[]{"[000000]さぁ、あとはリングに上がるだけです！\n激闘のコロシアムをお楽しみください！\n詳しい説明をみたいときは、[-]\n[FF0000]ホーム>メニュー>ヘルプ[-]\n[000000]も読んでみてください。[-]"}));
	}

	#endregion

	#region Static accessors

	/// <summary>
	/// 初回コロシアムチュートリアルマネージャのインスタンス.
	/// </summary>
	/// <value>The instance.</value>
	public static PvPTutorialManager instance
	{
		get
		{
			// Fetched from SingletonContainer on each access rather than cached. The coroutine
			// below shows steps through this accessor instead of through this.
			return SingletonContainer.GetInstance<PvPTutorialManager>();
		}
	}

	#endregion

	#region Public Methods


	/// <summary>
	/// Coroutine for one step. The caller yields it and resumes only after the step's window has
	/// closed, or after a frame when the step needs no showing.
	/// </summary>
	public override IEnumerator ShowTutorialIfNeededCo (TutorialData.Code code)
	{
		// 編成2は表示済みにして次のチュートリアルへ進める
		if (code == TutorialData.Code.OnColloseumTagFormation2 || code == TutorialData.Code.OnSoloColloseumTagFormation2) {
			// TagFormation2 (team or solo) has no registered text. It is marked shown here and
			// replaced by the step that follows it in its own table; otherwise the base would open
			// an empty TutorialData for it.
			SetTutorialShown (code, true);
			// Example: OnSoloColloseumTagFormation2 gives isSoloPvp true, so the solo table is
			// used and OnSoloColloseumTagFormation3 is returned.
			var isSoloPvp = code == TutorialData.Code.OnSoloColloseumTagFormation2;
			// If that following step is already flagged shown, nothing appears and the coroutine
			// only waits a frame.
			code = GetNextTutorialCode (isSoloPvp, code);
		}

		// Set by the shown callback and cleared by the hidden callback after the flag is saved. If
		// the step was already shown, neither callback runs and this stays false.
		bool waitFlag = false;
		instance.ShowTutorialIfNeeded (code,
			() => {
				// Runs inside ShowTutorialIfNeeded before the window opens, so the flag is already
				// true when the loop below first checks it.
				waitFlag = true;
			},
			() => {
				// Runs from the window's close callback after SetTutorialShown, which releases the
				// loop.
				waitFlag = false;
			});

		// Polls once per frame until the window closes.
		while (waitFlag)
			yield return null;
		// Yields one more frame in every case, so a caller resumes no earlier than the next frame.
		yield return null;
	}

	/// <summary>
	/// Finds the first step of a chain the player has not seen yet. It scans the table keys in
	/// enumeration order and returns None when every step is flagged. Example: with
	/// OnColloseumStart and OnColloseumTagFormation1 flagged and the keys enumerated as listed
	/// below, the result is OnColloseumTagFormation2. OnColloseumFinish is also a key, so it counts
	/// as a step.
	/// </summary>
	public TutorialData.Code GetNextTutorialCode(bool isSoloPvp)
	{
		if (isSoloPvp) {
			// The table's values are ignored here; only its keys serve as the list of steps.
			foreach (var code in this.nextSoloTutorialCode.Keys) {
				// IsTutorialShown reads the same PlayerPrefsX flag that the show path writes on
				// close.
				if (!IsTutorialShown (code)) {
					return code;
				}
			}
		} else {
			foreach (var code in this.nextTutorialCode.Keys) {
				if (!IsTutorialShown (code)) {
					return code;
				}
			}
		}
		// Reached only when every key of the chosen table is flagged shown, meaning the whole
		// chain is done.
		return TutorialData.Code.None;
	}

	/// <summary>
	/// Looks up the step after currentCode in the chain chosen by isSoloPvp. No shown flags are
	/// read.
	/// </summary>
	public TutorialData.Code GetNextTutorialCode(bool isSoloPvp, TutorialData.Code currentCode)
	{
		var dict = isSoloPvp ? this.nextSoloTutorialCode : this.nextTutorialCode;
		// A code from the other chain, None, or any code not listed yields None. Example:
		// OnColloseumMedal2 gives None when isSoloPvp is true and OnColloseumFinish when it is
		// false.
		if (!dict.ContainsKey(currentCode)) {
			return TutorialData.Code.None;
		}
		// The last step maps to None in the table itself, so callers cannot tell it apart from an
		// unknown code.
		return dict [currentCode];
	}

	/// <summary>
	/// Clears the shown flag of every step in one chain, so that chain plays again from its start
	/// step; the other chain's flags stay as they are.
	/// </summary>
	public void ForceResetTutorial(bool isSoloPvp)
	{
		ForceSetTutorial (isSoloPvp, false);
	}

	/// <summary>
	/// Marks every step of both chains as shown, so ShowTutorialIfNeeded skips them all until the
	/// flags are reset.
	/// </summary>
	public void ForceClearTutorial()
	{
		ForceSetTutorial (true, true);
		ForceSetTutorial (false, true);
	}

	/// <summary>
	/// Writes setValue to the shown flag of each key in the chosen table, and each write is saved
	/// through SetTutorialShown. None appears only as a value, so its flag is left alone.
	/// </summary>
	private void ForceSetTutorial(bool isSoloPvp, bool setValue)
	{
		var dict = isSoloPvp ? this.nextSoloTutorialCode : this.nextTutorialCode;
		foreach(var key in dict.Keys) {
			// A false value makes NeedShowTutorial true again for that step.
			SetTutorialShown (key, setValue);
		}
	}
	#endregion


	/// <summary>
	/// Step order for the team chain: each key maps to the step that follows it, and
	/// OnColloseumFinish maps to None. The keys define the chain for GetNextTutorialCode and
	/// ForceSetTutorial. They include OnColloseumTagFormation2, which has no registered text and is
	/// skipped by ShowTutorialIfNeededCo.
	/// </summary>
	private Dictionary<TutorialData.Code, TutorialData.Code> nextTutorialCode = new Dictionary<TutorialData.Code, TutorialData.Code>() {
		{ TutorialData.Code.OnColloseumStart, TutorialData.Code.OnColloseumTagFormation1 },
		{ TutorialData.Code.OnColloseumTagFormation1, TutorialData.Code.OnColloseumTagFormation2 },
		{ TutorialData.Code.OnColloseumTagFormation2, TutorialData.Code.OnColloseumTagFormation3 },
		{ TutorialData.Code.OnColloseumTagFormation3, TutorialData.Code.OnColloseumTagMatch1 },
		{ TutorialData.Code.OnColloseumTagMatch1, TutorialData.Code.OnColloseumTagMatch2 },
		{ TutorialData.Code.OnColloseumTagMatch2, TutorialData.Code.OnColloseumTagMatch3 },
		{ TutorialData.Code.OnColloseumTagMatch3, TutorialData.Code.OnColloseumTagMatch4 },
		{ TutorialData.Code.OnColloseumTagMatch4, TutorialData.Code.OnColloseumTagMatch5 },
		{ TutorialData.Code.OnColloseumTagMatch5, TutorialData.Code.OnColloseumTagMatch6 },
		{ TutorialData.Code.OnColloseumTagMatch6, TutorialData.Code.OnColloseumSpecialBall1 },
		{ TutorialData.Code.OnColloseumSpecialBall1, TutorialData.Code.OnColloseumSpecialBall2 },
		{ TutorialData.Code.OnColloseumSpecialBall2, TutorialData.Code.OnColloseumKKD1 },
		{ TutorialData.Code.OnColloseumKKD1, TutorialData.Code.OnColloseumKKD2 },
		{ TutorialData.Code.OnColloseumKKD2, TutorialData.Code.OnColloseumKizunaBox },
		{ TutorialData.Code.OnColloseumKizunaBox, TutorialData.Code.OnColloseumMedal1 },
		{ TutorialData.Code.OnColloseumMedal1, TutorialData.Code.OnColloseumMedal2 },
		{ TutorialData.Code.OnColloseumMedal2, TutorialData.Code.OnColloseumFinish },
		{ TutorialData.Code.OnColloseumFinish, TutorialData.Code.None }
	};

	/// <summary>
	/// Same layout for the solo chain, from OnSoloColiseumStart to OnSoloColloseumFinish. Four
	/// description steps take the place of the team match steps, and OnSoloColloseumTagFormation2
	/// again has no registered text.
	/// </summary>
	private Dictionary<TutorialData.Code, TutorialData.Code> nextSoloTutorialCode = new Dictionary<TutorialData.Code, TutorialData.Code>() {
		{ TutorialData.Code.OnSoloColiseumStart, TutorialData.Code.OnSoloColloseumTagFormation1 },
		{ TutorialData.Code.OnSoloColloseumTagFormation1, TutorialData.Code.OnSoloColloseumTagFormation2 },
		{ TutorialData.Code.OnSoloColloseumTagFormation2, TutorialData.Code.OnSoloColloseumTagFormation3 },
		{ TutorialData.Code.OnSoloColloseumTagFormation3, TutorialData.Code.OnSoloColloseumDescription1 },
		{ TutorialData.Code.OnSoloColloseumDescription1, TutorialData.Code.OnSoloColloseumDescription2 },
		{ TutorialData.Code.OnSoloColloseumDescription2, TutorialData.Code.OnSoloColloseumDescription3 },
		{ TutorialData.Code.OnSoloColloseumDescription3, TutorialData.Code.OnSoloColloseumDescription4 },
		{ TutorialData.Code.OnSoloColloseumDescription4, TutorialData.Code.OnSoloColloseumSpecialBall1 },
		{ TutorialData.Code.OnSoloColloseumSpecialBall1, TutorialData.Code.OnSoloColloseumSpecialBall2 },
		{ TutorialData.Code.OnSoloColloseumSpecialBall2, TutorialData.Code.OnSoloColloseumKKD1 },
		{ TutorialData.Code.OnSoloColloseumKKD1, TutorialData.Code.OnSoloColloseumKKD2 },
		{ TutorialData.Code.OnSoloColloseumKKD2, TutorialData.Code.OnSoloColloseumKizunaBox },
		{ TutorialData.Code.OnSoloColloseumKizunaBox, TutorialData.Code.OnSoloColloseumMedal1 },
		{ TutorialData.Code.OnSoloColloseumMedal1, TutorialData.Code.OnSoloColloseumMedal2 },
		{ TutorialData.Code.OnSoloColloseumMedal2, TutorialData.Code.OnSoloColloseumFinish },
		{ TutorialData.Code.OnSoloColloseumFinish, TutorialData.Code.None }
	};
}
