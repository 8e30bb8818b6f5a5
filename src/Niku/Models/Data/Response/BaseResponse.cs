/*
 * Holds a generic response wrapper with one untyped result, plus two Json.NET converters: one maps
 * bool to the integers 1 and 0, the other maps DateTime to whole seconds counted from the Unix
 * epoch.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Response {
	public class BaseResponse {
		public BaseResponse () {
		}

		public Object result { get; set; }
	}

	public class BoolConverter : JsonConverter {
		public BoolConverter () {
		}

		public override void WriteJson( JsonWriter writer, object value, JsonSerializer serializer ) {
			writer.WriteValue( (bool)value ? 1 : 0 );
		}

		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer ) {
			// Only a value whose text is exactly "1" reads as true; 0, 2 or any other text reads
			// as false.
			return reader.Value.ToString() == "1";
		}

		public override bool CanConvert( Type objectType ) {
			return objectType == typeof( bool );
		}
	}

	public class DateTimeConverter : JsonConverter {
		public DateTimeConverter () {
		}

		public static readonly DateTime UnixEpoch = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );

		public override void WriteJson( JsonWriter writer, object value, JsonSerializer serializer ) {
			// The cast drops fractional seconds, so a time 1.9 seconds after the epoch is written
			// as 1.
			long seconds = (long)( (DateTime)value ).Subtract( UnixEpoch ).TotalSeconds;
			writer.WriteValue( seconds );
		}

		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer ) {
			if( reader.Value == null ) {
				// A null token reads as the epoch itself rather than failing.
				return UnixEpoch;
			}
			long seconds = Convert.ToInt64( reader.Value );
			// Adds nine hours after converting, so 3600 reads as 1970-01-01 10:00 while the value
			// keeps Utc kind.
			DateTime dateTime = UnixEpoch.AddSeconds( seconds ).ToUniversalTime().AddHours( 9 );
			return dateTime;
		}

		public override bool CanConvert( Type objectType ) {
			return objectType == typeof( DateTime );
		}
	}
}
