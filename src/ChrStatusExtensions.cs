/*
 * Extension helpers that search a ChrStatus's abilityDataList for an ability of one
 * AbilityData.Type and return either a flag or a number taken from the first matching entry.
 */
using Niku.Models.Data;

public static class ChrStatusExtensions
{
    public static bool HasRakuraiGuard(this ChrStatus thisVal)
    {
        bool resultAbility =
            thisVal.abilityDataList.Exists(aData => aData.abilityType == AbilityData.Type.RakuraiGuard);
        return resultAbility;
    }

    /// <summary>
    /// Reads valueB from the first RakuraiRecover entry; a status without one yields 0, the same
    /// result as an entry whose valueB is 0.
    /// </summary>
    public static int GetRakuraiRecoverValue(this ChrStatus thisVal)
    {
        AbilityData resultAbility = thisVal.abilityDataList.Find(aData => aData.abilityType == AbilityData.Type.RakuraiRecover);
        int resultRecoverValue = resultAbility != null ? resultAbility.valueB: 0;
        return resultRecoverValue;
    }

    /// <summary>
    /// Returns the first RakuraiBoost entry's valueARate, or 0f when there is none; any later
    /// entries of the same type are ignored.
    /// </summary>
    public static float HasRakuraiBoost(this ChrStatus thisVal)
    {
        AbilityData resultAbility = thisVal.abilityDataList.Find(aData => aData.abilityType == AbilityData.Type.RakuraiBoost);
        float resultRecoverValue = resultAbility != null ? resultAbility.valueARate: 0f;
        return resultRecoverValue;
    }
}
