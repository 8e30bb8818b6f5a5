/*
 * Shop product data extended with an enum view of its numeric type and timing helpers for one-time
 * items, which are measured against DateTimeUtil.Now.
 */
using System;
using System.Collections.Generic;

using Beltelio.Util;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	/// <summary>
	/// ショップの商品データ
	/// </summary>
	[Serializable]
	public class ShopData : ShopDataGenerated{

		public ShopData ()
		{
		}

		/// <summary>種別（0.通常,1.ビギナーセット,2.プレミアムセット）</summary>
		public enum ShopTypes
		{
			Normal = 0,
			BeginnerSet = 1,
			PremiumSet = 2,
			// 期間限定キャンペーン: CampaignBannerListItem shows its period
			Banner = 3
		}

		public static void SetDataList(List<ShopData> dataList)
		{	
		}

		public ShopTypes typeEnum 
		{
			get{
				// This is a plain cast, so a type outside 0–3 still yields an enum value without
				// error.
				return (ShopTypes)type;
			}
		}

		/// <summary>一回のみ販売終了までの残り時間 </summary>
		public TimeSpan remainOneTimeShop {
			get {
				// Becomes negative once the expiry has passed.
				return oneTimeShopExpire - DateTimeUtil.Now;
			}
		}
		/// <summary> 現在購入できるか </summary>
		public bool canBuyNow {
			get {
				// Items that are not one-time are always buyable. A one-time item stops being
				// buyable at the exact expiry moment, when the remaining time is zero.
				if (isOneTime && this.remainOneTimeShop <= TimeSpan.Zero) {
					return false;
				}
				return true;
			}
		}
	}
}
