/*
 * A lazily created singleton that holds a map from keys to modes compared against REAL (0) and
 * DUMMY (1); the read-only indexer returns REAL for any key the map lacks.
 */
using System;
using System.Collections.Generic;

namespace Niku.Service
{
	public class ServiceSetting
	{
		public const int REAL  = 0;
		public const int DUMMY = 1;

		/**
		 * Singleton
		 */
		private static ServiceSetting _instance;

		private Dictionary<String, int> setting;

		private ServiceSetting()
		{
			setting = new Dictionary<String, int>();
		}
		
		public static ServiceSetting Instance
		{
			get
			{				
				if(_instance == null)
				{
					_instance = new ServiceSetting();
				}
				return _instance;
			}
		}

		public int this[string key]
		{
			get
			{
				if (setting.ContainsKey(key))
				{
					return setting[key];
				}
				return REAL;
			}
		}
	}
}
