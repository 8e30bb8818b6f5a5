/*
 * Data type for showroom banners that adds nothing to its generated base.
 */
using System;

using Beltelio.Util;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	/// <summary> ショールーム画面の下部のバナー表示情報 </summary>
	[Serializable]
	public class ShowroomBannerData : ShowroomBannerDataGenerated{

		public ShowroomBannerData ()
		{
		}
	}
}
