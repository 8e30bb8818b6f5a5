/*
 * Receives the iOS Twitter share result by name from the native side, as a string code. Codes 1, 0
 * and others differ only in the log message. A non-negative code goes to the stored callback,
 * while a negative code shows a missing-account error instead. The callback is cleared afterwards,
 * so each registration is used once.
 */
using UnityEngine;

public class ShareCompleteHandler : MonoBehaviour {

    public static ShareCompleteHandler instance
    {
        get
        {
            return SingletonComponentContainer.GetInstance<ShareCompleteHandler>();
        }
    }

    /// <summary>
    /// Set by IOSShareTwitterByOSNative just before the native share call.
    /// </summary>
    public System.Action<int> onCompleteIOSShareTwitterByOSNative;

    /// <summary>
    /// Shareの完了をキャッチします.
    /// iOSで呼ばれます
    /// </summary>
    /// <param name="result">Result.</param>
    public void OnCompleteIOSShareTwitterByOSNative(string result)
    {
        var code = int.Parse(result);
        DebugScreen.Log(name + "#OnCompleteIOSShareTwitterByOSNative resultCode:" + code);
        if (code == 1)
        {
            DebugScreen.Log("投稿完了 result:" + result);
        }
        else if (code == 0)
        {
            DebugScreen.Log("投稿キャンセル result:" + result);
        }
        else
        {
            DebugScreen.Log("投稿エラー result:" + result);
        }

        if (code >= 0)
        { 
            onCompleteIOSShareTwitterByOSNative.Call(int.Parse(result));
        }
        else
        {
            string title = "エラー";
            string message = "Twitterアカウントが設定されていません。\n" +
                "端末の「設定」>「Twitter」でアカウントを設定してください。";
            MessageWindowScene.Open(title, message, 
                new Button.Params("閉じる"), null, null, null, false, false);
        }

        onCompleteIOSShareTwitterByOSNative = null;
    }
}
