/*
 * Runs a swipeable banner carousel built from three slots (previous, current and next) inside a
 * scroll view. A UICenterOnChild on the grid snaps the view to one slot. When a swipe or an
 * automatic step snaps to a side slot, OnCenterFinished copies that slot's image into the middle
 * slot and shifts the index. It then reassigns the entries of all three slots, reloads the side
 * images and jumps the scroll back to the middle. The flags tie everything together:
 * isBannerPrepared gates every coroutine until data is in place. isDragging pauses the countdown
 * and automatic steps. isBannerAutoMoving holds an automatic step until AfterOnDragFinishedProcess
 * reports that centering has ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Niku.Models.Data;

public abstract class AbstractSwipeBanner : AbstractBanner
{
    [SerializeField]
    protected AbstractSwipeBannerButton previousBanner;

    [SerializeField]
    protected AbstractSwipeBannerButton currentBanner;

    [SerializeField]
    protected AbstractSwipeBannerButton nextBanner;

    [SerializeField]
    protected UIScrollView bannerScrollView;

    [SerializeField]
    protected UIGrid bannerGrid;

    protected bool isBannerAutoMoving;
    protected bool isDragging;
    protected bool isBannerPrepared;
    
    UICenterOnChild bannerCenterOnChild { get { return bannerGrid.SafeGetComponent<UICenterOnChild>(); } }

    public override void Awake()
    {
        base.Awake();
        // Every snap of the grid ends in OnCenterFinished, which applies the move.
        bannerCenterOnChild.onFinished = OnCenterFinished;
    }

    public override void SetBannerDataList( List<BannerData> bannerDataList )
    {
        // Through the overrides in this class, the base call starts either the countdown loop or a
        // single scroll step.
        base.SetBannerDataList( bannerDataList );

        // Removing the handlers before adding them keeps repeated calls from subscribing twice.
        previousBanner.onClickBanner -= this.onClickBanner;
        currentBanner.onClickBanner -= this.onClickBanner;
        nextBanner.onClickBanner -= this.onClickBanner;

        previousBanner.onClickBanner += this.onClickBanner;
        currentBanner.onClickBanner += this.onClickBanner;
        nextBanner.onClickBanner += this.onClickBanner;

        previousBanner.onBannerPress -= OnBannerPress;
        currentBanner.onBannerPress -= OnBannerPress;
        nextBanner.onBannerPress -= OnBannerPress;

        previousBanner.onBannerPress += OnBannerPress;
        currentBanner.onBannerPress += OnBannerPress;
        nextBanner.onBannerPress += OnBannerPress;
        // Combined with RefreshBannerData(true) below, -1 puts index 0 in the middle slot.
        currentBannerIndex = -1;

        if ( bannerDataList.Count > 0 )
        {
            RefreshBannerData( true );
            StartCoroutine( SetAllBannerTexture() );

            bannerGrid.GetComponent<UICenterOnChild>().CenterOn( currentBanner.transform );

            OnChangeBanner();
            // Coroutines waiting in WaitForPreparation go on from here; the slot textures may
            // still be loading.
            isBannerPrepared = true;

            // 画像が一枚だけだったらスクロールが始まらないように
            if ( bannerDataList.Count == 1 )
            {
                SetScroll( false );
            }
        }
    }

    //UIDragScrollViewにSetDragAmountするので、UIScrollViewでstart dragさせないようにするためのBooleanを追加。
    protected virtual void SetScroll( bool isEnabled = false )
    {
        previousBanner.gameObject.GetComponent<UIDragScrollView>().enabled = isEnabled;
        currentBanner.gameObject.GetComponent<UIDragScrollView>().enabled = isEnabled;
        nextBanner.gameObject.GetComponent<UIDragScrollView>().enabled = isEnabled;
    }

    /// <summary>
    /// Called when centering ends. The centered slot's button stays disabled until
    /// AfterOnDragFinishedProcess turns it back on. A side slot shifts the data toward that side;
    /// the middle slot only clears the flags.
    /// </summary>
    public virtual void OnCenterFinished()
    {
        AbstractSwipeBannerButton ctrl = bannerCenterOnChild.centeredObject.GetComponent<AbstractSwipeBannerButton>();
        UIButton b = ctrl.GetComponent<UIButton>();
        b.enabled = false;

        switch ( ctrl.position )
        {
            case AbstractSwipeBannerButton.BannerPosition.Previous:
                StartCoroutine( ManualBannerChange( false, b ) );
                break;

            case AbstractSwipeBannerButton.BannerPosition.Next:
                StartCoroutine( ManualBannerChange( true, b ) );
                break;
            
            default:
                AfterOnDragFinishedProcess( b );
                break;
        }
    }

    /// <summary>
    /// The countdown runs frame by frame so that dragging can restart it from the full
    /// RotationInterval. The scroll step is awaited, so the next countdown starts only after the
    /// move has finished.
    /// </summary>
    public override IEnumerator StartBannerAnimation()
    {
        yield return StartCoroutine( WaitForPreparation() );
        yield return YieldInstructionCache.WaitForEndOfFrame;

        if ( bannerDataList.Count > 0 )
        {
            while ( true )
            {
                float timeUntilChangeBanner = RotationInterval;
                while ( timeUntilChangeBanner > 0f )
                {
                    timeUntilChangeBanner -= Time.deltaTime;
                    if ( isDragging )
                    {
                        //ドラッグ中はタイマーを更新させない。
                        timeUntilChangeBanner = RotationInterval;
                    }
                    yield return null;
                }

                yield return StartCoroutine( ShowNextBanner() );
            }
        }
    }

    protected virtual IEnumerator SetAllBannerTexture()
    {
        yield return StartCoroutine( SetBannerTexture( previousBanner ) );
        yield return StartCoroutine( SetBannerTexture( currentBanner ) );
        yield return StartCoroutine( SetBannerTexture( nextBanner ) );
    }

    protected override IEnumerator ShowNextBanner()
    {
        yield return StartCoroutine( ShowScrollBanner( nextBanner ) );
    }

    protected IEnumerator ShowPreviousBanner()
    {
        yield return StartCoroutine( ShowScrollBanner( previousBanner ) );
    }

    protected IEnumerator ShowScrollBanner( AbstractSwipeBannerButton moveObj )
    {
        yield return StartCoroutine( WaitForPreparation() );

        // A step requested during a drag is dropped: it only waits for the drag to end and does
        // not move.
        if ( isDragging )
        {
            // ドラッグ中に呼ばれたらドラッグが終わるまで処理しない
            while ( isDragging )
            {
                yield return null;
            }
        }
        else
        {
            // キャラゲット・切替時のSEの後に鳴るのを防ぐため
            Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_83, 1f );

            // 自動スライド中はスライド終了待ちが終わるまでスクロールを止める
            bannerScrollView.enabled = false;

            UITexture currentTexture = currentBanner.GetComponent<UITexture>();
            UITexture nextTexture = nextBanner.GetComponent<UITexture>();
            bannerCenterOnChild.CenterOn( moveObj.transform );

            // Cleared by AfterOnDragFinishedProcess once OnCenterFinished runs for this move,
            // which ends the wait below.
            isBannerAutoMoving = true;

            while ( isBannerAutoMoving )
            {
                yield return null;
            }

            bannerScrollView.enabled = true;
        }
    }

    /// <summary>
    /// Moves the index one step in the given direction and assigns the entries on either side to
    /// the outer slots. For example, with 3 entries and index 1, the slots get entries 0, 1 and 2.
    /// </summary>
    protected virtual void RefreshBannerData( bool isMovedToRight )
    {
        if ( 0 < bannerDataList.Count )
        {
            if ( isMovedToRight )
            {
                ++currentBannerIndex;
            }
            else
            {
                --currentBannerIndex;
            }
            currentBannerIndex = currentBannerIndex.CustomModulo( bannerDataList.Count );
            int moveIndex = ( currentBannerIndex - 1 ).CustomModulo( bannerDataList.Count );
            int moveIndex2 = ( currentBannerIndex + 1 ).CustomModulo( bannerDataList.Count );

            previousBanner.bannerData = bannerDataList[ moveIndex ];
            currentBanner.bannerData = bannerDataList[ currentBannerIndex ];
            nextBanner.bannerData = bannerDataList[ moveIndex2 ];
        }
    }

    /// <summary>
    /// Loads the entry already assigned to the slot, so RefreshBannerData must run first; it waits
    /// for the loader callback.
    /// </summary>
    protected IEnumerator SetBannerTexture( AbstractSwipeBannerButton bannerbutton )
    {
        bool isLoading = true;
        UITexture targetTexture = bannerbutton.GetComponent<UITexture>();
        if ( 0 < bannerDataList.Count )
        {
            Singleton<AssetBundleManager>.Instance.GetBannerTexture( bannerbutton.bannerData, ( Texture texture ) =>
            {
                isLoading = false;
                targetTexture.SetTexture( texture );
            } );
        }
        else
        {
            isLoading = false;
            targetTexture.SetTexture( defaultTexture );
        }

        while ( isLoading )
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
    }

    protected IEnumerator WaitForPreparation()
    {
        while ( !isBannerPrepared )
        {
            yield return null;
        }
    }

    /// <summary>
    /// Copies the side slot's image into the middle slot, then after one frame sets the drag amount
    /// back to 0.5. The view is centered on the middle again while showing the same picture.
    /// </summary>
    protected virtual IEnumerator SwipTexture( AbstractSwipeBannerButton target, AbstractSwipeBannerButton source )
    {
        UITexture targetTexture = target.gameObject.GetComponent<UITexture>();
        UITexture sourceTexture = source.gameObject.GetComponent<UITexture>();
        targetTexture.mainTexture = sourceTexture.mainTexture;
        targetTexture.MakePixelPerfect();

        yield return YieldInstructionCache.WaitForEndOfFrame;
        bannerScrollView.SetDragAmount( 0.5f, 0f, false );
    }

    /// <summary>
    /// Ends both a manual drag and an automatic step. It releases ShowScrollBanner's wait and
    /// re-enables the button that OnCenterFinished disabled.
    /// </summary>
    protected virtual void AfterOnDragFinishedProcess( UIButton centeredButton )
    {
        isDragging = false;
        centeredButton.enabled = true;
        isBannerAutoMoving = false;
    }

    /// <summary>
    /// Raised when any slot is pressed down; it stays set until a centering finishes.
    /// </summary>
    protected virtual void OnBannerPress()
    {
        isDragging = true;
    }

    /// <summary>
    /// The order matters. The image is copied before the data shifts, so the middle slot never
    /// shows a blank. The side textures then load without being awaited before the flags are
    /// released.
    /// </summary>
    protected virtual IEnumerator ManualBannerChange( bool isMoveToRight, UIButton centeredButton )
    {
        AbstractSwipeBannerButton tempBanner;

        if ( isMoveToRight )
        {
            tempBanner = nextBanner;
        }
        else
        {
            tempBanner = previousBanner;
        }

        yield return StartCoroutine( SwipTexture( currentBanner, tempBanner ) );

        RefreshBannerData( isMoveToRight );

        StartCoroutine( SetBannerTexture( previousBanner ) );
        StartCoroutine( SetBannerTexture( nextBanner ) );

        OnChangeBanner();

        AfterOnDragFinishedProcess( centeredButton );
    }
}
