using System;

namespace Niku.Models.Data
{
	/// <summary>
	/// Exchange term entry; all fields come from the generated base.
	/// </summary>
	[Serializable]
	public class KajibaPointExchangeTermData : KajibaPointExchangeTermDataGenerated
	{

    }
}
