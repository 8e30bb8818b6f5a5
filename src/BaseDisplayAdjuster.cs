/// <summary>
/// 本番用スクリプト
/// TopSceneBundlePreloaderについている
/// </summary>
[UnityEngine.RequireComponent(typeof(UIRoot))]
public class BaseDisplayAdjuster : DisplayAdjuster
{
    private static BaseDisplayAdjuster instance = null;

    public override void Awake()
    {
        // Each Awake replaces the stored reference, so Readjust acts on the most recently awakened
        // adjuster.
        instance = this;
        base.Awake();
    }

    public static void Readjust()
    {
        // This fails if no instance has run Awake yet.
        instance.ExcecuteAdjust();
    }
}
