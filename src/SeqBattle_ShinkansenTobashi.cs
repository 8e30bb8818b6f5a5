/*
 * Train size, hit area, lane layout and per-rank pass counts for a single-attacker special. The
 * parameters class only runs the base setup.
 */
using System.Collections.Generic;
using UnityEngine;


public partial class SeqBattle : UIBase
{
	private class ShinkansenTobashiConstant
	{
		// 電車の当たり判定
		public const float trainHitArea = 80.0f;

		// 電車の大きさ
		public const float trainSize = 550.0f;

		// 基本出現パターンの大きさ
		public const float appearBlockSize = 233.33333f;

		// 最大出現可能マス数
		public const int appearBlockMax = 6;

		// 通路回避に必要な当たり判定回数
		public const int passageHitNum = 3;

		/// <summary>
		/// Keys 1–3 sit at x -300 and keys 4–6 at x 300. Their y values are spaced one block size
		/// (about 233.33) apart.
		/// </summary>
		public static readonly Dictionary<int, Vector2> trainAppearPos = new Dictionary<int, Vector2>()
		{
			// 左回り
			{1, new Vector2(-300f, 323.33334f)},
			{2, new Vector2(-300f, 90.0f)},
			{3, new Vector2(-300f, -143.33331f)},

			// 右回り
			{4, new Vector2(300f, 323.33334f)},
			{5, new Vector2(300f, 90.0f)},
			{6, new Vector2(300f, -143.33331f)}
		};

		/**
		 * 展開回数情報
		 * */
		public static readonly Dictionary<int, int> trainCrossCount = new Dictionary<int, int> {
			{1, 3},
			{2, 4},
			{3, 5},
			{4, 6}
		};
	}

	private class ShinkansenTobashiParames : SpAttackVar1vsNone
	{
		public ShinkansenTobashiParames(int _atkId)
		{
			Initialize(_atkId);
		}
	}
}
