/*
 * Tutorial-clear response. The constructor fills the special rewards, hero list and material list
 * with empty objects. CreateEarnedMaterialData turns material gains into one entry per unit by
 * subtracting the amount from the static player material lookup. GetGotHeroIdSet gathers the
 * returned heroes' ids into a set.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public class TutorialClearResponse : TutorialClearResponseGenerated
    {
        public List<MaterialData> earnedMaterialDataList = new List<MaterialData> ();

        public TutorialClearResponse ()
        {
            specialRewards = new SpecialRewardsData ();
            heros = new List<PlayerHeroData> ();
            materials = new List<PlayerMaterialData> ();
        }

        public void CreateEarnedMaterialData ()
        {
            var newMaterialDataList = new List<MaterialData> ();
            materials.ForEach ((aPlayerMaterialData) => {
                PlayerMaterialData playerMaterialData = PlayerMaterialData.GetDataByMaterialId (aPlayerMaterialData.materialId);
                // Example: response amount 2 and looked-up amount 0 add two entries. A zero or
                // negative difference adds none, because the loop never runs.
                int earnedAmount = aPlayerMaterialData.amount - playerMaterialData.amount;
                for (int i = 0; i < earnedAmount; i++) {
                    newMaterialDataList.Add (aPlayerMaterialData.materialData);
                }
            });
            earnedMaterialDataList = newMaterialDataList;
        }
        
        /// <summary>
        /// A hero id repeated in heros appears once in the set.
        /// </summary>
        public HashSet<int> GetGotHeroIdSet ()
        {
            var heroIdSet = new HashSet<int> ();
            heros.ForEach ((data) => {
                heroIdSet.Add (data.heroId);
            });
            return heroIdSet;
        }
    }
}
