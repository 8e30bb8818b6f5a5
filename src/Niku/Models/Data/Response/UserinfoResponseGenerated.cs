/*
 * Abstract JSON model for a user info response that carries a PlayerLargeData under the "player"
 * key. It holds no masked fields. Null and isNull give a reference-based null-object check.
 * aotCompilerHint exists only to name SortedDictionary types keyed by int and by string over
 * UserinfoResponse.
 */
using System.Collections.Generic;
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class UserinfoResponseGenerated : AbstractEntity, UserinfoResponseEntity
	{
		///<summary>無効値: 7327445 再抽選値</summary>
		private const int IntShieldValue = 7327445;
		///<summary>無効値: 52964169515137147 再抽選値</summary>
		private const long LongShieldValue = 52964169515137147;

		public UserinfoResponseGenerated()
		{
		}

		[Newtonsoft.Json.JsonProperty("player")]
		public virtual PlayerLargeData player
		{
			get { return _player; }
			set { _player = value; }
		}
		/// <summary>
		/// Stays null until it is set or deserialized. Its type is PlayerLargeData, unlike the
		/// PlayerNormalData used by the other responses here.
		/// </summary>
		protected PlayerLargeData _player;

		/// <summary>
		/// Returns the object that GetNullObject gives for UserinfoResponse.
		/// </summary>
		public static UserinfoResponse Null
		{
			get { return (Niku.Models.Data.Response.UserinfoResponse.GetNullObject<Niku.Models.Data.Response.UserinfoResponse>()); }
		}

		/// <summary>
		/// Compares by reference, so only the instance that Null returns reads true.
		/// </summary>
		public bool isNull
		{
			get { return System.Object.ReferenceEquals(this, Null); }
		}

		/// <summary>AotCompiler用(実際には呼び出すことはなく、実装する際にジェネリッククラスが探索できるように記載)</summary>
		private void aotCompilerHint()
		{
			// ※同名メソッドがあった場合には正しく処理できないため、注意
			// ※ジェネリック自体をAot用に修正した場合には、どのようにジェネリックを参照しているかで上手くいかなくなる可能性があるため、逐次モニタリングが必要とされる
			//----------------------------
			// Aot用
			// 目的はジェネリックの定義者とジェネリックの型名が同じ場所にあればいいってことか
			// スクリプト実行時にJITに実際にジェネリッククラスを作らすことができれば不要らしい。 
			var itsEntityIdSortedDictionary = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.Response.UserinfoResponse>();
			// Clear only keeps the local in use. The method exists to name the closed generic
			// type.
			itsEntityIdSortedDictionary.Clear();
			var itsUuidSortedDictionary = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.Response.UserinfoResponse>();
			itsUuidSortedDictionary.Clear();
		}
	}
}
