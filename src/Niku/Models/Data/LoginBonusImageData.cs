/*
 * Selects login bonus images by type from the master rows open at the moment of the call. The
 * typed queries first filter with IsOpen and then by Type. GetDataByType returns the first
 * matching row, or builds a fallback instance with fixed values when none is open, so the caller
 * gets an instance rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class LoginBonusImageData : LoginBonusImageDataGenerated
    {
        public enum Type
        {
            Bibimba = 1,//びびんば
            BackGround = 2,//背景（みやび）
        }

        /// <summary>
        /// Unchecked cast of the raw type number; a number other than 1 or 2 matches neither named
        /// member.
        /// </summary>
        public Type typeEnum
        {
            get
            {
                return (Type)type;
            }
        }

        #region 静的メソッド

        public static void SetDataList(List<LoginBonusImageData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }

        public static LoginBonusImageData GetDataById(int id)
        {
            return masterDataManager.GetDataById<LoginBonusImageData>(id);
        }

        public static List<LoginBonusImageData> GetDataList()
        {
            return masterDataManager.GetIdDataList<LoginBonusImageData>();
        }
        
        /// <summary>
        /// Filters on every call: first by IsOpen, then by type. The result keeps the master list
        /// order.
        /// </summary>
        public static List<LoginBonusImageData> GetDataList(Type type)
        {
            List<LoginBonusImageData> results = GetDataList();
            results = results.FindAll(aData => aData.IsOpen());
            results = results.FindAll(aData => aData.typeEnum == type);
            return results;
        }

        /// <summary>
        /// Takes the first open row of the type, in master list order.
        /// </summary>
        public static LoginBonusImageData GetDataByType(Type type)
        {
            List<LoginBonusImageData> results = GetDataList();
            results = results.FindAll(aData => aData.IsOpen());
            results = results.FindAll(aData => aData.typeEnum == type);

            var ret = new LoginBonusImageData();
            if (results.Count > 0)
            {
                ret = results[0];
            }
            else
            {
                // With no open row, the new instance is filled with id 1, the Bibimba type,
                // platform 3, a fixed icon name and DateTime.MinValue for both start and end.
                if (type == Type.Bibimba)
                {
                    ret.id = 1;
                    ret.type = (int)Type.Bibimba;
                    ret.platform = 3;
                    ret.icon = "login_chara_00001";
                    ret.startAt = DateTime.MinValue;
                    ret.endAt = DateTime.MinValue;
                }
                else
                {
                    ret.id = 1;
                    ret.type = (int)Type.Bibimba;
                    ret.platform = 3;
                    ret.icon = "login_chara_00001";
                    ret.startAt = DateTime.MinValue;
                    ret.endAt = DateTime.MinValue;
                }
            }

            return ret;
        }
        #endregion
    }
}
