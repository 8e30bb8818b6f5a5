/*
 * Medal exchange rows whose numeric type is read as a MedalType. It also maps a banner type to the
 * medal type value it exchanges with.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[Serializable]
	public class MedalExchangeData : MedalExchangeDataGenerated
	{
		public enum MedalType
		{
			Kin = 1,
			Niku = 2,
		}
		public MedalType medalTypeEnum{
			get{
				// The cast is unchecked, so a type other than 1 or 2 gives an unnamed MedalType
				// value.
				return (MedalType)type;
			}
		}

		public static void SetDataList(List<MedalExchangeData> dataList)
		{
			masterDataManager.SetDataListById<MedalExchangeData>(dataList);
		}

		public static List<MedalExchangeData> GetDataList()
		{
			return masterDataManager.GetIdDataList<MedalExchangeData>();
		}

		public static int GetMedalType(BannerData.Type bannerType){
			// Kin is the default, so any banner type other than the two cases below yields 1.
			int type = (int)MedalType.Kin;
			switch (bannerType) {
			case BannerData.Type.Coliseum:
				type = (int)MedalType.Kin;
				break;
			case BannerData.Type.NikuMedalMenu:
				type = (int)MedalType.Niku;
				break;
			}
			return type;
		}
	}
}
