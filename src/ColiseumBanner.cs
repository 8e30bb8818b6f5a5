/*
 * A swipe banner that shows a schedule string under each banner and makes its left and right arrow
 * buttons bob. SetScheduleData caches two schedule strings. Whenever the shown banner changes, or
 * new data arrives, the current banner's label fades to the string picked by that banner's data
 * type. Arrow clicks start the base class's next or previous banner coroutines.
 */
using UnityEngine;
using System;

public class ColiseumBanner : AbstractSwipeBanner
{
    [SerializeField]
    Transform leftButton;
    [SerializeField]
    Transform rightButton;

    string nikuSchedule = string.Empty;
    string kinSchedule = string.Empty;

    protected override void OnChangeBanner()
    {
        base.OnChangeBanner();
        SetScheduleLabel();
    }

    private void SetScheduleLabel()
    {
        SetScheduleLabel((ColiseumSwipeBannerButton)currentBanner);
    }

    public void SetScheduleLabel(ColiseumSwipeBannerButton bannerButton)
    {
        string text = string.Empty;

        // Coliseum banners show kinSchedule and NikuMedalMenu banners show nikuSchedule; any other
        // type keeps the empty string, so its label fades to blank.
        switch ((Niku.Models.Data.BannerData.Type)bannerButton.bannerData.type)
        {
            case Niku.Models.Data.BannerData.Type.Coliseum:
                text = kinSchedule;
                break;
            case Niku.Models.Data.BannerData.Type.NikuMedalMenu:
                text = nikuSchedule;
                break;
        }

        // The coroutine runs on this banner, not on the button, so it is tied to the banner's
        // lifetime.
        StartCoroutine(bannerButton.CO_SetDataWithFadeAnimation(text));
    }


    public void SetScheduleData(string kinSchedule, string nikuSchedule)
    {
        this.kinSchedule = kinSchedule;
        this.nikuSchedule = nikuSchedule;

        // Only the banner shown now is refreshed here; other banners get the cached strings
        // through OnChangeBanner when they come into view.
        SetScheduleLabel();
    }

    public void OnClickRightButton()
    {
        StartCoroutine(ShowNextBanner());
    }

    public void OnClickLeftButton()
    {
        StartCoroutine(ShowPreviousBanner());
    }

    void LateUpdate()
    {
        // Time.time * 2 truncated to int changes parity every 0.5 s. At t=0.7 it gives 1 (odd,
        // arrows pushed out 6 units); at t=1.2 it gives 2 (even, arrows centred).
        if ((int)(Time.time * 2) % 2 == 0)
        {
            leftButton.localPosition  = Vector3.zero;
            rightButton.localPosition = Vector3.zero;
        }
        else
        {
            leftButton.localPosition  = new Vector3(-6f, 0f);
            rightButton.localPosition = new Vector3( 6f, 0f);
        }
    }
}
