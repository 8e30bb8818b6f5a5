/*
 * Friend search by player code. The search button is enabled only when the input has exactly nine
 * characters. Pressing it either rejects the player's own code with a message, or sends
 * FriendSearch. On response, the found player goes into FriendSearchResultPageScene's static field
 * before the page slides there. The player's own code is shown in three groups of three digits.
 */
using System;
using UnityEngine;

/// <summary>
/// フレンド検索PageScene
/// </summary>
public class FriendSearchPageScene : PageSceneRoot
{
    [SerializeField] private UIInput userCodeInput;
    [SerializeField] private UIButton searchButton;
    [SerializeField] private UILabel searchLabel;
    [SerializeField] private UILabel yourUserCodeLabel;

    /// <summary>
    /// Required input length. isUserCode compares the raw string length against this value, so it
    /// counts characters, not digits.
    /// </summary>
    private int PlayerCodeDigits = 9;

    public override string pageCode
    {
        get { return "fks-a001"; }
    }

    public override Type defaultGroupScene
    {
        get { return typeof(FriendGroupScene); }
    }

    public override Type defaultTransitionSource
    {
        get { return typeof(FriendMenuPageScene); }
    }

    public override string pageTitle
    {
        get { return "フレンド検索"; }
    }

    /// <summary> 入力されたユーザコードの文字数が適切かどうか </summary>
    private bool isUserCode { get { return userCodeInput.value.Length == PlayerCodeDigits; } }
    private int inputPlayerCode { get { return System.Convert.ToInt32(userCodeInput.value); } }

    #region override

    public override void InitAsync(Action onComplete)
    {
        base.InitAsync(onComplete);
        // The input is cleared on every init, then the button state is refreshed to match the
        // empty value.
        userCodeInput.value = string.Empty;
        UpdateSearchButton();
        // ユーザーコードの表示
		yourUserCodeLabel.text = SceneRoot.playerDataManager.playerData.playerCode.ToString( "000 000 000" );
    }
	#endregion

    private void StartFriendSearch()
    {
		// The result page receives the target only through the static field, so it is set inside
		// the callback before the page change.
		int playerCode = System.Convert.ToInt32( userCodeInput.value );
		Valtetec.Service.SocialServiceGenerated.New().FriendSearch(playerCode, (response) =>
		{
			FriendSearchResultPageScene.targetPlayerHelperData = response.targetPlayer;
			ChangePageSceneWithSlideFade<FriendSearchResultPageScene>();
		});
    }

    #region UI action

    /// <summary>
    /// 検索ボタンの押せるか押せないかなのを入力値から更新する
    /// </summary>
    private void UpdateSearchButton()
    {
        //ユーザーコード入力欄の入力値がマイナスで始まらないように
        if (userCodeInput.value.Length > 0 && userCodeInput.value[0] == '-')
        {
            // Clearing the whole value, not just the sign, leaves zero characters, so the button
            // ends up disabled.
            userCodeInput.value = string.Empty;
        }

        bool canSearch = isUserCode;
        searchButton.isEnabled = canSearch;
        searchLabel.color = canSearch ? Color.white : Color.gray;
    }

    /// <summary>
    /// ユーザコード入力欄が更新されたら
    /// </summary>
    public void OnChangeUserCode()
    {
        UpdateSearchButton();
    }

    /// <summary>
    /// 検索ボタン押下
    /// </summary>
    public void OnClickSearchButton()
    {
        //自分自身のユーザーコードだったら、自分には申請できないので、
        if (inputPlayerCode == SceneRoot.playerDataManager.playerData.playerCode)
        {
            MessageWindowScene.Open(null, "自分自身はフレンド検索することが出来ません。",
                new Button.Params(Localization.Get("O K")),
                null, null, null, false, false);
        }
        else
        {
            StartFriendSearch();
        }
    }
    #endregion
}
