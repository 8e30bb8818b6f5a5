using UnityEngine;

/// <summary>
/// The swiping banner of MyPage. It shows at most PageDotCountMax banners, one page dot each; MyPage fills
/// the places its own banners leave with quest banners, and turns the swiping on once the page shows.
/// </summary>
public class MyPageBanner : AbstractSwipeBanner
{
    [SerializeField]
    private int pageDotCountMax = 5;

    public int PageDotCountMax { get { return pageDotCountMax; } }

    public void SetScrollSetting(bool isEnabled)
    {
        SetScroll(isEnabled);
    }
}
