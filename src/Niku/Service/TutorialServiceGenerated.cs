/*
 * Declares the callback contract for three requests. Each request has a short overload that
 * forwards its arguments to an abstract full overload with a do-nothing failure handler, and the
 * subclass carries out the request. No state is kept between the three calls, so any value passed
 * from one step to the next travels through the caller.
 */
using Niku.Models.Data;
using Niku.Models.Data.Response;

namespace Niku.Service
{
	public abstract class TutorialServiceGenerated : AbstractService
	{
		public delegate void OnSuccessTutorialInit(TutorialInitResponse response);
		public delegate void OnFailureTutorialInit(ErrorData error);
		
		/// <summary>
		/// stageId is forwarded unchanged. With this overload, a failed init gives the caller no
		/// callback at all.
		/// </summary>
		public void TutorialInit(int stageId, OnSuccessTutorialInit onSuccess)
		{
			TutorialInit(stageId, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void TutorialInit(int stageId, OnSuccessTutorialInit onSuccess, OnFailureTutorialInit onFailure);
		
		public delegate void OnSuccessTutorialStart(TutorialStartResponse response);
		public delegate void OnFailureTutorialStart(ErrorData error);
		
		/// <summary>
		/// questHash and startToken are forwarded unchanged; this class neither derives nor checks
		/// either string.
		/// </summary>
		public void TutorialStart(string questHash, string startToken, OnSuccessTutorialStart onSuccess)
		{
			TutorialStart(questHash, startToken, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void TutorialStart(string questHash, string startToken, OnSuccessTutorialStart onSuccess, OnFailureTutorialStart onFailure);
		
		public delegate void OnSuccessTutorialClear(TutorialClearResponse response);
		public delegate void OnFailureTutorialClear(ErrorData error);
		
		/// <summary>
		/// clearData is a single string passed through as given. Swallowed failures here leave the
		/// caller with no way to tell that clearing did not succeed.
		/// </summary>
		public void TutorialClear(string clearData, OnSuccessTutorialClear onSuccess)
		{
			TutorialClear(clearData, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void TutorialClear(string clearData, OnSuccessTutorialClear onSuccess, OnFailureTutorialClear onFailure);
		
		/// <summary>
		/// Returns a new TutorialService on every call, with nothing cached.
		/// </summary>
		public static TutorialService New()
		{	
			return new TutorialService();
		}
		
	}
}
