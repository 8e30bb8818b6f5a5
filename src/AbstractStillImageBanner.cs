/*
 * Shows only the first banner entry as a still image, without any rotation or fading. It does not
 * call the base SetBannerDataList, so none of the base rotation coroutines are started.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Beltelio;
using Niku.Models.Data;

public class AbstractStillImageBanner : AbstractBanner
{
    public override void SetBannerDataList( List<BannerData> bannerDataList )
    {
        this.bannerDataList = bannerDataList;
        StartCoroutine( SetBannerTexture() );
    }

    protected IEnumerator SetBannerTexture()
    {
        bool isLoading = true;
        if ( bannerDataList.Count > 0 )
        {
            // Only the first entry is loaded; the rest of the list is ignored.
            Singleton<AssetBundleManager>.Instance.GetBannerTexture( bannerDataList.First(), ( Texture texture ) =>
            {
                if( bannerTexture != null )
                {
                    isLoading = false;
                    bannerTexture.mainTexture = texture;
                    bannerTexture.MakePixelPerfect();
                }
            } );
        }
        else
        {
            // An empty list falls back to defaultTexture at once, with no loading wait.
            isLoading = false;
            bannerTexture.mainTexture = defaultTexture;
            bannerTexture.MakePixelPerfect();
        }

        while ( isLoading )
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
    }
}
