using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Serialization;

/// <summary>
/// チュートリアルデータクラス
/// </summary>
public class TutorialData
{
    /// <summary>
    /// チュートリアルコード
    /// </summary>
	public enum Code
	{
        /// <summary>
        /// なし
        /// </summary>
		[TutorialCodeAttribute(captionImageExist: false)] None,
        /// <summary>
        /// 戦闘開始時
        /// </summary>
		[TutorialCodeAttribute] OnBattleStart,
        /// <summary>
        /// ラウンドクリア時
        /// </summary>
		[TutorialCodeAttribute] OnRoundClear,
        /// <summary>
        /// Attribute with no arguments means tutorialOnly true and captionImageExist true, so these
        /// steps are skipped once the first-run tutorial is complete.
        /// </summary>
        [TutorialCodeAttribute] OnInvokeCombo,
        [TutorialCodeAttribute] OnPierceTypeTurn,
        [TutorialCodeAttribute] OnItemGet,
        [TutorialCodeAttribute] OnBossApeer,   // ボス登場!
        [TutorialCodeAttribute] OnEnableSpecial,
        [TutorialCodeAttribute] OnTagSerifu,
        [TutorialCodeAttribute] OnRoundClearAfter,
        [TutorialCodeAttribute] OnAshuramanBossSerifu,
		/// <summary>
		/// tutorialOnly false keeps these steps eligible after the first-run tutorial is complete,
		/// until each one's shown flag is set.
		/// </summary>
		[TutorialCodeAttribute(tutorialOnly: false)] OnTagLearned1,
		[TutorialCodeAttribute(tutorialOnly: false)] OnTagLearned2,
        /// <summary>
        /// コロシアム入場直後
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumStart,
        /// <summary>
        /// コロシアムチーム編成開始直後
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumTagFormation1,
        /// <summary>
        /// キャラ変更中
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumTagFormation2,
        /// <summary>
        /// キャラ変更確認画面
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumTagFormation3,
        /// <summary>
        /// アルマジロショット
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumTagMatch1,
        /// <summary>
        /// コンボ
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumTagMatch2,
        /// <summary>
        /// おじきアタック解説
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumTagMatch3,
        /// <summary>
        /// おじきアタック
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumTagMatch4,
        /// <summary>
        /// 必殺ボール解説1
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumTagMatch5,
        /// <summary>
        /// 必ロード中
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumTagMatch6,
        /// <summary>
        /// 必殺ボール入手
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumSpecialBall1,
        /// <summary>
        /// 必殺ボール解説2
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumSpecialBall2,
        /// <summary>
        /// 爆発状態解説１
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumKKD1,
        /// <summary>
        /// 爆発状態2
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumKKD2,
        /// <summary>
        /// 絆ボックス解説
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumKizunaBox,
        /// <summary>
        /// メダル解説1
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumMedal1,
        /// <summary>
        /// メダル解説2
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumMedal2,
        /// <summary>
        /// レポート解説
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false)] OnColloseumFinish,
        /// <summary>
        /// ガチャチュートリアル開始
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnTutorialGachaStart,
        /// <summary>
        /// ガチャチュートリアル：TOPキャラ解説中
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnTutorialGachaSequence2,
        /// <summary>
        /// ガチャチュートリアル：相性解説中
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnTutorialGachaSequence3,
        /// <summary>
        /// ガチャチュートリアル終了
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnTutorialGachaFinish,
        /// <summary>
        /// 個人戦入場直後
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColiseumStart,
        /// <summary>
        /// 個人戦チーム編成開始直後
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumTagFormation1,
        /// <summary>
        /// 個人戦キャラ変更中
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumTagFormation2,
        /// <summary>
        /// 個人戦キャラ変更確認画面
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumTagFormation3,
        /// <summary>
        /// 個人戦　基本操作解説
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumDescription1,
        /// <summary>
        /// 個人戦　アルマジロショット解説
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumDescription2,
        /// <summary>
        /// 個人戦　おじきアタック解説
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumDescription3,
        /// <summary>
        /// 個人戦　登場演出解説
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumDescription4,
        /// <summary>
        /// 個人戦　必殺ボール解説1
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumSpecialBall1,
        /// <summary>
        /// 個人戦　必殺ボール解説2
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumSpecialBall2,
        /// <summary>
        /// 個人戦　キン肉斗争解説１
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumKKD1,
        /// <summary>
        /// 個人戦　キン肉斗争解説2
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumKKD2,
        /// <summary>
        /// 個人戦　絆ボックス解説
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumKizunaBox,
        /// <summary>
        /// 個人戦　メダル解説1
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumMedal1,
        /// <summary>
        /// 個人戦　メダル解説2
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumMedal2,
        /// <summary>
        /// 個人戦　レポート解説
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnSoloColloseumFinish,
        /// <summary>
        /// ガチャ選択画面チュートリアル１
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnTutorialSelectGacha1,
        /// <summary>
        /// ガチャ選択画面チュートリアル２
        /// </summary>
        [TutorialCodeAttribute(tutorialOnly: false, captionImageExist: false)] OnTutorialSelectGacha2,
        /// <summary>
        /// Declared after the solo and gacha codes yet still tutorial-only with a caption image;
        /// enum order does not group steps by flag.
        /// </summary>
        [TutorialCodeAttribute] OnTerimanBossSerifu,
        [TutorialCodeAttribute] OnBossAppearShocked,
        [TutorialCodeAttribute] OnOverBody,
        /// <summary>
        /// レビュー改善
        /// </summary>
        [TutorialCodeAttribute] OnRateReview,
        /// <summary>
        /// 評価感謝
        /// </summary>  
        [TutorialCodeAttribute] OnRateThanks,
        /// <summary>
        /// フィードバック感謝
        /// </summary>  
        [TutorialCodeAttribute] OnFeedbackThanks,
        /// <summary>
        /// Shown flags are stored under a key derived from the code, so inserting members ahead of
        /// existing ones can make saved flags refer to a different step.
        /// </summary>
        [TutorialCodeAttribute] OnOpenWarsTower,
        [TutorialCodeAttribute] OnAllClearWarsTower,
        [TutorialCodeAttribute] ReturnMatchTutorial,
	}

    /// <summary>
    /// キャラクタコード
    /// </summary>
    public enum Character 
    { 
        /// <summary>
        /// MeatKunBattleTutorial is the character used by the constructors that take no character
        /// argument.
        /// </summary>
        MeatKunBattleTutorial,
        MeatKunPVPTutorial,
        Kinnikuman,
        Mayumi,
        Ashuraman,
        Teriman,
        RobinMask,
        MeatKunNormal,
    }
	
	/// <summary>
    /// コード
    /// </summary>
    public Code code { get; private set; }

	/// <summary>
    /// キャプションの下地に使うテクスチャコード
    /// </summary>
    public Code captionTextureCode { get; private set; }
	
	/// <summary>
    /// 表示するキャラクタのコード
    /// </summary>
    public Character characterShown{ get; private set; }
	
	/// <summary>
    /// タイトル
    /// </summary>
    public string title { get; private set; }
	
	/// <summary>
    /// メッセージ
    /// </summary>
    public List<string> messages { get; private set;}
	
	/// <summary>
    /// ウィンドウを表示するかどうか
    /// </summary>
    public bool showWindow{ get; private set; }

	// ----------------
	
    /// <summary>
    /// デフォルトコンストラクタ
    /// </summary>
    public TutorialData()
    {
        // Used when ShowTutorial gets a code with no registered entry: code None, empty title, no
        // messages, window shown, and a character left at the enum's first value.
        code = Code.None;
		captionTextureCode = Code.None;
        title = string.Empty;
        messages = new List<string>();
		showWindow = true;
    }
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="code"></param>
    /// <param name="title"></param>
    /// <param name="messages"></param>
	public TutorialData(Code code, bool showWindow, string title, params string[] messages) : this (code, code, Character.MeatKunBattleTutorial, showWindow, title, messages)
	{
	}
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="code"></param>
    /// <param name="characterShown"></param>
    /// <param name="title"></param>
    /// <param name="messages"></param>
	public TutorialData(Code code, Character characterShown, bool showWindow, string title, params string[] messages) : this (code, code, characterShown, showWindow, title, messages)
	{
	}
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="code"></param>
    /// <param name="captionTextureCode"></param>
    /// <param name="title"></param>
    /// <param name="messages"></param>
	public TutorialData(Code code, Code captionTextureCode, bool showWindow, string title, params string[] messages) : this (code, captionTextureCode, Character.MeatKunBattleTutorial, showWindow, title, messages)
	{
	}
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="code"></param>
    /// <param name="captionTextureCode"></param>
    /// <param name="characterShown"></param>
    /// <param name="title"></param>
    /// <param name="messages"></param>
	public TutorialData(Code code, Code captionTextureCode, Character characterShown, bool showWindow, string title, params string[] messages)
    {
        this.code = code;
		this.captionTextureCode = captionTextureCode;
		this.characterShown = characterShown;
        this.title = title;
        // Copies the params array so later changes to the caller's array do not reach this list.
        this.messages = new List<string>(messages);
		this.showWindow = showWindow;
    }
}

/// <summary>
/// チュートリアルコード プロパティクラス
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
class TutorialCodeAttribute : AbsEnumCustomAttribute
{
	/// <summary>
    /// チュートリアルのみかどうか
    /// </summary>
	public bool tutorialOnly { get; private set; }
	
	/// <summary>
    /// キャプション画像があるかどうか
    /// </summary>
	public bool captionImageExist { get; private set; }
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="tutorialOnly"></param>
    /// <param name="captionImageExist"></param>
    public TutorialCodeAttribute(bool tutorialOnly = true, bool captionImageExist = true)
    {
        this.tutorialOnly = tutorialOnly;
		this.captionImageExist = captionImageExist;
    }
	
    /// <summary>
    /// チュートリアルコードリスト
    /// </summary>
	public static List<TutorialData.Code> TutorialCodeList = ((TutorialData.Code[])Enum.GetValues(typeof(TutorialData.Code))).Cast<TutorialData.Code>().ToList();
	
	/// <summary>
	/// キャッシュ
	/// </summary>
    private static Dictionary<Enum, TutorialCodeAttribute> attributesCache = new Dictionary<Enum, TutorialCodeAttribute>();

    /// <summary>
    /// チュートリアルのみかどうか
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsTutorialOnly(Enum value)
    {
		CheckCache(value);
        // Works only for members that carry the attribute; every Code member here has one.
        return attributesCache[value].tutorialOnly;
    }

    /// <summary>
    /// キャプションがあるかどうか
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsCaptionImageExist(Enum value)
    {
		CheckCache(value);
        return attributesCache[value].captionImageExist;
    }
	
    /// <summary>
    /// キャッシュチェック
    /// </summary>
    /// <param name="value"></param>
    private static void CheckCache(Enum value)
    {
        // Adds only on a miss, so a repeated value never reaches Add twice.
        if (!attributesCache.ContainsKey(value))
        {
            attributesCache.Add(value, GetAttribute<TutorialCodeAttribute>(value));
        }
    }
}

/// <summary>
/// チュートリアルコード拡張クラス
/// </summary>
public static class TutorialCodeExtention
{
	/// <summary>
    /// チュートリアルのみかどうか
    /// </summary>
    /// <param name="thisValue"></param>
    /// <returns></returns>
	public static bool IsTutorialOnly(this TutorialData.Code thisValue)
	{
		// Lets callers write code.IsTutorialOnly() instead of calling the attribute class.
		return TutorialCodeAttribute.IsTutorialOnly(thisValue);
	}

	/// <summary>
    /// キャプションがあるかどうか
    /// </summary>
    /// <param name="thisValue"></param>
    /// <returns></returns>
	public static bool IsCaptionImageExist(this TutorialData.Code thisValue)
	{
		return TutorialCodeAttribute.IsCaptionImageExist(thisValue);
	}
}
