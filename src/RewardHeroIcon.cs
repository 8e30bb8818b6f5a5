/*
 * Shows a rewarded hero as a capsule that opens, wrapping a PlayerHeroIcon for the hero and a
 * capsule icon. SetPlayerHeroData must run before the animation coroutines, since it stores the
 * rank-up flag and resets the capsule animation. PlayCapsuleAnimation either just opens the
 * capsule or runs the new-hero window sequence. In the window sequence it waits for the window's
 * close callback before opening the capsule.
 */
using System.Collections;
using Holoville.HOTween;
using Niku.Models.Data;
using UnityEngine;

public class RewardHeroIcon : Beltelio.Scene.BaseScript
{
    [SerializeField] private PlayerHeroIcon playerHeroIcon;
    [SerializeField] private CapsuleOpenAnimation capsuleOpenAnimation;
    [SerializeField] private CapsuleIcon capsuleIcon;
    [SerializeField] private UISprite detailSprite;
    [SerializeField]
    private GameObject detailParent;
    private bool isRankup;
    public UIWidget widget { get { return playerHeroIcon.widget; } }

    public bool tapEnable
    {
        // Tapping is controlled through the collider on the wrapped hero icon.
        get { return playerHeroIcon.GetComponent<Collider>().enabled; }
        set { playerHeroIcon.GetComponent<Collider>().enabled = value; }
    }

    public PlayerHeroData playerHeroData { get { return playerHeroIcon.playerHeroData; } }

    public void SetPlayerHeroData(PlayerHeroData playerHeroData, string spriteName = "", bool isRankup = false, bool isShowLevel = true, bool isBackPage = false)
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            // The detail badge appears only when a sprite name is given.
            detailParent.gameObject.SetActive(false);
        }
        else
        {
            detailParent.gameObject.SetActive(true);
            detailSprite.spriteName = spriteName;
        }

        SetPlayerHeroData(playerHeroData, isRankup, isShowLevel, isBackPage);
    }

    private void SetPlayerHeroData(PlayerHeroData playerHeroData, bool isRankup = false, bool isShowLevel = true, bool isBackPage = false)
    {
        this.isRankup = isRankup;
        playerHeroIcon.SetPlayerHeroData(playerHeroData, isShowLevel);
        // Back-page setup skips resetting the capsule animation, so its current state is kept.
        if (!isBackPage)
        {
            capsuleOpenAnimation.InitAnimation();
        }

        capsuleIcon.SetHeroData(playerHeroData.heroData, this.isRankup);
    }

    public void SetOpenCapsule()
    {
        capsuleOpenAnimation.SetOpen();
    }

    /// <param name="onOpenNewHeroWindow">New hero window が出る前に実行する Sequence。</param>
    public IEnumerator PlayCapsuleAnimation(bool showNewWindow = false, Sequence onOpenNewHeroWindow = null, Sequence onCloseNewHeroWindow = null, SeId soundEffect = SeId.SE_92, bool isFirstCapsule = false)
    {
        // Rank-ups always take the window path, even when showNewWindow is false. The plain path
        // waits a fixed 0.5 s after starting the open animation.
        if (isRankup || showNewWindow)
        {
            yield return StartCoroutine(PlayNewHeroAnimation(onOpenNewHeroWindow, onCloseNewHeroWindow, soundEffect, isFirstCapsule));
        }
        else
        {
            StartOpenAnimation();
            yield return new WaitForSeconds(0.5f);
        }
    }


    /// <summary>
    /// Hero獲得演出。
    /// SEはpoolのものは'SE_ID + CUE_ID'の2回に分けて呼んでしまうと抑制がかかってしまうため、よろしくない。
    /// </summary>
    /// <returns>The new hero animation.</returns>
    /// <param name="onOpenNewHeroWindow">New hero window が出る前に実行する Sequence。</param>
    private IEnumerator PlayNewHeroAnimation(Sequence onOpenNewHeroWindow, Sequence onCloseNewHeroWindow, SeId soundEffect, bool isFirstCapsule)
    {
        if (isFirstCapsule)
        {
            // For the first capsule, the opening sequence jumps to its end instead of being played
            // and awaited.
            if (onOpenNewHeroWindow != null) { onOpenNewHeroWindow.Complete(); }
        }
        else if (onOpenNewHeroWindow != null)
        {
            onOpenNewHeroWindow.Play();
            yield return StartCoroutine(onOpenNewHeroWindow.WaitForCompletion());
        }

        var isShowing = true;
        NewHeroWindowScene.Open(playerHeroData.heroData, isRankup, capsuleIcon.type, () =>
            {
                isShowing = false;
            }, soundEffect);

        // Polls once at each frame end until the window's close callback clears the flag.
        while (isShowing)
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }

        // The capsule opens only after the window closes. Then the closing sequence plays,
        // followed by a 0.1 s pause.
        SetOpenCapsule();

        if (onCloseNewHeroWindow != null)
        {
            onCloseNewHeroWindow.Play();
            yield return StartCoroutine(onCloseNewHeroWindow.WaitForCompletion());
        }
        yield return new WaitForSeconds(0.1f);
    }

    private void StartOpenAnimation()
    {
        capsuleOpenAnimation.PlayAnimation();
    }
}
