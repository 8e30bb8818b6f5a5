/*
 * Plays the result screen for panel challenges. Each mission cleared in the player data but not
 * yet saved as shown gets a stamp, a shake and a message. When the player data lists exactly nine
 * cleared missions, the panel reward plays and, before the last panel, the next panel slides in.
 * StartScene fills the cells through PrepareParameters and starts CO_Animation, which runs each
 * step as a nested coroutine. The steps coordinate through flags: isWaitForLoadTexture stays true
 * until the texture callback runs, and isWaitForInput stays true until a message window closes, a
 * mask tap lands or a timeout passes.
 */
using Holoville.HOTween;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PanelMissionRewardPageScene : PageSceneRoot
{

    public override string pageCode { get { return "pnm-a001"; } }

    public override Type defaultGroupScene { get { return typeof(MyPageGroupScene); } }
    public override Type defaultTransitionSource { get { return typeof(MyPagePageScene); } }
    public override Boolean isShowCommonScene { get { return false; } }

    [SerializeField] private UITexture backgroundSprite;
    [SerializeField] private List<PanelMissionRewardMissionItem> missionItem;
    [SerializeField] private UITexture flashBackgroundSprite;
    [SerializeField] private Transform flashBackgroundTransform;
    [SerializeField] private GameObject chousenkenBackEffect;
    [SerializeField] private Transform panelTransform;
    [SerializeField] private Transform shakeTransform;
    [SerializeField] private RewardIcon rewardIcon;
    [SerializeField] private UIPanel rewardIconPanel;
    [SerializeField] private UIPanel missionPanel;
    /// <summary>
    /// Set by SetPanelData and cleared in its texture callback. The animations poll it before
    /// showing a panel.
    /// </summary>
    private bool isWaitForLoadTexture;
    /// <summary>
    /// Polled by the wait loops. It is cleared by a message window's close callback, by
    /// OnClickMask, or when WaitForMaskInput runs out.
    /// </summary>
    private bool isWaitForInput;
    private bool isShowPanelReward;
    private bool isShakingBackground;
    private int shownPanelID;
    private float shakeValue;
    /// <summary>
    /// True while a message window is open, so a mask tap cannot end that wait early.
    /// </summary>
    private bool isTutorialWindowOpen;
    /// <summary>
    /// missionItem needs at least this many cells. Global mission ids also run nine per panel.
    /// </summary>
    const int MissionsPerPanel = 9;

    private List<Niku.Models.Data.PanelMissionData> missions
    {
        get
        {
            return PanelMissionHelper.shownPanelMission;
        }
    }

    public override void StartScene()
    {
        base.StartScene();

        // The panel shown at start. NextPageAnimation loads the next panel without changing this
        // field.
        shownPanelID = PanelMissionHelper.savedShownPanelID;
        PrepareParameters();
        chousenkenBackEffect.SetActive(false);
        rewardIcon.gameObject.SetActive(false);

        rewardIconPanel.alpha = 1;
        flashBackgroundSprite.alpha = 0;
        StartCoroutine(CO_Animation());
    }
    /// <summary>
    /// Cell positions 0–8 whose mission is cleared but not yet saved as shown. PrepareParameters
    /// fills it.
    /// </summary>
    private List<int> animationIndexes = new List<int>();

    IEnumerator CO_Animation()
    {
        while (isWaitForLoadTexture)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        var shownMissionIds = PanelMissionHelper.playerMissionIdPlayerPrefsList;

        // Each id is saved before its animation plays, so a mission counts as shown once its
        // animation starts.
        foreach (int index in animationIndexes)
        {
            shownMissionIds.Add(missions[index].id);
            PanelMissionHelper.playerMissionIdPlayerPrefsList = shownMissionIds;

            yield return StartCoroutine(MissionRewardAnimation(index));
        }

        if (isShowPanelReward)
        {
            yield return StartCoroutine(PanelRewardAnimation());
        }

        yield return new WaitForSeconds(0.5f);

        if (PanelMissionHelper.isShowPanelMissionRewardScene)
        {
            this.ChangePageSceneWithSlideFade<MyPagePageScene>();
        }
        else
        {
            this.ChangePageSceneWithBlackOut<MessageBoxPageScene>();
        }
    }

    IEnumerator MissionRewardAnimation(int index)
    {
        LoginBonusStampAnimation stamp = missionItem[index].stamp;

        stamp.gameObject.SetActive(true);
        stamp.Setup(true);

        yield return new WaitForSeconds(SlideInOutDuration);

        missionItem[index].rewardItem.gameObject.SetActive(false);

        float shakeParam = 3.0f;

        float duration = SlideInOutDuration;
        float time = duration;
        // Every 0.03 s the remaining duration drops by 0.01, and the offset flips sign and is
        // scaled by duration/time. The panel jiggles diagonally with an amplitude that starts near
        // 3 and shrinks toward 0. The scaling compounds, so after two steps the size is 3 ×
        // (time−0.01)/time × (time−0.02)/time.
        while (duration > 0.0f)
        {
            duration -= 0.01f;
            shakeParam = -shakeParam * (duration / time);
            panelTransform.transform.localPosition = new Vector3(shakeParam, shakeParam, 0.0f); ;
            yield return new WaitForSeconds(0.03f);
        }

        // A short pause that a mask tap can cut short, before the message window opens.
        yield return StartCoroutine(WaitForMaskInput(0.5f));
        yield return StartCoroutine(MissionRewardMeatkunAnimation(index));
    }

    IEnumerator MissionRewardMeatkunAnimation(int index)
    {
        isWaitForInput = true;

        isTutorialWindowOpen = true;

        TutorialData tutorialData = new TutorialData(TutorialData.Code.None, false, string.Empty, new[]{"[000000]" + PanelMissionHelper.shownPanelMission[index].title + "\nを達成しましたね！\nメッセージより報酬を受け取ってください！\n[-]"});

        Niku.Models.Data.RewardData iconParam = missions[index].rewardData;

        // The mission's reward icon is shown in the window. The coroutine resumes only after the
        // close callback clears both flags.
        TutorialWindowScene.Open(tutorialData, () =>
             {
                 isWaitForInput = false;
                 isTutorialWindowOpen = false;
             }, iconParam);

        while (isWaitForInput)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

    }

    IEnumerator PanelRewardAnimation()
    {
        // Not awaited, so it runs alongside the rest of this sequence. It stops when
        // isShakingBackground is cleared further down.
        StartCoroutine(BackgroundShakeAnimation(3.0f));

        for (int missionIndex = 0; missionIndex < MissionsPerPanel; missionIndex++)
        {
            missionItem[missionIndex].flashSprite.alpha = 0;
            HOTween.To(missionItem[missionIndex].flashSprite, 0.187f, new TweenParms().Prop("alpha", 1));
            // Plays a sound on cells 0, 3 and 6.
            if (missionIndex % 3 == 0)
            {
                SoundManagerUI.Instance.PlaySE(SeId.SE_139, 1.0f);
            }
            yield return new WaitForSeconds(0.092f);
        }

        yield return new WaitForSeconds(0.21f);
        yield return StartCoroutine(HOTween.To(flashBackgroundSprite, 0.445f, new TweenParms().Prop("alpha", 1)).WaitForCompletion());

        // Hides every cell while the flash background shrinks away.
        missionPanel.alpha = 0.0f;

        SoundManagerUI.Instance.PlaySE(SeId.SE_98, 1.0f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_68, 1.0f);

        HOTween.To(flashBackgroundTransform, SlideInOutDuration, new TweenParms().Prop("localScale", new Vector3(0.0f, 0.0f, 1.0f)).Ease(EaseType.EaseInQuad));

        yield return new WaitForSeconds(0.1f);

        HOTween.To(flashBackgroundSprite, 0.1f, new TweenParms().Prop("alpha", 0));

        // BackgroundShakeAnimation reads shakeValue on every step, so this raises the running
        // shake from 3 to 6.
        shakeValue = 6.0f;

        yield return YieldInstructionCache.WaitForFixedUpdate;

        rewardIcon.gameObject.SetActive(true);

        chousenkenBackEffect.SetActive(true);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The effect was activated one fixed step earlier, so its particle system is active when
        // Play runs.
        chousenkenBackEffect.GetComponent<ParticleSystem>().Play();

        yield return new WaitForSeconds(0.375f);

        isShakingBackground = false;

        yield return new WaitForSeconds(0.375f);

        // The next panel id is saved before the messages and before the scene moves on.
        PanelMissionHelper.savedShownPanelID = shownPanelID + 1;

        yield return StartCoroutine(MeatKunAnimation(PanelMissionHelper.GetPanelOmedetouSerifu(shownPanelID)));

        // After the last panel, the next-panel slide-in is skipped.
        if (shownPanelID < PanelMissionHelper.lastPanelID)
        {
            yield return StartCoroutine(NextPageAnimation());
        }
    }

    IEnumerator NextPageAnimation()
    {
        chousenkenBackEffect.SetActive(false);
        HOTween.To(rewardIconPanel, Time.fixedDeltaTime * 6.0f, new TweenParms().Prop("alpha", 0));

        yield return new WaitForSeconds(0.5f);

        // Starts the mission panel 100 units to the right, so the tweens below slide it back to
        // the origin while it fades in.
        missionPanel.transform.localPosition = new Vector3(100.0f, 0.0f, 0.0f);

        missionItem.ForEach(aData => { aData.flashSprite.alpha = 0; });

        // Loads the next panel's texture, reward icon and texts. Each cell's SetParameters also
        // returns it to its text and clears its flash.
        SetPanelData(shownPanelID + 1);

        while (isWaitForLoadTexture)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        SoundManagerUI.Instance.PlaySE(SeId.SE_82, 1.0f);

        HOTween.To(missionPanel.transform, Time.fixedDeltaTime * 8.0f, new TweenParms().Prop("localPosition", Vector3.zero));
        yield return StartCoroutine(HOTween.To(missionPanel, Time.fixedDeltaTime * 8.0f, new TweenParms().Prop("alpha", 1)).WaitForCompletion());

        yield return StartCoroutine(WaitForMaskInput(0.5f));
        // The message is chosen by shownPanelID, which is still the panel that was just finished.
        yield return StartCoroutine(MeatKunAnimation(PanelMissionHelper.GetPanelToTheNextPanelSerifu(shownPanelID)));
    }

    IEnumerator MeatKunAnimation(string message)
    {
        isWaitForInput = true;
        isTutorialWindowOpen = true;
        TutorialData tutorialData = new TutorialData(TutorialData.Code.None, false, string.Empty, new[]{message});
        TutorialWindowScene.Open(tutorialData, () =>
             {
                 isWaitForInput = false;
                 isTutorialWindowOpen = false;
             });
        while (isWaitForInput)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    IEnumerator BackgroundShakeAnimation(float shakeParam)
    {
        isShakingBackground = true;
        shakeValue = shakeParam;

        float x = 0.0f;
        float y = 0.0f;

        while (isShakingBackground)
        {
            // Random.Range(0, 2) gives 0 or 1. That maps to (0 − 0.5) × 2 = −1 or +1, so each axis
            // lands on −shakeValue or +shakeValue.
            x = shakeValue * ((UnityEngine.Random.Range(0, 2) - 0.5f) * 2.0f);
            y = shakeValue * ((UnityEngine.Random.Range(0, 2) - 0.5f) * 2.0f);

            shakeTransform.localPosition = new Vector3(x, y, 0.0f);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        shakeTransform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Ends after duration seconds, or as soon as OnClickMask clears isWaitForInput. In both cases
    /// it leaves the flag false.
    /// </summary>
    IEnumerator WaitForMaskInput(float duration = 0.5f)
    {
        isWaitForInput = true;
        var startTime = Time.time;

        while (Time.time - startTime < duration && isWaitForInput)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //ブラックアウト中にタッチ入力を捨てるつもりのインターバル

        isWaitForInput = false;
    }

    private void PrepareParameters()
    {
        SetPanelData(shownPanelID);

        List<int> playerMissionIdDataList = new List<int>();

        foreach (Niku.Models.Data.PlayerPanelMissionData data in Niku.Models.Data.PlayerPanelMissionData.GetCurrentDataList())
        {
            playerMissionIdDataList.Add(data.panelMissionId);
        }

        // Exactly nine current player entries means the panel reward plays. The flash background
        // is set to its start position and full size, since PanelRewardAnimation shrinks it to
        // zero.
        if (playerMissionIdDataList.Count == MissionsPerPanel)
        {
            isShowPanelReward = true;

            flashBackgroundTransform.localPosition = new Vector3(3.0f, 101.0f, 0.0f);
            flashBackgroundTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else
        {
            isShowPanelReward = false;
        }

        animationIndexes.Clear();

        for (int index = 0; index < MissionsPerPanel; index = index + 1)
        {
            // Global mission id for this cell, nine per panel. On panel 2, cell 0 is 10 and cell 8
            // is 18.
            int missionIndex = index + 1 + (9 * (shownPanelID - 1));

            if (playerMissionIdDataList.Contains(missionIndex))
            {
                // If the mission is already saved as shown, the stamp appears at once. If it is
                // cleared but not yet shown, the cell keeps its text and is queued for the stamp
                // animation.
                if (PanelMissionHelper.playerMissionIdPlayerPrefsList.Contains(missionIndex))
                {
                    missionItem[index].ShowStamp();
                }
                else
                {
                    animationIndexes.Add(index);
                    missionItem[index].ShowMissionText();
                }
            }
            else
            {
                missionItem[index].ShowMissionText();
            }

        }
    }

    /// <summary>
    /// The parameter hides the field of the same name. isWaitForLoadTexture stays true until the
    /// asynchronous texture callback runs.
    /// </summary>
    private void SetPanelData(int shownPanelID)
    {
        this.isWaitForLoadTexture = true;

        SceneRoot.assetBundleManager.GetPanelChalengeTextures(PanelMissionHelper.GetBackgroundSpriteNameByID(shownPanelID), shownPanelID, (_tex) =>
         {
             backgroundSprite.mainTexture = _tex;

             backgroundSprite.MakePixelPerfect();

             isWaitForLoadTexture = false;
         });

        // The reward comes from the PanelRewardData named by the panel's panelRewardNumber.
        rewardIcon.SetRewardData(Niku.Models.Data.PanelRewardData.GetDataById(Niku.Models.Data.PanelData.GetDataById(shownPanelID).panelRewardNumber).rewardData, true);

        for (int index = 0; index < MissionsPerPanel; index++)
        {
            missionItem[index].SetParameters(shownPanelID, index + 1);
        }
    }

    public void OnClickMask()
    {
        // A mask tap only cuts a timed wait short. It cannot end the wait on an open message
        // window.
        if (isWaitForInput && !isTutorialWindowOpen)
        {
            isWaitForInput = false;
        }
    }
}
