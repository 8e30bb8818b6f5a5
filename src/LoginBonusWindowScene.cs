/*
 * Shows a login bonus window in one of two modes, picked by which static Open overload builds the
 * SceneParams: the normal login bonus (total days, current reward, next reward and a fixed
 * character image) or an additional campaign login (campaign reward title, description and
 * campaign character). Open queues the scene through the scene manager, and InitWithParam fills
 * the labels, icons and character from the parameters. StartScene then runs a coroutine that
 * slides the bibimbap object in and pops up the speech bubble. Character textures arrive
 * asynchronously through an AssetBundleManager callback, which shows the character once its
 * texture is set.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

/// <summary>ログインボーナスウィンドウ画面</summary>
public class LoginBonusWindowScene : WindowSceneRoot
{
    /// <summary>
    /// Receives totalLoginDays in the normal mode.
    /// </summary>
    private const string TitleFormat = "通算{0}日目";
    private const string MessageFormat = "{0}を獲得したよ！";
    private const string NextRewardTextFormat = "次回は　　{0}を獲得できるよ！";
    /// <summary>
    /// Line-break limits used with GetDescriptionText: the current reward name breaks after 17
    /// characters or gets a trailing newline above 11, and the next reward name breaks after 14.
    /// </summary>
    private const int MaxNextRewardTextCount = 14;
    private const int MaxRewardTextCount = 17;
    private const int MinRewardTextCount = 11;

    /// <summary>ビビンバ</summary>
    [SerializeField] private GameObject bibimbap = null;

    /// <summary>吹き出しオブジェクト</summary>
    [SerializeField] private GameObject fukidashiObj = null;

    /// <summary>タイトルのラベル</summary>
    [SerializeField] private UILabel titleLabel = null;

    /// <summary>獲得報酬のアイコン</summary>
    [SerializeField] private RewardIcon rewardIcon = null;

    /// <summary>獲得報酬のラベル</summary>
    [SerializeField] private UILabel rewardTextLabel = null;

    /// <summary>次回獲得報酬のための文字列ラベル</summary>
    [SerializeField] private UILabel nextRewardTextLabel = null;

    /// <summary>次回獲得報酬のアイコン</summary>
    [SerializeField] private RewardIcon nextRewardIcon = null;

    /// <summary>ログインキャラ</summary>
    [SerializeField] private UITexture loginChara = null;

    /// <summary>通常ログインのみで表示するオブジェクト</summary>
    [SerializeField] private GameObject normalLBOnlyObject = null;

    /// <summary>パラメータ</summary>
    private new SceneParams sceneParams
    {
        // The cast throws InvalidCastException unless _sceneParamsBase holds this class's
        // SceneParams; both Open overloads build that type.
        get { return (SceneParams)this._sceneParamsBase; }
        set { this._sceneParamsBase = value; }
    }

    /// <summary>ノーマルログインボーナスオープン中かどうか</summary>
    public static bool existsActive
    {
        // Static, so callers can check whether a window is already up without holding an instance.
        get { return SceneRoot.sceneManager.IsActive<LoginBonusWindowScene>(); }
    }

    /// <summary>初期化</summary>
    /// <param name="sceneParams">パラメータ</param>
    public override void InitWithParam(object sceneParams)
    {
        // The incoming object must be this class's SceneParams, or the cast throws.
        this.sceneParams = (SceneParams)sceneParams;

        // isForAdditionalLogin is set true only by the campaign Open overload; the normal overload
        // leaves it false and lands here.
        if (!this.sceneParams.isForAdditionalLogin)
        {
            // The icon is filled first because its labelText is read on the next line to build the
            // reward message.
            rewardIcon.SetRewardData(this.sceneParams.loginBonusData);

            // 表示オーバーしそうな文字は改行
            var rewardName = GetDescriptionText(rewardIcon.labelText, MaxRewardTextCount, MinRewardTextCount);
            // In normal mode nextLoginBonusData must be non-null, since its description is read
            // directly.
            var nextRewardName = GetDescriptionText(this.sceneParams.nextLoginBonusData.description, MaxNextRewardTextCount);

            // Normal-only objects are switched on here and off in the campaign branch, so each
            // mode sets their state explicitly.
            this.normalLBOnlyObject.SetActive(true);

            this.titleLabel.text = string.Format(TitleFormat, this.sceneParams.totalLoginDays);
            this.rewardTextLabel.text = string.Format(MessageFormat, rewardName);
            this.nextRewardTextLabel.text = string.Format(NextRewardTextFormat, nextRewardName);
            this.nextRewardIcon.SetRewardData(this.sceneParams.nextLoginBonusData);


            // Normal mode always uses the Bibimba image type; campaign mode picks the character by
            // icon name instead.
            SetLoginChara(LoginBonusImageData.Type.Bibimba);
        }
        else
        {
            this.normalLBOnlyObject.SetActive(false);

            this.titleLabel.text = this.sceneParams.currentReward.title;
            rewardIcon.SetRewardData(this.sceneParams.currentReward.CampaignRewardData);
            // The scale is reset to one before NormalizeIconsSize runs on the campaign reward
            // icon.
            rewardIcon.transform.localScale = Vector3.one;
            rewardIcon.NormalizeIconsSize();

            this.rewardTextLabel.text = this.sceneParams.currentReward.description;

            SetLoginChara(this.sceneParams.currentCampaign.characterIcon);
        }
    }

    /// <summary>
    /// Adds at most one line break: with max 17 and min 11, a 20-character name becomes 17
    /// characters, a newline, then 3; a 12-character name gets a trailing newline; 11 or fewer is
    /// returned unchanged. With the default min of 0, any non-empty string up to max gains a
    /// trailing newline, and an empty one stays empty. A null description throws.
    /// </summary>
    private string GetDescriptionText(string description, int maxLength, int minLength = 0)
    {
        if (description.Length > maxLength)
        {
            description = description.Insert(maxLength, "\n");
        }
        else if (description.Length > minLength)
        {
            description += "\n";
        }
        return description;
    }

    /// <summary>初期化後の画面の動作を開始</summary>
    public override void StartScene()
    {
        // Base start-up runs before the entrance animation begins.
        base.StartScene();

        StartCoroutine(StartAnimation());
    }

    /// <summary>アニメーション開始</summary>
    private IEnumerator StartAnimation()
    {
        //  演出
        this.fukidashiObj.SetActive(false);
        // The bubble starts hidden at zero scale and the bibimbap object starts 300 units to the
        // right, so both animate in from these states.
        this.fukidashiObj.transform.localScale = Vector3.zero;
        this.bibimbap.transform.localPosition = new Vector3(300, 0, 0);

        // A very short wait that defers the tween until at least the next frame.
        yield return new WaitForSeconds(0.001f);

        // Slides the object back to its origin over 0.3 seconds with a cubic ease-out.
        HOTween.To(this.bibimbap.transform,0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));

        // The slide ends at 0.3 seconds, so the bubble appears 0.2 seconds after the object stops.
        yield return new WaitForSeconds(0.5f);

        this.fukidashiObj.SetActive(true);
        // Scales the bubble from zero to full size over 0.2 seconds; EaseOutBack overshoots
        // slightly before settling.
        HOTween.To(this.fukidashiObj.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
    }

    /// <summary>開く</summary>
    /// <param name="totalLoginDays">累計ログイン日数</param>
    /// <param name="loginBonusData">ログインボーナスデータ</param>
    /// <param name="nextLoginBonusData">次回ログインボーナスデータ</param>
    /// <param name="onCloseComplete">閉じた後に呼び出される処理</param>
    public static void Open(int totalLoginDays, LoginBonusData loginBonusData, LoginBonusData nextLoginBonusData, Action onCloseComplete = null)
    {
        // Normal mode: isForAdditionalLogin stays false, and the campaign fields stay null.
        var param = new SceneParams()
        {
            totalLoginDays = totalLoginDays,
            loginBonusData = loginBonusData,
            nextLoginBonusData = nextLoginBonusData,
            onCloseComplete = onCloseComplete
        };
        // Queues the window through the scene manager with this parameter set.
        SceneRoot.sceneManager.AddScene<LoginBonusWindowScene>(null, param);
    }

    /// <summary>
    /// Campaign overload: sets isForAdditionalLogin so InitWithParam takes the campaign branch;
    /// totalLoginDays and both LoginBonusData fields keep their defaults.
    /// </summary>
    public static void Open(LoginCampaignRewardData currentReward,
                            LoginCampaignData currentCampaign,
                            Action onCloseComplete = null)
    {
        var param = new SceneParams()
        {
            isForAdditionalLogin = true,
            currentReward = currentReward,
            currentCampaign = currentCampaign,
            onCloseComplete = onCloseComplete
        };
        SceneRoot.sceneManager.AddScene<LoginBonusWindowScene>(null, param);
    }

    /// <summary>
    /// Looks up the image data by type and falls back to image id 1 when none is found. Visibility
    /// is set once right away from whatever texture is already assigned, and again in the callback
    /// once a non-null texture arrives.
    /// </summary>
    private void SetLoginChara(LoginBonusImageData.Type category)
    {
        LoginBonusImageData data = LoginBonusImageData.GetDataByType(category);
        var presenceCharacter = null != loginChara;

        AssetBundleManager.Instance.GetLoginBonusImageTexture(data == null ? 1 : data.id, (texture) =>
        {
            if (presenceCharacter && null != texture)
            {
                loginChara.mainTexture = texture;
                loginChara.gameObject.SetActive(presenceCharacter && null != loginChara.mainTexture);
            }
        });

        loginChara.gameObject.SetActive(presenceCharacter && null != loginChara.mainTexture);
    }

    /// <summary>
    /// Unlike the type-based overload, this clears mainTexture first, so the character stays hidden
    /// until the campaign's texture is loaded in the callback.
    /// </summary>
    private void SetLoginChara(string characterIcon)
    {
        var presenceCharacter = null != loginChara;
        loginChara.mainTexture = null;

        AssetBundleManager.Instance.GetLoginBonusImageTexture(characterIcon, (texture) =>
        {
            if (presenceCharacter && null != texture)
            {
                loginChara.mainTexture = texture;
                loginChara.gameObject.SetActive(presenceCharacter && null != loginChara.mainTexture);
            }
        });

        loginChara.gameObject.SetActive(presenceCharacter && null != loginChara.mainTexture);
    }

    /// <summary>
    /// The first three fields serve the normal mode and the last three the campaign mode;
    /// onCloseComplete, set by both Open overloads, comes from SceneParamsBase.
    /// </summary>
    public class SceneParams : SceneParamsBase
    {
        public int totalLoginDays;
        public LoginBonusData loginBonusData;
        public LoginBonusData nextLoginBonusData;

        public bool isForAdditionalLogin;
        public LoginCampaignRewardData currentReward;
        public LoginCampaignData currentCampaign;
    }
}
