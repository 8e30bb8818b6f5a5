/*
 * Tracks one hero training session: the base hero, the chosen materials and the server's
 * TrainResponse. The selection lives in selectedHeroDataList, materialDataDictionary and
 * playerHeroOrderStringList, which are inherited. The totals for money, exp, kizuna and stat
 * bonuses, the predicted result and the id string for the server are recomputed from
 * allSelectItems on every read. Edits are bracketed by backUpMaterialList and then either
 * decideMaterialListEdit or revertMaterialListIfNeeded. After training, the after-train properties
 * compare the base with the response hero, and ReloadBaseAndClearMaterial refreshes the base and
 * empties every selection.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using Niku.Models.Data;
using Niku.Models.Data.Response;

public class HeroTrainSectionData : AbstractSectionData
{
	/// <summary>
	/// 素材の最大枠数
	/// </summary>
    const int MaxMaterialCount= 50;
	
    /// <summary>
    /// Limit on selected heroes plus material groups, checked by IsTypeSelectMax.
    /// </summary>
    public override int MaxMaterialTypeCount{
        get{ return 10; }
    }

	/// <summary>
	/// 強化もとになる強化対象ヒーローのPlayerHeroData
	/// </summary>
    public PlayerHeroData basePlayerHeroData{ get; set; }

	/// <summary>
	/// Snapshot of selectedHeroDataList taken by backUpMaterialList and restored by
	/// revertMaterialListIfNeeded; the two dictionary and string-list fields below hold the
	/// matching snapshots of materialDataDictionary and playerHeroOrderStringList.
	/// </summary>
	private List<PlayerHeroData> backupMaterialPlayerHeroDataList{ get; set; }

    private bool becomeLevelMax;

    private Dictionary<int, List<PlayerHeroData>> backupHeroDataInPlayerHeroDataList= new Dictionary<int, List<PlayerHeroData>>();

    private List<string> backUpPlayerHeroOrderStringList= new List<string>();

    /// <summary>
    /// Starts every collection empty and trainResponse non-null, so the totals and result
    /// properties can be read before anything is selected.
    /// </summary>
    public HeroTrainSectionData(){
        this.basePlayerHeroData = PlayerHeroDataGenerated.Null;
        this.selectedHeroDataList = new List<PlayerHeroData>();
        this.backupMaterialPlayerHeroDataList = new List<PlayerHeroData>();
        this.materialDataDictionary = new Dictionary<int, List<PlayerHeroData>>();
        this.backupHeroDataInPlayerHeroDataList = new Dictionary<int, List<PlayerHeroData>>();
        this.backUpPlayerHeroOrderStringList = new List<string>();
		this.trainResponse = new TrainResponse();
        this.playerHeroOrderStringList= new List<string>();
	}

    public override bool IsTypeSelectMax{
        get {
            // True while the sum is at most MaxMaterialTypeCount; e.g. 7 heroes and 3 groups give
            // 10, still true, and one more gives false.
            return selectedHeroDataList.Count + materialDataDictionary.Count <= MaxMaterialTypeCount;
        }
    }
	
    public override bool IsNoMoney(PlayerHeroData playerHeroData)
    {
        bool result = false;
        if (this != null)
        {
            int basePrice = basePlayerHeroData.GetTrainRequiredMoney(playerHeroData);
			int currentMoney = PlayerDataManager.instance.playerData.money;
            // Adds the candidate's cost to the cost of everything already selected; e.g. 300 +
            // 1200 against 1500 money is not over, but 300 + 1300 is.
            result = basePrice + totalRequiredMoney > currentMoney;
        }
        return result;
    }

	/// <summary>
	/// 強化に消費する合計Money
	/// </summary>
	public int totalRequiredMoney{
		get {
			int result= 0;
			this.allSelectItems.ForEach( delegate( PlayerHeroData aData ) {
				result += basePlayerHeroData.GetTrainRequiredMoney( aData );
			});

			return result;
		}
	}

	/// <summary>
	/// 強化時に獲得可能なExpの量
	/// </summary>
	public int totalEarnExt{
		get {
			int result= 0;
            this.allSelectItems.ForEach(delegate(PlayerHeroData aData) {
                result += basePlayerHeroData.GetTrainEarnExp(aData);
			});

			return result;
		}
	}

	/// <summary>
	/// 特訓時に獲得可能な絆の量
	/// </summary>
	public int totalEarnKizuna{
		get {
			int result = 0;
            this.allSelectItems.ForEach(delegate(PlayerHeroData aData) {
                // Only materials in the base hero's evolution line add kizuna.
                if (aData.baseEvolutionHeroId == basePlayerHeroData.baseEvolutionHeroId)
                {
					result += aData.kizuna;
				}
			});

			return result;
		}
	}

	/// <summary>
	/// 特訓時に獲得可能なHPボーナスの量
	/// </summary>
	public int totalEarnHPBonus{
		get {
			int result = 0;
            // Not capped here; afterTrainExpectPlayerHeroData clamps the result to the hero's
            // maximum, as it does for attack and speed.
            foreach (PlayerHeroData aData in this.allSelectItems)
            {
                if (aData.baseEvolutionHeroId == basePlayerHeroData.baseEvolutionHeroId && aData.heroData.maxHpBonus != 0)
                {
					// HPボーナス最大値が存在し、現在の変身グループならば、現在のボーナス値を加算
					result += aData.hpBonus;
                }
                else
                {
					// 最大値が存在しない場合は、特訓値を加算
					result += aData.heroData.hpBonus;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// 特訓時に獲得可能な攻撃力ボーナスの量
	/// </summary>
	public int totalEarnAttackBonus{
		get {
			int result = 0;
            foreach (PlayerHeroData aData in this.allSelectItems)
            {
                if (aData.baseEvolutionHeroId == basePlayerHeroData.baseEvolutionHeroId && aData.heroData.maxAttackBonus != 0)
                {
					// 攻撃力ボーナス最大値が存在し、現在の変身グループならば、現在のボーナス値を加算
					result += aData.attackBonus;
                }
                else
                {
					// 最大値が存在しない場合は、特訓値を加算
					result += aData.heroData.attackBonus;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// 特訓時に獲得可能な素早さボーナスの量
	/// </summary>
	public int totalEarnSpeedBonus{
		get {
			int result = 0;
            foreach (PlayerHeroData aData in this.allSelectItems)
            {
                if (aData.baseEvolutionHeroId == basePlayerHeroData.baseEvolutionHeroId && aData.heroData.maxSpeedBonus != 0)
                {
					// スピードボーナス最大値が存在し、現在の変身グループならば、現在のボーナス値を加算
					result += aData.speedBonus;
                }
                else
                {
					// 最大値が存在しない場合は、特訓値を加算
					result += aData.heroData.speedBonus;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// 超特訓に必要なお金を所持していることのチェックを返す
	/// </summary>
	/// <value><c>true</c> if this instance has enough fight money; otherwise, <c>false</c>.</value>
	public bool hasEnoughFightMoney{
		// Holding exactly the total is enough.
		get { return totalRequiredMoney <= playerDataManager.playerData.money; }
	}

	/// <summary>
	/// 素材次枠数が50体以上かどうか
	/// </summary>
	public override bool isMaterialCountMax {
		get {
			bool result= false;
			if( allSelectItems.Count >= MaxMaterialCount )
			{
				result = true;
			}
			return result;
		}
	}

	/// <summary>
	/// サーバ送信用の素材HeroIdのcsvをべた書きで取得する
	/// JSONで送ると重いので、短縮形を独自に作ったよ
	/// </summary>
	/// <value>The material hero identifiers csv.</value>
	public string materialHeroIdsCsv{
		get {
			string result = string.Empty;
			allSelectItems.ForEach(delegate(PlayerHeroData aData) {
				// Appends "id," per item, then trims the trailing comma; e.g. ids 12 and 34 give
				// "12,34", and an empty selection gives an empty string.
				result += aData.id + ",";
			});
			result = result.Trim(',');
			return result;
		}
	}

    public override int GetMaterialSelectCount{
        get {
            int result = 0;
            if( materialDataDictionary.Any() ){
                // Counts heroes across all groups; e.g. groups of 3 and 2 give 5.
                result= materialDataDictionary.Values.Sum( delegate( List<PlayerHeroData> list ) { return list.Count; } );
            }
            return result;
        }
    }

    public List<PlayerHeroData> materialRarePlayerHeroDataList{
        get {
            List<PlayerHeroData> result = new List<PlayerHeroData> ();
            foreach (PlayerHeroData playerHeroData in this.selectedHeroDataList)
            {
                if (playerHeroData.isRare)
                {
                    result.Add(playerHeroData);
                }
            }
            foreach( List<PlayerHeroData> playerHeroDataList in this.materialDataDictionary.Values )
            {
                // Each group adds at most its first entry, so a group of several rare heroes
                // contributes one.
                PlayerHeroData matchPlayerHeroData = playerHeroDataList.FirstOrDefault();
                if (matchPlayerHeroData != null && matchPlayerHeroData.isRare)
                {
                    result.Add(matchPlayerHeroData);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// 素材にレアが含まれているか
    /// </summary>
    /// <value>The material rare player hero data list.</value>
    public bool containsRareMaterial{
        get {
            return allSelectItems.Exists(delegate(PlayerHeroData aData) {
                return aData.isRare;
                });
        }
    }

    public TrainResponse trainResponse {
        get; set;
    }

    public PlayerHeroData afterTrainPlayerHeroData {
        get {
            // A null response gives a fresh PlayerHeroData rather than null.
            return trainResponse != null ? trainResponse.hero : new PlayerHeroData();
        }
    }

    public PlayerHeroData afterTrainExpectPlayerHeroData{
        get {
            // Works on the value from GetCloneHeroData, adds each total and clamps it to the
            // hero's maximum; e.g. kizuna 80 plus 30 with maxKizuna 100 gives 100. A maximum of 0
            // clamps that bonus to 0.
            PlayerHeroData playerHeroData = this.basePlayerHeroData.GetCloneHeroData();
            playerHeroData.AddExp(totalEarnExt);
            playerHeroData.kizuna += totalEarnKizuna;
            playerHeroData.kizuna = Mathf.Min(playerHeroData.kizuna, playerHeroData.heroData.maxKizuna);
            playerHeroData.speedBonus += totalEarnSpeedBonus;
            playerHeroData.speedBonus = Mathf.Min(playerHeroData.speedBonus, playerHeroData.heroData.maxSpeedBonus);
            playerHeroData.attackBonus += totalEarnAttackBonus;
            playerHeroData.attackBonus = Mathf.Min(playerHeroData.attackBonus, playerHeroData.heroData.maxAttackBonus);
            playerHeroData.hpBonus += totalEarnHPBonus;
            playerHeroData.hpBonus = Mathf.Min(playerHeroData.hpBonus, playerHeroData.heroData.maxHpBonus);
            return playerHeroData;
        }
    }

    public List <PlayerHeroData>trainingDeckDisplayList {
        get {
            List<PlayerHeroData> result = new List<PlayerHeroData>();
            foreach (var aData in this.allSelectItems)
            {
                // Enhancement-material and sale heroes are shown once per heroId, keeping the
                // first one met; other heroes are listed one by one.
                if (aData.heroData.isEnhancementMaterial || aData.heroData.isSaleHero)
                {
                    if (!result.Any( delegate( PlayerHeroData f ) {
                        return f.heroId == aData.heroId;
                    }))
                    {
                        result.Add(aData);
                    }
                }
                else
                {
                    result.Add(aData);
                }
            }

            return result;
        }
    }

    public bool isLevelup{
        get {
            // Reflects the pre-training level only until basePlayerHeroData is replaced, e.g. by
            // ReloadBaseAndClearMaterial.
            return basePlayerHeroData.level < afterTrainPlayerHeroData.level;
        }
    }

    public bool isLearnedTagSpecial{
        get {
            return !(basePlayerHeroData.tagSpecialId == afterTrainPlayerHeroData.tagSpecialId);
        }
    }

    public bool BecomeLevelMax {
		get { return this.becomeLevelMax; }
        set { this.becomeLevelMax = value; }
    }


	/// <summary>
	/// 保護済みの素材HEROを削除する
	/// </summary>
	public void RemoveProtected(){
		if( backupMaterialPlayerHeroDataList != null ){
			backupMaterialPlayerHeroDataList.RemoveAll( delegate( PlayerHeroData aData ) {
				// Looks up the current record by id rather than trusting the backup copy, so a
				// hero locked after the snapshot is dropped and a revert cannot bring it back.
				// Only the selected-hero backup is filtered.
				return PlayerHeroData.GetDataByLongId(aData.id).isProtected;
			});
		}
	}

	/// <summary>
	/// 素材リストのバックアップを取る
	/// </summary>
	public void backUpMaterialList(){
		backupMaterialPlayerHeroDataList= new List<PlayerHeroData>( selectedHeroDataList );
        // Copies the mapping only; the inner lists are the same objects as in
        // materialDataDictionary, so changes inside them are not undone by a revert.
        backupHeroDataInPlayerHeroDataList= new Dictionary<int, List<PlayerHeroData>>( materialDataDictionary );
        backUpPlayerHeroOrderStringList = new List<string>(playerHeroOrderStringList);
	}
	
	/// <summary>
	/// 素材リストを編集したのでリバートしないように空にする
	/// </summary>
	public void decideMaterialListEdit(){
		backupMaterialPlayerHeroDataList= new List<PlayerHeroData>();
        backupHeroDataInPlayerHeroDataList = new Dictionary<int, List<PlayerHeroData>>();
        backUpPlayerHeroOrderStringList.Clear();
	}
	
	/// <summary>
	/// バックアップとして取ってある素材リストを戻す
	/// </summary>
	public void revertMaterialListIfNeeded(){
		if( backupMaterialPlayerHeroDataList != null ){
			// Assigns the backup objects themselves; the fresh instances at the end keep the
			// restored collections from being shared with the backup fields.
			selectedHeroDataList = backupMaterialPlayerHeroDataList;
		}
        if (backupHeroDataInPlayerHeroDataList != null)
        {
            materialDataDictionary = backupHeroDataInPlayerHeroDataList;
        }

        if (backUpPlayerHeroOrderStringList != null)
        {
            playerHeroOrderStringList = backUpPlayerHeroOrderStringList;
        }
        backupHeroDataInPlayerHeroDataList = new Dictionary<int, List<PlayerHeroData>>();
        backupMaterialPlayerHeroDataList = new List<PlayerHeroData>();
        backUpPlayerHeroOrderStringList = new List<string>();
    }
	
	/// <summary>
	/// ベースとなりうるHERO自身かどうかを調べる
	/// </summary>
	/// <returns><c>true</c>, if base hero was ased, <c>false</c> otherwise.</returns>
	/// <param name="playerHeroData">Player hero data.</param>
	public bool IsBaseHero( PlayerHeroData playerHeroData ){
		return basePlayerHeroData.id == playerHeroData.id;
	}

	/// <summary>
	/// 素材として選択際されているHEROかどうかを調べる
	/// </summary>
	/// <returns><c>true</c>, if material hero was ased, <c>false</c> otherwise.</returns>
	/// <param name="playerHeroData">Player hero data.</param>
	public bool IsMaterialHero( PlayerHeroData playerHeroData ){
		// An index of 1 or more counts as selected.
		return 1 <= GetMaterialIndex( playerHeroData );
	}

	/// <summary>
	/// ベースとなるPlayerHeroDataを再読み込みし、素材選択されているもののリストを空にする。
	/// </summary>
	public void ReloadBaseAndClearMaterial(){
		long basePlayerHeroDataId= basePlayerHeroData.id;

		// Re-fetched by id so values changed by training show, which is why the id is read first.
		// Clearing the backups as well leaves nothing to revert.
		basePlayerHeroData= PlayerHeroData.GetDataByLongId( basePlayerHeroDataId );
        backupHeroDataInPlayerHeroDataList.Clear();
        materialDataDictionary.Clear();
        backupMaterialPlayerHeroDataList.Clear();
        selectedHeroDataList.Clear();
        backUpPlayerHeroOrderStringList.Clear();
        playerHeroOrderStringList.Clear();
	}

    /// <summary>
    /// 素材としてHEROを選択した状態にする
    /// </summary>
    public override void AddHeroMaterial( PlayerHeroData playerHeroData )
    {
        // Base bookkeeping runs first; List.Add appends even if the hero is already present.
        base.AddHeroMaterial( playerHeroData );
        selectedHeroDataList.Add(playerHeroData);
    }

	/// <summary>
	/// 素材としてHEROを選択した状態からをはずす
	/// </summary>
	public override void RemoveHeroMaterial( PlayerHeroData playerHeroData ){
		base.RemoveHeroMaterial(playerHeroData);
        // List.Remove drops only the first equal entry and does nothing if the hero is absent.
        selectedHeroDataList.Remove(playerHeroData);
    }

	/// <summary>
	/// 素材の選択状態をクリアする
	/// </summary>
	public override void ResetSelectItems(){
        // Leaves the backups alone, so revertMaterialListIfNeeded can still restore the earlier
        // snapshot.
        materialDataDictionary.Clear();
        selectedHeroDataList.Clear();
        playerHeroOrderStringList.Clear();
	}
}
