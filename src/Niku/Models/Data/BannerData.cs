/*
 * Banner master data plus the filtering and ordering each screen uses. GetDataList(Type, ...)
 * filters rows by open term, platform, type and, for gacha, group number, and returns them ordered
 * by id. Each call also advances a counter in VolatileSettings kept per type and group. The
 * my-page list applies rank limits, sorts by priority, and appends coliseum and wars tower banners
 * when those events are open. The PvP menu takes the highest-id open banner for each of two types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class BannerData : BannerDataGenerated
    {
        public BannerData()
        {
        }

        /// <summary>
        /// The platform default of 3 is the value isMatchPlatform accepts whatever
        /// Config.platformCode is.
        /// </summary>
        public BannerData(string icon, int type, DateTime startAt, DateTime endAt, string link, int platform = 3)
        {
            this.icon = icon;
            this.type = type;
            this.platform = platform;
            this.startAt = startAt;
            this.endAt = endAt;
            this.link = link;
        }

        public class BannerDataPrioritySorter : IComparer<BannerData>
        {
            /// <summary>
            /// Orders by priority descending, then by id descending on ties. For example,
            /// priorities 5, 5, 1 with ids 2, 7, 3 come out as ids 7, 2, 3.
            /// </summary>
            public int Compare(BannerData a, BannerData b)
            {
                var ans = a.priority.CompareTo(b.priority) * -1;

                if (ans == 0)
                {
                    ans = a.id.CompareTo(b.id) * -1;
                }

                return ans;
            }
        }

        public Type typeEnum
        {
            get { return (Type)type; }
        }

        public bool isMatchPlatform
        {
            get
            {
                // Matches the current platform code or the all-platform value 3.
                return platform == Config.platformCode || platform == 3;
            }
        }

        public enum Type
        {
            /// <summary>
            /// グループが設定されていない場合に使われる
            /// </summary>
            None = 0,

            /// <summary>
            /// ガチャ
            /// </summary>
            Gacha,

            /// <summary>
            /// マイページ
            /// </summary>
            Mypage,

            /// <summary>
            /// 出撃
            /// </summary>
            Quest,

            /// <summary>
            /// フレンドガチャ
            /// </summary>
            FriendGacha,

            /// <summary>
            /// コロシアム
            /// </summary>
            Coliseum,

            /// <summary>
            /// 大会メニューのpvpバナー
            /// </summary>
            BattleMenuColiseum,

            /// <summary>
            /// コロシアムのマイページバナー
            /// </summary>
            ColiseumMyPageBanner,

            /// <summary>
            /// ニク勲章メニューの下部バナー領域
            /// </summary>
            NikuMedalMenu,

            /// <summary>
            /// カジババナー
            /// </summary>
            KajibaBanner,

            /// <summary>
            /// ウォーズタワーバナー
            /// </summary>
            WarsTowerBanner,
        }

        public static void SetDataList(List<BannerData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }

        public static BannerData GetDataById(int id)
        {
            return masterDataManager.GetDataById<BannerData>(id);
        }

        public static List<BannerData> GetDataList()
        {
            return masterDataManager.GetIdDataList<BannerData>();
        }

        public static List<BannerData> GetBannerListNow(Type type)
        {
            // Goes through GetDataList(type), so this call also advances that type's start-index
            // counter.
            var bannerList = GetDataList(type);

            // 開始が近い順にソート
            bannerList.Sort((dataA, dataB) => (int)(dataB.startAt - dataA.startAt).TotalSeconds);
            // The comparator subtracts A from B, so the latest startAt sorts first. Only that one
            // banner is returned, or an empty list when none is open.
            var list = new List<BannerData>();

            if (bannerList.Count > 0)
            {
                list.Add(bannerList[0]);
            }

            return list;
        }

        public static List<BannerData> GetDataList(Type type, int gachaGroupNumber = 0, bool ignoreTerm = false)
        {
            DebugScreen.Log(string.Format("BannerData GetDataList type={0} gachaGroupNumber={1} ignoreTerm={2}",
                type, gachaGroupNumber, ignoreTerm));
            var list = GetDataListInner(type, gachaGroupNumber, ignoreTerm);
            // Called even when the list is empty, so the counter advances on every call.
            var startIndex = GetStartIndex(type, gachaGroupNumber);
            // The modulo wraps the offset into range. For example, 3 banners with startIndex 4 are
            // taken in the order 1, 2, 0.
            if (list.Count > 0 && startIndex > 0)
            {
                var treatedList = new List<BannerData>();
                for (int i = 0; i < list.Count; i++)
                {
                    int idx = (i + startIndex) % list.Count; // 被らないように調整
                    treatedList.Add(list[idx]);
                }
                list = treatedList;
            }
            // The final order is by id.
            return list.OrderBy(bd => bd.id).ToList();
        }

        public static List<BannerData> GetPvpMenuBanner()
        {
            // Adding two nulls leaves one null entry in the set, and the Where then drops it. When
            // neither type has an open banner the result is empty.
            var ret = new HashSet<BannerData>
            {
                GetOpenColiseumBanner(Type.Coliseum),
                GetOpenColiseumBanner(Type.NikuMedalMenu)
            };

            return ret.Where(r => r != null).OrderByDescending(r => r.id).ToList();
        }

        /// <summary>
        ///開いているコロシアムから配信IDが一番後ろのバナーを抽出する
        /// </summary>
        private static BannerData GetOpenColiseumBanner(Type type)
        {
            // Reads the unfiltered list, so no platform check applies; among the open banners of
            // the type, the largest id wins.
            return GetDataList()
                        .Where(l => l.IsOpen() && l.typeEnum == type)
                        .OrderBy(l => l.id)
                        .LastOrDefault();
        }

        /// <summary>
        /// マイページに表示するバナーデータを取得する
        /// </summary>
        /// <returns></returns>
        public static List<BannerData> GetMyPageBannerList()
        {
            // GetDataList()は、BannerData.isMatchPlatformでプラットフォームによるデータ振り分けを行っているため、
            // PlatformCodeの指定不要
            List<BannerData> list = GetDataList(Type.Mypage)
                .FindAll(bd =>
                    (bd.upperRankLimit == 0
                        || AbstractEntity.playerDataManager.playerData.rank <= bd.upperRankLimit)
                    && (bd.lowerRankLimit == 0
                        || AbstractEntity.playerDataManager.playerData.rank >= bd.lowerRankLimit));

            // In the filter above, a rank limit of 0 means no bound on that side. For example,
            // limits 10 to 50 keep a rank-30 player. Sorting happens before the event banners are
            // appended, so those stay after every priority-sorted banner.
            list.Sort(new BannerDataPrioritySorter());

            var coliseumBannerData = GetColiseumMyPageBanner();
            if (coliseumBannerData != null)
            {
                // 優先度低　リストの最後に挿入
                list.Add(coliseumBannerData);
            }

            var warsTowerBannerData = GetWarsTowerMyPageBanner();
            if (warsTowerBannerData != null)
            {
                // 優先度低　リストの最後に挿入
                list.Add(warsTowerBannerData);
            }
            return list;
        }

        /// <summary>
        /// マイページに表示するウォーズタワーバナーを取得する
        /// </summary>
        /// <returns></returns>
        private static BannerData GetWarsTowerMyPageBanner()
        {
            BannerData ret = null;
            // Requires both an open tower term and a rank at or above warsTowerEnableRank. It then
            // takes the first banner of that type in list order, without checking the banner's own
            // term or platform.
            if (TowerTermData.isOpen() &&
                AbstractEntity.playerDataManager.playerData.rank >= BattleValueData.warsTowerEnableRank)
            {
                ret = GetDataList().FirstOrDefault(cData => cData.type == (int) Type.WarsTowerBanner);
            }

            return ret;
        }

        /// <summary>
        /// マイページに表示するコロシアムバナーを取得する
        /// </summary>
        /// <returns></returns>
        private static BannerData GetColiseumMyPageBanner()
        {
            BannerData ret = null;
            // Applies the same zero-means-unbounded rank limits as the my-page list; Find returns
            // the first match or null.
            if (ColiseumScheduleData.IsOpenColiseum())
            {
                ret = GetDataList().Find(cData =>
                    cData.type == (int) Type.ColiseumMyPageBanner
                    && (cData.upperRankLimit == 0 ||
                        AbstractEntity.playerDataManager.playerData.rank <= cData.upperRankLimit)
                    && (cData.lowerRankLimit == 0 ||
                        AbstractEntity.playerDataManager.playerData.rank >= cData.lowerRankLimit)
                );
            }

            return ret;
        }

        private static int GetStartIndex(Type type, int gachaGroupNumber)
        {
            // One counter per type and gacha group, with a key such as banner_start_index_Gacha_2.
            var key = "banner_start_index_" + type + "_" + gachaGroupNumber;
            var startIndex = VolatileSettings.GetInt(key, 0);
            VolatileSettings.SetInt(key, startIndex + 1);
            // Returns the stored value and stores that value plus one, so the first call returns
            // 0, the next 1, and so on.
            return startIndex;
        }

        private static List<BannerData> GetDataListInner(Type type, int gachaGroupNumber = 0, bool ignoreTerm = false)
        {
            // 現在使われている期間帯だけ調べる
            var list = GetDataList();

            // 表示時間かどうか
            if (!ignoreTerm)
            {
                // Skipped when ignoreTerm is true, so banners outside their display term are also
                // returned.
                list = list.FindAll(aData => aData.IsOpen());
            }

            // プラットフォーム合致
            list = list.FindAll(aData => aData.isMatchPlatform);

            // タイプによるフィルター
            list = list.FindAll(aData => aData.typeEnum == type);

            // ガチャバナーだけはガチャグループ分け
            if (type == BannerData.Type.Gacha)
            {
                // gachaGroupNumber only narrows Gacha banners; every other type ignores it.
                list = list.FindAll(aData => aData.gachaGroupNumber == gachaGroupNumber);
            }
            return list;
        }
   }
}
