/*
 * Deck entity for regular quests that is not abstract and declares no fields of its own. It adds
 * Merge, which takes values from another PlayerDeckData, plus the Null and isNull helpers.
 */
using System;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    /// <summary>
    /// 通常クエスト用デッキデータ
    /// </summary>
    [Serializable]
    public class PlayerRegularDeckDataGenerated : PlayerDeckData
,IdentifiableEntity,PlayerDeckDataEntity,PlayerRegularDeckDataEntity    {

#region Constructor
        public PlayerRegularDeckDataGenerated()
        {
#region Property initialize
#endregion
        }

        /// <summary>
        /// Overwrites only id and playerHeroIds with those of data; anything else PlayerDeckData
        /// holds keeps this object's values. data must not be null, since data.id is read first.
        /// </summary>
        public virtual void Merge(   PlayerDeckData data)
	    {
			this.id = data.id ;
			this.playerHeroIds = data.playerHeroIds ;
	    }
		
#endregion
        /// <summary>
        /// Placeholder object for PlayerRegularDeckData, fetched from AbstractEntity.GetNullObject
        /// on each read.
        /// </summary>
        public static PlayerRegularDeckData Null
        {
            get
            {
                return AbstractEntity.GetNullObject<PlayerRegularDeckData>();
            }
        }

        /// <summary>
        /// True when this compares == to the Null object.
        /// </summary>
        public bool isNull
        {
            get
            {
                return this == Null;
            }
        }
		private void aotCompilerHint()
		{
           System.Collections.Generic.SortedDictionary<int, PlayerRegularDeckData> dicId = new System.Collections.Generic.SortedDictionary<int, PlayerRegularDeckData>();
           dicId.Clear();
           System.Collections.Generic.SortedDictionary<string, PlayerRegularDeckData> dicUuId = new System.Collections.Generic.SortedDictionary<string, PlayerRegularDeckData>();
           dicUuId.Clear();
		}

    }
}
