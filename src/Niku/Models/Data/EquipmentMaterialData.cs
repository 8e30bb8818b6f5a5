/*
 * Works out which of the player's heroes can be spent as an equipment upgrade material, and how
 * many can be spent. Candidates are heroes that evolve from the required hero, reach the required
 * kizuna and are in no deck. The hero currently being upgraded is then removed, and protected
 * heroes are left out of the count. Material rows are stored and fetched through
 * `masterDataManager`. Storing them clears the `ItemBoostedDataHelper` cache first.
 */
using System.Collections.Generic;
using System.Linq;

namespace Niku.Models.Data
{
    /// <summary>
    /// 装備の素材となる超人のデータ
    /// </summary>
    [System.Serializable]
    public class EquipmentMaterialData : EquipmentMaterialDataGenerated
    {

        /// <summary>
        /// 必須素材
        /// </summary>
        /// <remarks>
        /// プレイヤー所持のHeroから取得
        /// </remarks>
        public List<PlayerHeroData> playerHeroCostList
        {
            get
            {
                // Rebuilt from all player heroes on every access. `playerHeroCostCandidates`,
                // `haveLockedPlayerHero` and `haveAmount` each start a new scan.
                List<PlayerHeroData> playerHeroList = PlayerHeroData.GetDataList().FindAll(aHero => aHero.baseEvolutionHeroId == heroId && aHero.kizuna >= kizuna && !aHero.isInAnyPlayerDeck);
                // Because the hero id comparison is doubled, it outweighs the kizuna comparison
                // whenever the ids differ. For example, a lower id with higher kizuna gives -2 + 1
                // = -1 and still sorts first. The result is ascending hero id, then ascending
                // kizuna.
                playerHeroList.Sort(
                    (x, y) => x.heroId.CompareTo(y.heroId) * 2 + x.kizuna.CompareTo(y.kizuna)
                    );

                // 強化先の超人は必須素材には挙がらない
                if (AbstractEntity.sectionDataManager.operationSectionData != null &&
                    AbstractEntity.sectionDataManager.operationSectionData.selectedPlayerHeroData != null)
                {
                    // Only applies while an operation section has a selected hero.
                    playerHeroList.Remove(AbstractEntity.sectionDataManager.operationSectionData.selectedPlayerHeroData);
                }
                return playerHeroList;
            }
        }

        public List<PlayerHeroData> playerHeroCostCandidates {
            get {
                // Protected heroes count as material matches but cannot be spent.
                return playerHeroCostList.FindAll(aHero => !aHero.isProtected);
            }
        }

        public bool haveLockedPlayerHero {
            get {
                // True when at least one matching hero is protected, even if enough unprotected
                // ones exist.
                return playerHeroCostList.Exists(aHero => aHero.isProtected);
            }
        }

        /// <summary>
        /// 所持数
        /// </summary>
        /// <remarks>
        /// プレイヤー所持のHeroから取得
        /// </remarks>
        public int haveAmount {
            get {
                return playerHeroCostCandidates.Count;
            }
        }

        #region property

        /// <summary>
        /// この素材が紐ついた装備のデータ
        /// </summary>
        public EquipmentData equipmentData
        {
            get { return EquipmentData.GetDataById(equipmentId); }
        }


        #endregion
        #region node masterdata
        //データセッター
        public static void SetDataList(List<EquipmentMaterialData> dataList)
        {
            // The cache is cleared before the new rows are stored.
            ItemBoostedDataHelper.ClearCache();
            masterDataManager.SetDataListById<EquipmentMaterialData>(dataList);
        }

        //データ取得
        public static new EquipmentMaterialData GetDataById(int id)
        {
            return masterDataManager.GetDataById<EquipmentMaterialData>(id);
        }

        public static new List<EquipmentMaterialData> GetDataList()
        {
            return masterDataManager.GetIdDataList<EquipmentMaterialData>();
        }
        public static List<int> GetDataListByHeroIdList()
        {
            // One hero id per material row in row order, so a hero used by several rows appears
            // more than once.
            return masterDataManager.GetIdDataList<EquipmentMaterialData>().Select(f => f.heroId).ToList<int>();
        }

        public static List<EquipmentMaterialData> GetDataListByEquipmentId(int id)
        {
            return GetDataList().FindAll(aData => aData.equipmentId == id);
        }

        public static List<EquipmentMaterialData> GetDataListByEquipmentIdAndMaterialNumber(int equipmentId, int materialNumber)
        {
            // Narrows one equipment's material rows to a single material slot number.
            return GetDataListByEquipmentId(equipmentId).FindAll(aData => aData.equipmentMaterialNumber == materialNumber);
        }
        #endregion
    }
}
