/*
 * Exposes the panel's serialized title label and web view area widget read-only; WebViewPageScene
 * anchors and sizes the web view from webViewArea.
 */
using Beltelio.Scene;
using UnityEngine;

public class WebViewPanel : BaseScript
{
    [SerializeField]
    private UILabel titleLabel = null;

    [SerializeField]
    private UIWidget webViewAreaWidget = null;

    public UILabel title
    {
        get
        {
            return titleLabel;
        }
    }

    public UIWidget webViewArea
    {
        get
        {
            return webViewAreaWidget;
        }
    }
}
