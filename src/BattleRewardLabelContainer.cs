/*
 * Holds sprite names for reward labels, keyed by item type and item id. AddLabelSpriteName may
 * store several entries under the same key, and each PoolLabelSpriteName call takes and removes
 * the oldest matching entry, returning an empty string once none remain.
 */
using System.Collections.Generic;

public class BattleRewardLabelContainer
{
	#region Fields (1) 


	private List<LabelData> dataList = new List<LabelData>();


	#endregion Fields 


	#region Constructors (1) 

        public BattleRewardLabelContainer()
		{ 
		}

	#endregion Constructors 
	#region Methods (4) 

		private string GetKey(ItemType itemType,int itemId)
		{
			// The enum is formatted by its name, so the key looks like "TypeName-12"; the pair
			// must match exactly between add and pool calls.
			return string.Format("{0}-{1}",itemType,itemId);
		}

    	// Public Methods (3) 

		public void AddLabelSpriteName(ItemType itemType,int itemId,string spriteName)
		{

			string key = GetKey(itemType,itemId);
			dataList.Add(new LabelData(key,spriteName));
		}
		
	public string PoolLabelSpriteName(ItemType itemType,int itemId)
	{
		string result = string.Empty;
		
		string key = GetKey(itemType,itemId);
		
		// Find returns the earliest added match, so duplicates are handed out in insertion order.
		LabelData data = dataList.Find(aData=>aData.Key == key);
		if(data != null)
		{
			result = data.Value;
			
			dataList.Remove(data);
		}

		return result;
	}


    private class LabelData
    {
        public LabelData(string key,string value)
        {
            this.Key = key;
            this.Value = value;
        }

        public string Key { get; private set; }

        public string Value { get; private set; }

    }
	#endregion Methods 
}
