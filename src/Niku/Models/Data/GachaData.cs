/*
 * Adds typed views over a gacha record: a cast of gachaType to Type, checks of effectType against
 * the two EffectType values, and time and rarity helpers. Records are stored and found by id in
 * the master data manager. CreateGachaDataDummy builds a record that is not stored, with only its
 * two type fields set.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using UnityEngine;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class GachaData : GachaDataGenerated
    {
        public enum EffectType {
            SilverOrGold = 4,
            GoldGacha = 5,
        }

        public enum Type {
            None = 0,
            Friend = 1, //ベガルタ無料ガチャ
            Special = 2, //貴重な種
            Special11Ren = 3, //貴重な種11連
            Bonus = 4, //超貴重な種
            Service = 5, //サービス体験ガチャ
            Step = 6, //ステップガチャ 
        }

        public static void SetDataList(List<GachaData> dataList)
        {
            AbstractEntity.masterDataManager.SetDataListById<GachaData>(dataList);
        }

        public static GachaData GetDataById(int id)
        {
            return AbstractEntity.masterDataManager.GetDataById<GachaData>(id);
        }

        public static GachaData CreateGachaDataDummy(int effectType, int type)
        {
            return new GachaData
            {
                effectType = effectType,
                gachaType = type
            };
        }

        public GachaData.Type gachaTypeEnum
        {
            get { return (GachaData.Type)gachaType; }
        }

        public bool isBeginnersGacha {
            get {
                // Any positive isOneTimeHour marks a beginners gacha. Zero or a negative value
                // does not.
                return isOneTimeHour > 0;
            }
        }

        /// <summary>
        /// EffectTypeでシルバー以上確定とゴールド以上確定をまとめる時はこっち
        /// </summary>
        public bool isSilverOrGold {
            get {
                return effectType == (int)EffectType.SilverOrGold;
            }
        }

        public bool isGoldGacha {
            get {
                return effectType == (int)EffectType.GoldGacha;
            }
        }

        /// <summary>
        /// ブロンズかシルバーランダムランク取得
        /// </summary>
        public int bronzeOrSilverRarity {
            get {
                // Random.Range with int arguments excludes the upper bound. This returns 3 or 4,
                // with a new value on every read.
                return UnityEngine.Random.Range (3, 5);
            }
        }


        /// <summary>
        /// シルバーランク取得
        /// </summary>
        public int silverRarity {
            get {
                return 4;
            }
        }

        public bool isUnderOneYear
        {
            // Compares the time left until endAt with 365 days. An ended gacha gives a negative
            // span and so counts as under one year.
            get { return (endAt - DateTimeUtil.Now).TotalDays < 365f; }
        }

        /// <summary>
        /// Not part of the generated fields. GachaStepDetailData sets it from its step map entries.
        /// </summary>
        public int gachaStepId { get; set; }
        public bool isStepGacha { get{ return gachaTypeEnum == GachaData.Type.Step; } }
    }
}
