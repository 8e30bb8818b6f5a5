/// <summary>
/// Numbers each sound effect and tags it with a SoundId attribute. The attribute holds a file name,
/// a LoopMethod, two float arguments of -1, a false flag and, on two entries, a loopStart. Values 1
/// to 165 follow the se_ files from se_20 to se_191 in ascending order, with no numeric gaps even
/// where the file numbers skip. After that, the lower-numbered files and se_396 take five values
/// between 166 and 171. Every value is written explicitly, so a line's position never sets its
/// number. The number alone ties a cast or stored int to a sound.
/// </summary>
public enum SeId : int
{
	/// <summary>
	/// None is 0, so an unset SeId field or default(SeId) is None. Casting any int to SeId compiles
	/// and runs unchecked, so a number past 171 gives a value with no declared member and no
	/// SoundId.
	/// </summary>
	[SoundId("", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	None = 0,
	/// <summary>
	/// None holds 0, so the first sound file starts at 1. Through SE_99, each value is the file
	/// number minus 19: se_20 gives 1, se_45 gives 26 and se_99 gives 80.
	/// </summary>
	[SoundId("se_20", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_20 = 1,
	[SoundId("se_21", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_21 = 2,
	[SoundId("se_22", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_22 = 3,
	[SoundId("se_23", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_23 = 4,
	/// <summary>
	/// Every entry passes the same LoopMethod.SINGLE_FILE, -1f, -1f and false, so the file string
	/// is the only positional argument that differs from one sound to the next.
	/// </summary>
	[SoundId("se_24", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_24 = 5,
	[SoundId("se_25", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_25 = 6,
	[SoundId("se_26", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_26 = 7,
	/// <summary>
	/// Each value is spelled out, so moving a line keeps its number. C# accepts a repeated number
	/// without error, which makes two names aliases of one value that a lookup by value cannot tell
	/// apart.
	/// </summary>
	[SoundId("se_27", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_27 = 8,
	[SoundId("se_28", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_28 = 9,
	[SoundId("se_29", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_29 = 10,
	[SoundId("se_30", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_30 = 11,
	[SoundId("se_31", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_31 = 12,
	[SoundId("se_32", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_32 = 13,
	[SoundId("se_33", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_33 = 14,
	/// <summary>
	/// Member names mirror the file strings in upper case. Renaming a member changes neither the
	/// string passed to SoundId nor the number.
	/// </summary>
	[SoundId("se_34", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_34 = 15,
	[SoundId("se_35", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_35 = 16,
	[SoundId("se_36", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_36 = 17,
	[SoundId("se_37", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_37 = 18,
	[SoundId("se_38", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_38 = 19,
	[SoundId("se_39", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_39 = 20,
	[SoundId("se_40", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_40 = 21,
	[SoundId("se_41", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_41 = 22,
	[SoundId("se_42", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_42 = 23,
	[SoundId("se_43", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_43 = 24,
	[SoundId("se_44", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_44 = 25,
	[SoundId("se_45", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_45 = 26,
	[SoundId("se_46", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_46 = 27,
	[SoundId("se_47", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_47 = 28,
	[SoundId("se_48", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_48 = 29,
	[SoundId("se_49", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_49 = 30,
	[SoundId("se_50", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_50 = 31,
	[SoundId("se_51", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_51 = 32,
	[SoundId("se_52", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_52 = 33,
	[SoundId("se_53", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_53 = 34,
	[SoundId("se_54", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_54 = 35,
	[SoundId("se_55", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_55 = 36,
	/// <summary>
	/// This is one of only two entries that set loopStart, here 1.688f, as a named property after
	/// the positional arguments; every other entry leaves it unset.
	/// </summary>
	[SoundId("se_56", LoopMethod.SINGLE_FILE, -1f, -1f, false, loopStart = 1.688f)]
	SE_56 = 37,
	[SoundId("se_57", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_57 = 38,
	[SoundId("se_58", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_58 = 39,
	[SoundId("se_59", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_59 = 40,
	[SoundId("se_60", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_60 = 41,
	[SoundId("se_61", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_61 = 42,
	[SoundId("se_62", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_62 = 43,
	[SoundId("se_63", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_63 = 44,
	[SoundId("se_64", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_64 = 45,
	[SoundId("se_65", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_65 = 46,
	[SoundId("se_66", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_66 = 47,
	[SoundId("se_67", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_67 = 48,
	[SoundId("se_68", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_68 = 49,
	[SoundId("se_69", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_69 = 50,
	[SoundId("se_70", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_70 = 51,
	[SoundId("se_71", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_71 = 52,
	[SoundId("se_72", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_72 = 53,
	[SoundId("se_73", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_73 = 54,
	[SoundId("se_74", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_74 = 55,
	[SoundId("se_75", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_75 = 56,
	[SoundId("se_76", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_76 = 57,
	[SoundId("se_77", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_77 = 58,
	[SoundId("se_78", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_78 = 59,
	[SoundId("se_79", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_79 = 60,
	[SoundId("se_80", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_80 = 61,
	[SoundId("se_81", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_81 = 62,
	[SoundId("se_82", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_82 = 63,
	[SoundId("se_83", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_83 = 64,
	[SoundId("se_84", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_84 = 65,
	[SoundId("se_85", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_85 = 66,
	[SoundId("se_86", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_86 = 67,
	[SoundId("se_87", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_87 = 68,
	[SoundId("se_88", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_88 = 69,
	[SoundId("se_89", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_89 = 70,
	[SoundId("se_90", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_90 = 71,
	[SoundId("se_91", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_91 = 72,
	[SoundId("se_92", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_92 = 73,
	[SoundId("se_93", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_93 = 74,
	[SoundId("se_94", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_94 = 75,
	[SoundId("se_95", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_95 = 76,
	[SoundId("se_96", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_96 = 77,
	[SoundId("se_97", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_97 = 78,
	[SoundId("se_98", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_98 = 79,
	[SoundId("se_99", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_99 = 80,
	/// <summary>
	/// se_100 has no member, so the file numbers jump from 99 to 101 while the values go straight
	/// from 80 to 81. From here to se_103, each value is the file number minus 20; for example,
	/// se_102 gives 82.
	/// </summary>
	[SoundId("se_101", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_101 = 81,
	[SoundId("se_102", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_102 = 82,
	[SoundId("se_103", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_103 = 83,
	/// <summary>
	/// se_104 and se_105 are absent, so the offset grows to 22: se_106 gives 84 and se_109 gives
	/// 87.
	/// </summary>
	[SoundId("se_106", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_106 = 84,
	[SoundId("se_107", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_107 = 85,
	/// <summary>
	/// This is the second entry with a loopStart, set to 0.01f. Like SE_56, it keeps
	/// LoopMethod.SINGLE_FILE and the same other arguments.
	/// </summary>
	[SoundId("se_108", LoopMethod.SINGLE_FILE, -1f, -1f, false, loopStart = 0.01f)]
	SE_108 = 86,
	[SoundId("se_109", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_109 = 87,
	/// <summary>
	/// se_110 is absent, so from here to se_176 each value is the file number minus 23; for
	/// example, se_150 gives 127 and se_176 gives 153.
	/// </summary>
	[SoundId("se_111", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_111 = 88,
	[SoundId("se_112", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_112 = 89,
	[SoundId("se_113", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_113 = 90,
	[SoundId("se_114", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_114 = 91,
	[SoundId("se_115", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_115 = 92,
	[SoundId("se_116", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_116 = 93,
	[SoundId("se_117", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_117 = 94,
	[SoundId("se_118", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_118 = 95,
	[SoundId("se_119", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_119 = 96,
	[SoundId("se_120", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_120 = 97,
	[SoundId("se_121", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_121 = 98,
	[SoundId("se_122", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_122 = 99,
	[SoundId("se_123", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_123 = 100,
	[SoundId("se_124", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_124 = 101,
	[SoundId("se_125", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_125 = 102,
	[SoundId("se_126", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_126 = 103,
	[SoundId("se_127", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_127 = 104,
	[SoundId("se_128", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_128 = 105,
	[SoundId("se_129", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_129 = 106,
	[SoundId("se_130", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_130 = 107,
	[SoundId("se_131", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_131 = 108,
	[SoundId("se_132", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_132 = 109,
	[SoundId("se_133", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_133 = 110,
	[SoundId("se_134", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_134 = 111,
	[SoundId("se_135", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_135 = 112,
	[SoundId("se_136", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_136 = 113,
	[SoundId("se_137", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_137 = 114,
	[SoundId("se_138", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_138 = 115,
	[SoundId("se_139", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_139 = 116,
	[SoundId("se_140", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_140 = 117,
	[SoundId("se_141", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_141 = 118,
	[SoundId("se_142", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_142 = 119,
	[SoundId("se_143", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_143 = 120,
	[SoundId("se_144", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_144 = 121,
	[SoundId("se_145", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_145 = 122,
	[SoundId("se_146", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_146 = 123,
	[SoundId("se_147", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_147 = 124,
	[SoundId("se_148", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_148 = 125,
	[SoundId("se_149", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_149 = 126,
	[SoundId("se_150", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_150 = 127,
	[SoundId("se_151", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_151 = 128,
	[SoundId("se_152", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_152 = 129,
	[SoundId("se_153", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_153 = 130,
	[SoundId("se_154", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_154 = 131,
	[SoundId("se_155", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_155 = 132,
	[SoundId("se_156", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_156 = 133,
	[SoundId("se_157", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_157 = 134,
	[SoundId("se_158", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_158 = 135,
	[SoundId("se_159", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_159 = 136,
	[SoundId("se_160", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_160 = 137,
	[SoundId("se_161", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_161 = 138,
	[SoundId("se_162", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_162 = 139,
	[SoundId("se_163", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_163 = 140,
	[SoundId("se_164", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_164 = 141,
	[SoundId("se_165", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_165 = 142,
	[SoundId("se_166", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_166 = 143,
	[SoundId("se_167", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_167 = 144,
	[SoundId("se_168", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_168 = 145,
	[SoundId("se_169", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_169 = 146,
	[SoundId("se_170", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_170 = 147,
	/// <summary>
	/// Names and values diverge here: SE_171 is 148, while the value 171 belongs to SE_396. The
	/// number in a member name is not its value anywhere from SE_20 on.
	/// </summary>
	[SoundId("se_171", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_171 = 148,
	[SoundId("se_172", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_172 = 149,
	[SoundId("se_173", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_173 = 150,
	[SoundId("se_174", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_174 = 151,
	[SoundId("se_175", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_175 = 152,
	[SoundId("se_176", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_176 = 153,
	/// <summary>
	/// se_177 to se_179 are absent, so from here to se_191 each value is the file number minus 26;
	/// for example, se_185 gives 159 and se_191 gives 165.
	/// </summary>
	[SoundId("se_180", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_180 = 154,
	[SoundId("se_181", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_181 = 155,
	[SoundId("se_182", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_182 = 156,
	[SoundId("se_183", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_183 = 157,
	[SoundId("se_184", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_184 = 158,
	[SoundId("se_185", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_185 = 159,
	[SoundId("se_186", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_186 = 160,
	[SoundId("se_187", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_187 = 161,
	[SoundId("se_188", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_188 = 162,
	[SoundId("se_189", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_189 = 163,
	[SoundId("se_190", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_190 = 164,
	/// <summary>
	/// This is the highest value of the files from se_20 on, 165; the lower files follow it.
	/// </summary>
	[SoundId("se_191", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_191 = 165,
	/// <summary>
	/// The files below se_20 and se_396 follow from 166 on, in file order.
	/// </summary>
	[SoundId("se_01", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_01 = 166,
	/// <summary>
	/// se_02 to se_08 have no member, so the low files take consecutive values 166, 167 and 168
	/// rather than values tied to their file numbers.
	/// </summary>
	[SoundId("se_09", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_09 = 167,
	[SoundId("se_10", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_10 = 168,
	/// <summary>
	/// Value 169 is skipped, so SE_19 takes 170. A cast of 169 to SeId yields a value with no
	/// declared member and no SoundId. se_11 to se_18 have no member either.
	/// </summary>
	[SoundId("se_19", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_19 = 170,
	/// <summary>
	/// This is the last and largest value, 171. Inside 0 to 171, the only number with no member is
	/// 169, so a new entry needs 169 or a number above 171 to avoid aliasing an existing sound.
	/// </summary>
	[SoundId("se_396", LoopMethod.SINGLE_FILE, -1f, -1f, false)]
	SE_396 = 171,
}
