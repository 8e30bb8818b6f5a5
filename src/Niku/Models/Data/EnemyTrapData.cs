/*
 * Defines enemy trap kinds and finds the trap data attached to an enemy trap row. Where those trap
 * rows come from depends on whether the current battle quest uses new mapping. Rows are stored and
 * fetched by id through `masterDataManager`.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class EnemyTrapData : EnemyTrapDataGenerated
    {
        #region 定数,Enum

        /// <summary>
        /// 敵のギミックの種別
        /// </summary>
        public enum Type
        {
            None = 0,
            Tatumaki = 1,　　　　//たつまき
            Warp = 2,         //ワープ
            Counter = 3,        //カウンター
            Makibishi = 4,       //クナイ(まきびし)
            EnemyRecover = 5,    //敵回復
            KumoNoSu = 6,        //クモの巣
            Wax = 7,	                        // ロウ
            Combo = 8,                          // コンボ増加
            Summon = 9,                         // 解体スーツ使用
            PanishmentX = 10,                   // お仕置き棒X
            SoltemexBody = 11,                     // ジェリーボディー
            SunaJigoku = 12,                    // 砂地獄
            WarpRandomAppear = 13,              // ランダム位置に出現するワープ（シトシト雨のステージ用ワープ）
            WarpAddDamage = 14,                 // ワープ_ダメージ付き（ドルベ）
            KumoNoSuMedium = 15,     //クモの巣（中） 20190214追加
            KumoNoSuLarge = 16,      //クモの巣（大） 20190214追加
            WaxMedium = 17,	                    // ロウ（中）
            WaxLarge = 18,	                    // ロウ（大）
            PoisonMakibishi = 19,     // クナイ_毒
            PoisonKumoNoSu = 20,      // クモの巣_毒
            WhiteJellyBody = 21,      // リッチなジェリーボディー
            PoisonWax = 22,           // ロウ_毒
            HeartMakibishi = 23,      // クナイ_愛
            /// <summary>
            /// Members from here on take their numbers implicitly, counting up from 1001.
            /// `GyudonFloor` is 1002 and `PanishmentHPRecovery` is 1009.
            /// </summary>
            DirectionalFloor = 1001,      //一定方向ギミック
            GyudonFloor,                  //厄神のソバ
            BlackWidowCurse,              // ブラックウィドウ_周囲2マス安置デバフ
            Kenzan,                       //剣山
            EvilGod,                      //悪神
            AbyssGuardian,                //奈落の番人
            Block,                        //ブロック
            PopEnemyGimmick,               //敵出現ギミック
            PanishmentHPRecovery,          //お仕置き棒_HP回復
            /// <summary>
            /// 1010, one more than the last kind. Adding a member before it shifts this value.
            /// </summary>
            Cnt//最大値
        }

        #endregion

        #region 変数、定数

        private List<TrapData> _trapDataList;

        #endregion

        #region プロパティ

        //データ取得
        public static new EnemyTrapData GetDataById(int id)
        {
            return masterDataManager.GetDataById<EnemyTrapData>(id);
        }

        public List<TrapData> trapDataList
        {
            get
            {
                // With new mapping, returns only what was assigned through the setter, which is
                // null until then. Otherwise it looks the rows up by `trapType` on every read.
                return IsNewMappingFlag ? _trapDataList : TrapData.GetDataListByTrapType(trapType);
            }
            set
            {
                // Assignments made without new mapping are discarded.
                if (IsNewMappingFlag)
                {
                    _trapDataList = value;
                }
            }
        }

        private bool IsNewMappingFlag
        {
            get
            {
                // Read from the current battle section on every access, so the same row can answer
                // differently under a different quest.
                return SectionDataManager.instance.battleSectionData.playerQuestData.questData.newMappingFlag;
            }
        }

        #endregion

        #region メソッド

        //データセッター
        public static void SetDataList(List<EnemyTrapData> dataList)
        {
            masterDataManager.SetDataListById<EnemyTrapData>(dataList);
        }
        #endregion
    }
}
