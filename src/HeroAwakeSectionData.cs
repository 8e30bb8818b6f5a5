/*
 * Holds the hero awakening screen state: the base hero, the chosen kizuna evolution, the selected
 * material heroes and the awake responses. It also decides which heroes can be offered and
 * selected as materials.
 */
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;

public class HeroAwakeSectionData : AbstractSectionData
{
	public HeroAwakeSectionData(){
		basePlayerHeroData = PlayerHeroDataGenerated.Null;
		awakeResponse = null;

		kizunaAwakeResponse = new KizunaAwakeResponse();

		selectedHeroMaterialDataList = new List<PlayerHeroData>();
	}

    #region Property
    public PlayerHeroData basePlayerHeroData{ get; set; }

	public PlayerHeroData afterAwakePlayerHeroData{ get; set; }

	public AwakeResponse awakeResponse{ get; set; }

	public KizunaAwakeResponse kizunaAwakeResponse{ get; set; }

	public KizunaEvolutionData selectedKizunaEvolutionData{ get; set; }

	public List<PlayerHeroData> selectedHeroMaterialDataList{ get; set; }
    #endregion

	/// <summary>
	/// ベースとなるHERO以外であり、ロックしていない進化素材HEROは選択が可能
	/// </summary>
	/// <returns><c>true</c>, if hero data was materialed, <c>false</c> otherwise.</returns>
	public bool IsMaterialHeroSelectable( PlayerHeroData playerHeroData ){
		bool conditional= this.basePlayerHeroData.id == playerHeroData.id;
		return !conditional && !playerHeroData.isProtected;
	}
	
	/// <summary>
	/// 押下可能なHero素材のデータを取得する
	/// </summary>
	/// <param name="heroId">Hero identifier.</param>
	public List<PlayerHeroData> GetHeroDataList( int heroId, int kizunaAmount ){
		// Keeps every player hero of the same evolution line whose kizuna is at least
		// kizunaAmount; e.g. with 5, kizuna 5 stays and 4 is dropped. The base hero is not
		// excluded here; IsMaterialHeroSelectable does that.
		List<PlayerHeroData> playerHeroDataList = PlayerHeroData.GetDataList();
		List<PlayerHeroData> matchArrayAmount   = playerHeroDataList.FindAll(
			delegate( PlayerHeroData aData  ){ return aData.baseEvolutionHeroId == heroId && !(aData.kizuna < kizunaAmount); } );

		return matchArrayAmount;
	}
}
