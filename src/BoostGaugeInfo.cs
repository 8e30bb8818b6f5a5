/*
 * Describes how a gauge is split into SuperSuccess, Success and Miss bands and converts between
 * arrow angle, band and damage multiplier. Weights are stored in enum order and read as cumulative
 * fractions, which both BoostGauge's fill sprites and the angle lookup use. Gauge types 1 to 3
 * come from a fixed table; any other type, and the default, is Null, a gauge made only of Success.
 * An arrow angle of 0 to 90 degrees maps linearly to progress 0 to 1, and the first band whose
 * cumulative end exceeds the progress wins.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BoostGaugeInfo {
	/// <summary>
	/// 設定を扇の角度だと扱いにくいので、
	/// この列挙体で表したものに変換して処理する。
	/// </summary>
	public enum ResultType {
		SuperSuccess,   // 超成功
		Success,        // 成功
		Miss,
	}

	// スプリクトから設定する場合は、
	// 元データが時計回りの角度で割合で保存することになるので
	// 内部時に反時計回りの列挙体にしてから処理する
	public readonly static BoostGaugeInfo Null = new BoostGaugeInfo(weightSuperSuccess
		                                      : 0f, weightSuccess
		                                      : 100f, weightMiss : 0f);


	/// <summary>
	/// Keys are gauge types; each row's weights sum to 100, so the cumulative fractions read
	/// directly as percentages.
	/// </summary>
	private readonly static Dictionary<int, BoostGaugeInfo> typeBoostGaugeInfoDict = new Dictionary<int, BoostGaugeInfo>(){
		{1, new BoostGaugeInfo(weightSuperSuccess : 20f , weightSuccess : 30f , weightMiss : 50f)},
		{2, new BoostGaugeInfo(weightSuperSuccess : 25f , weightSuccess : 35f , weightMiss : 40f)},
		{3, new BoostGaugeInfo(weightSuperSuccess : 30f , weightSuccess : 40f , weightMiss : 30f)},
	};

	private List<float> areaWeightList = new List<float>();

	/// <summary>
	/// Weights are relative; only their share of the total matters.
	/// </summary>
	public BoostGaugeInfo(float weightSuperSuccess, float weightSuccess, float weightMiss) {
		areaWeightList.Clear();
		// 列挙定義順に追加する必要あり
		areaWeightList.Add(weightSuperSuccess);
		areaWeightList.Add(weightSuccess);
		areaWeightList.Add(weightMiss);
	}

	private readonly static shielded_float DamageRateSuperSuccess = 1.25f;  // ブースト倍率：超成功
	private readonly static shielded_float DamageRateSuccess      = 1f;     // ブースト倍率：成功
	private readonly static shielded_float DamageRateMiss         = 0.75f;  // ブースト倍率：失敗

	public bool isNull {
		get {
			// Reference comparison, so a separately built 0/100/0 instance does not count as null.
			return this == Null;
		}
	}

	private float totalAreaWeight {
		get { return areaWeightList.Sum(); }
	}

	public static BoostGaugeInfo GetInfoByType(int type){
		BoostGaugeInfo boostGaugeInfo = Null;
		// Unknown types, including 0 and negatives, fall back to Null.
		if(typeBoostGaugeInfoDict.ContainsKey(type)){
			boostGaugeInfo = typeBoostGaugeInfoDict[type];
		}

		return boostGaugeInfo;
	}

	public static float GetDamageRate(BoostGaugeInfo.ResultType resultType){
		// Miss is also the result for any value outside the three named members.
		var damageRate = DamageRateMiss;
		if(resultType == ResultType.SuperSuccess){
			damageRate = DamageRateSuperSuccess;
		}else if(resultType == ResultType.Success){
			damageRate = DamageRateSuccess;
		}else if(resultType == ResultType.Miss){
			damageRate = DamageRateMiss;
		}

		return damageRate;
	}

	/// <summary>
	/// ダメージ判定ごとの
	/// ゲージ全体に対する割合が取得できる
	/// </summary>
	// 合計を取る場合は、
	// 実態型のほうが扱いやすいので実態型で処理する
	public float GetAreaByDamageType(BoostGaugeInfo.ResultType resultType) {
		float totalWeight = 0f;
		// Sums from the first band up to and including the requested one: for type 2 (25/35/40),
		// Success gives (25+35)/100 = 0.6.
		for(int i=0; i<=(int)resultType; i++){
			totalWeight += areaWeightList[i];
		}
		float rate = totalWeight / totalAreaWeight;

		return rate;
	}


	/// <summary>
	/// ゲージの角度からダメージ判定を取得する
	/// </summary>
	public BoostGaugeInfo.ResultType GetDamageTypeByGaugeAngle(float gaugeAngle) {
		float gaugeProgress = GaugeAngleToProgress(gaugeAngle);
		return GetDamageTypeByProgress(gaugeProgress);
	}

	/// <summary>
	/// ゲージの進捗率を返す
	/// </summary>
	/// <returns> ドーナツゲージの進捗率  [0, 1]</returns>
	public static float GaugeAngleToProgress(float gaugeAngle) {
		// Example: 45 degrees gives 0.5; 120 degrees clamps to 1.
		return Mathf.Clamp01(Mathf.Abs(gaugeAngle) / 90f);
	}


	/// <summary>
	/// ゲージの進捗率からダメージ判定を取得する
	/// </summary>
	private ResultType GetDamageTypeByProgress(float progress) {
		// デフォルト値（失敗）を設定
		ResultType result = ResultType.Miss;

		// 「ダメージ判定列挙体の数」回だけ、列挙体に定義したダメージ判定を調べに行く
		int typeSize = System.Enum.GetNames(typeof(ResultType)).Length;
		for (int i = 0; i < typeSize; i++) {
			// 調べるダメージ判定は列挙体で定義したもの
			ResultType type = (ResultType)i;

			// 調べるダメージ判定が設定された場合、その時点での値が設定される　→　一番最後の列挙値が設定されている状態
			result = type;

			// ゲージの値が当てはめるものを見つけたら
			// その列挙体を表示して終わり
			if (progress < GetAreaByDamageType(type)) {
				break;
			}
		}

		// 当てはめるものを見つからずにループを抜けた場合は
		// 一番最後の列挙体（失敗）が入った状態で終了

		return result;
	}
}
