/*
 * Declares the request contract for two equipment operations. Each operation has a typed success
 * delegate, an ErrorData failure delegate, an abstract method that takes both callbacks, and a
 * shorter overload that forwards to it with a failure callback whose body is empty.
 */
using UnityEngine;
using Niku.Util;
using Niku.Models.Data;
using Niku.Models.Data.Response;

namespace Niku.Service{
public abstract class EquipmentServiceGenerated : AbstractService
{

    public delegate void OnSuccessEquipLottery(EquipLotteryResponse response);
    public delegate void OnFailureEquipLottery(ErrorData error);

    public delegate void OnSuccessEquipUpdate(EquipUpdateResponse response);
    public delegate void OnFailureEquipUpdate(ErrorData error);

    /// <summary>
    /// Returns a newly constructed EquipmentService on every call; no instance is shared between
    /// callers.
    /// </summary>
    public static EquipmentService New()
    {
        return new EquipmentService();
    }

    /// <summary>
    /// 孤島の祠抽選
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void EquipLottery(string lotteryToken, long targetPlayerHeroId, int equipmentId, int equipmentMaterialNumber, string resourcePlayerHeroIds, int lotteryResult, OnSuccessEquipLottery onSuccess)
    {
        // All six request values are forwarded by position, in their declared order.
        // resourcePlayerHeroIds is passed as one string, and any failure reaches only the empty
        // delegate.
        this.EquipLottery(lotteryToken, targetPlayerHeroId, equipmentId, equipmentMaterialNumber, resourcePlayerHeroIds, lotteryResult, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// 孤島の祠抽選
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void EquipLottery(string lotteryToken, long targetPlayerHeroId, int equipmentId, int equipmentMaterialNumber, string resourcePlayerHeroIds, int lotteryResult, OnSuccessEquipLottery onSuccess, OnFailureEquipLottery onFailure);

    /// <summary>
    /// 孤島の祠アップデート
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void EquipUpdate(string updateToken, int targetSlot, OnSuccessEquipUpdate onSuccess)
    {
        // Forwards updateToken and targetSlot unchanged; targetSlot gets no range check here.
        this.EquipUpdate(updateToken, targetSlot, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// 孤島の祠アップデート
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void EquipUpdate(string updateToken, int targetSlot, OnSuccessEquipUpdate onSuccess, OnFailureEquipUpdate onFailure);

} //end class EquipmentServiceGenerated
}
