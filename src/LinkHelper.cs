/*
 * Opens external pages behind a confirmation window. OpenWiki falls back to the default wiki
 * address and can record the wiki update time. It then shows the page in the in-app web view, or,
 * when the browser setting is on or viewSetting is false, asks first and opens the system browser.
 * Both wiki paths send an app log through SendLog unless sendLog is false. OpenLink and the
 * coliseum link open their URLs only after OK is pressed.
 */
using UnityEngine;
using Niku.Service;
using Niku.Models.Data;

public static class LinkHelper
{
    private const int loggerType = 1;
    private const string wikiUrl = "https://xn--nck4eqcb4308dnjuak0r.gamematome.jp/game/967/wiki/";

    /// <summary>
    /// 攻略wikiページを開く
    ///  ※wikiのブラウザー設定でページを出しわけ
    /// </summary>
    public static void OpenWiki(System.Action onOK = null, bool isUpdateWikiTime = false, bool viewSetting = true, string url = "", bool sendLog = true, int questType = 0, StageData stageData = null)
    {
        if (string.IsNullOrEmpty(url))
        {
            // A null or empty url falls back to the default wiki address.
            url = LinkHelper.wikiUrl;
        }
        if (isUpdateWikiTime)
        {
            MyPageApiManager.wikiUpdateTime = MyPageApiManager.instance.mypageResponse.wikiUpdatedAt;
        }

        // 設定：アプリ内表示
        if (!SettingsManager.instance.wikiBrowserEnable && viewSetting)
        {
            // The in-app path logs at once and returns without calling onOK; onOK runs only in the
            // browser path, after OK.
            SendLog(url, sendLog, questType, stageData);
            WebViewPageScene.Show("攻略wiki", url);
            return;
        }

        // 設定：WEBブラウザー
        OpenWiki(url, onOK, isUpdateWikiTime, sendLog, questType, stageData);
    }

    private static void SendLog(string url = "", bool sendLog = true, int questType = 0, StageData stageData = null)
    {
        if (sendLog)
        {
            int stageId = 0;
            if (stageData != null)
            {
                stageId = stageData.id;
            }
            // stageId stays 0 when no stage data is given, and loggerType 1 is sent as the first
            // argument of every wiki log.
            SystemServiceGenerated.New().AppLog(loggerType, url, questType, stageId, null);
        }
    }

    /// <summary>
    /// A private overload that takes the address first; the public OpenWiki reaches it because its
    /// first argument is a string. Logging waits until OK, so cancelling sends nothing.
    /// </summary>
    private static void OpenWiki(string linkAddress, System.Action onOK = null, bool isUpdateWikiTime = false, bool sendLog = true, int questType = 0, StageData stageData = null)
    {
        MessageWindowScene.Open(
               "注意",
               "これから先は外部サービスに移動します。", new Button.Params("キャンセル", null), new Button.Params("OK", () =>
               {
                   LinkHelper.SendLog(linkAddress, sendLog, questType, stageData);
                   Application.OpenURL(linkAddress);
                   onOK.Call();
               }), null, null, true, false);
    }

    public static void OpenLink(string linkAddress, System.Action onOK = null, System.Action beforeOpenUrl = null)
    {
        InternalOpenWindow(() => {
            // Scene遷移してから外部遷移しないとシーンバックできない問題対応で追加
            // for android
            beforeOpenUrl.Call();
            Application.OpenURL(linkAddress);

            onOK.Call();
        });
    }

    /// <summary>
    /// 外部サイトへの誘導ウィンドウを表示する。
    /// </summary>
    /// <param name="onOK">OKボタン押下時に呼ばれるコールバック</param>
    public static void InternalOpenWindow(System.Action onOK)
    {
        // ウィンドウを開く
        MessageWindowScene.Open(
               "注意",
               "これから先は外部サービスに移動します。", new Button.Params("キャンセル", null), new Button.Params("OK", () =>
               {
                   // Cancel is given a null callback, so only OK reaches onOK.
                   onOK.Call();
               }), null, null, false, false);
    }

    // コロシアムの詳しい説明ページを開く
    public static void OpenColiseumTutorialWiki()
    {

        MessageWindowScene.Open(
               "確認",
               "さらに詳しいコロシアムの\n説明を確認しますか？",
               new Button.Params("キャンセル", null),
               new Button.Params("OK", () =>
               {
                   Application.OpenURL("https://bit.ly/1sA2UP4");
               }),
               null, null, false, false);
    }
}
