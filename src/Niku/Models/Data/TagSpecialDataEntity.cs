/*
 * IdentifiableEntity tag special record with the same kinds of fields as SpecialDataEntity, plus
 * baseEvolutionHeroId and attribute, and without gauge type and speed.
 */
namespace Niku.Models.Data
{
    public interface TagSpecialDataEntity:IdentifiableEntity
    {
		int type{get;set;}
		string name{get;set;}
		string description{get;set;}
		int baseEvolutionHeroId{get;set;}
		int value{get;set;}
		int assetId{get;set;}
		int cutinEffect{get;set;}
		string subCutinEffects{get;set;}
		string effectName{get;set;}
		int onomatopoeiaId{get;set;}
		int rank{get;set;}
		int attribute{get;set;}
		bool fallFlag{get;set;}
		int addStatusType{get;set;}
		int addStatusTurn{get;set;}
		int addStatusValue{get;set;}
    }
}
