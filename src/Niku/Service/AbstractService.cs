/*
 * Base for service classes: a protected constructor and static shortcuts to the data managers,
 * retry tokens, page API and application logic singletons, each resolved on every access rather
 * than cached.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Logic.Backend;
using Niku.Models.Data;

namespace Niku.Service
{
	public class AbstractService {
		protected AbstractService() { }

		protected static MasterDataManager masterDataManager { get { return MasterDataManager.instance; } }
		protected static PlayerDataManager playerDataManager { get { return PlayerDataManager.instance; } }
		protected static SectionDataManager sectionDataManager { get { return SectionDataManager.instance; } }
		protected static RetryTokenManager retryTokenManager { get { return RetryTokenManager.instance; } }
		protected static MyPageApiManager myPageApiManager { get { return MyPageApiManager.instance; } }
		protected static ApplicationLogic instance { get { return ApplicationLogic.instance; } }
	}
}
