/*
 * Adds lookups over the inherited gachas lists: friend gachas from gachas.normal by pull count,
 * and special or 11-pull special gachas from gachas.payment. Each lookup falls back to its list's
 * first element when nothing matches.
 */
using System;
using Newtonsoft.Json;
using Niku.Models.Data;

/// ガチャ一覧のレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public class GachaListResponse : GachaListResponseGenerated {
		//=====================================================
		/** コンストラクター */
		public GachaListResponse() {}
		
		//=====================================================
		/** 友情ガチャの内容 */
		public GachaData friendGachaData {
			get {
				return GetFriendGachaData(1);
			}
		}

		/** 特別ガチャの内容 */
		public GachaData specialGachaData {
			get {
				return GetPaymentGachaData(GachaData.Type.Special);
			}
		}

		/** 特別ガチャ(11連)の内容 */
		public GachaData special11RenGachaData {
			get {
				return GetPaymentGachaData(GachaData.Type.Special11Ren);
			}
		}
		
		//=====================================================
		/**
		 * 友情ガチャを引いた数に対したパラメータを取得
		 * ex: GetFriendGachaData(1)：友情ガチャを1回引いた場合のパラメータを返す
		 * @param amount
		 * @return GachaData 友情ガチャのパラメータ
		 */
		public GachaData GetFriendGachaData(int amount) {
			GachaData ret = gachas.normal.Find(delegate(GachaData aData) {
				return aData.gachaTypeEnum == GachaData.Type.Friend && aData.amount == amount;
			});
			
			// With no match, the first normal entry is returned even if it is not a Friend gacha,
			// so the list needs at least one element. For example, with entries Friend×10 then
			// Friend×1, an amount of 1 returns the second entry and 5 returns the first.
			ret = (ret != null) ? ret : gachas.normal[0];
			
			return ret;
		}

		/// <summary>
		/// ガチャタイプによって、取得元GachaDataを判定して、GachaDataを返す。
		/// </summary>
		/// <param name='gachaType'>
		/// ガチャタイプ（GachaData.Typeで定義）。
		/// </param>
		private GachaData GetPaymentGachaData(GachaData.Type gachaType) {
			GachaData ret = gachas.payment.Find(delegate(GachaData aData) {
				return aData.gachaTypeEnum == gachaType;
			});
			
			ret = (ret != null) ? ret : gachas.payment[0];
			
			return ret;
		}
	}
}
