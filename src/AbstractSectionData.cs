/*
 * Tracks a selection of player heroes as two groups: a list of selected heroes, and material
 * heroes grouped by hero id in a dictionary. A separate list of string keys records the order in
 * which entries were added. AddMaterial and RemoveMaterial change the dictionary and the key list
 * together, while AddHeroMaterial and RemoveHeroMaterial change only the key list.
 * GetMaterialIndex reads a 1-based position from the key list, and allSelectItems merges both
 * groups. Most members are virtual with neutral defaults; selectedHeroDataList has a protected
 * setter and must be assigned before allSelectItems, Contains or IsTypeSelectMax are read.
 */
using System.Collections.Generic;
using Valtetec.Models;
using Valtetec.Models.Data;
using Niku.Models.Data;

/// <summary>
/// Abstract section data.
/// </summary>
public abstract class AbstractSectionData
{
    /// <summary>
    /// Maps a heroId to every material instance of that hero; a key exists only while its list was
    /// created through AddMaterial.
    /// </summary>
    public Dictionary<int, List<PlayerHeroData>>	materialDataDictionary = new Dictionary<int, List<PlayerHeroData>>();

    #region Constructors (1) 
    /// <summary>
    /// Initializes a new instance of the <see cref="AbstractSectionData"/> class.
    /// </summary>
    public AbstractSectionData()
    {
      materialDataDictionary = new Dictionary<int, List<PlayerHeroData>>();
      playerHeroOrderStringList = new List<string>();
    }
    #endregion Constructors 

    #region Properties (9) 

	/// <summary>
	/// Order keys from GetOrderKey, kept free of duplicates by the Contains checks before each Add,
	/// so a key's position reflects when it was first added.
	/// </summary>
	public List<string> playerHeroOrderStringList { get; protected set; }
	
	public List<PlayerHeroData>	selectedHeroDataList		{ get; protected set; }
    
    /// <summary>
    /// Builds a new list on every read, with selected heroes first and then each dictionary bucket
    /// in the dictionary's enumeration order, so changing the returned list leaves this object
    /// unchanged.
    /// </summary>
    public List<PlayerHeroData> allSelectItems
    {
      get
      { 
        var dataList = new List<PlayerHeroData>(selectedHeroDataList);
        foreach (var	materialData in materialDataDictionary.Values)
        {
          dataList.AddRange(materialData);
        }
        return dataList; 
      }
    }
    public virtual int MaxMaterialTypeCount { get { return 50; } }
    /// <summary>
    /// Counts distinct hero ids in the dictionary rather than material instances; for example, 10
    /// selected heroes plus 40 hero ids gives 50 &lt;= 50, so true, and one more id gives false.
    /// </summary>
    public virtual bool IsTypeSelectMax { get { return (selectedHeroDataList.Count + materialDataDictionary.Count) <= MaxMaterialTypeCount; } }

    public virtual	bool				IsNoMoney( PlayerHeroData playerHeroData) { return false; }
    
    public virtual bool isMaterialCountMax { get { return false; } }

    protected MasterDataManager masterDataManager
    {
		get{ return MasterDataManager.instance; }
    }
    
    protected PlayerDataManager playerDataManager
    {
    	get{ return PlayerDataManager.instance;  }
    }
    
    protected SectionDataManager sectionDataManager
    {
    	get{ return SectionDataManager.instance;  }
    }
    #endregion Properties 
	
	public virtual int					GetMaterialSelectCount
	{
	  get
	  {
		return 0;
	  }
	}

    #region Methods (11) 
	
	public virtual void AddHeroMaterial(PlayerHeroData playerHeroData)
	{
		var order_key = GetOrderKey(playerHeroData);
		// Heroes that share an order key, such as copies of an enhancement material, take a single
		// slot.
		if(!playerHeroOrderStringList.Contains(order_key))
		{
			playerHeroOrderStringList.Add( order_key );
		}
	}

	public virtual void RemoveHeroMaterial(PlayerHeroData playerHeroData)
	{
		playerHeroOrderStringList.Remove(GetOrderKey(playerHeroData));
	}
	
	public bool Contains(PlayerHeroData playerHeroData)
	{
		// Searches the merged list with List.Contains, so the match uses PlayerHeroData's
		// equality.
		return allSelectItems.Contains(playerHeroData);
	}
	
	public virtual int GetMaterialIndex(PlayerHeroData playerHeroData)
	{
		// IndexOf gives -1 for an unknown key, so the result is 0 when the hero is not ordered and
		// 1-based otherwise; for example, the third key added returns 3.
		return playerHeroOrderStringList.IndexOf(GetOrderKey(playerHeroData)) + 1;
	}

      public virtual void AddMaterial(PlayerHeroData playerHeroData)
		{
			if (materialDataDictionary.ContainsKey(playerHeroData.heroId))
			{
				// Adding the same instance twice changes nothing, and its order key is added only
				// alongside a new instance.
				if (!materialDataDictionary[playerHeroData.heroId].Contains(playerHeroData))
				{
					materialDataDictionary[playerHeroData.heroId].Add(playerHeroData);
					var order_key = GetOrderKey(playerHeroData);
					if(!playerHeroOrderStringList.Contains(order_key))
					{
						playerHeroOrderStringList.Add( order_key );
					}
				}
			}
			else
			{
				materialDataDictionary.Add(playerHeroData.heroId, new List<PlayerHeroData>() { playerHeroData });
				var order_key = GetOrderKey(playerHeroData);
				if(!playerHeroOrderStringList.Contains(order_key))
				{
					playerHeroOrderStringList.Add( order_key );
				}
			}
		}

      public virtual void RemoveMaterial(PlayerHeroData playerHeroData)
		{
			if (materialDataDictionary.ContainsKey(playerHeroData.heroId))
			{
				// Drops the whole bucket for this heroId, so every instance of that hero leaves
				// the dictionary, while only the given hero's order key is removed from the order
				// list.
				materialDataDictionary.Remove(playerHeroData.heroId);
				playerHeroOrderStringList.Remove(GetOrderKey(playerHeroData));
			}
		}
		
		/// <summary>
		/// Returns the instance id as text, so each owned hero gets its own key; enhancement
		/// materials and sale heroes instead get "type_heroId", for example "3_120", so all copies
		/// of one such hero share a key.
		/// </summary>
		protected virtual string GetOrderKey(PlayerHeroData playerHeroData)
		{
			string result = playerHeroData.id.ToString();
			if(playerHeroData.heroData.isEnhancementMaterial || playerHeroData.heroData.isSaleHero)
			{
				result = playerHeroData.heroData.type + "_" + playerHeroData.heroId;
			}
			return result;
		}
		
		public virtual void ResetSelectItems()
		{
		}
    #endregion Methods 
}
