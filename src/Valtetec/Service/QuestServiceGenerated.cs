/*
 * Declares quest operations as abstract methods with success and failure delegates, each mirrored
 * by an overload that supplies an empty failure delegate. QuestStart, QuestContinue and
 * QuestGiveup all take a questHash string, while QuestInit and QuestClear do not. The class stores
 * nothing between calls, so callers must carry any hash themselves from one call to the next.
 */
using UnityEngine;
using Valtetec.Models.Data;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;

namespace Valtetec.Service
{
	public abstract class QuestServiceGenerated : AbstractService
	{
		public static QuestService New ()
		{
			return new QuestService();
		}

        public delegate void OnSuccessHelpers(HelpersResponse response);
        public delegate void OnFailureHelpers(ErrorData error);
        public abstract void Helpers(int stageId, OnSuccessHelpers onSuccess, OnFailureHelpers onFailure);
		public void Helpers(int stageId, OnSuccessHelpers onSuccess)
		{
            Helpers(stageId, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessQuestInit(QuestInitResponse response);
        public delegate void OnFailureQuestInit(ErrorData error);
        /// <summary>
        /// helperId is a long while the other ids are int. returnMatch is a plain bool forwarded
        /// unchanged by the short overload.
        /// </summary>
        public abstract void QuestInit(int currentDeckId, int stageId, long helperId, bool returnMatch, OnSuccessQuestInit onSuccess, OnFailureQuestInit onFailure);
		public void QuestInit(int currentDeckId, int stageId, long helperId, bool returnMatch, OnSuccessQuestInit onSuccess)
		{
            QuestInit(currentDeckId, stageId, helperId, returnMatch, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessQuestStart(QuestStartResponse response);
        public delegate void OnFailureQuestStart(ErrorData error);
        /// <summary>
        /// questHash is not kept by this class, so the caller must supply it again on each call
        /// that takes it.
        /// </summary>
        public abstract void QuestStart(string questHash, string startToken, OnSuccessQuestStart onSuccess, OnFailureQuestStart onFailure);
		public void QuestStart(string questHash, string startToken, OnSuccessQuestStart onSuccess)
		{
            QuestStart(questHash, startToken, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessQuestContinue(QuestContinueResponse response);
        public delegate void OnFailureQuestContinue(ErrorData error);
        /// <summary>
        /// QuestContinue and QuestGiveup both take roundId alongside questHash, but here
        /// continueToken sits between them. Positional arguments must therefore be matched
        /// carefully when switching between the two.
        /// </summary>
        public abstract void QuestContinue(string questHash, string continueToken, int roundId, OnSuccessQuestContinue onSuccess, OnFailureQuestContinue onFailure);
		public void QuestContinue(string questHash, string continueToken, int roundId, OnSuccessQuestContinue onSuccess)
		{
            QuestContinue(questHash, continueToken, roundId, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessQuestGiveup(QuestGiveupResponse response);
        public delegate void OnFailureQuestGiveup(ErrorData error);
        public abstract void QuestGiveup(string questHash, int roundId, OnSuccessQuestGiveup onSuccess, OnFailureQuestGiveup onFailure);
		public void QuestGiveup(string questHash, int roundId, OnSuccessQuestGiveup onSuccess)
		{
            QuestGiveup(questHash, roundId, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessQuestClear(QuestClearResponse response);
        public delegate void OnFailureQuestClear(ErrorData error);
        /// <summary>
        /// QuestClear takes a single clearData string and no questHash parameter.
        /// </summary>
        public abstract void QuestClear(string clearData, OnSuccessQuestClear onSuccess, OnFailureQuestClear onFailure);
		public void QuestClear(string clearData, OnSuccessQuestClear onSuccess)
		{
            QuestClear(clearData, onSuccess, delegate(ErrorData error) {});
		}
	}
}
