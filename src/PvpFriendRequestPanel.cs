/*
 * After a tag PVP match, offers a friend request to the tag partner when that partner is not
 * already a friend. SetPvpSectionData must run before isNeedToShow or the partner lookup is used,
 * because both read the stored section data. StartPage fades the panel in and turns its collider
 * on only when the fade completes. The helper item's friend-request event is hooked once in Awake;
 * it sends the request and then disables the button.
 */
using UnityEngine;

using System.Linq;

using Niku.Service;
using System;
using Niku.Models.Data;
using Niku;
using Valtetec.Service;

[RequireComponent(typeof(UIPanel))]
public class PvpFriendRequestPanel : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private GameResultHelperListItem helperItem;

    private UIPanel panel;
    public Action onClickExitButton;
    private PVPSectionData pvpSectionData;

    bool isAnimating;

    public bool isNeedToShow
    {
        // The solo check comes first and && short-circuits, so a solo match never reaches the
        // partner lookup, whose First throws when the team has no non-self member.
        get
        {
            // それぞれの条件は順不同
            return !pvpSectionData.isSoloPvp && // ソロ以外かつ
            // タッグ相手がフレンドでなければ表示
            !pvpSectionData.coliseumFinishResponse.PlayerFriendIds.Contains(tagPartnerPlayerHelperData.id);
        }
    }

    Niku.Models.Data.PlayerHelperData tagPartnerPlayerHelperData
    {
        get
        {
            return pvpSectionData.myPvpTagTeam.First(player => !player.isSelf).playerHelperData;
        }
    }

    public void Awake()
    {
        base.Awake();
        panel = GetComponent<UIPanel>();
        helperItem.onClickFriendRequest += OnClickSendRequestButton;
    }

    public void SetPvpSectionData(PVPSectionData pvpSectionData)
    {
        this.pvpSectionData = pvpSectionData;
        if (isNeedToShow)
        {
            helperItem.gameObject.SetActive(true);
            helperItem.SetData(tagPartnerPlayerHelperData);
            helperItem.SetFriendRequestButtonActive(true);
        }
    }

    public void StartPage()
    {
        gameObject.SetActive(true);
        panel.alpha = 0f;
        gameObject.SetActive(true);
        // The collider stays off during the 0.3 s fade, so taps are ignored until PlayAnimation
        // turns it back on.
        GetComponent<Collider>().enabled = false;
        isAnimating = false;
        Holoville.HOTween.HOTween.To(panel, 0.3f, new Holoville.HOTween.TweenParms().Prop("alpha", 1f)
            .Ease(Holoville.HOTween.EaseType.EaseInOutCubic)
            .OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(PlayAnimation)));
    }

    private void PlayAnimation()
    {
        GetComponent<Collider>().enabled = true;
        isAnimating = true;
    }

    private void FinishAnimation()
    {
        isAnimating = false;
    }

    private void SkipAnimation()
    {
        FinishAnimation();
    }

    private void OnClickSendRequestButton(GameResultHelperListItem helperListItem)
    {
        // The request is sent with the partner's player id. The button is disabled and the
        // confirmation shown only inside the success callback.
        SocialServiceGenerated.New().FriendRequest(helperListItem.playerHelperData.id, delegate {
            helperListItem.SetFriendRequestButtonActive(false);
            MessageWindowScene.Open("フレンド申請しました", helperListItem.playerHelperData.name +"にフレンド申請しました", new Button.Params(Localization.Get("OK")), null, null, null, true);
        });
    }

    public void OnClickExitButton()
    {
        if (onClickExitButton != null)
        {
            onClickExitButton();
        }
    }
}
