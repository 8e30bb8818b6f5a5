// Generated from CsSpreadSheetGenerator's Data.txt
namespace Niku.Models.Data {
    using System;
    using System.Linq;

    /// <summary>
    /// GotKajibaPointDataの定義．
    /// │獲得火事場ポイント設定 [無し]
    /// </summary>

    [Serializable]
    public class GotKajibaPointData : GotKajibaPointDataGenerated {
        /// <summary>
        /// Returns the first detail entry whose rarity matches, or null when none does, because
        /// that is how List.Find behaves.
        /// </summary>
        public GotKajibaPointDetailData GetDetailData(int rarity)
        {
            return this.detail == null ? null : this.detail.Find((data) => data.rarity == rarity);
        }
    }
}
