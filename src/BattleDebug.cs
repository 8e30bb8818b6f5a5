/*
 * Keeps the battle's debug overrides in static state: one active DebugMode and, for each kind, the
 * chosen master-data record, both stored through PlayerPrefsX as integer ids under fixed keys.
 * Callers ask the is*DebugMode properties or the side-taking Is*DebugMode(bool) helpers, and all
 * of them go through the debugMode getter, so they report false unless Config.isDebug is set. Each
 * SetEnable* method writes the mode first, then the record id, then shows a toast built from the
 * record read back by id. A single stored int holds the mode, so selecting any kind replaces the
 * previous one.
 */
using Niku.Models.Data;

public static class BattleDebug
{
	public enum DebugMode
	{
		None,
		PlayerSpecial,
		EnemySpecial,
		PlayerTagSpecial,
		EnemyTagSpecial,
		PlayerCombo,
		EnemyCombo,
		Ability,
		Rope,
		Canvas
	}

	/// <summary>
	/// Plain in-memory id, not written to PlayerPrefsX like the debug records below;
	/// equipmentItemData looks it up again on every read.
	/// </summary>
	public static int equipmentItemId;

	public static EquipmentItemData equipmentItemData
	{
		get
		{
			return EquipmentItemData.GetDataById(equipmentItemId);
		}
	}

	/// <summary>
	/// デバッグモード
	/// </summary>
	private static DebugMode debugMode
	{
		get
		{
			// With Config.isDebug off this reports None even if a mode is still stored, so stored
			// overrides have no effect; with it on, a missing key also gives None.
			return Config.isDebug ? (DebugMode)PlayerPrefsX.GetInt("BattleDebug_debugMode", (int)DebugMode.None) : DebugMode.None;
		}
		set
		{
			// Stores the enum as its int value; ClearDebugMode and the SetEnable* methods are the
			// only writers in this class.
			PlayerPrefsX.SetIntAndSave("BattleDebug_debugMode", (int)value);
		}
	}

	/// <summary>
	/// スペシャルデバッグデータ
	/// </summary>
	public static SpecialData debugSpecialData
	{
		get
		{
			// Only the id is kept; the record is fetched again by id on every get, with 0 when
			// nothing was saved, and the other record properties below follow the same pattern.
			return SpecialData.GetDataById(PlayerPrefsX.GetInt("BattleDebug_debugSpecialData", 0));
		}
		set
		{
			// Because only value.id is stored, later reads return whatever GetDataById gives for
			// that id, not this exact instance.
			PlayerPrefsX.SetIntAndSave("BattleDebug_debugSpecialData", value.id);
		}
	}

	/// <summary>
	/// タグスペシャルデバッグデータ
	/// </summary>
	public static TagSpecialData debugTagSpecialData
	{
		get
		{
			return TagSpecialData.GetDataById(PlayerPrefsX.GetInt("BattleDebug_debugTagSpecialData", 0));
		}
		set
		{
			PlayerPrefsX.SetIntAndSave("BattleDebug_debugTagSpecialData", value.id);
		}
	}

	/// <summary>
	/// コンボデバッグデータ
	/// </summary>
	public static ComboData debugComboData
	{
		get
		{
			return ComboData.GetDataById(PlayerPrefsX.GetInt("BattleDebug_debugComboData", 0));
		}
		set
		{
			PlayerPrefsX.SetIntAndSave("BattleDebug_debugComboData", value.id);
		}
	}

	/// <summary>
	/// 特技デバッグデータ
	/// </summary>
	public static AbilityData debugAbilityData
	{
		get
		{
			return AbilityData.GetDataById(PlayerPrefsX.GetInt("BattleDebug_debugAbilityData", 0));
		}
		set
		{
			PlayerPrefsX.SetIntAndSave("BattleDebug_debugAbilityData", value.id);
		}
	}

	/// <summary>
	/// ロープデバッグデータ
	/// </summary>
	public static RopeData debugRopeData
	{
		get
		{
			return RopeData.GetDataById(PlayerPrefsX.GetInt("BattleDebug_debugRopeData", 0));
		}
		set
		{
			PlayerPrefsX.SetIntAndSave("BattleDebug_debugRopeData", value.id);
		}
	}
    #region Canvas/キャンバス

    /// <summary>
    /// キャンバスデバッグデータ
    /// </summary>
    public static CanvasData debugCanvasData
    {
        get
        {
            return CanvasData.GetDataById(PlayerPrefsX.GetInt("BattleDebug_debugCanvasData", 0));
        }
        set
        {
            PlayerPrefsX.SetIntAndSave("BattleDebug_debugCanvasData", value.id);
        }
    }

    #endregion

    #region TurnSkip

    /// <summary>
    /// ターンスキップ
    /// </summary>
    public static bool isSkipTurn { get; set; }
    #endregion

    #region  SetData

    #region Special/スペシャル

    /// <summary>
    /// プレイヤースペシャルデバッグモード中か
    /// </summary>
    public static bool isPlayerSpecialDebugMode
	{
		get
		{
			// Like every mode check here, this reads the gated debugMode, and so PlayerPrefsX, on
			// each call.
			return debugMode == DebugMode.PlayerSpecial;
		}
	}

	/// <summary>
	/// エネミースペシャルデバッグモード中か
	/// </summary>
	public static bool isEnemySpecialDebugMode
	{
		get
		{
			return debugMode == DebugMode.EnemySpecial;
		}
	}

	#endregion

	#region TagSpecial/タグスペシャル

	/// <summary>
	/// プレイヤータグスペシャルデバッグモード中か
	/// </summary>
	public static bool isPlayerTagSpecialDebugMode
	{
		get
		{
			return debugMode == DebugMode.PlayerTagSpecial;
		}
	}

	/// <summary>
	/// エネミータグスペシャルデバッグモード中か
	/// </summary>
	public static bool isEnemyTagSpecialDebugMode
	{
		get
		{
			return debugMode == DebugMode.EnemyTagSpecial;
		}
	}

	#endregion

	#region Combo/コンボ

	/// <summary>
	/// プレイヤーコンボデバッグモード中か
	/// </summary>
	public static bool isPlayerComboDebugMode
	{
		get
		{
			return debugMode == DebugMode.PlayerCombo;
		}
	}

	/// <summary>
	/// エネミーコンボデバッグモード中か
	/// </summary>
	public static bool isEnemyComboDebugMode
	{
		get
		{
			return debugMode == DebugMode.EnemyCombo;
		}
	}

	#endregion

	#region Ability/特技

	/// <summary>
	/// 特技デバッグモード中か
	/// </summary>
	public static bool isAbilityDebugMode
	{
		get
		{
			return debugMode == DebugMode.Ability;
		}
	}

	#endregion

	#region Rope/ロープ

	/// <summary>
	/// ロープデバッグモード中か
	/// </summary>
	public static bool isRopeDebugMode
	{
		get
		{
			return debugMode == DebugMode.Rope;
		}
	}
	#endregion

    #region Canvas/キャンバス

    /// <summary>
    /// キャンバスデバッグモード中か
    /// </summary>
    public static bool isCanvasDebugMode
    {
        get
        {
            return debugMode == DebugMode.Canvas;
        }
    }

    #endregion
    #endregion

    #region IsDebugMode

    /// <summary>
    /// 指定したスペシャルデバッグモードか
    /// </summary>
    /// <param name="isPlayer">プレイヤー</param>
    /// <returns>True：スペシャルデバッグモード中</returns>
    public static bool IsSpecialDebugMode(bool isPlayer)
	{
		// Side-specific: with EnemySpecial active, IsSpecialDebugMode(true) is false; Ability,
		// Rope and Canvas modes have no side variant.
		return isPlayer ? isPlayerSpecialDebugMode : isEnemySpecialDebugMode;
	}

	/// <summary>
	/// 指定したタグスペシャルデバッグモードか
	/// </summary>
	/// <param name="isPlayer">プレイヤー</param>
	/// <returns>True：タグスペシャルデバッグモード中</returns>
	public static bool IsTagSpecialDebugMode(bool isPlayer)
	{
		return isPlayer ? isPlayerTagSpecialDebugMode : isEnemyTagSpecialDebugMode;
	}

	/// <summary>
	/// 指定したコンボデバッグモードか
	/// </summary>
	/// <param name="isPlayer">プレイヤー</param>
	/// <returns>True：コンボデバッグモード中</returns>
	public static bool IsComboDebugMode(bool isPlayer)
	{
		return isPlayer ? isPlayerComboDebugMode : isEnemyComboDebugMode;
	}

	#endregion

	#region SetData/データセット

	/// <summary>
	/// デバッグデータセット
	/// </summary>
	/// <param name="debugData">Debugデータ</param>
	public static void SetDebugData(object debugData)
	{
    }

	#endregion

	#region ClearDebugMode/デバッグモードリセット

	/// <summary>
	/// デバッグモードをリセットする
	/// </summary>
	public static void ClearDebugMode()
	{
		// Only the mode is reset; the saved record ids stay in PlayerPrefsX.
		debugMode = DebugMode.None;
	}

	#endregion

	#region SetEnableDebug/デバッグ有効

	/// <summary>
	/// スペシャルデバッグを設定する
	/// </summary>
	/// <param name="specialData">スペシャルデータ</param>
	private static void SetEnableSpecialDebug(SpecialData specialData)
	{
		// The record's own side flag picks the mode: isPlayer true gives PlayerSpecial, false
		// gives EnemySpecial.
		debugMode = specialData.isPlayer ? DebugMode.PlayerSpecial : DebugMode.EnemySpecial;
		debugSpecialData = specialData;

		string side = specialData.isPlayer ? "味方" : "敵";

		// Mode and id are stored before the toast, which reads debugSpecialData back by id; a
		// player-side record yields 味方, a space, its debugName, a space and 発動!!.
		DebugToastManager.Show(side + " " + debugSpecialData.debugName + " 発動!!");
	}

	/// <summary>
	/// タグスペシャルデバッグを設定する
	/// </summary>
	/// <param name="tagSpecialData">タグスペシャルデータ</param>
	private static void SetEnableTagSpecialDebug(TagSpecialData tagSpecialData)
	{
		// The side comes from isPlayerTagSpecial here rather than an isPlayer flag.
		debugMode = tagSpecialData.isPlayerTagSpecial ? DebugMode.PlayerTagSpecial : DebugMode.EnemyTagSpecial;
		debugTagSpecialData = tagSpecialData;

		string side = tagSpecialData.isPlayerTagSpecial ? "味方" : "敵";

		DebugToastManager.Show(side + " " + debugTagSpecialData.debugName + " 発動!!");
	}

	/// <summary>
	/// コンボデバッグを設定する
	/// </summary>
	/// <param name="comboData">コンボデータ</param>
	private static void SetEnableComboDebug(ComboData comboData)
	{
		debugMode = comboData.isPlayer ? DebugMode.PlayerCombo : DebugMode.EnemyCombo;
		debugComboData = comboData;

		string side = comboData.isPlayer ? "味方" : "敵";

		// The combo toast uses name, where the special and tag special toasts use debugName.
		DebugToastManager.Show(side + " " + debugComboData.name + " 発動!!");
	}

	/// <summary>
	/// 特技デバッグを設定する
	/// </summary>
	/// <param name="abilityData">特技データ</param>
	private static void SetEnableAbilityDebug(AbilityData abilityData)
	{
		debugMode = DebugMode.Ability;
		debugAbilityData = abilityData;

		// Ability mode has no player or enemy split, so the toast uses a fixed all-characters
		// label and ends with 追加!! instead of 発動!!.
		string side = "全キャラ";

		DebugToastManager.Show(side + " " + debugAbilityData.name + " 追加!!");
	}

	/// <summary>
	/// ロープデバッグを設定する
	/// </summary>
	/// <param name="ropeData">ロープデータ</param>
	private static void SetEnableRopeDebug(RopeData ropeData)
	{
		debugMode = DebugMode.Rope;
		debugRopeData = ropeData;

		// Rope and Canvas toasts carry no side prefix and end with 切替!!.
		DebugToastManager.Show(debugRopeData.name + " 切替!!");
	}
    #region Canvas/キャンバス

    /// <summary>
    /// キャンバスデバッグを設定する
    /// </summary>
    /// <param name="canvasData">キャンバスデータ</param>
    private static void SetEnableCanvasDebug(CanvasData canvasData)
    {
        debugMode = DebugMode.Canvas;
        debugCanvasData = canvasData;

        DebugToastManager.Show(debugCanvasData.name + " 切替!!");
    }

    #endregion

    #endregion
}
