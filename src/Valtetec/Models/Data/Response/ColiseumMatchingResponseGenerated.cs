/*
 * Carries what the coliseum matching step hands back: the actor group number, the room ID and
 * token, and an extra key string. The actor group is an int masked with IntShieldValue through its
 * property, while the three strings are stored as given. Json.NET binds each member by its
 * snake_case key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// コロシアムの戦闘の相手を探すのレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class ColiseumMatchingResponseGenerated : AbstractEntity, ColiseumMatchingResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected int _actorGroup; /** カード配置する陣営番号（0～3 | ※通常は0固定） */
		protected string _roomId; /** 部屋ID */
		protected string _roomToken; /** 部屋トークン */
		protected string _key; /** アクターとバトル情報で陣営毎に異なる文字列を使用しているので、キーの付加情報 */
		
		//=====================================================
		/** コンストラクター */
		public ColiseumMatchingResponseGenerated() {}
		
		/** カード配置する陣営番号（0～3 | ※通常は0固定） */
		[JsonProperty("actor_group")]
		public virtual int actorGroup {
			set {
				// Group 2 is stored as 2 ^ IntShieldValue and returned as 2. Values outside 0 to 3
				// are not rejected here.
				_actorGroup = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_actorGroup == 0 || _actorGroup == IntShieldValue) ? _actorGroup : (_actorGroup ^ IntShieldValue);
			}
		}
		
		/** 部屋ID */
		[JsonProperty("room_id")]
		public virtual string roomId {
			set {
				_roomId = value;
			}
			get {
				return _roomId;
			}
		}
		
		/** 部屋トークン */
		[JsonProperty("room_token")]
		public virtual string roomToken {
			set {
				// The token and the other strings keep null or empty values exactly as received.
				_roomToken = value;
			}
			get {
				return _roomToken;
			}
		}
		
		/** アクターとバトル情報で陣営毎に異なる文字列を使用しているので、キーの付加情報 */
		[JsonProperty("key")]
		public virtual string key {
			set {
				_key = value;
			}
			get {
				return _key;
			}
		}
		
		//=====================================================
		public static ColiseumMatchingResponse Null {get{ return GetNullObject<ColiseumMatchingResponse>(); }}
		
		/// <summary>
		/// True only when == matches this instance with the shared ColiseumMatchingResponse null
		/// object.
		/// </summary>
		public bool isNull {get{ return this == Null; }}
		
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumMatchingResponse =
				new System.Collections.Generic.SortedDictionary<int, ColiseumMatchingResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumMatchingResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumMatchingResponse =
				new System.Collections.Generic.SortedDictionary<string, ColiseumMatchingResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumMatchingResponse.Clear();
		}
	}
}
