/*
 * Static helper for the operation feature. It keeps its selections in PlayerPrefsX so an
 * interrupted lottery can be resumed. EquipLottery creates and stores a new request token before
 * calling the service. RecoveryEquipLottery and EquipUpdate reuse the stored token.
 * ClearRecoveryData resets the stored keys to their getter defaults. Rank properties forward to
 * EquipmentRateRankMapData and BattleValueData. GetAnimationTypeByEquipmentRank picks a cut-in
 * type by weighted random.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Niku.Service;
using Niku.Models.Data;
using Beltelio;

public class OperationHelper {

	#region デバッグ用
	public static int opeLotteryDebug = 0;
	#endregion

	public static long selectedPlayerHeroDataId {
		get {
			// A long has no PlayerPrefsX getter used here, so the id is stored as a string and
			// parsed with Convert.ToInt64; the default is "0".
			return Convert.ToInt64(PlayerPrefsX.GetString("operation_player_hero_id", "0"));
		}
		set {
			PlayerPrefsX.SetStringAndSave("operation_player_hero_id", value.ToString());
		}
	}

	public static int selectedEquipmentDataId {
		get {
			return PlayerPrefsX.GetInt("operation_equipment_id", 0);
		}
		set {
			PlayerPrefsX.SetIntAndSave("operation_equipment_id", value);
		}
	}

	public static int selectedMaterialNumber {
		get {
			return PlayerPrefsX.GetInt("operation_material_number", 0);
		}
		set {
			PlayerPrefsX.SetIntAndSave("operation_material_number", value);
		}
	}

	public static int removeSlotNumber {
		get {
			// -1 is the "no slot" default, and ClearRecoveryData restores it.
			return PlayerPrefsX.GetInt("operation_remove_slot", -1);
		}
		set {
			PlayerPrefsX.SetIntAndSave("operation_remove_slot", value);
		}
	}

	public static List<long> resourcesHeroIds {
		get {
			return PlayerPrefsX.GetLongList("operation_resources_player_hero_id");
		}
		set {
			PlayerPrefsX.SetLongListAndSave("operation_resources_player_hero_id", value);
		}
	}

	public static string requestToken {
		get {
			return PlayerPrefsX.GetString("operation_request_token", string.Empty);
		}
		set {
			PlayerPrefsX.SetStringAndSave("operation_request_token", value);
		}
	}

	/// <summary>
	/// Static and not persisted, so it lives only in memory.
	/// </summary>
	public static EquipmentData confirmPopupData;			// 確認ポップアップで利用するために使う

	public static bool isNeedToRecoveryAnimation {
		get {
			// True only while both the hero id and the equipment id are nonzero, meaning
			// ClearRecoveryData has not run since they were saved.
			return (selectedPlayerHeroDataId != 0 && selectedEquipmentDataId != 0);
		}
	}

	public static bool isReleasedOperationFlag {
		get {
			return PlayerPrefsX.GetBool("niku_released_operation_flag");
		}
		set {
			PlayerPrefsX.SetBoolAndSave("niku_released_operation_flag", value);
		}
	}

	/// <summary>
	/// Rank last shown on the top page; OperationTopPageScene compares it with the current rank to
	/// detect a rank-up.
	/// </summary>
	public static int ShownOperationTopRank {
		get {
			return PlayerPrefsX.GetInt("niku_operation_top_flag", 0);
		}
		set {
			PlayerPrefsX.SetIntAndSave("niku_operation_top_flag", value);
		}
	}

	public static bool isCanOperation {
		get {
			return PlayerDataManager.instance.playerData.rank >= opeReleaseRank;
		}
	}

	public static int nextOpeRank {
		get {
			return EquipmentRateRankMapData.nextOpeRank;
		}
	}

	public static int lastOpeRank {
		get {
			var data = EquipmentRateRankMapData.currentMapData;
			// 0 when there is no current map data.
			return data == null ? 0 : data.playerRank;
		}
	}

	public static int opeRank {
		get {
			return EquipmentRateRankMapData.opeRank;
		}
	}

	public static bool isRankMax {
		get {
			return EquipmentRateRankMapData.isRankMax;
		}
	}

	public static int opeReleaseRank {
		get {
			return BattleValueData.operationEnableRank;
		}
	}

	public static void OpenOperationHelp() {
		DebugScreen.LogWarning("OperationHelper#OpenOperationHelp");
		LinkHelper.OpenWiki(null,false,true,"https://help.example/operation");
	}

	public static void EquipUpdate(int targetSlot,EquipmentServiceGenerated.OnSuccessEquipUpdate onSuccess,EquipmentServiceGenerated.OnFailureEquipUpdate onFailure) {
		// Reuses the token stored by the last EquipLottery, not a new one.
		var token = requestToken;
		DebugScreen.LogWarning("OperationHelper#EquipUpdate API targetSlot :" + targetSlot + "\n token : " + token);
		EquipmentServiceGenerated.New().EquipUpdate(token,targetSlot,onSuccess,onFailure);
	}

	public static void EquipLottery(long targetPlayerHeroId,int equipmentId,int equipmentMaterialNumber,List<long> resourcePlayerHeroIds,EquipmentServiceGenerated.OnSuccessEquipLottery onSuccess,EquipmentServiceGenerated.OnFailureEquipLottery onFailure) {
		var resourceHeroIdsString = GetResourcePlayerHeroIdsString(resourcePlayerHeroIds);
		// A fresh GUID is persisted before the request, so a later RecoveryEquipLottery can resend
		// the same token.
		var token = Guid.NewGuid().ToString();
		requestToken = token;
		DebugScreen.LogWarning("OperationHelper#EquipLottery API targetPlayerHeroId : "
      			+ targetPlayerHeroId + "\nequipmentId : " + equipmentId + "\n resourcePlayerHeroIds : "
      			+ resourceHeroIdsString + "\n token : " + token);
		// The argument after the id string is 0 here and 1 in RecoveryEquipLottery; the two
		// requests are otherwise alike.
		EquipmentServiceGenerated.New().EquipLottery(
			token,targetPlayerHeroId,equipmentId,equipmentMaterialNumber,resourceHeroIdsString,0,onSuccess,onFailure);
	}

	public static void RecoveryEquipLottery(long targetPlayerHeroId,int equipmentId,int equipmentMaterialNumber,List<long> resourcePlayerHeroIds,EquipmentServiceGenerated.OnSuccessEquipLottery onSuccess,EquipmentServiceGenerated.OnFailureEquipLottery onFailure) {
		var resourceHeroIdsString = GetResourcePlayerHeroIdsString(resourcePlayerHeroIds);
		var token = requestToken;
		DebugScreen.LogWarning("OperationHelper#RecoveryEquipLottery API targetPlayerHeroId : "
      + targetPlayerHeroId + "\nequipmentId : " + equipmentId + "\n resourcePlayerHeroIds : "
      + resourceHeroIdsString + "\n token : " + token);
		EquipmentServiceGenerated.New().EquipLottery(
			token,targetPlayerHeroId,equipmentId,equipmentMaterialNumber,resourceHeroIdsString,1,onSuccess,onFailure);
	}

	public static void ClearRecoveryData() {
		DebugScreen.LogWarning("OperationHelper#ClearRecoveryData");
		// After this, isNeedToRecoveryAnimation is false.
		selectedEquipmentDataId = 0;
		selectedPlayerHeroDataId = 0;
		requestToken = string.Empty;
		removeSlotNumber = -1;
		resourcesHeroIds = new List<long>();
	}

	public static int GetAnimationTypeByEquipmentRank(int rank) {
		var sum = 0;
		var dataList = EquipmentCutInWeightMapData.GetDataListByRank(rank);
		var typeRates = new int[]{ dataList.noCutInWeight, dataList.cutInWeight1, dataList.cutInWeight2, dataList.cutInWeight3};

		// The four weights are summed: no cut-in, then cut-ins 1 to 3.
		for (int i = 0;i < typeRates.Length;i++) {
			sum += typeRates[i];
		}

		// Unity's int Range excludes the upper bound, giving a value from 0 to sum-1.
		var randomNumber = UnityEngine.Random.Range(0,sum);
		Debug.LogWarning("randomNumber :" + randomNumber);

		// The roll is subtracted from each weight in turn. Example: weights 50, 30, 15, 5 and a
		// roll of 85 give 35, then 5, then -10, so 2 is returned. With all weights zero the roll
		// is 0, it never goes negative, and 0 is returned.
		for (int i = 0; i < typeRates.Length; i++) {
			Debug.LogWarning("rates "+ (i+ 1) + " :" + typeRates[i]);
			randomNumber -= typeRates[i];
			if (randomNumber < 0) {
				return i;
			}
		}
		return 0;
	}

	#region private method

	private static string GetResourcePlayerHeroIdsString(List<long> ids) {
		string result = string.Empty;

		// Each id is appended followed by a comma; an empty list leaves an empty string.
		ids.ForEach((long aData)=>{
			result +=  aData + ",";
		});
		result.Trim(new char[]{','});
		return result;
	}

	#endregion

}
