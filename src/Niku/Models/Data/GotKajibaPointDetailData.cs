// Generated from CsSpreadSheetGenerator's Data.txt
namespace Niku.Models.Data {
    using System;
    using System.Linq;

    /// <summary>
    /// GotKajibaPointDetailDataの定義．
    /// │獲得火事場ポイント設定詳細 [無し]
    /// </summary>

    [Serializable]
    public class GotKajibaPointDetailData : GotKajibaPointDetailDataGenerated {
    }
}
