/*
 * Holds one push notification entry with an identifier, a title and a publish time, filled only
 * through the JSON attributes. Unlike the stream-capable records, it has no binary read or write
 * methods. The identifier field keeps an XORed form and the property converts it in both
 * directions. The title and time are stored as given.
 */
namespace Niku.Models.Data {
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Serialization;

	[Serializable]
	public abstract class DailyCampaignPushNotificationDataGenerated : AbstractEntity, DailyCampaignPushNotificationDataEntity {

		#region fields

		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;

		protected int _pushNotificationIdentifier;

		protected string _pushTitle;

		protected DateTime _publishAt;
		#endregion

		#region constructor

		public DailyCampaignPushNotificationDataGenerated() {}
		#endregion

		#region properties
		[JsonProperty("push_notification_identifier")]
		public virtual int pushNotificationIdentifier {
			get { return _pushNotificationIdentifier == 0 || _pushNotificationIdentifier == IntShieldValue ? _pushNotificationIdentifier : _pushNotificationIdentifier ^ IntShieldValue; }
			// 0 and the constant pass through unchanged. Any other identifier, such as 1, is
			// stored XORed (7327444) and restored by the getter.
			set { _pushNotificationIdentifier = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("push_title")]
		public virtual string pushTitle {
			get { return _pushTitle; }
			set { _pushTitle = value; }
		}

		/// <summary>
		/// When this type is loaded from JSON, publish_at is parsed by the named DateTimeConverter
		/// rather than by the serializer's default date handling.
		/// </summary>
		[JsonProperty("publish_at")]
		[JsonConverter(typeof(Niku.Models.Data.Response.DateTimeConverter))]
		public virtual DateTime publishAt {
			get { return _publishAt; }
			set { _publishAt = (value); }
		}
		#endregion

		#region static methods
		#endregion

		#region static properties
		/// <summary>
		/// Hides the inherited Null with one typed as the concrete class, taken from GetNullObject.
		/// isNull compares this instance to it with ==.
		/// </summary>
		public static new DailyCampaignPushNotificationData Null{ get { return GetNullObject<DailyCampaignPushNotificationData>(); } }
		public bool isNull { get { return this == Null; } }
		#endregion

		#region AOT compiler

		private void aotCompilerHint()
		{
			// AOT(Ahead-Of-Time)コンパイル対策
			// iOS 64bit(IL2CPPによるネイティブコンパイル)環境で
			// 	New<Type>() 時に以下のエラーで落ちる。
			// 	"ExecutionEngineException: Attempting to JIT compile method"
			//
			// 事前に IL2CPPコンパイラ に型情報を食わせる
			SortedDictionary<int, DailyCampaignPushNotificationData> hoge0 = new SortedDictionary<int, DailyCampaignPushNotificationData>();
			hoge0.Clear();
			SortedDictionary<string, DailyCampaignPushNotificationData> hoge1 = new SortedDictionary<string, DailyCampaignPushNotificationData>();
			hoge1.Clear();
		}
		#endregion
	}
}
