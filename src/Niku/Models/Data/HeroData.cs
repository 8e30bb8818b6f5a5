// Generated from CsSpreadSheetGenerator's Data.txt
namespace Niku.Models.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;
    using UnityEngine;
    using Beltelio.Util;

    /// <summary>
    /// HeroDataの定義．
    /// ヒーロー固有情報
    /// </summary>

    [Serializable]
    public class HeroData : HeroDataGenerated {
        /// <summary>
        /// Rarity at or above this counts as rare in isRare, so rarity 3 is rare and 2 is not.
        /// </summary>
        const int RareThresholdRarity = 3;

        /// <summary>
        /// Result type of the bonusType getter, which assigns Bonus, Normal or PowerupSell on every
        /// path, so None is only its starting value and is never returned.
        /// </summary>
        public enum BonusType {
            None,
            Normal,
            Bonus,
            PowerupSell,
        }

        /// <summary>
        /// Values run 1 to 11 in declaration order; the is* predicates below test the raw int type
        /// against literals in this numbering, so inserting or reordering members breaks their
        /// correspondence.
        /// </summary>
        public enum Type {
            Normal = 1,
            Natigron   ,
            Iwao       ,
            Kamehame   ,
            KizunaAwake,
            OpeMaterial,
            LimitBreaking,
            ExpAndAwake,
            SaleAndAwake,
            OtherKamehame,
            OtherIwao,
        };

        /// <summary>
        /// Filled lazily by abilityInfos on first read, or assigned for every hero by
        /// SetHeroCustomCacheData; null means not yet computed.
        /// </summary>
        List<AbilityInfoMapData>   _abilityInfos;

        /// <summary>
        /// Static set of every sdCharacterId seen in the last SetDataList call; it is empty until
        /// then, so isValidSDCharacterId is false for all ids before loading.
        /// </summary>
        static HashSet<int> validSDCharacterIdSet = new HashSet<int>();

        //================================================================================
        //================= Static Methods ===============================================
        //================================================================================

        public static bool isInitedCanOverLimit = false;

        /// <summary>
        /// An id is valid when GetDataById yields an entity whose isNull is false; validateId maps
        /// any other id to 0.
        /// </summary>
        public static bool isValidId(int heroId) { return !GetDataById(heroId).isNull;       }
        public static int validateId(int heroId) { return (isValidId(heroId)) ? heroId : 0; }

        public static bool isValidSDCharacterId(int sdCharacterId) { return validSDCharacterIdSet.Contains(sdCharacterId);               }
        public static int validateSDCharacterId(int sdCharacterId) { return (isValidSDCharacterId(sdCharacterId)) ? sdCharacterId : 0; }

        public static void  SetDataList       (List<HeroData> dataList) {
            masterDataManager .SetDataListById(dataList);
            // The set is cleared before refilling so ids from an earlier load do not linger;
            // duplicate sdCharacterIds collapse to one entry.
            validSDCharacterIdSet.Clear();
            dataList.ForEach((aData) => validSDCharacterIdSet.Add(aData.sdCharacterId));
        }
        public static HeroData      GetDataById(int  id) { return masterDataManager    .GetDataById        <HeroData>(id                ); }
        public static List<HeroData>GetDataList       () { return masterDataManager    .GetIdDataList      <HeroData>(                  ); }
        /// <summary>
        /// Fills abilityInfos for all heroes up front by filtering the whole AbilityInfoMapData
        /// list once per hero, so cost grows with heroes times ability rows; it also resets
        /// isInitedCanOverLimit to false.
        /// </summary>
        public static void SetHeroCustomCacheData(){
            Debug.LogWarning("Write Cache Binary : Hero Custom Cache");
            var dataList = GetDataList();
            for (int i = 0; i < dataList.Count; i++) {
                dataList[i].abilityInfos = AbilityInfoMapData.GetDataList().FindAll((aData) => aData.heroId == dataList[i].id );
            }
            isInitedCanOverLimit = false;
        }
        /// <summary>
        /// 最初に限界突破が可能かどうかをセットします（閲覧処理の負荷軽減のため）
        /// </summary>
        public static void SetIsCanOverLimit() {
            // Stores isCanOverLimit on each hero so later reads need no kizuna evolution query; a
            // hero with no kizuna evolutions, or none flagged overLimit, gets false. It only
            // covers heroes already in GetDataList, so it has to run after SetDataList.
            var dataList = GetDataList();
            for (int i = 0; i < dataList.Count; i++)
            {
                dataList[i].isCanOverLimit = dataList[i].kizunaEvolutionDataList.Exists((aEvoData) => aEvoData.overLimit);
            }
        }

        /// <summary>
        /// 引数で指定した基礎進化IDが同じキャラクターを全て取ってくる。
        /// </summary>
        /// <param name="baseHeroId">Base hero identifier.</param>
        public static List<HeroData> GetDataListByBaseEvolutionHeroId(int baseHeroId) {
            // One cache entry per base id, e.g. base id 12 uses key
            // "HeroDataListByBaseEvolutionHeroId_BaseHeroId=12"; the FindAll over all heroes is
            // passed as the factory for GetListFromCacheOrCreate.
            var cacheKey = string.Format("HeroDataListByBaseEvolutionHeroId_BaseHeroId={0}", baseHeroId);
            return (List<HeroData>)masterDataManager.GetListFromCacheOrCreate(cacheKey
                , () => GetDataList().FindAll((aData) => aData.baseEvolutionHeroId == baseHeroId));
        }

        //================================================================================
        //================= Variable Accessors ===========================================
        //================================================================================
        // Logic
        public List<AbilityInfoMapData> abilityInfos { get { if (null == _abilityInfos) { _abilityInfos = AbilityInfoMapData.GetDataList().FindAll((aData) => aData.heroId == id); } return _abilityInfos; } set { _abilityInfos = value; } }
        /// <summary> trueで限界突破系統が存在する </summary>
        public bool isCanOverLimit { get; set; }
        // extra query
        public CharacterInfoData characterInfoData { get { return CharacterInfoData.GetDataById(characterInfoId); } }
        /// <summary>
        /// Integer column scaled to a float by dividing by 100: knockbackWeight 150 gives 1.5f;
        /// sizeRate below scales size the same way.
        /// </summary>
        public float knockbackWeightFloat { get { return knockbackWeight / 100.0f; } }
        public float sizeRate { get { return this.size / 100f; } }
        public ComboData comboData { get { return ComboData.GetDataById(comboId); } }

        public bool isRare{ get { return (rarity >= RareThresholdRarity); } }
        /// <summary>
        /// Requires deck to be exactly 1, whereas canAddDeck accepts any positive deck, so deck 2
        /// is deck-addable but not a battle hero.
        /// </summary>
        public bool isBattleHero { get { return (deck == 1); } }
        /// <summary>
        /// True for rarity 5 or more when bonusType is Normal, which means no positive hp, attack
        /// or speed bonus and a positive deck value.
        /// </summary>
        public bool isAboveRare5Normal { get { return rarity >= 5 && bonusType == BonusType.Normal; } }

        /// <summary> ヘロ娘の持つスペシャルデータを返します。 </summary>
        public SpecialData specialData { get { return SpecialData.GetDataById(specialId); } }

        /// <summary> ヘロ娘の持つアビリティデータを返します。 </summary>
        public AbilityData abilityData { get { return AbilityData.GetDataById(abilityId); } }
        public AbilityData secondAbilityData { get { return AbilityData.GetDataById(secondAbilityId); } }

        /// <summary> ヘロ娘の持つ複合アビリティデータを返します。 </summary>
        public CompositeAbilityData compositeAbilityData { get { return CompositeAbilityData.GetDataById(compositeAbilityId); } }
        public CompositeAbilityData secondCompositeAbilityData { get { return CompositeAbilityData.GetDataById(secondCompositeAbilityId); } }

        /// <summary> ヘロ娘の持つ複合アビリティデータを返却する。 </summary>
        public IAbilityData iAbilityData { get { return compositeAbilityData.isNull ? (IAbilityData)abilityData : (IAbilityData) compositeAbilityData; } }
        /// <summary>
        /// Same rule as iAbilityData for the second slot: the composite ability wins when it is not
        /// the null entity, otherwise the plain ability is used, which may itself be the null
        /// entity.
        /// </summary>
        public IAbilityData secondIAbilityData { get { return secondCompositeAbilityData.isNull ? (IAbilityData)secondAbilityData : (IAbilityData)secondCompositeAbilityData; } }

        /// <summary>
        /// アビリティ・コンポジットアビリティのリストを取得メソッド（データなしを除く）
        /// </summary>
        public List<IAbilityData> iAbilityDataListWithoutNull
        {
            get
            {
                // The source list is built new on each read, so removing null entries here changes
                // no shared state; in ability debug mode a debug entry is appended, so Count can
                // reach 3.
                var iAbilityDataList = iAbilityDataListContainsNull;
                iAbilityDataList.RemoveAll((aData) => aData.isNull);
                if (BattleDebug.isAbilityDebugMode) { iAbilityDataList.Add(BattleDebug.debugAbilityData); }
                return iAbilityDataList;
            }
        }

        /// <summary>
        /// アビリティ・コンポジットアビリティのリストを取得メソッド
        /// </summary>
        public List<AbilityData> abilityDataList
        {
            get
            {
                // Flattens every non-null ability source into its AbilityData entries in order;
                // each MikiriHand entry is followed by the ability CreateUkemiAbilityData builds
                // from its valueB, so [A(MikiriHand), B] becomes [A, that extra ability, B].
                var result = new List<AbilityData>();
                iAbilityDataListWithoutNull.ForEach((aIAbilityData) => {
                    aIAbilityData.abilityDataList.ForEach((aAbilityData) =>
                    {
                        result.Add(aAbilityData);
                        if (aAbilityData.abilityType == AbilityData.Type.MikiriHand)
                        {
                            //受け身のスキルを追加する
                            result.Add(AbilityData.CreateUkemiAbilityData(aAbilityData.valueB));
                        }
                    });
                });
                return result;
            }
        }

        /// <summary> アビリティ・コンポジットアビリティのリストを取得します（データなしを含む） </summary>
        public List<IAbilityData> iAbilityDataListContainsNull { get { return new List<IAbilityData>(){ iAbilityData, secondIAbilityData}; } }

        /// <summary> heroDataからアビリティを名前を取得 </summary>
        public string GetAbilityName() {
            var name = string.Empty;
            
            // With two or more sources the shortNames are joined by newlines and the outer
            // newlines trimmed, so "X" and "Y" give X, newline, Y; with one source its full name
            // is used, and with none the result is empty. The property is rebuilt on each of its
            // reads here.
            if (2 <= iAbilityDataListWithoutNull.Count) {
                iAbilityDataListWithoutNull.ForEach((aData) => {
                    name = name + aData.shortName + "\n";
                });
                name = name.Trim(new char[]{'\n'});
            }
            else {
                iAbilityDataListWithoutNull.ForEach((aData) => name += aData.name);
            }
            
            return name;
        }

        /// <summary>
        /// Plain casts of the int columns with no range check, so an out-of-range value becomes an
        /// unnamed enum value rather than an error.
        /// </summary>
        public HeroAttribute heroAttribute { get { return (HeroAttribute)attribute; } }
        public HeroCategory heroCategory { get { return (HeroCategory)category; } }
        public string heroCategoryName { get { return BelongData.GetNameById(category); } }
        public AttackType attackTypeEnum { get { return (AttackType)attackType; } }

        public EvolutionData evolutionData { get { return EvolutionData.GetDataByBaseHeroId(this.id); } }

        public List<KizunaEvolutionData> kizunaEvolutionDataList { get { return KizunaEvolutionData.GetDataListByBaseHeroId(this.id); } }

        public bool canEvolve { get { return !evolutionData.isNull; } }
        public bool canKizunaEvolve { get { return (0 < kizunaEvolutionDataList.Count); } }

        /// <summary>
        /// Looks first for a normal evolution that produces this hero and falls back to a kizuna
        /// evolution; when the first is the null entity, the kizuna lookup's baseHeroData is
        /// returned as is.
        /// </summary>
        public HeroData degradedHeroData {
            get {
                var heroData = EvolutionData.GetDataByEvolutionHeroId(id).baseHeroData;
                if (heroData.isNull) { heroData = KizunaEvolutionData.GetDataByEvolutionHeroId(id).baseHeroData; }
                return heroData;
            }
        }

        /// <summary>
        /// Follows normal evolution only; kizuna evolutions are not considered here, unlike
        /// degradedHeroData.
        /// </summary>
        public HeroData evolutedHeroData { get { return EvolutionData.GetDataByBaseHeroId(id).evolutionHeroData; } }

        public Vector2 facePosition {
            get {
                return new Vector2((float)facePosX, (float)facePosY);
            }
        }

        public Vector3 facePosition3d {
            get {
                return new Vector3((float)facePosX, (float)facePosY, 0);
            }
        }

        public bool canAddDeck    { get { return (0 < deck   ); } }
        public bool canAddPvpDeck { get { return (0 < pvpDeck); } }

        /// <summary> ボーナス召喚が可能な場合はtrueを返却する </summary>
        public bool hasBonus { get { return (hpBonus > 0 || attackBonus > 0 || speedBonus > 0); } }

        /// <summary> 通常カテゴリの場合はtrueを返却する </summary>
        public bool isNormalHero { get { return (type == 1); } }

        /// <summary> 素材（大亀波素材・岩尾素材）詳細画面では表示可能案件のみ表示する場合はtrueを返却する </summary>
        public bool isAllOtherMaterial { get { return type == 11 || type == 10; } }

        /// <summary> 素材（大亀波素材・岩尾素材）・強化アップ材料専用カテゴリの場合はtrueを返却する </summary>
        public bool isOtherType { get { return (type == 10 || type == 11); } }

        /// <summary> 強化・レアアップ用素材カテゴリの場合はtrueを返却する </summary>
        public bool isEnhancementMaterial { get { return (type == 4 || type == 2 || type == 10); } }

        /// <summary> 強化アップ材料専用（大亀波素材・岩尾素材を含まない） 素材カテゴリの場合はtrueを返却する </summary>
        public bool isEnhancementNotOtherMaterial { get { return (type == 4 || type == 2); } }

        /// <summary> レアアップ素材カテゴリの場合はtrueを返却する </summary>
        public bool isAwakeMaterial { get { return (type == 5 || type == 6 || type == 7); } }

        /// <summary> 販売カテゴリの場合はtrueを返却する </summary>
        public bool isSaleHero { get { return (type == 3 || type == 11); } }

        /// <summary>
        /// ボーナスのタイプを返却する
        /// </summary>
        public BonusType bonusType
        {
            get {
                var result = BonusType.None;
                // hasBonus takes precedence over deck: hpBonus 10 with deck 1 yields Bonus, no
                // bonus with deck 1 yields Normal, and no bonus with deck 0 yields PowerupSell.
                if (this.hasBonus) { result = BonusType.Bonus; }
                else if (this.canAddDeck) { result = BonusType.Normal; }
                else { result = BonusType.PowerupSell; }
                return result;
            }
        }

		/// <summary>
		/// botエンハンス專用特技持つ場合はtrueを返却する
		/// </summary>
		public bool hasTagSpecialPotential { get { return !this.maxLevelTagSpecialData.isNull; } }

		/// <summary>
		/// botエンハンス專用特技のIDを上位から探して返します
		/// </summary>
		public TagSpecialData maxLevelTagSpecialData { get { return TagSpecialData.GetDataById(GetTagSpecialIdAtLevel(maxLevel)); } }

        /// <summary>
        /// 引数で指定した基礎進化IDが同じキャラクターを全て取ってくる。
        /// </summary>
        public List<HeroData> evolutionHeroDataList
        {
            get { return GetDataListByBaseEvolutionHeroId(baseEvolutionHeroId); }
        }

        /// <summary>
        /// ヘロ娘図鑑のキャラクター紹介で利用。
        /// 図鑑画面にキャラクターの紹介が表示できるタイミングかを判定して返します。
        /// </summary>
        public bool isAvailableForViewing
        {
            get {
                // Inclusive comparison: the entry becomes viewable at the exact publishAt instant
                // of DateTimeUtil.Now.
                return DateTimeUtil.Now >= this.publishAt;
            }
        }

    	/// <summary>
    	/// 現在の角一族は指定されている装備スロット数が1つ以上なら、装備可能とする。
    	/// さらに、その他諸条件が影響する場合があるが、この if 文を通ることが前提になる設定に変更する
    	/// </summary>
        public bool canEquipItem { get {return initEquipmentSlotCount > 0; } }

        /// <summary>
        /// ヘロの特技SMを指定したレベルから取得する。
        /// </summary>
        public int GetTagSpecialIdAtLevel(int level) {
            // Returns only the id; GetTagSpecialDataAtLevel turns it back into a TagSpecialData
            // through TagSpecialData.GetDataById.
            var tagSpecialData = TagSpecialMapHeroData.GetTagSpecialDataByHeroIdLevel(id, level);
            return tagSpecialData.id;
        }

        public TagSpecialData GetTagSpecialDataAtLevel(int level) { return TagSpecialData.GetDataById(GetTagSpecialIdAtLevel(level)); }

        /// <summary>
        /// Fixed at level 99, whereas maxLevelTagSpecialData uses this hero's own maxLevel.
        /// </summary>
        public TagSpecialData tagSpecialDataAtLevelMax { get { return GetTagSpecialDataAtLevel(99); } }
        
        /// <summary>
        /// HP, attack and speed all share GetParameterAtLevel's linear interpolation between their
        /// base and max columns.
        /// </summary>
        public int GetHpAtLevel(int level)     { return GetParameterAtLevel(this.baseHp, this.maxHp, level); }
        public int GetAttackAtLevel(int level) { return GetParameterAtLevel(this.baseAttack, this.maxAttack, level); }
        public int GetSpeedAtLevel(int level)  { return GetParameterAtLevel(this.baseSpeed, this.maxSpeed, level); }

        /// <summary>
        /// 現在のレベルに上がるまでに必要な経験値を返す
        /// </summary>
        public int GetLevelupExpByLevel(int level)
        {
            return LevelMapHeroData.GetLevelupExpByTypeLevel(this.levelMapHeroType, level);
        }

        /// <summary>
        /// 経験値からレベルを算出
        /// </summary>
        public int GetLevelByExp(int exp) {
            // Walks levels 0 through maxLevel and keeps the last level whose required exp is met,
            // stopping at the first shortfall. With requirements 0, 0, 100, 300 for levels 0 to 3,
            // exp 150 yields 2 and exp 300 yields 3; if even level 0's requirement is unmet the
            // result stays 0.
            var resultLevel = 0;
            for (int l = 0; l <= maxLevel; l++) {
                int expRequiredLevelUp = GetLevelupExpByLevel(l);
                if (exp < expRequiredLevelUp) {
                    break;
                }
                resultLevel = l;
            }
            return resultLevel;
        }

        /// <summary>
        /// ヘロ娘固有のセリフを返却する。
        /// </summary>
        public string GetSerif(HeroSerifData.Type type) { return HeroSerifData.GetDataByHeroIdSerifType(this.id, type).comment; }

        /// <summary>
        /// Same lookup as GetSerif but returns the coliseumLose column of the row.
        /// </summary>
        public string GetColiseumLoseSerif(HeroSerifData.Type type) { return HeroSerifData.GetDataByHeroIdSerifType(this.id, type).coliseumLose; }

        /// <summary> 属性に応じた色を変換して取得する。 defaultIsWhite：falseに設定時は 属性が適正でない場合は，黒に設定。 シーンによって黒背景，白背景を使い分けます </summary>
        public Color GetAttributeColor(bool defaultIsWhite = true) {
            // Fire, Tree and Light use Unity's built-in colors; Water and Dark are 0-255 triples
            // normalized to 0-1; any other attribute falls to white, or to black when
            // defaultIsWhite is false.
            var color = (heroAttribute == HeroAttribute.Fire ) ? Color.red
                :       (heroAttribute == HeroAttribute.Tree ) ? Color.green
                :       (heroAttribute == HeroAttribute.Light) ? Color.yellow
                :       (heroAttribute == HeroAttribute.Water) ? new Color(0, 191 / 255.0f, 1.0f)
                :       (heroAttribute == HeroAttribute.Dark ) ? new Color(223 / 255.0f, 1 / 255.0f, 215 / 255.0f)
                :       defaultIsWhite ? Color.white : Color.black                      ;
            return color;
        }

        /// <summary>
        /// 指定したレベルでのパラメータを取得する。
        /// </summary>
        int GetParameterAtLevel(int baseParam, int maxParam, int currentLv) {
            // Linear interpolation from baseParam at level 1 to maxParam at maxLevel, truncated
            // toward zero by the int cast. With base 100, max 200, maxLevel 11 and level 6 the
            // rate is 0.5 and the result 150. When maxLevel is 1 or less the rate is ignored and
            // baseParam is returned; levels above maxLevel extrapolate past maxParam.
            var hpRange = maxParam - baseParam;
            var levelPastRate = (float)(currentLv - 1) / (float)(maxLevel - 1);
            var extraParam = (maxLevel > 1) ? hpRange * levelPastRate : 0.0f;
            var extraParamAsInt = (int)(baseParam + extraParam);
            return extraParamAsInt;
        }
    }
}
