// 冗長なビルド対策
public struct NikuSpParamSng											// シングル食材専用
{
	/// <summary>
	/// Per-row counterpart of the value SpElkHornCompressor returns from GetDelayFlg, whose note
	/// there links it to lengthening the evolution effect time. In the table below it is true in
	/// only a few rows. Every row that sets ComboFlg true also sets DelayFlg true, so a new row
	/// that turns combo on should normally turn this on as well.
	/// </summary>
	public bool DelayFlg;
	/// <summary>
	/// Per-row counterpart of GetComboFlg. The table sets it only on rows that also set DelayFlg,
	/// but some rows set DelayFlg without it (true, false, TOP). The two flags are therefore
	/// independent columns, not one value stored twice, and each must be chosen on its own.
	/// </summary>
	public bool ComboFlg;
	/// <summary>
	/// Per-row counterpart of GetCutinTM. The table uses TOP, MED and AFT, while
	/// SpElkHornCompressor hardcodes AFT for itself.
	/// </summary>
	public NIKU_ENUMS.SKLCUTTM CutinTM;
	/// <summary>
	/// Per-row counterpart of GetTargetType. In this table every row holds either DIRECTION or
	/// TARGET1, and most hold DIRECTION. The compressor's note on its own DIRECTION return
	/// describes choosing the first enemy that can be touched.
	/// </summary>
	public NIKU_ENUMS.SKLTARGET TargetType;
	
	/// <summary>
	/// Arguments are positional and must follow the column header above the table: DelayFlg,
	/// ComboFlg, CutinTM, TargetType. The two bools are adjacent and of the same type, so swapping
	/// them still compiles and silently moves a value into the wrong column. Swapping the two enum
	/// arguments fails to compile instead, because their types differ.
	/// </summary>
	public NikuSpParamSng(bool _DelayFlg, bool _ComboFlg, NIKU_ENUMS.SKLCUTTM _CutinTM, NIKU_ENUMS.SKLTARGET _TargetType)
	{
		// Each field is copied straight from its argument, with no check or fallback. A row
		// therefore holds exactly what is written in its table line, and the four assignments
		// together give every field a value before the constructor returns.
		DelayFlg = _DelayFlg;
		ComboFlg = _ComboFlg;
		CutinTM = _CutinTM;
		// The enum arguments are stored as given. A value cast from an integer with no named
		// member would be kept unchanged, so rows should only use the named members.
		TargetType = _TargetType;
	}
}
/// <summary>
/// Holds one shared, read-by-position table for single ingredients. The static field initializer
/// runs once during type initialization, before the table is first used. After that every caller
/// sees the same array instance.
/// </summary>
public static class SINGLE_SP_DATA
{
	/// <summary>
	/// The labelled rows run in ID order from index 0, so index n carries the comment 9006101 + n
	/// for n from 0 to 22. For example, index 2 is 9006103. The unlabelled rows continue after
	/// them. Inserting or removing a row in the middle shifts every later row to a new index, so
	/// new rows belong at the end. Rows are structs: reading one into a local gives a copy, and
	/// changing that copy leaves the table alone. Writing through SpParamSngTbl[i].Field changes
	/// the shared entry for every reader.
	/// </summary>
	public static NikuSpParamSng[] SpParamSngTbl =
														// DelayFlg	ComboFlg	CutinTM							TargetType
	{
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006101 ネギ
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006102 メロン
		new NikuSpParamSng(true,	true,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006103 トマト
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006104 イチゴ
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006105 きゅうり
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006106 スイカ
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),			// 9006107 たまねぎ
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006108 レモン
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006109 なす
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006110 パクチー
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006111 プチトマト
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006112 じゃがいも
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006113 カボチャ
		new NikuSpParamSng(true,	true,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006114 大根貸与
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006115 うなぎ貸与
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006116 生卵貸与
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006117 フレッシュチーズ貸与
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.TARGET1),			// 9006118 パエリア用シーフード貸与
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006119 ミネストローネ貸与
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006120 ベジタブル貸与
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006121 おでん種貸与
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),			// 9006122 生肉貸与
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 9006123 焼肉貸与
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(true,	true,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(true,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(true,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(true,	true,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(true,	true,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamSng(false,	false,		NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
	};
}
