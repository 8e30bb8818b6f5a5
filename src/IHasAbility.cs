/*
 * Anything that carries abilities exposes them as one list of AbilityData.
 */
using System.Collections.Generic;
using Niku.Models.Data;

public interface IHasAbility
{
    List<AbilityData> abilityDataList { get; }
}
