/*
 * Holds the gacha screen state: the selected GachaData, the draw response, display flags and
 * values derived from them. The drawable-count properties work out how many draws the player can
 * pay for with friend points, crystals or tickets. Around a draw, SaveCollectedHeroIdSet must run
 * before the request and gachaDrawResponse must be set after it. GetNewHeroIdSet can then compare
 * the drawn ids with the earlier collection, and IsRankup and GetRankupRarity can read the rankup
 * data.
 */
using UnityEngine;

using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;

public class GachaSectionData : AbstractSectionData
{
    #region リセットすると有利に変化するデータ

	public GachaMultiListData gachaMultiListData{ get; set; }

	public GachaDrawResponse gachaDrawResponse{ get; set; }

	public GachaData.Type gachaType{
		get{ return gachaData.gachaTypeEnum; }
	}

	public bool isNRenGacha{
		get{ return gachaData.amount > 1; }
	}

	public bool isPlayingAnimation{ get; set; }

	public bool isServiceGacha{
		get{ return gachaData.gachaTypeEnum == GachaData.Type.Service; }
	}

	public bool is11RenServiceGacha{ get; set; }

    #endregion リセットすると有利に変化するデータ ここまで

    #region リセットすると問題となるデータ

	public Niku.Models.Data.GachaData _gachaData;

	public Niku.Models.Data.GachaData gachaData{
		// Returns the shared Null instance from GachaDataGenerated when nothing is set, so the
		// properties below can read gachaData without null checks.
		get{ return _gachaData != null ? _gachaData : Valtetec.Models.Data.GachaDataGenerated.Null; }
		set{ _gachaData = value; }
	}

	public GachaStepNumberMapData nextStepGachaMap;

	public bool isShowNextStepGacha;

	/// <summary>
	/// Snapshot taken by SaveCollectedHeroIdSet; empty until then.
	/// </summary>
	private HashSet<int> prevCollectedHeroIdSet= new HashSet<int>();

    #endregion リセットすると問題となるデータ ここまで

    #region コンストラクタ

    public GachaSectionData(){
        gachaMultiListData = new GachaMultiListData();
        isPlayingAnimation= false;
    }

    #endregion コンストラクタ ここまで

    #region プロパティ

	public bool isSelect11Ren{
		get { return this.gachaType == GachaData.Type.Special11Ren; }
	}

    #endregion プロパティ ここまで

    #region メソッド

	public void SaveCollectedHeroIdSet(){
		prevCollectedHeroIdSet= PlayerHeroCollectionData.GetCollectedHeroIdSet();
	}

	public HashSet<int> GetNewHeroIdSet(){
		HashSet<int> result= new HashSet<int>();
		// Needs gachaDrawResponse set, and SaveCollectedHeroIdSet run before the draw; without
		// that snapshot every drawn hero counts as new.
		HashSet<int> drawHeroIdSet= gachaDrawResponse.GetGotHeroIdSet();

		drawHeroIdSet.ForEach( delegate( int aHeroId ) {
			if( !prevCollectedHeroIdSet.Contains( aHeroId ) ){
				result.Add( aHeroId );
			}
		});

		return result;
	}

	public bool IsRankup( PlayerHeroData playerHeroData ){
		bool result= gachaDrawResponse.rankupEffectPlayerHeroIdSet.Contains( playerHeroData.id );
		return result;
	}

	public int GetRankupRarity( HeroData heroData ){
		int rarity= 0;
		// A hero with no rankup entry gets 0.
		if( gachaDrawResponse.rankupEffectHeroIdInRarity.ContainsKey( heroData.id ) ){
			rarity= gachaDrawResponse.rankupEffectHeroIdInRarity[ heroData.id ];
		}
        return rarity;
	}

    const int NRenFriendDrawCountMax= 10;

	public int requierdFriendPoint{
		get { return gachaData.cost; }
	}

	public int friendGachaDrawableCount{
		get {
			// Integer division, then a cap at NRenFriendDrawCountMax; e.g. 2350 points at cost 200
			// gives 11, capped to 10. A cost of 0 throws DivideByZeroException.
			int drawableCount= playerDataManager.playerData.friendPoint / requierdFriendPoint;
			int result= Mathf.Min( NRenFriendDrawCountMax, drawableCount );
			return result;
		}
	}

	public int nRenRequierdFriendPoint{
		get{ return requierdFriendPoint * friendGachaDrawableCount; }
	}

	public bool canDrawFriendGacha{
		get{ return friendGachaDrawableCount > 0; }
	}

	public bool canDrawNRenFriendGacha{
		get{ return friendGachaDrawableCount > 1; }
	}

    public int requierdCrystal{
        get{ return gachaData.cost; }
    }

	public int selectedGachaDrawableCount{
		get {
			int result= 0;

			// The zero-cost branch sits before both divisions by requierdCrystal, so they never
			// divide by zero. For Service, the ticket amount comes from the last ticket whose
			// group matches, or 0 if none matches.
			if( gachaData.gachaTypeEnum == GachaData.Type.Bonus ){
				result= 1;
			}
			else if( gachaData.gachaTypeEnum == GachaData.Type.Service ){
                List<GachaTicketData> gachaTicketDataList = GachaTicketData.GetDataList();
                foreach (GachaTicketData gachaTicketData in gachaTicketDataList) {
                    if (gachaData.gachaGroupNumber == gachaTicketData.gachaGroupNumber) {
                        result = PlayerGachaTicketData.GetDataByGachaTicketId(gachaTicketData.id).amount;
                    }
                }
			}
            else if( requierdCrystal == 0 ){
                result = 99999;
            }
			else if( 0 < gachaData.drawCount ){
				int drawableCount= playerDataManager.playerData.crystal / requierdCrystal;
				// When the remaining crystals exceed the draw-count limit, the rest count is shown
				// instead; e.g. drawCount 3, crystal 1000, cost 100 gives gachaRestCount. Otherwise
				// the affordable count is capped by the rest count.
				result= gachaData.drawCount < drawableCount ? gachaData.gachaRestCount : Mathf.Min( gachaData.gachaRestCount, drawableCount );
			}
			else{
				result= playerDataManager.playerData.crystal / requierdCrystal;
			}

			return result;
		}
	}

	public bool canDrawSelectedGacha{
		get{ return selectedGachaDrawableCount > 0; }
	}

	public bool getDefineGold{
		get{
			return gachaData.definedGold;
		}
	}

    #endregion メソッド ここまで
}
