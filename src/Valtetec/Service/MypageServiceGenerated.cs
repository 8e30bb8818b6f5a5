/*
 * Declares the callback contract for the mypage, message box, mission, hero box, stamina, panel
 * mission and return match operations. Every operation pairs an abstract method, whose arguments
 * and two delegates a subclass must handle, with an overload that forwards the same arguments plus
 * an empty failure delegate. No state is held here, so each call is independent. New returns a
 * fresh MypageService on every call rather than a shared instance.
 */
using UnityEngine;
using Valtetec.Models.Data;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;

namespace Valtetec.Service
{
	public abstract class MypageServiceGenerated : AbstractService
	{
		/// <summary>
		/// Creates a new object per call; nothing in this class caches it, so two callers get
		/// separate instances.
		/// </summary>
		public static MypageService New ()
		{
			return new MypageService();
		}

        public delegate void OnSuccessMypage(MypageResponse response);
        public delegate void OnFailureMypage(ErrorData error);
        public abstract void Mypage(OnSuccessMypage onSuccess, OnFailureMypage onFailure);
		/// <summary>
		/// Any ErrorData handed to the substituted failure delegate is discarded, so a caller of
		/// this overload gets no failure signal.
		/// </summary>
		public void Mypage(OnSuccessMypage onSuccess)
		{
            Mypage(onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessMessageBox(MessageBoxResponse response);
        public delegate void OnFailureMessageBox(ErrorData error);
        public abstract void MessageBox(OnSuccessMessageBox onSuccess, OnFailureMessageBox onFailure);
		public void MessageBox(OnSuccessMessageBox onSuccess)
		{
            MessageBox(onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessMessageBoxRead(MessageBoxReadResponse response);
        public delegate void OnFailureMessageBoxRead(ErrorData error);
        /// <summary>
        /// MessageBoxRead takes a single int id, while the multi-read and remove operations below
        /// take their ids as one string. This class imposes no format on that string.
        /// </summary>
        public abstract void MessageBoxRead(int id, OnSuccessMessageBoxRead onSuccess, OnFailureMessageBoxRead onFailure);
		public void MessageBoxRead(int id, OnSuccessMessageBoxRead onSuccess)
		{
            MessageBoxRead(id, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessMessageBoxMultiRead(MessageBoxMultiReadResponse response);
        public delegate void OnFailureMessageBoxMultiRead(ErrorData error);
        /// <summary>
        /// ids is forwarded as-is by the short overload; this class neither splits nor validates
        /// it, so an empty or null string reaches the implementation unchanged.
        /// </summary>
        public abstract void MessageBoxMultiRead(string ids, OnSuccessMessageBoxMultiRead onSuccess, OnFailureMessageBoxMultiRead onFailure);
		public void MessageBoxMultiRead(string ids, OnSuccessMessageBoxMultiRead onSuccess)
		{
            MessageBoxMultiRead(ids, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessMessageBoxRemove(MessageBoxRemoveResponse response);
        public delegate void OnFailureMessageBoxRemove(ErrorData error);
        public abstract void MessageBoxRemove(string ids, OnSuccessMessageBoxRemove onSuccess, OnFailureMessageBoxRemove onFailure);
		public void MessageBoxRemove(string ids, OnSuccessMessageBoxRemove onSuccess)
		{
            MessageBoxRemove(ids, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessMission(MissionResponse response);
        public delegate void OnFailureMission(ErrorData error);
        public abstract void Mission(int missionType, OnSuccessMission onSuccess, OnFailureMission onFailure);
		public void Mission(int missionType, OnSuccessMission onSuccess)
		{
            Mission(missionType, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessMissionReward(MissionRewardResponse response);
        public delegate void OnFailureMissionReward(ErrorData error);
        /// <summary>
        /// MissionReward pairs missionType with id, and MissionAchieve pairs it with missionId.
        /// Both pass missionType first, so swapping the two ints at a call site still compiles but
        /// sends different values.
        /// </summary>
        public abstract void MissionReward(int missionType, int id, OnSuccessMissionReward onSuccess, OnFailureMissionReward onFailure);
		public void MissionReward(int missionType, int id, OnSuccessMissionReward onSuccess)
		{
            MissionReward(missionType, id, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessMissionAchieve(MissionAchieveResponse response);
        public delegate void OnFailureMissionAchieve(ErrorData error);
        public abstract void MissionAchieve(int missionType, int missionId, OnSuccessMissionAchieve onSuccess, OnFailureMissionAchieve onFailure);
		public void MissionAchieve(int missionType, int missionId, OnSuccessMissionAchieve onSuccess)
		{
            MissionAchieve(missionType, missionId, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessHeroBoxExtend(HeroBoxExtendResponse response);
        public delegate void OnFailureHeroBoxExtend(ErrorData error);
        /// <summary>
        /// extendToken and crystalAmount travel together to the implementation. The short overload
        /// adds no check on crystalAmount, so zero or negative values pass through.
        /// </summary>
        public abstract void HeroBoxExtend(string extendToken, int crystalAmount, OnSuccessHeroBoxExtend onSuccess, OnFailureHeroBoxExtend onFailure);
		public void HeroBoxExtend(string extendToken, int crystalAmount, OnSuccessHeroBoxExtend onSuccess)
		{
            HeroBoxExtend(extendToken, crystalAmount, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessStaminaHeal(StaminaHealResponse response);
        public delegate void OnFailureStaminaHeal(ErrorData error);
        /// <summary>
        /// StaminaHeal, like ExchangeReturnMatch below, takes a single token string, which its
        /// overload forwards untouched.
        /// </summary>
        public abstract void StaminaHeal(string staminaToken, OnSuccessStaminaHeal onSuccess, OnFailureStaminaHeal onFailure);
		public void StaminaHeal(string staminaToken, OnSuccessStaminaHeal onSuccess)
		{
            StaminaHeal(staminaToken, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessPanelMissionAchieve(PanelMissionAchieveResponse response);
        public delegate void OnFailurePanelMissionAchieve(ErrorData error);
        public abstract void PanelMissionAchieve(int panelMissionId, OnSuccessPanelMissionAchieve onSuccess, OnFailurePanelMissionAchieve onFailure);
		public void PanelMissionAchieve(int panelMissionId, OnSuccessPanelMissionAchieve onSuccess)
		{
            PanelMissionAchieve(panelMissionId, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessExchangeReturnMatch(ExchangeReturnMatchResponse response);
        public delegate void OnFailureExchangeReturnMatch(ErrorData error);
        /// <summary>
        /// Like every other operation in this class, the short overload here is only a shorthand
        /// and holds no logic of its own.
        /// </summary>
        public abstract void ExchangeReturnMatch(string returnMatchToken, OnSuccessExchangeReturnMatch onSuccess, OnFailureExchangeReturnMatch onFailure);
		public void ExchangeReturnMatch(string returnMatchToken, OnSuccessExchangeReturnMatch onSuccess)
		{
            ExchangeReturnMatch(returnMatchToken, onSuccess, delegate(ErrorData error) {});
		}
	}
}
