/*
 * IdentifiableEntity record for a special: type, name, description, value, asset id, an int
 * cutinEffect beside a string subCutinEffects, effect name, onomatopoeia id, rank, fall flag,
 * gauge type and speed, and an added status type, turn and value.
 */
namespace Niku.Models.Data
{
    public interface SpecialDataEntity:IdentifiableEntity
    {
		int type{get;set;}
		string name{get;set;}
		string description{get;set;}
		int value{get;set;}
		int assetId{get;set;}
		int cutinEffect{get;set;}
		string subCutinEffects{get;set;}
		string effectName{get;set;}
		int onomatopoeiaId{get;set;}
		int rank{get;set;}
		bool fallFlag{get;set;}
        int gaugeType{get;set;}
        int gaugeSpeed{get;set;}
		int addStatusType{get;set;}
		int addStatusTurn{get;set;}
		int addStatusValue{get;set;}
    }
}
