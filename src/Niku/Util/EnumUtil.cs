/*
 * Returns an enum type's values as a new list, or null when the type is not an enum.
 */
using System;
using System.Collections.Generic;

namespace Niku.Util {
	/// <summary>
	/// Enumのユーティリティクラス
	/// </summary>
    public class EnumUtil {
        /// <summary>
        /// 渡したEnumの要素リストを返す
        /// </summary>
        /// <returns>Enumの要素リスト</returns>
		public static List<T> GetValueList<T>() where T: struct {
	    	// Enumでない場合はnull
			Type t = typeof(T);
		    // The struct constraint still admits value types that are not enums, such as int.
		    if(!t.IsEnum) {
				return null;
			}
			
			T[] array = (T[])Enum.GetValues(t);
			return new List<T>(array);
	
		}	
	}

}
