/*
 * Concrete kizuna awake response that adds only a public constructor to its generated base.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class KizunaAwakeResponse : KizunaAwakeResponseGenerated
	{
		public KizunaAwakeResponse()
			: base()
		{
		}
	}
}
