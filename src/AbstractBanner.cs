/*
 * Shows a rotating sequence of banners, each one fading in over the one before it.
 * SetBannerDataList stores the list and stops any running banner coroutines by name. With two or
 * more entries it restarts the endless loop; otherwise it runs a single ShowNextBanner step. Each
 * step advances the index, loads the entry's texture into bannerTextureNext, and fades that layer
 * in. It then copies the texture down to bannerTexture and hides the upper layer again. Clicks
 * report whatever currentBannerData was last chosen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Niku.Models.Data;

public abstract class AbstractBanner : BaseScript
{
    [SerializeField]
    protected Texture defaultTexture;

    [SerializeField]
    protected UITexture bannerTexture;

    [SerializeField]
    protected UITexture bannerTextureNext;

    protected BannerData currentBannerData;
    protected List<BannerData> bannerDataList = new List<BannerData>();

    protected int currentBannerIndex;

    public System.Action<BannerData> onClickBanner;

    protected virtual float RotationInterval { get { return 5f; } }

    /// <summary>
    /// The same string names are used for starting and stopping, so a repeated call replaces the
    /// running loop instead of adding a second one.
    /// </summary>
    public virtual void SetBannerDataList( List<BannerData> bannerDataList )
    {
        this.bannerDataList = bannerDataList;
        StopCoroutine( "StartBannerAnimation" );
        StopCoroutine( "ShowNextBanner" );

        if ( this.bannerDataList.Count > 1 )
        {
            StartCoroutine( "StartBannerAnimation" );
        }
        else
        {
            // With one entry this shows it once; with an empty list SetNextBannerData does nothing
            // and the default texture is shown.
            StartCoroutine( "ShowNextBanner" );
        }
    }

    public virtual IEnumerator StartBannerAnimation()
    {
        // Starting at -1 makes the first SetNextBannerData land on index 0.
        currentBannerIndex = -1;
        yield return YieldInstructionCache.WaitForEndOfFrame;

        if ( bannerDataList.Count > 0 )
        {
            while ( true )
            {
                yield return StartCoroutine( ShowNextBanner() );
                yield return new WaitForSeconds( RotationInterval );
            }
        }
    }

    protected virtual IEnumerator ShowNextBanner()
    {
        SetNextBannerData();

        yield return StartCoroutine( SetNextBannerTexture() );
        // Fades the upper layer to full alpha; the wait below matches the 0.3 s tween.
        TweenAlpha alpha = TweenAlpha.Begin( bannerTextureNext.gameObject, 0.3f, 1f );
        yield return new WaitForSeconds( 0.3f );

        OnChangeBanner();

        bannerTexture.mainTexture = bannerTextureNext.mainTexture;
        bannerTexture.MakePixelPerfect();
        yield return YieldInstructionCache.WaitForEndOfFrame;

        // Resetting alpha leaves the base layer showing the same image, so the next step can fade
        // in from zero.
        bannerTextureNext.alpha = 0;
    }

    protected void SetNextBannerData()
    {
        if ( 0 < bannerDataList.Count )
        {
            ++currentBannerIndex;
            // Wraps around the list, e.g. with 3 entries, index 2 becomes 3 and then 0.
            currentBannerIndex %= bannerDataList.Count;
            currentBannerData = bannerDataList[ currentBannerIndex ];
        }
    }

    protected IEnumerator SetNextBannerTexture()
    {
        bool isLoading = true;
        if ( bannerDataList.Count > 0 )
        {
            Singleton<AssetBundleManager>.Instance.GetBannerTexture( currentBannerData, ( Texture texture ) =>
            {
                isLoading = false;
                if ( bannerTextureNext != null && texture != null )
                {
                    bannerTextureNext.mainTexture = texture;
                    bannerTextureNext.MakePixelPerfect();
                }
            } );
        }
        else
        {
            isLoading = false;
            bannerTextureNext.mainTexture = defaultTexture;
            bannerTextureNext.MakePixelPerfect();
        }

        // Waits until the loader callback clears isLoading; the empty-list branch clears it at
        // once.
        while ( isLoading )
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
    }

    protected virtual void OnChangeBanner()
    {
    }

    public void OnClickBanner()
    {
        onClickBanner.Call<BannerData>( currentBannerData );
    }
}
