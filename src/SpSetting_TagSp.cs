// 冗長なビルド対策
public struct NikuSpParamTag											// タッグ食材専用
{
	/// <summary>
	/// In every row of the tag table this is false.
	/// </summary>
	public bool DelayFlg;
	/// <summary>
	/// Like DelayFlg, this is false in every row of the tag table. Tag rows therefore differ only
	/// in TargetCnt, CutinTM and TargetType.
	/// </summary>
	public bool ComboFlg;
	/// <summary>
	/// A column the single-ingredient struct lacks. The table uses only 1 or 2. Most rows pair 2
	/// with TARGET2 and 1 with DIRECTION or TARGET1. However, two adjacent rows carry 1 with
	/// TARGET2, so the count cannot be derived from TargetType, and both columns must be set for
	/// each row.
	/// </summary>
	public int TargetCnt;
	/// <summary>
	/// Takes TOP, MED or AFT in this table, the same range as in the single-ingredient table.
	/// </summary>
	public NIKU_ENUMS.SKLCUTTM CutinTM;
	/// <summary>
	/// Takes DIRECTION, TARGET1 or TARGET2 here. TARGET2 appears only in this table and never in
	/// the single-ingredient one.
	/// </summary>
	public NIKU_ENUMS.SKLTARGET TargetType;
	
	/// <summary>
	/// Arguments are positional and follow the column header above the table: DelayFlg, ComboFlg,
	/// TargetCnt, CutinTM, TargetType. The two leading bools share a type, so swapping them
	/// compiles without complaint. The int sits between the bools and the enums, which catches most
	/// other misorderings at compile time.
	/// </summary>
	public NikuSpParamTag(bool _DelayFlg, bool _ComboFlg, int _TargetCnt, NIKU_ENUMS.SKLCUTTM _CutinTM, NIKU_ENUMS.SKLTARGET _TargetType)
	{
		// Every field is copied from its argument with no validation. A TargetCnt of 0 or a
		// negative value would be stored exactly as written.
		DelayFlg = _DelayFlg;
		ComboFlg = _ComboFlg;
		TargetCnt = _TargetCnt;
		CutinTM = _CutinTM;
		TargetType = _TargetType;
	}
}
/// <summary>
/// Holds one shared tag-ingredient table. It is built once by the static field initializer, and
/// every reader gets that same array instance.
/// </summary>
public static class TAG_SP_DATA
{
	/// <summary>
	/// The first row, 910010101, stands alone. After it, the labelled IDs come in 01/02 pairs with
	/// identical values, so index 1 is 910010801 and index 2 is 910010802. The unlabelled rows
	/// continue the same pattern of identical neighbours. Inserting a single row breaks the pairing
	/// and shifts every later index, so entries should be added in pairs at the end. As with the
	/// single-ingredient table, reading a row gives a struct copy, while writing through
	/// SpParamTagTbl[i] changes the shared entry.
	/// </summary>
	public static NikuSpParamTag[] SpParamTagTbl =
														// DelayFlg	ComboFlg	TargetCnt	CutinTM							TargetType
	{
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910010101
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),			// 910010801
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),			// 910010802
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET2),			// 910010901
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET2),			// 910010902
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910011001
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910011002
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET2),			// 910011101
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET2),			// 910011102
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910011201
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910011202
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910011301
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910011302
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910011401
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910011402
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.TARGET1),			// 910011501
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.TARGET1),			// 910011502
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.TARGET2),			// 910011601
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.TARGET2),			// 910011602
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),			// 910011701
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),			// 910011702
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910011801
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910011802
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910011901
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910011902
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910012001
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),		// 910012002
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.TOP,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),
		new NikuSpParamTag(false,	false,		2,			NIKU_ENUMS.SKLCUTTM.AFT,		NIKU_ENUMS.SKLTARGET.TARGET2),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.DIRECTION),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),
		new NikuSpParamTag(false,	false,		1,			NIKU_ENUMS.SKLCUTTM.MED,		NIKU_ENUMS.SKLTARGET.TARGET1),
	};
}
