/*
 * Room entry that serves its name with square brackets swapped for full-width ones. It resolves
 * its stage and quest ids through the static master lookups on each read.
 */
using System;

namespace Niku.Models.Data
{ 
    [System.Serializable]
    public class RoomData : RoomDataGenerated
    {
        public RoomData ()
        {
        }

        /// <summary>
        /// 全角に置き換え済み
        /// </summary>
        /// <value>The name.</value>
        public override string name
        {
            get
            {
                // The swap happens on each read, while the stored value keeps ASCII brackets. A
                // null name reads as an empty string. Example: "[A]" reads as "［A］".
                return base.name!=null? base.name.Replace('[', '［').Replace(']', '］'):string.Empty;
            }
            set
            {
                base.name = value;
            }
        }

        /// <summary>
        /// ローカルデータから取得したStageData
        /// </summary>
        /// <value>The stage data.</value>
        public StageData stageData
        {
            get
            {
                // A new lookup runs on every read with the current stageId, so changing stageId
                // changes the result at once.
                return StageData.GetDataById (stageId);
            }
        }
        /// <summary>
        /// ローカルデータから取得したQuestData
        /// </summary>
        /// <value>The quest data.</value>
        public QuestData questData
        {
            get
            {
                return QuestData.GetDataById (questId);
            }
        }
    }
}
