/*
 * Stores enemy attack pattern rows under a string key made from pattern type and turn number. It
 * lists a type's turns in order by probing that key turn by turn. `SetDataList` must register rows
 * under `KeyName` before the key lookups can find anything. A type's list is built once and then
 * served from the manager's cache.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class EnemyAttackPatternData : EnemyAttackPatternDataGenerated
    {
        #region 変数,定数

        /// <summary>
        /// Name of the key index the rows are registered under. `SetDataList` and
        /// `GetDataByTypeAttackTurnNo` must use the same name.
        /// </summary>
        private const string KeyName = "Type_AttackTurnNo";

        #endregion

        #region プロパティ

        private string key
        {
            get
            {
                return GetKey(type, attackTurnNo);
            }
        }

        #endregion

        #region メソッド

        private static string GetKey(int type, int attackTurnNo)
        {
            // Joins the two numbers with an underscore. For example, type 3 and turn 2 give "3_2".
            return string.Format("{0}_{1}", type, attackTurnNo);
        }

        //データセッター
        public static void SetDataList(List<EnemyAttackPatternData> dataList)
        {
            // Registers each row under its own composite `key` in the `KeyName` index.
            masterDataManager.SetDataListByStrKey<EnemyAttackPatternData>(KeyName, dataList, aData => aData.key);
        }

        public static List<EnemyAttackPatternData> GetEnemyAttackPatternDataListByType(int enemyAttackPatternType)
        {
            string listKey = string.Format("EnemyAttackPatternDataListByType_Type={0}", enemyAttackPatternType);
            // The result is cached per type, so master rows loaded later for the same type are not
            // added to a list already built.
            List<EnemyAttackPatternData> patternList = (List<EnemyAttackPatternData>)masterDataManager.GetListFromCacheOrCreate(listKey, () =>
            {
                var tList = new List<EnemyAttackPatternData>();
                // Probes turns 1 to 99 in order. Turn numbers must therefore run from 1 with no
                // gaps, and turns past 99 are never listed.
                for (int a = 1; a < 100; ++a)
                {
                    var d = EnemyAttackPatternData.GetDataByTypeAttackTurnNo(enemyAttackPatternType, a);
                    if (!d.isNull)
                    {
                        tList.Add(d);
                    }
                    else
                    {
                        // The first missing turn ends the scan. For example, with turns 1, 2 and
                        // 4, only 1 and 2 are returned.
                        break;
                    }
                }
                return tList;
            });
            return patternList;
        }

        //データ取得
        public static EnemyAttackPatternData GetDataByTypeAttackTurnNo(int type, int attackTurnNo)
        {
            string key = GetKey(type, attackTurnNo);
            return masterDataManager.GetDataByStrKey<EnemyAttackPatternData>(KeyName, key);
        }

        #endregion

        /// <summary>
        /// 攻撃行動Enum
        /// </summary>
        /// <remarks>
        /// attackActionはintで宣言されているのでアクセスしづらいのでラップ
        /// </remarks>
        public AttackAction attackActionEnum
        {
            // A plain cast, so an `attackAction` value with no matching `AttackAction` member
            // still passes through as that number.
            get { return (AttackAction)attackAction; }
        }

    }
}
