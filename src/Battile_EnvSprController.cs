/*
 * Plain data holders: each pairs an ability type with a shielded rate, and the second one adds a
 * shielded usage limit; constructors only copy their arguments into public fields.
 */
using System;

public class AbilityCounter
{
	public shielded_float Rate;
	public Niku.Models.Data.AbilityData.Type Type;

	public AbilityCounter(shielded_float _sf, Niku.Models.Data.AbilityData.Type _type)
	{
		this.Rate = _sf;
		this.Type = _type;
	}
}


public class LimitedUsageRateAbilityInfo
{
	public shielded_float Rate;
	public shielded_int UsageLimit;
	public Niku.Models.Data.AbilityData.Type Type;

	public LimitedUsageRateAbilityInfo(shielded_float _rate, shielded_int _usageLimit, Niku.Models.Data.AbilityData.Type _type)
	{
		this.Rate = _rate;
		this.UsageLimit = _usageLimit;
		this.Type = _type;
	}

}
