/// <summary>
/// このゲーム内で使われている
/// BGMの列挙型。
/// SoundIdAttributeおよびBgmAttributeで
/// サウンドの振る舞いを設定している。
/// </summary>
public enum BgmId
{
	/// <summary>
	/// None takes the implicit value 0 and NoChange is pinned to -1, so neither collides with the
	/// numbered tracks that start at BGM_1 = 1. Both carry an empty file name.
	/// </summary>
	[SoundId("", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	None,	//!這追加しないでください。まずNoneを0にしたいので最初に挿入します…
	[SoundId("", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	NoChange = -1,
	/// <summary>
	/// BGM_1 is fixed at 1, and each following member without an initializer counts up from it, so
	/// BGM_2 is 2 and BGM_40 is 40. Inserting a member in between shifts every later value. BGM_1
	/// is the only entry that passes true as the fifth argument.
	/// </summary>
	[SoundId("BGM_1", LoopMethod.SINGLE_FILE, -1f, -1f, true)]
	BGM_1 = 1,
	[SoundId("BGM_2", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_2,
	[SoundId("BGM_3", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_3,
	[SoundId("BGM_4", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_4,
	[SoundId("BGM_5", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_5,
	[SoundId("BGM_6", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_6,
	/// <summary>
	/// Only the entries that use SEPARATE_INTRO_WITH_LOOP_BUFFER set loopStart and loopEnd, which
	/// mark the repeated section. The SINGLE_FILE and NO_LOOP entries do not set them.
	/// </summary>
	[SoundId("BGM_7", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 8.6410f, loopEnd = 59.2900f)]
	BGM_7,
	[SoundId("BGM_8", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_8,
	[SoundId("BGM_9", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 1.3040f, loopEnd = 34.2660f)]
	BGM_9,
	[SoundId("BGM_10", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 2.1030f, loopEnd = 11.9940f)]
	BGM_10,
	[SoundId("BGM_11", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_11,
	[SoundId("BGM_12", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_12,
	[SoundId("BGM_13", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_13,
	[SoundId("BGM_14", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_14,
	[SoundId("BGM_15", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 1.6080f, loopEnd = 25.5970f)]
	BGM_15,
	[SoundId("BGM_16", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_16,
	[SoundId("BGM_17", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_17,
	[SoundId("BGM_18", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 12.0370f, loopEnd = 19.2590f)]
	BGM_18,
	[SoundId("BGM_19", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_19,
	[SoundId("BGM_20", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 8.1800f, loopEnd = 50.9820f)]
	BGM_20,
	[SoundId("BGM_21", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_21,
	[SoundId("BGM_22", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 1.1850f , loopEnd = 41.3340f)]
	BGM_22,
	/// <summary>
	/// Only BGM_23, BGM_29 and BGM_31 are marked NO_LOOP, along with the two aliases at the end
	/// that reuse BGM_29 and BGM_31.
	/// </summary>
	[SoundId("BGM_23", LoopMethod.NO_LOOP, -1f, -1f, false)]
	BGM_23,
	[SoundId("BGM_24", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 12.8080f, loopEnd = 32.0440f)]
	BGM_24,
	[SoundId("BGM_25", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_25,
	[SoundId("BGM_26", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_26,
	[SoundId("BGM_27", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_27,
	[SoundId("BGM_28", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_28,
	[SoundId("BGM_29", LoopMethod.NO_LOOP, -1f, -1f, false)]
	BGM_29,
	[SoundId("BGM_30", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_30,
	[SoundId("BGM_31", LoopMethod.NO_LOOP, -1f, -1f, false)]
	BGM_31,
	[SoundId("BGM_32", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_32,
	[SoundId("BGM_33", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 11.2800f, loopEnd = 36.7200f)]
	BGM_33,
	[SoundId("BGM_34", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 12.1180f, loopEnd = 64.3830f)]
	BGM_34,
	[SoundId("BGM_35", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 12.7390f, loopEnd = 51.7800f)]
	BGM_35,
	[SoundId("BGM_36", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 5.4730f, loopEnd = 41.1460f)]
	BGM_36,
	/// <summary>
	/// Uses the same loop points as BGM_15.
	/// </summary>
	[SoundId("BGM_37", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 1.6080f, loopEnd = 25.5970f)]
	BGM_37,
	[SoundId("BGM_38", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_38,
	[SoundId("BGM_39", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	BGM_39,
	/// <summary>
	/// Uses the same loop points as BGM_9.
	/// </summary>
	[SoundId("BGM_40", LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER, -1f, -1f, false, loopStart = 1.3040f, loopEnd = 34.2660f)]
	BGM_40,
	/// <summary>
	/// The battle's win and lose tracks under the names the result panels use: the same files as
	/// BGM_29, which the won PvP battle plays, and BGM_31, the battle's 敗北BGM.
	/// </summary>
	[SoundId("BGM_29", LoopMethod.NO_LOOP, -1f, -1f, false)]
	BTL_VICTORY = BGM_29,
	/// <summary>
	/// BTL_VICTORY and BTL_GAMEOVER reuse the values 29 and 31, so comparisons and casts cannot
	/// tell them apart from BGM_29 and BGM_31. Enum.ToString on those values may return either
	/// name.
	/// </summary>
	[SoundId("BGM_31", LoopMethod.NO_LOOP, -1f, -1f, false)]
	BTL_GAMEOVER = BGM_31,
}
