/*
 * Declares the request contract for gacha listing and drawing. As in the other service bases, each
 * request pairs a typed success delegate with an ErrorData failure delegate. An abstract method
 * takes both callbacks, and a convenience overload forwards to it with a failure delegate whose
 * body is empty. The three listing requests carry no arguments beyond their callbacks, while the
 * two draw requests carry identical value parameters apart from the leading ID.
 */
using UnityEngine;
using Niku.Util;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Valtetec.Models.Data.Response;

namespace Niku.Service{
public abstract class GachaServiceGenerated : AbstractService
{

    /// <summary>
    /// Each success delegate fixes the response type a request yields; the failure delegates all
    /// take ErrorData.
    /// </summary>
    public delegate void OnSuccessGachaList(GachaListResponse response);
    public delegate void OnFailureGachaList(ErrorData error);

    public delegate void OnSuccessGachaMultiList(GachaMultiListResponse response);
    public delegate void OnFailureGachaMultiList(ErrorData error);

    public delegate void OnSuccessGachaDraw(GachaDrawResponse response);
    public delegate void OnFailureGachaDraw(ErrorData error);

    public delegate void OnSuccessGachaListTicket(GachaListTicketResponse response);
    public delegate void OnFailureGachaListTicket(ErrorData error);

    public delegate void OnSuccessGachaDrawStep(GachaDrawStepResponse response);
    public delegate void OnFailureGachaDrawStep(ErrorData error);

    /// <summary>
    /// Builds a fresh GachaService on each call, with nothing cached between calls.
    /// </summary>
    public static GachaService New()
    {
        return new GachaService();
    }

    /// <summary>
    /// ガチャリスト情報一覧
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void GachaList(OnSuccessGachaList onSuccess)
    {
        // Only the callbacks are passed, so nothing request-specific is forwarded. A failed
        // request goes unreported to a caller using this overload.
        this.GachaList(onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// ガチャリスト情報一覧
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void GachaList(OnSuccessGachaList onSuccess, OnFailureGachaList onFailure);

    /// <summary>
    /// 複数回ガチャのリスト情報
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void GachaMultiList(OnSuccessGachaMultiList onSuccess)
    {
        // Same callback-only shape as GachaList, but it routes to a separate abstract method and
        // yields GachaMultiListResponse.
        this.GachaMultiList(onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// 複数回ガチャのリスト情報
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void GachaMultiList(OnSuccessGachaMultiList onSuccess, OnFailureGachaMultiList onFailure);

    /// <summary>
    /// ガチャ：抽選
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void GachaDraw(int gachaId, string drawToken, int isProtectedFour, int isProtectedFive, int gachaResult, OnSuccessGachaDraw onSuccess)
    {
        // isProtectedFour and isProtectedFive are ints rather than bools, so whatever integer the
        // caller supplies, such as 0 or 1, is forwarded unchanged without validation.
        this.GachaDraw(gachaId, drawToken, isProtectedFour, isProtectedFive, gachaResult, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// ガチャ：抽選
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void GachaDraw(int gachaId, string drawToken, int isProtectedFour, int isProtectedFive, int gachaResult, OnSuccessGachaDraw onSuccess, OnFailureGachaDraw onFailure);

    /// <summary>
    /// ガチャ券一覧を取得
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void GachaListTicket(OnSuccessGachaListTicket onSuccess)
    {
        // Callback-only like the other listing requests; errors are dropped by the empty delegate.
        this.GachaListTicket(onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// ガチャ券一覧を取得
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void GachaListTicket(OnSuccessGachaListTicket onSuccess, OnFailureGachaListTicket onFailure);

    /// <summary>
    /// 石床ガチャ：抽選
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    public void GachaDrawStep(int gachaStepId, string drawToken, int isProtectedFour, int isProtectedFive, int gachaResult, OnSuccessGachaDrawStep onSuccess)
    {
        // Mirrors GachaDraw argument for argument except that gachaStepId replaces gachaId. Both
        // therefore forward five values in the same positional order.
        this.GachaDrawStep(gachaStepId, drawToken, isProtectedFour, isProtectedFive, gachaResult, onSuccess, delegate(ErrorData error) {
            
        });
    }
    /// <summary>
    /// 石床ガチャ：抽選
    /// </summary>
    /// <param name="onSuccess">Success function.</param>
    /// <param name="onFailure">Failure function.</param>
    public abstract void GachaDrawStep(int gachaStepId, string drawToken, int isProtectedFour, int isProtectedFive, int gachaResult, OnSuccessGachaDrawStep onSuccess, OnFailureGachaDrawStep onFailure);

} //end class GachaServiceGenerated
}
