/*
 * Holds one carousel slot's banner entry and its position (previous, current or next). A click
 * passes bannerData to onClickBanner, and a press-down raises onBannerPress. The end of a drag
 * plays a sound effect.
 */
using Niku.Models.Data;
using System;
using Beltelio;
using Beltelio.Scene;

public abstract class AbstractSwipeBannerButton : BaseScript
{
    public BannerData bannerData;
    public Action<BannerData> onClickBanner;
    public BannerPosition position = BannerPosition.Current;
    public event Action onBannerPress;

    public enum BannerPosition
    {
        Previous,
        Current,
        Next,
    }
    
    protected virtual void OnClickBanner()
    {
        onClickBanner.Call( bannerData );
    }

    protected virtual void OnPress( bool isDown )
    {
        if ( isDown )
        {
            onBannerPress.Call();
        }
    }

    public void OnDragEnd()
    {
        Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_83, 1f );
    }
}
