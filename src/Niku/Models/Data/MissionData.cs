/*
 * Mission master rows, filtered by removal flag and platform before callers see them. Rows can be
 * further filtered by type and open state. Each row also gives its reward list, a URL template
 * with player and device values filled in, and a translated description. MissionDataContainer
 * bundles a mission's display fields with the player's mission row and decides whether the mission
 * can be challenged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using UnityEngine;

namespace Niku.Models.Data
{
	[Serializable]
	public class MissionData : MissionDataGenerated
	{
		/// <summary>
		/// Values match the numeric type column; no member has the value 31, so a type of 31 casts
		/// to an unnamed value.
		/// </summary>
		public enum Type
		{
			LoginDays = 1,
			StageClear = 2,
			URLAccess = 3,
			UserRank = 4,
			FirstMultiPlayMatched = 5,
			HeroCollectionCount = 6,
			TwitterShare = 7,
			InAppLink = 8,
			ColiseumTutorial = 9,
			SuddenEvent = 10,
			FierceEvent = 11,
			KizunaMax = 12,
			QuestStart = 13,
			LineShare = 14,
			FacebookShare = 15,
			PasswordMission = 16,
			NormalEventClear = 17,
			MoneyEvent = 18,
			ExpEvent = 19,
			DailyEvent = 20,
			MissionClear = 21,
			MissionAllClear = 22,
			MissionLoginDays = 23,
			MissionColiseumWinCount = 24,
			MissionColiseumReachGrade = 25,
			MissionEventClear = 26,
			MissionCoopClearHost = 27,
			SuddenEventChallenge = 28,
			FierceEventChallenge = 29,
			StoryChallenge = 30,
			GoogleBackup = 32,
			LineBackup = 33,
			WarsMissionClear = 34 //戦国レジェンズ
		}

		public static void SetDataList(List<MissionData> dataList)
		{
			masterDataManager.SetDataListById<MissionData>(dataList);
		}

		public static MissionData GetDataById(int id)
		{
			MissionData result = masterDataManager.GetDataById<MissionData>(id);
            // A removed row is replaced by the null object rather than returned as is.
            if (result.isRemoved)
            {
                result = GetNullObject<MissionData>();
            }
            return result;
		}

		public static List<MissionData> GetDataList()
		{

			List<MissionData> missionDataList = GetDataListInner();
			// A fresh list is built, so callers such as GetDataListForAppleGuard can remove items
			// without altering the master list.
			List<MissionData> result = new List<MissionData>();
            foreach (var missionData in missionDataList)
            {
                if (missionData.isRemoved)
                {
                    continue;
                }
                // Only rows whose platform equals Config.platformCode or equals 3 are kept.
                if (missionData.platform == Config.platformCode || missionData.platform == 3)
                {
                    result.Add(missionData);
                }
            }
			return result;
		}

		public static List<MissionData> GetDataListForAppleGuard()
		{
			var missions = GetDataList();
			// URLAccess and InAppLink missions are removed only while Config.isAppStoreInApply is
			// set.
			if(Config.isAppStoreInApply){
				missions.RemoveAll(aData => aData.typeEnum == Type.URLAccess);
				missions.RemoveAll(aData => aData.typeEnum == Type.InAppLink);
			}
			return missions;
		}

		public static MissionData GetDataForMissionType(Type type)
		{
			// Returns null when no filtered, open mission has this type.
			return GetDataList().FirstOrDefault(m => m.typeEnum == type && m.IsOpen());
		}

		private static List<MissionData> GetDataListInner()
		{
			return masterDataManager.GetIdDataList<MissionData>();
		}

		public Type typeEnum{
			get{
				return (Type)type;
			}
		}

		public List<MissionRewardData> missionRewardDataList{
			get{
				// The reward list is looked up on each access.
				return MissionRewardData.GetDataListByMissionRewardNumber(missionRewardNumber);
			}
		}

		/// <summary>
		/// Placeholders are replaced on every read: a stored value containing &lt;player_id&gt; for
		/// player id 42 comes back with 42 in its place. The setter stores the raw template.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("url")]
		/// 短縮リンクは完全なURLでは無いため、robots.txtの制限を受ける恐れがある。
		/// フルリンク変換されたURLをセットすること
		public override string url{
			get{
				var result = base.url;
				result = result.Replace("<player_id>", playerDataManager.playerData.id.ToString());
				result = result.Replace("<player_code>", playerDataManager.playerData.playerCode.ToString());
				// モデル名を置換　例）iPhone6,2 等
				result = result.Replace("<device_model>",SystemInfo.deviceModel);
				return result;
			}
			set{
				base.url = value;
			}
		}

		//TextTagTranslator用にラップ
		public override string description{
			// Translation happens on each read; the setter keeps the untranslated text.
			get{
				return TextTagTranslator.instance.Translate(base.description);
			}
			set{
				base.description = value;
			}
		}
	}
}

/// <summary>
/// A plain holder built from a mission's fields, its reward list and the player's mission row.
/// </summary>
public class MissionDataContainer : Beltelio.Scene.BaseScript
{
    public int id;
    public int type;
    public string title;
    public string description;
    public int value;
    public string url;

    public List<Niku.Models.Data.MissionRewardData> missionRewardDataList;
    public Niku.Models.Data.PlayerMissionData playerMissionData;

    public MissionDataContainer(int id, int type, string title, string description, int value, string url, List<Niku.Models.Data.MissionRewardData> missionRewardList, Niku.Models.Data.PlayerMissionData playerMissionData)
    {
        this.id = id;
        this.type = type;
        this.title = title;
        this.description = description;
        this.value = value;
        this.url = url;

        missionRewardDataList = missionRewardList;
        this.playerMissionData = playerMissionData;
    }
    public Niku.Models.Data.MissionData.Type typeEnum
    {
        get
        {
            return (Niku.Models.Data.MissionData.Type)type;
        }
    }
    public bool canChallenge
    {
        get
        {
            // Only the types listed below can be challenged; every other type gives false.
            bool canChallengeResult = false;
            switch (typeEnum)
            {
                case Niku.Models.Data.MissionData.Type.StageClear:
                case Niku.Models.Data.MissionData.Type.URLAccess:
                case Niku.Models.Data.MissionData.Type.TwitterShare:
                case Niku.Models.Data.MissionData.Type.InAppLink:
                case Niku.Models.Data.MissionData.Type.SuddenEvent:
                case Niku.Models.Data.MissionData.Type.FierceEvent:
                case Niku.Models.Data.MissionData.Type.LineShare:
                case Niku.Models.Data.MissionData.Type.FacebookShare:
                case Niku.Models.Data.MissionData.Type.NormalEventClear:
                case Niku.Models.Data.MissionData.Type.MoneyEvent:
                case Niku.Models.Data.MissionData.Type.ExpEvent:
                case Niku.Models.Data.MissionData.Type.DailyEvent:
				case Niku.Models.Data.MissionData.Type.MissionEventClear:
				case Niku.Models.Data.MissionData.Type.SuddenEventChallenge:
				case Niku.Models.Data.MissionData.Type.FierceEventChallenge:
				case Niku.Models.Data.MissionData.Type.GoogleBackup:
				case Niku.Models.Data.MissionData.Type.LineBackup:
				case Niku.Models.Data.MissionData.Type.WarsMissionClear:
                    canChallengeResult = true;
                    break;
            }

            // An event quest is never challengeable, whatever its type.
            if (isEventQuest)
            {
                canChallengeResult = false;
            }

            return canChallengeResult;
        }
    }
    public bool isEventQuest
    {
        get
        {
            // playerMissionData must be set, or this read throws a NullReferenceException.
            return playerMissionData.isEventQuest;
        }
    }
}
