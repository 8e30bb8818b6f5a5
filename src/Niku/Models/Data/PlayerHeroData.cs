/*
 * Wraps one owned hero record, with static helpers over the player data manager and many derived
 * properties that look up the hero's master row by heroId on every access. Stats combine three
 * layers: the master value at the current level, the summed stats of the equipped items, and the
 * record's own bonus. Special, tag special and combo data are also boosted by the ids of equipped
 * items. Equipment and ability lookups are cached in two non-serialized lists, and the slot
 * setters clear the item cache. PutData and the Remove methods edit the dictionary from
 * GetLongIdDataDictionary, and rawBytes fixes the field order used for copying.
 */
using Niku.Models.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio.Util;
using UnityEngine;

namespace Niku.Models.Data
{
    /// <summary>
    /// プレイヤーに所持されているキャラデータを管理するクラス
    /// </summary>

    [Serializable]
    public class PlayerHeroData : PlayerHeroDataGenerated, IHasAbility, IBattleCharacterData, IRawByteSerializable
    {
        /// <summary>
        /// Global kizuna ceiling: at or above 99, kizunaText shows "MAX", isKizunaMax is true, and
        /// a hero with one base equipment slot gains a second. isCurrentLevelKizunaMax uses the
        /// hero's own maxKizuna instead.
        /// </summary>
        public const Int32 KIZUNA_MAX = 99;

        /// <summary>
        /// Cached list built by abilityDataList; it is excluded from serialization, so a
        /// deserialized instance starts with null and rebuilds it on first access.
        /// </summary>
        [NonSerialized]
        public List<AbilityData> _abilityDataList;
        /// <summary>
        /// Cache of the non-null equipped items; the slot setters set it to null so that
        /// equipmentItemList recomputes after an equipment change.
        /// </summary>
        [NonSerialized]
        private List<EquipmentItemData> _equipmentItemList;

        [NonSerialized]
        public Int32 lastDebugEquipmentItemId;

        /// <summary>
        /// Rarity thresholds; RarityFive limits what the helper deck's five-star hero may awaken
        /// into.
        /// </summary>
        public const int RarityFive = 5;
        public const int RaritySix = 6;

        #region static

        /// <summary>
        /// Defaults to heroId 0, level 1 and kizuna 1 with zero bonuses; GetCloneHeroData starts
        /// from this and then overwrites fields from rawBytes.
        /// </summary>
        public PlayerHeroData()
            : this(0, 1, 1)
        {
        }

        /// <summary>
        /// When isBonusMax is true, the three bonuses take the master caps for heroId; otherwise
        /// they keep their defaults. For example, (heroId, 10) gives a level 10 record with kizuna
        /// 1.
        /// </summary>
        public PlayerHeroData(int heroId, int level, int kizuna = 1, bool isBonusMax = false)
        {
            this.heroId = heroId;
            this.level = level;
            this.kizuna = kizuna;

            if (isBonusMax)
            {
                HeroData heroData = HeroData.GetDataById(heroId);
                this.hpBonus = heroData.maxHpBonus;
                this.attackBonus = heroData.maxAttackBonus;
                this.speedBonus = heroData.maxSpeedBonus;
            }
        }

        /// <summary>
        /// Builds a fully maxed placeholder: level, kizuna and the three bonuses all take the
        /// master caps and isHeroCollection is set, so isStatusMax reads true for it.
        /// </summary>
        public PlayerHeroData(int heroId)
        {
            //■図鑑で使う場合だけ、ＰｌａｙｅｒＨｅｒｏＤａｔａのｉｄに、 ｈｅｒｏＩｄを詰めている
            this.id = heroId;
            this.heroId = heroId;

            // heroData resolves from heroId, so heroId must be assigned above before these reads.
            this.level = this.heroData.maxLevel;
            this.kizuna = this.heroData.maxKizuna;

            this.hpBonus = heroData.maxHpBonus;
            this.attackBonus = heroData.maxAttackBonus;
            this.speedBonus = heroData.maxSpeedBonus;
            this.isHeroCollection = true;
        }

        public static PlayerHeroData GetDataByLongId(long playerHeroId)
        {
            return AbstractEntity.playerDataManager.GetDataByLongId<PlayerHeroData>(playerHeroId);
        }

        public static List<PlayerHeroData> GetDataList()
        {
            return AbstractEntity.playerDataManager.GetLongIdDataList<PlayerHeroData>();
        }

        /// <summary>
        /// Linear scan over all owned records; several records can share one heroId.
        /// </summary>
        public static List<PlayerHeroData> GetDataListByHeroId(int heroId)
        {
            return GetDataList().Where(f => f.heroId == heroId).ToList();
        }

        /// <summary>
        /// Keeps owned heroes whose master row is an enhancement material, then aligns them to
        /// heroDataList through GetMuchDataList.
        /// </summary>
        public static List<PlayerHeroData> GetEnhancementMaterialList(List<HeroData> heroDataList)
        {
            var list = GetDataList().Where(f => f.heroData.isEnhancementMaterial).ToList();
            List<PlayerHeroData> muchList = GetMuchDataList(heroDataList, list);
            return muchList;
        }

        public static List<PlayerHeroData> GetSaleMaterialList(List<HeroData> heroDataList)
        {
            var list = GetDataList().Where(f => f.heroData.isSaleHero).ToList();
            List<PlayerHeroData> muchList = GetMuchDataList(heroDataList, list);
            // Only the sale list is re-sorted; the enhancement list keeps heroDataList order.
            muchList.Sort(BoxHelper.CompareSaleMaterial);
            return muchList;
        }

        /// <summary>
        /// Returns at most one entry per element of heroDataList, in that list's order. For each
        /// master row, the last matching owned record wins. If nothing matches, rows flagged
        /// isAllOtherMaterial are skipped and the others get a maxed collection placeholder.
        /// Example: heroDataList [A, B] with owned [A#1, A#2] gives [A#2, placeholder B].
        /// </summary>
        private static List<PlayerHeroData> GetMuchDataList(List<HeroData> heroDataList, List<PlayerHeroData> playerHeroDataList)
        {
            var list = new List<PlayerHeroData>();
            PlayerHeroData dummy = null;
            foreach (HeroData heroData in heroDataList)
            {
                foreach (PlayerHeroData playerHeroData in playerHeroDataList)
                {
                    if (heroData.id == playerHeroData.heroId)
                    {
                        dummy = playerHeroData;
                    }
                }
                if (dummy == null)
                {
                    if (heroData.isAllOtherMaterial)
                    {
                        continue;
                    }
                    dummy = new PlayerHeroData(heroData.id);
                }
                list.Add(dummy);
                // Reset so that the next master row does not reuse this match.
                dummy = null;
            }

            return list;
        }

        /// <summary>
        /// Counts owned records with the argument's heroId; this gives the same number as that
        /// record's possessionCount.
        /// </summary>
        public static int GetCollectionCountList(PlayerHeroData playerHeroData)
        {
            return GetDataList().Where(f => f.heroId == playerHeroData.heroId).Count();
        }

        /// <summary>
        /// Goes through the cache entry for this key, using the lambda to create one maxed
        /// placeholder per master hero when the entry is missing.
        /// </summary>
        public static List<PlayerHeroData> GetCollectionHeroDataList()
        {
            string key = "CollectionHeroDataList";
            var list = (List<PlayerHeroData>)AbstractEntity.playerDataManager.GetListFromCacheOrCreate(key, () =>
            {
                var l = new List<PlayerHeroData>();
                foreach (HeroData heroData in HeroData.GetDataList())
                {
                    l.Add(new PlayerHeroData(heroData.id));
                }
                return l;
            });
            return list;
        }

        /// <summary>
        /// Inserts or replaces by id, so putting an existing id overwrites it, and marks the heroId
        /// as collected. The BoxHelper cache is cleared and flagged even when data is null.
        /// </summary>
        public static void PutData(PlayerHeroData data)
        {
            if (data != null)
            {
                AbstractEntity.playerDataManager.GetLongIdDataDictionary<PlayerHeroData>()[data.id] = data;
                PlayerHeroCollectionData.SetHeroCollected(data.heroId);
            }
            BoxHelper.ClearCache();
            BoxHelper.isClearCacheFlag = true;
        }

        /// <summary>
        /// Each element goes through PutData, so the BoxHelper cache is cleared once per element; a
        /// null list does nothing.
        /// </summary>
        public static void PutDataList(List<PlayerHeroData> dataList)
        {
            if (dataList != null)
            {
                dataList.ForEach(aData => PutData(aData));
            }
        }

        /// <summary>
        /// Removes each record, then cancels kizuna notification bookings for the whole id set in
        /// one call.
        /// </summary>
        public static void RemoveDataByIds(ICollection<Int64> ids)
        {
            ids.ForEach(aPlayerHeroId =>
            {
                RemoveDataById(aPlayerHeroId);
            });
            LocalNotificationHelper.RemoveKizunaBookingByPlayerHeroIds(ids.ToArray());
        }

        /// <summary>
        /// Removing an absent id leaves a standard dictionary unchanged. This path touches neither
        /// the BoxHelper cache nor notification bookings.
        /// </summary>
        public static void RemoveDataById(long id)
        {
            IDictionary<long, PlayerHeroData> dic = AbstractEntity.playerDataManager.GetLongIdDataDictionary<PlayerHeroData>();
            dic.Remove(id);
        }

        #endregion

        #region AbstractEntityProperty


        /// <summary>
        /// These pass-through properties read the master row for the current heroId.
        /// </summary>
        public string name
        {
            get
            {
                return heroData.name;
            }
        }

        public bool canAddDeck
        {
            get
            {
                return heroData.canAddDeck;
            }
        }

        public bool canAddPvpDeck
        {
            get { return heroData.canAddPvpDeck; }
        }

        /// <summary>
        /// These three properties check heroData.type against 2, 3 and 4 respectively.
        /// </summary>
        public bool isNatigron
        {
            get
            {
                return heroData.type == 2;
            }
        }

        public bool isIwao
        {
            get
            {
                return heroData.type == 3;
            }
        }

        public bool isKamehame
        {
            get
            {
                return heroData.type == 4;
            }
        }

        public List<AbilityInfoMapData> abilityInfos
        {
            get
            {
                return heroData.abilityInfos;
            }
        }

        #endregion

        #region 図鑑

        /// <summary>
        /// Set to true by the heroId-only constructor, marking maxed placeholders rather than owned
        /// records.
        /// </summary>
        public bool isHeroCollection { get; set; }

        #endregion

        #region プレイヤー所持データ

        /// <summary>
        /// True when any owned record has this heroId, including this record itself if it is owned.
        /// </summary>
        public bool anyPlayerHero
        {
            get
            {
                return GetDataList().Any(f => f.heroId == heroId);
            }
        }

        public int possessionCount
        {
            get
            {
                return GetDataList().Where(f => f.heroId == heroId).Count();
            }
        }

        #endregion

        #region レアリティー判断他

        /// <summary>
        /// Rarity comes from the master row, so these results change when heroId changes.
        /// </summary>
        public bool isRarity3orLess
        {
            get { return rarity <= 3; }
        }

        public bool isRarity4orLess
        {
            get { return rarity <= 4; }
        }

        #endregion

        #region rawBytes

        /// <summary>
        /// Fixed-order binary form of the eleven persisted fields; the setter must read them in
        /// exactly this order. createdAt, isHeroCollection, facedeckData and the caches are not
        /// included. Slots are read through the overrides, so a hero that cannot equip writes 0.
        /// </summary>
        public byte[] rawBytes
        {
            get
            {

                var _id = this.id;
                var _heroId = this.heroId;
                var _level = this.level;
                var _kizuna = this.kizuna;
                var _isProtected = this.isProtected;
                var _exp = this.exp;
                var _hpBonus = this.hpBonus;
                var _attackBonus = this.attackBonus;
                var _speedBonus = this.speedBonus;
                var _equipmentItemIdSlot1 = this.equipmentItemIdSlot1;
                var _equipmentItemIdSlot2 = this.equipmentItemIdSlot2;

                var bytes = new ByteStream();
                bytes.Write(ref _id);
                bytes.Write(ref _heroId);
                bytes.Write(ref _level);
                bytes.Write(ref _kizuna);
                bytes.Write(ref _isProtected);
                bytes.Write(ref _exp);
                bytes.Write(ref _hpBonus);
                bytes.Write(ref _attackBonus);
                bytes.Write(ref _speedBonus);
                bytes.Write(ref _equipmentItemIdSlot1);
                bytes.Write(ref _equipmentItemIdSlot2);
                return bytes.Flush();
            }
            set
            {
                // Locals are seeded from the current fields so that each has the field's type and
                // is definitely assigned before being passed by ref.
                var _id = this.id;
                var _heroId = this.heroId;
                var _level = this.level;
                var _kizuna = this.kizuna;
                var _isProtected = this.isProtected;
                var _exp = this.exp;
                var _hpBonus = this.hpBonus;
                var _attackBonus = this.attackBonus;
                var _speedBonus = this.speedBonus;
                var _equipmentItemIdSlot1 = this.equipmentItemIdSlot1;
                var _equipmentItemIdSlot2 = this.equipmentItemIdSlot2;

                var bytes = new ByteStream(value);
                bytes.Read(ref _id);
                bytes.Read(ref _heroId);
                bytes.Read(ref _level);
                bytes.Read(ref _kizuna);
                bytes.Read(ref _isProtected);
                bytes.Read(ref _exp);
                bytes.Read(ref _hpBonus);
                bytes.Read(ref _attackBonus);
                bytes.Read(ref _speedBonus);
                bytes.Read(ref _equipmentItemIdSlot1);
                bytes.Read(ref _equipmentItemIdSlot2);

                // Assigning the slots goes through the override setters, which also clear the
                // equipment cache.
                this.id = _id;
                this.heroId = _heroId;
                this.level = _level;
                this.kizuna = _kizuna;
                this.isProtected = _isProtected;
                this.exp = _exp;
                this.hpBonus = _hpBonus;
                this.attackBonus = _attackBonus;
                this.speedBonus = _speedBonus;
                this.equipmentItemIdSlot1 = _equipmentItemIdSlot1;
                this.equipmentItemIdSlot2 = _equipmentItemIdSlot2;
            }
        }

        /// <summary>
        /// Copies only what rawBytes carries, so the copy shares no cache and keeps default
        /// createdAt and collection flags.
        /// </summary>
        public PlayerHeroData GetCloneHeroData()
        {
            return new PlayerHeroData()
            {
                rawBytes = this.rawBytes
            };
        }

        /// <summary>
        /// Switches species and clamps every stat to the new hero's caps. heroData is re-resolved
        /// after heroId changes, so each Math.Min uses the new master row. Example: kizuna 50 moved
        /// to a hero with maxKizuna 30 becomes 30. Exp is capped at the threshold for the new
        /// maxLevel.
        /// </summary>
        public void SetHeroId(int heroId)
        {
            this.heroId = heroId;
            this.kizuna = Math.Min(kizuna, this.heroData.maxKizuna);
            this.hpBonus = Math.Min(hpBonus, this.heroData.maxHpBonus);
            this.attackBonus = Math.Min(attackBonus, this.heroData.maxAttackBonus);
            this.speedBonus = Math.Min(speedBonus, this.heroData.maxSpeedBonus);
            this.level = Math.Min(level, this.heroData.maxLevel);
            this.exp = Math.Min(exp, this.heroData.GetLevelupExpByLevel(this.heroData.maxLevel));
        }
        #endregion
        #region 進化

        /// <summary>
        /// Returns a copy turned into the evolution target at level 1 with 0 exp. Bonuses, kizuna,
        /// equipment and id carry over unclamped, because heroId is assigned directly rather than
        /// through SetHeroId. When canEvolve is false, PlayerHeroData.Null is returned.
        /// </summary>
        public PlayerHeroData GetEvolutionHeroData()
        {
            PlayerHeroData result;
            if (canEvolve)
            {
                result = GetCloneHeroData();
                result.heroId = evolutionData.evolutionHeroData.id;
                result.level = 1;
                result.exp = 0;
            }
            else
            {
                result = PlayerHeroData.Null;
            }

            return result;
        }

        /// <summary>
        /// Exp is cumulative and level is recomputed from the total, so one call can raise several
        /// levels.
        /// </summary>
        public void AddExp(int addExp)
        {
            exp += addExp;
            level = this.heroData.GetLevelByExp(exp);
        }
        #endregion

        #region  師匠の家
	
        /// <summary>
        /// 師匠の家で必要なお金を返す
        /// </summary>
        /// <param name="materialPlayerHeroData">trainEarnExp経験値を与える素材</param>
        public int GetTrainRequiredMoney(PlayerHeroData materialPlayerHeroData)
        {
            // Cost is 10% of the material's trainEarnExp, truncated. Example: baseExp 100 at level
            // 5 gives 500 exp, so the cost is 50.
            return (int)(materialPlayerHeroData.trainEarnExp * 0.1f);
        }
		
        /// <summary>
        /// 師匠の家で上げられる経験値を返す
        /// </summary>
        /// <param name="materialPlayerHeroData">trainEarnExp経験値を与える素材</param>
        public int GetTrainEarnExp(PlayerHeroData materialPlayerHeroData)
        {
            // A material with the same attribute gives 1.5 times the exp, truncated to int, so 500
            // becomes 750. The money cost ignores this bonus.
            float attributeBonus = heroAttribute == materialPlayerHeroData.heroAttribute
                ? 1.5f
                : 1f;
            var earnExp = (int)(materialPlayerHeroData.trainEarnExp * attributeBonus);
            return earnExp;
        }
        #endregion

        #region セリフ

        public string GetSerif(HeroSerifData.Type type)
        {
            return heroData.GetSerif(type);
        }

        #endregion

        #region コンボ

        /// <summary>
        /// Uses comboData, which already applies ComboEnhance items, at the current level.
        /// </summary>
        public Int32 comboAttack
        {
            get
            {
                return this.comboData.GetAttack(this.level);
            }
        }
        #endregion

        #region ステータス

        /// <summary>
        /// These are exact equality checks, so a value above the cap reads false.
        /// </summary>
        public bool isLevelMax
        {
            get
            {
                return this.level == heroData.maxLevel;
            }
        }

        public bool isHpBonusMax
        {
            get
            {
                return this.hpBonus == heroData.maxHpBonus;
            }
        }

        public bool isAttackBonusMax
        {
            get
            {
                return this.attackBonus == heroData.maxAttackBonus;
            }
        }

        public bool isSpeedBonusMax
        {
            get
            {
                return this.speedBonus == heroData.maxSpeedBonus;
            }
        }

        /// <summary>
        /// True only when level and all three bonuses sit exactly at their caps.
        /// </summary>
        public bool isStatusMax
        {
            get
            {
                return isLevelMax && isHpBonusMax && isAttackBonusMax && isSpeedBonusMax;
            }
        }
        #endregion

        #region デッキ

        public bool isInAnyPlayerDeck
        {
            get
            {
                return PlayerDeckData.IsInAnyPlayerDeck(this);
            }
        }
        #endregion

        #region 表示用

        public bool isInCurrentRegularDeck
        {
            get
            {
                return PlayerRegularDeckData.IsInCurrentDeck(this);
            }
        }
        public bool isInCurrentColiseumDeck
        {
            get
            {
                return PlayerColiseumTagDeckData.IsInCurrentDeck(this)
                    || PlayerColiseumSingleDeckData.IsInCurrentDeck(this);
            }
        }

        /// <summary>
        /// Fraction of the way from the current level's exp threshold to the next one. Example:
        /// prev 100, next 300 and exp 150 give 50 / 200 = 0.25. At max level it returns 1 without
        /// dividing.
        /// </summary>
        public float expProgress
        {
            get
            {
                float currentExp = exp - prevLevelupExp;
                float requiredExpSet = nextLevelupExp - prevLevelupExp;
                float progress = isLevelMax ? 1 : currentExp / requiredExpSet;
                return progress;
            }
        }

        /// <summary>
        /// Exp this hero yields as a training material: baseExp times level.
        /// </summary>
        public int trainEarnExp
        {
            get
            {
                return this.heroData.baseExp * this.level;
            }
        }

        public PlayerHeroCollectionData.Status collectionStatus
        {
            get { return collectionData.statusEnum; }
        }

        /// <summary>
        /// Looks up the collection record for this heroId on each access.
        /// </summary>
        PlayerHeroCollectionData collectionData
        {
            get
            {
                return PlayerHeroCollectionData.GetDataByHeroId(heroId);
            }
        }

        public String kizunaText
        {
            get
            {
                return kizuna < KIZUNA_MAX ? kizuna.ToString() : "MAX";
            }
        }

        public bool isKizunaMax
        {
            get
            {
                return kizuna >= KIZUNA_MAX;
            }
        }

        /// <summary>
        /// Compares against this hero's own kizuna cap rather than KIZUNA_MAX.
        /// </summary>
        public bool isCurrentLevelKizunaMax
        {
            get
            {
                return kizuna >= heroData.maxKizuna;
            }
        }

        /// <summary>
        /// Checks the owned dictionary by this record's id; relies on the lookup returning an
        /// object whose isNull marks absence.
        /// </summary>
        public bool isMine
        {
            get
            {
                return !GetDataByLongId(id).isNull;
            }
        }

        /// <summary>
        /// Player bonus plus the master row's built-in bonus for the same stat.
        /// </summary>
        public int actualHpBonus
        {
            get { return hpBonus + heroData.hpBonus; }
        }

        public int actualAttackBonus
        {
            get { return attackBonus + heroData.attackBonus; }
        }

        public int actualSpeedBonus
        {
            get { return speedBonus + heroData.speedBonus; }
        }

        #endregion

        #region new

        /// <summary>
        /// New means obtained or awakened within the last eight hours and not yet marked as shown
        /// for this id.
        /// </summary>
        public bool isNew
        {
            get { return isGotInEightHour && !NewPlayerHeroManager.instance.IsShown(id); }
        }

        public bool isGotInEightHour
        {
            get { return fromGet < TimeSpan.FromHours(8); }
        }

        /// <summary>
        /// Takes the shorter of the time since createdAt and the time since the recorded awaken
        /// time, so a recent awaken makes an old hero count as fresh again.
        /// </summary>
        TimeSpan fromGet
        {
            get
            {
                TimeSpan lastLogin = DateTimeUtil.Now - createdAt;
                TimeSpan lastAwake = DateTimeUtil.Now - NewPlayerHeroManager.instance.GetAwakedTime(id);

                TimeSpan smallerTime = lastLogin < lastAwake ? lastLogin : lastAwake;

                return smallerTime;
            }
        }


        #endregion

        #region お助けデッキキャラ

        public bool isHelperDeckHero
        {
            get
            {
                return PlayerHelperDeckData.IsInAnyDeck(this);
            }
        }

        /// <summary>
        /// Only the helper deck's five-star hero is restricted: it may awaken only while its rarity
        /// is below RarityFive. Every other hero returns true.
        /// </summary>
        public bool canHeroAwake
        {
            get
            {
                if (isFiveDeckHero)
                {
                    return rarity < PlayerHeroData.RarityFive;
                }
                return true;
            }
        }

        /// <summary>
        /// For the five-star helper hero, true if at least one kizuna evolution target is below
        /// rarity five; an empty list gives false.
        /// </summary>
        public bool canHeroKizunaAwake
        {
            get {
                if (isFiveDeckHero)
                {
                    return kizunaEvolutionDataList.Any(f => f.kizunaEvolutionHeroData.rarity < PlayerHeroData.RarityFive);
                }
                return true;
            }
        }

        public bool isFiveDeckHero
        {
            get
            {
                return id == PlayerHelperDeckData.GetFiveStarId();
            }
        }

        #endregion

        /// <summary>
        /// Not cached: every derived property re-resolves the master row by heroId, so changing
        /// heroId changes them all immediately.
        /// </summary>
        public HeroData heroData { get { return HeroData.GetDataById(heroId); } }

        /// <summary>
        /// In debug mode the battle debug special id replaces the master one; tagSpecialId and
        /// comboId follow the same pattern.
        /// </summary>
        public int specialId
        {
            get
            {
                var _specialId = heroData.specialId;
                if (BattleDebug.isPlayerSpecialDebugMode)
                {
                    _specialId = BattleDebug.debugSpecialData.id;
                }
                return _specialId;
            }
        }

        public int tagSpecialId
        {
            get
            {
                // The tag special depends on level, so levelling up can change it.
                var _tagSpecialId = heroData.GetTagSpecialIdAtLevel(level);
                if (BattleDebug.isPlayerTagSpecialDebugMode)
                {
                    _tagSpecialId = BattleDebug.debugTagSpecialData.id;
                }
                return _tagSpecialId;
            }
        }

        public int comboId
        {
            get
            {
                var _comboId = heroData.comboId;
                if (BattleDebug.isPlayerComboDebugMode)
                {
                    _comboId = BattleDebug.debugComboData.id;
                }
                return _comboId;
            }
        }

        /// <summary>
        /// Final stat = master stat at level + equipment stat + player bonus. Example: 1000 at
        /// level, plus 200 from items, plus 50 bonus gives 1250.
        /// </summary>
        public int hp
        {
            get
            {
                return hpAtThisLevel + hpBonus;
            }
        }

        public int attack
        {
            get
            {
                return attackAtThisLevel + attackBonus;
            }
        }

        /// <summary>
        /// Attack without equipment, i.e. master attack at level plus attackBonus. Example: 800 +
        /// 100 from items + 30 bonus gives attack 930 and specialAttack 830.
        /// </summary>
        public int specialAttack
        {
            get
            {
                return attack - equipmentAttack;
            }
        }

        public int tagSpecialAttack
        {
            get
            {
                return attack - equipmentAttack;
            }
        }

        public int speed
        {
            get
            {
                return speedAtThisLevel + speedBonus;
            }
        }

        public int hpAtThisLevel
        {
            get
            {
                return this.heroData.GetHpAtLevel(this.level) + equipmentHp;
            }
        }

        public int attackAtThisLevel
        {
            get
            {
                return this.heroData.GetAttackAtLevel(this.level) + equipmentAttack;
            }
        }

        public int speedAtThisLevel
        {
            get
            {
                return this.heroData.GetSpeedAtLevel(this.level) + equipmentSpeed;
            }
        }

        public float speedFloat
        {
            get
            {
                return (float)speed;
            }
        }

        public int knockbackWeight
        {
            get
            {
                return heroData.knockbackWeight;
            }
        }

        public float knockbackWeightFloat
        {
            get
            {
                return heroData.knockbackWeightFloat;
            }
        }

        public int cardNumber
        {
            get
            {
                return heroData.cardNumber;
            }
        }

        public int characterInfoId
        {
            get
            {
                return heroData.characterInfoId;
            }
        }

        public CharacterInfoData characterInfoData
        {
            get
            {
                return heroData.characterInfoData;
            }
        }

        public int sdCharacterId
        {
            get
            {
                return this.heroData.sdCharacterId;
            }
        }

        public int rarity
        {
            get
            {
                return this.heroData.rarity;
            }
        }

        public bool isRare
        {
            get { return heroData.isRare; }
        }

        public bool isAboveRare5Normal
        {
            get { return heroData.isAboveRare5Normal; }
        }

        public int maxLevel
        {
            get
            {
                return this.heroData.maxLevel;
            }
        }

        /// <summary>
        /// Wraps the turn count in colour markup only when equipment reduces it.
        /// </summary>
        public string specialTurnLabelText
        {
            get
            {
                var colorFormat = isEquippedSpecialTurnReduce ? "[00ff00]{0}[-]" : "{0}";
                return string.Format(colorFormat, specialTurn);
            }
        }
        /// <summary>
        /// Reduction rates from the equipped items are summed, and the product is truncated.
        /// Example: base 10 with rate 0.25 gives (int)(10 × 0.75) = 7.
        /// </summary>
        public int specialTurn
        {
            get
            {
                return (int)((float)this.heroData.specialTurn * (1f - this.equipmentReduceSpecialTurnRate));
            }
        }

        public float sizeRate
        {
            get
            {
                return this.heroData.sizeRate;
            }
        }

        public int baseEvolutionHeroId
        {
            get
            {
                return this.heroData.baseEvolutionHeroId;
            }
        }

        /// <summary>
        /// Rebuilt on each access from the combo id plus the ids of equipped ComboEnhance items.
        /// </summary>
        public ComboData comboData
        {
            get
            {
                var itemIds = GetEquipmentItemIdList(EquipmentData.Type.ComboEnhance);
                ComboData _comboData = ItemBoostedComboData.GetData(this.comboId, itemIds);
                return _comboData;
            }
        }

        public SpecialData specialData
        {
            get
            {
                var itemIds = GetEquipmentItemIdList(EquipmentData.Type.SpecialEnhance);
                var _specialData = ItemBoostedSpecialData.GetData(this.specialId, itemIds);
                return _specialData;
            }
        }

        public TagSpecialData tagSpecialData
        {
            get
            {
                // The tag special is boosted by the SpecialEnhance items, the same ids that
                // specialData uses.
                var itemIds = GetEquipmentItemIdList(EquipmentData.Type.SpecialEnhance);
                var _tagSpecialData = ItemBoostedTagSpecialData.GetData(this.tagSpecialId, itemIds);
                return _tagSpecialData;
            }
        }

        public bool hasTagSpecialPotential
        {
            get { return heroData.hasTagSpecialPotential; }
        }

        public TagSpecialData maxLevelTagSpecialData
        {
            get { return heroData.maxLevelTagSpecialData; }
        }

        public HeroCategory heroCategory
        {
            get { return heroData.heroCategory; }
        }

        public int category
        {
            get { return heroData.category; }
        }

        public string heroCategoryName
        {
            get { return heroData.heroCategoryName; }
        }

        public HeroAttribute heroAttribute
        {
            get { return heroData.heroAttribute; }
        }

        public int attribute
        {
            get { return heroData.attribute; }
        }

        public AttackType attackTypeEnum
        {
            get { return heroData.attackTypeEnum; }
        }

        public AbilityData abilityData
        {
            get
            {
                return this.heroData.abilityData;
            }
        }

        /// <summary>
        /// Sort key: uses compositeAbilityId when the master ability id is 0, otherwise abilityId.
        /// A result of 0 becomes int.MaxValue, so heroes without an ability come after all others
        /// in an ascending sort.
        /// </summary>
        public int sortAbilityOrder
        {
            get
            {
                var result = heroData.abilityData.id == 0 ? heroData.compositeAbilityId : heroData.abilityId;
                if (result == 0)
                {
                    result = int.MaxValue;
                }
                return result;
            }
        }

        /// <summary>
        /// Built once from the master ability list plus each equipped item's abilities, then
        /// cached. In ability debug mode the cache is dropped on every access.
        /// </summary>
        public List<AbilityData> abilityDataList
        {
            get
            {
                if (BattleDebug.isAbilityDebugMode)
                {
                    _abilityDataList = null;
                }

                if (_abilityDataList == null)
                {
                    _abilityDataList = this.heroData.abilityDataList;
                    equipmentItemList.ForEach(aData =>
                    {
                        _abilityDataList.AddRange(aData.abilityDataList);
                    });
                }

                return _abilityDataList;
            }
        }

        public List<IAbilityData> iAbilityDataListContainsNull
        {
            get
            {
                return heroData.iAbilityDataListContainsNull;
            }
        }

        public List<IAbilityData> iAbilityDataListWithoutNull
        {
            get
            {
                return heroData.iAbilityDataListWithoutNull;
            }
        }

        public string abilityName
        {
            get
            {
                return heroData.GetAbilityName();
            }
        }

        public EvolutionData evolutionData
        {
            get
            {
                return this.heroData.evolutionData;
            }
        }

        public List<KizunaEvolutionData> kizunaEvolutionDataList
        {
            get
            {
                return heroData.kizunaEvolutionDataList;
            }
        }

        public bool isCanOverLimit
        {
            get { return heroData.isCanOverLimit; }
        }

        #region レベルアップ

        /// <summary>
        /// Cumulative exp threshold for the current level; nextLevelupExp is the threshold for
        /// level + 1.
        /// </summary>
        public int prevLevelupExp
        {
            get
            {
                return this.heroData.GetLevelupExpByLevel(this.level);
            }
        }

        public int nextLevelupExp
        {
            get
            {
                return this.heroData.GetLevelupExpByLevel(this.level + 1);
            }
        }

        /// <summary>
        /// Exp still needed to reach the next level.
        /// </summary>
        public int toLevelupExp
        {
            get
            {
                return this.nextLevelupExp - this.exp;
            }
        }
        #endregion

        #region 進化

        public bool canEvolve
        {
            get
            {
                return heroData.canEvolve;
            }
        }

        public bool canKizunaEvolve
        {
            get
            {
                return heroData.canKizunaEvolve;
            }
        }

        #endregion

        #region セリフ

        public string battleStartSerif()
        {
            return heroData.GetSerif(HeroSerifData.Type.BattleStart);
        }

        public string battleWinSerif()
        {
            return heroData.GetSerif(HeroSerifData.Type.BattleWin);
        }

        public string coliseumLoseSerif()
        {
            return heroData.GetColiseumLoseSerif(HeroSerifData.Type.BattleWin);
        }
        #endregion

        /// <summary>
        /// ライブラリなどで利用可能か。
        /// コラボキャラ用。
        /// </summary>
        /// <value><c>true</c> if is available for viewing; otherwise, <c>false</c>.</value>
        public bool isAvailableForViewing
        {
            get { return heroData.isAvailableForViewing; }
        }

        /// <summary>
        /// Clamped, so ranks outside 1–4 show as the nearest bound.
        /// </summary>
        public int comboRank
        {
            get { return Mathf.Clamp(comboData.rank, 1, 4); }
        }

        #region Equipment

        /// <summary>
        /// Reads 0 when the master row cannot equip, whatever id is stored. Writes always store the
        /// value and drop the item cache.
        /// </summary>
        public override int equipmentItemIdSlot1
        {
            get
            {
                int result = base.equipmentItemIdSlot1;
                result = heroData.canEquipItem ? result : 0;
                return result;
            }
            set
            {
                base.equipmentItemIdSlot1 = value;
                _equipmentItemList = null;
            }
        }

        public override int equipmentItemIdSlot2
        {
            get
            {
                int result = base.equipmentItemIdSlot2;
                result = heroData.canEquipItem ? result : 0;
                return result;
            }
            set
            {
                base.equipmentItemIdSlot2 = value;
                _equipmentItemList = null;
            }
        }

        public EquipmentItemData equipmentItemData1
        {
            get
            {
                return EquipmentItemData.GetDataById(equipmentItemIdSlot1);
            }
        }

        public EquipmentItemData equipmentItemData2
        {
            get
            {
                return EquipmentItemData.GetDataById(equipmentItemIdSlot2);
            }
        }

        /// <summary>
        /// Two entries, slot 1 then slot 2, each being whatever GetDataById returns for that id;
        /// equipmentItemList filters out the isNull ones.
        /// </summary>
        public List<EquipmentItemData> equipmentItemListContainsNull
        {
            get
            {
                return new List<EquipmentItemData>() { equipmentItemData1, equipmentItemData2 };
            }
        }

        /// <summary>
        /// キズナ証で増えて2個になるキャラを考慮したもの
        /// </summary>
        public int maxEquipmentCount
        {
            get
            {
                // Example: a hero with one base slot at kizuna 99 gets 2; heroes with any other
                // base count are unchanged.
                int maxCount = heroData.initEquipmentSlotCount;
                if (maxCount == 1 && isKizunaMax)
                {
                    maxCount = 2;
                }
                return maxCount;
            }
        }

        /// <summary>
        /// Cached until a slot setter clears _equipmentItemList.
        /// </summary>
        public List<EquipmentItemData> equipmentItemList
        {
            get
            {
                if (_equipmentItemList == null)
                {
                    _equipmentItemList = equipmentItemListContainsNull.FindAll(aData => !aData.isNull);
                }
                return _equipmentItemList;
            }
        }

        public bool canEquipItem
        {
            get { return heroData.canEquipItem; }
        }

        public int equipmentRankMax
        {
            get
            {
                int result = 0;
                // Guards Max, which throws on an empty sequence; no items gives 0.
                if (equipmentItemList.Count > 0)
                {
                    result = equipmentItemList.Max(aData => aData.rank);
                }
                return result;
            }
        }



        /// <summary>
        /// Ids of the equipped items of one type, in slot order; empty when none match.
        /// </summary>
        public List<int> GetEquipmentItemIdList(EquipmentData.Type equipmentType)
        {
            List<int> result = new List<int>();
            equipmentItemList.FindAll(aData => aData.equipmentTypeEnum == equipmentType).ForEach(aData =>
            {
                result.Add(aData.id);
            });
            return result;
        }

        /// <summary>
        /// Sums across the equipped items; 0 with nothing equipped.
        /// </summary>
        public int equipmentAttack
        {
            get
            {
                int result = equipmentItemList.Sum(aData => aData.attack);
                return result;
            }
        }

        public bool isEquippedAttackUp
        {
            get
            {
                return equipmentAttack > 0;
            }
        }

        public int equipmentHp
        {
            get
            {
                int result = equipmentItemList.Sum(aData => aData.hp);
                return result;
            }
        }

        public bool isEquippedHpUp
        {
            get { return equipmentHp > 0; }
        }

        public int equipmentSpeed
        {
            get
            {
                int result = equipmentItemList.Sum(aData => aData.speed);
                return result;
            }
        }

        public bool isEquippedSpeedUp
        {
            get { return equipmentSpeed > 0; }
        }

        public float equipmentReduceSpecialTurnRate
        {
            get
            {
                float result = equipmentItemList.Sum(aData => aData.reduceSpecialTurnRate);
                return result;
            }
        }

        public bool isEquippedSpecialTurnReduce
        {
            get { return equipmentReduceSpecialTurnRate > 0; }
        }

        public int kkdAwakeUpRate
        {
            get
            {
                // Casting to int? makes Max return null on an empty list instead of throwing, and
                // null maps to 0. With items equipped, the result is the highest rate, not the
                // sum.
                var result = equipmentItemList.Max(aData => (int?)aData.kkdAwakeUpRate);
                return result.HasValue ? result.Value : 0;
            }
        }


        #endregion

        #region RanSha(乱射)(Facecopy)

        /// <summary>
        /// Uses another hero's special with this hero's equipment boosts. A hero without a special
        /// falls back to the face-copy default. A special whose type is not allowed on face copy is
        /// replaced by id 0 before boosting.
        /// </summary>
        public SpecialData GetSpecialDataOnFacecopy(int heroId)
        {
            SpecialData result = HeroData.GetDataById(heroId).specialData;
            if (result.isNull)
            {
                result = SpecialData.GetFacecopyDefaultData();
            }
            int resultId = result.id;
            var currentSetting = SpClasses.GetSingleSpSetting(SpecialData.GetDataById(result.id).specialType);
            if (!currentSetting.canUseOnFaceCopy)
            {
                resultId = 0;
            }
            var itemIds = GetEquipmentItemIdList(EquipmentData.Type.SpecialEnhance);
            var itemedResult = ItemBoostedSpecialData.GetData(resultId, itemIds);
            return itemedResult;
        }

        /// <summary>
        /// Uses the other hero's tag special at this record's level, and disallowed types become id
        /// 0. There is no default fallback here, unlike the special path.
        /// </summary>
        public TagSpecialData GetTagSpecialDataOnFacecopy(int heroId)
        {
            int tagSpecialId = HeroData.GetDataById(heroId).GetTagSpecialIdAtLevel(level);
            var currentSetting = SpClasses.GetTagSpSetting(TagSpecialData.GetDataById(tagSpecialId).tagSpecialType);
            if (!currentSetting.canUseOnFaceCopy)
            {
                tagSpecialId = 0;
            }
            var itemIds = GetEquipmentItemIdList(EquipmentData.Type.SpecialEnhance);
            var itemedResult = ItemBoostedTagSpecialData.GetData(tagSpecialId, itemIds);
            return itemedResult;
        }

        /// <summary>
        /// Falls back to the face-copy default combo but applies no per-type restriction; the
        /// boosts come from this hero's ComboEnhance items.
        /// </summary>
        public ComboData GetComboDataOnFacecopy(int heroId)
        {
            ComboData result = HeroData.GetDataById(heroId).comboData;
            if (result.isNull)
            {
                result = ComboData.GetFacecopyDefaultData();
            }
            int resultId = result.id;
            var itemIds = GetEquipmentItemIdList(EquipmentData.Type.ComboEnhance);
            var itemedResult = ItemBoostedComboData.GetData(resultId, itemIds);
            return itemedResult;
        }

        /// <summary>
        /// Damage uses this record's level with the other hero's combo.
        /// </summary>
        public int GetComboAttackOnFacecopy(int heroId)
        {
            return GetComboDataOnFacecopy(heroId).GetAttack(this.level);
        }

        #endregion

        /// <summary>
        /// 火事場のクソ力(KKD)アビリティでの回復率(valueA)。アビリティが無ければ0
        /// </summary>
        public float GetKKDHealRate()
        {
            // Takes the first KKD ability across hero and equipment abilities; null and isNull
            // entries are skipped.
            var kkdAbility = abilityDataList.Find(aData => aData != null && !aData.isNull && aData.abilityType == AbilityData.Type.KajibaNoKusoDikara);
            return kkdAbility == null ? 0f : kkdAbility.valueARate;
        }

        /// <summary>
        /// 顔を入れ替えた相手の超人 (入れ替えていなければ null)
        /// </summary>
        public PlayerHeroData facedeckData;
    }
}
