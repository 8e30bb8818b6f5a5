/*
 * My-page response that adds isOneTimeShopExpired, which compares oneTimeShopExpire with
 * Beltelio.Util.DateTimeUtil.Now on each read.
 */
using System;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public class MypageResponse : MypageResponseGenerated
	{
		public MypageResponse()
			: base()
		{
		}

		/// <summary>
		/// ワンタイムショップの表示期限が切れたかどうか.
		/// </summary>
		public bool isOneTimeShopExpired
		{
			get
			{
				// The comparison is strict, so a deadline equal to the current time still counts
				// as not expired.
				return this.oneTimeShopExpire < Beltelio.Util.DateTimeUtil.Now;
			}
		}

	}
}
