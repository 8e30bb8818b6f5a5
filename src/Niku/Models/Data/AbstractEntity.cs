/*
 * Base for data entities: gives subclasses the shared data manager singletons, a lazily created
 * per-type empty instance used as a null object, and a deep copy through a JSON round trip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class AbstractEntity {
		/// <summary>
		/// Keyed by the type's simple Name; one instance is created on first request per name and
		/// reused afterwards.
		/// </summary>
		private static Dictionary<string, object> nullObjectContainer = new Dictionary<string, object>();

		public static T GetNullObject<T>() where T : AbstractEntity, new() {
			if (! nullObjectContainer.ContainsKey(typeof(T).Name)) {
				nullObjectContainer[typeof(T).Name] = new T();
			}
			return (T)nullObjectContainer[typeof(T).Name];
		}

		/// <summary>
		/// Plain null here; subclasses such as AbilityData hide it with their cached empty
		/// instance.
		/// </summary>
		public static AbstractEntity Null {
			get { return null; }
		}

		public bool isNull {
			get { return this == Null; }
		}

		protected static MasterDataManager masterDataManager { get { return MasterDataManager.instance; } }
		protected static PlayerDataManager playerDataManager { get { return PlayerDataManager.instance; } }
		protected static SectionDataManager sectionDataManager { get { return SectionDataManager.instance; } }

		/// <summary>
		/// Copies only what Json.NET serializes; any exception is swallowed and null is returned,
		/// so callers must check the result.
		/// </summary>
		public T Clone<T>() where T : AbstractEntity {
			T clone = null;
			try {
				// Object -> JSON
				string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(this);
				// JSON -> Object
				clone = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jsonString);
			}
			catch {
			}
			return clone;
		}
	}
}
