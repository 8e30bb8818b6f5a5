/*
 * Page scene that hosts a PVP battle and handles everything around it: the in-battle menu and
 * give-up confirmation, popups for departed players or a lost connection, and the end-of-battle
 * server calls. Give-up and finish each run as a Task chain whose steps call task.CallbackSuccess
 * when done. Each chain ends with a blacked-out jump to the PVP menu or the result page. TermAsync
 * tears down battle-wide state, including the PVP session held in the shared section data, which
 * pvpSectionData fetches again on every access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

public class PvpPageScene : PageSceneRoot
{
    public override string pageCode
    {
        get
        {
            return "dummy";
        }
    }

    public override Type defaultGroupScene
    {
        get
        {
            return typeof(PvpGroupScene);
        }
    }

    public override Type defaultTransitionSource
    {
        get
        {
            return null;
        }
    }

    public override bool isShowCommonScene { get { return false; } }

    public override bool alwaysCallStartScene
    {
        get
        {
            return true;
        }
    }

    public override bool isEnableTouchEffect
    {
        get
        {
            return false;
        }
    }

    private PVPSectionData pvpSectionData
    {
        get
        {
            return SceneRoot.sectionDataManager.pvpSectionData;
        }
    }

    public override void InitAsync(Action onComplete)
    {
        Debug.Log(this.name + "#InitAsync -in-");
        BattleSerifEffectManager.Reset();
        base.InitAsync(onComplete);
    }

    public override void TermAsync(Action onComplete)
    {
        Singleton<SoundManagerUI>.Instance.StopLoopSE();
        // -2 is Unity's SleepTimeout.SystemSetting, which hands screen sleep back to the device
        // setting.
        UnityEngine.Screen.sleepTimeout = -2;
        BattleSerifEffectManager.HideAll();
        UnityAssetBundleLoader.instance.ClearBattlePrefabMemoryCache();
        // The session is destroyed and the reference set to null, so a later TermAsync skips it
        // instead of destroying it twice.
        if (pvpSectionData.pvpSession != null)
        {
            pvpSectionData.pvpSession.Destroy();
            pvpSectionData.pvpSession = null;
        }
        BattleLogger.FinishLog();
        base.TermAsync(onComplete);
    }

    public virtual void ChangePageSceneWithBlackOut<T>(bool keepSelfActive) where T : PageSceneRoot
    {
        // The page changes only after the black shield is up, and the shield is hidden only once
        // the new page is in place. This page then removes itself unless keepSelfActive is true.
        Singleton<ShieldManager>.Instance.ShowBlackSuperShield(delegate
        {
            sceneManager.ChangePageScene<T>(delegate
            {
                Singleton<ShieldManager>.Instance.HideBlackSuperShield();
                if (!keepSelfActive)
                {
                    Remove();
                }
            });
        });
    }

    public void PlayerLeave(List<PvpPlayer> leavingPlayers, Action onCloseComplete)
    {
        StartCoroutine(PlayerLeavePopUp(leavingPlayers, onCloseComplete));
    }

    private IEnumerator PlayerLeavePopUp(List<PvpPlayer> leavingPlayers, Action onCloseComplete)
    {
        bool isFirst = true;
        string body = string.Empty;
        // Builds the list of player numbers. For players 1 and 3, the first pass gives 1P and the
        // second appends 、3P, giving 1P、3P; an empty list leaves only the suffix added below.
        foreach (PvpPlayer pvpPlayer in leavingPlayers)
        {
            body = string.Format((!isFirst) ? "{0}、{1}P" : "{1}P", body, pvpPlayer.playerIndex);
            isFirst = false;
        }
        body = string.Format("{0}が離脱しました", body);
        // The popup waits frame by frame and opens only after the menu window's static isOpen flag
        // has dropped.
        while (PvpMenuWindowScene.isOpen)
        {
            yield return null;
        }
        Action action = onCloseComplete;
        MessageWindowScene.Open("通信が切断されました", body, new Button.Params("OK"), null, null, delegate
        {
            if (action != null)
            {
                action();
            }
        });
    }

    public void ShowMenu(Action onCloseComplete, Action onSelectGiveup)
    {
        Debug.Log(this.name + "#ShowMenuWindow -in-");
        int specialFinishRewardMedalCount = pvpSectionData.specialFinishRewardMedalCount;
        // Continue just reports that the menu closed, through onCloseComplete.
        PvpMenuWindowScene.Open(new Button.Params("続ける", delegate
        {
            if (onCloseComplete != null)
            {
                onCloseComplete();
            }
        }), new Button.Params("ギブアップ", delegate
        {
            // isWinByDefault is read when each button is clicked, not when the menu opened. If a
            // default win arrives while the menu or the confirm window is up, the give-up, No and
            // Yes buttons all become a plain close through onCloseComplete.
            if (pvpSectionData.isWinByDefault)
            {
                if (onCloseComplete != null)
                {
                    onCloseComplete();
                }
            }
            else
            {
                ShowConfirmGiveUpWindow(delegate
                {
                    if (pvpSectionData.isWinByDefault)
                    {
                        if (onCloseComplete != null)
                        {
                            onCloseComplete();
                        }
                    }
                    else
                    {
                        // Answering No, with no default win, reopens this menu with the same
                        // callbacks.
                        ShowMenu(onCloseComplete, onSelectGiveup);
                    }
                }, delegate
                {
                    if (pvpSectionData.isWinByDefault)
                    {
                        if (onCloseComplete != null)
                        {
                            onCloseComplete();
                        }
                    }
                    else if (onSelectGiveup != null)
                    {
                        onSelectGiveup();
                    }
                });
            }
        }), pvpSectionData.winRewardMedalCount, pvpSectionData.loseRewardMedalCount, pvpSectionData.drawRewardMedalCount, specialFinishRewardMedalCount, pvpSectionData.tagSpecialFinishRewardMedalCount);
    }

    private void ShowConfirmGiveUpWindow(Action onClickNo, Action onClickYes, bool fromContinueWindow = false)
    {
        Debug.Log(this.name + "#ShowConfirmGiveUpWindow -in-");
        string body = "本当にギブアップしてよろしいですか？";
        // Yes is the first button and No is the second.
        MessageWindowScene.Open("よろしいですか？", body, new Button.Params("はい", onClickYes), new Button.Params("いいえ", onClickNo), null, null, false, false);
    }

    public IEnumerator SeqBattlePvpInitComplete()
    {
        // If the enemy-match page is still active, waits for its exit transition and destruction;
        // otherwise the coroutine ends at once.
        PVPEnemyMatchPageScene enemyMatchScene = Singleton<SceneManager>.Instance.GetActiveScene<PVPEnemyMatchPageScene>();
        if (enemyMatchScene != null)
        {
            yield return StartCoroutine(enemyMatchScene.OutTransitionThenDestroy());
        }
        yield break;
    }

    public void PvpGiveUp(int turnCount)
    {
        Niku.Common.Task<object> task = new Niku.Common.Task<object>();
        // Steps in order: tell the server about the give-up, show a random tip, then jump to the
        // PVP menu behind the black shield.
        task.Add(delegate
        {
            CallColiseumGiveUp(task, turnCount);
        }).Add(delegate { DisplayPvpTips(task); }).OnFinish(delegate { SceneRoot.sceneManager.JumpPageSceneWithBlackOut<PVPMenuPageScene>(); })
            .Start();
    }

    private void CallColiseumGiveUp(Niku.Common.Task<object> task, int turnCount)
    {
        // A solo give-up sends the session's player id; a tag give-up sends the deck's player id
        // CSV and the tag player id. Only a success callback is passed to either request.
        if (pvpSectionData.pvpSession.isSoloPvp)
        {
            Niku.Service.ColiseumServiceGenerated.New().SoloColiseumGiveup(pvpSectionData.coliseumHash, pvpSectionData.pvpSession.playerId, turnCount, delegate
            {
                task.CallbackSuccess();
            });
        }
        else
        {
            Niku.Service.ColiseumServiceGenerated.New().ColiseumGiveup(pvpSectionData.coliseumHash, pvpSectionData.pvpSession.playerDeck.playersIdsCsv, pvpSectionData.tagPlayerId, turnCount, delegate
            {
                task.CallbackSuccess();
            });
        }
    }

    private void DisplayPvpTips(Niku.Common.Task<object> task)
    {
        Debug.Log(this.name + "#DisplayPvpTips -in-");
        // Completes its task step when the player presses OK.
        MessageWindowScene.Open("アドバイス", Niku.Models.Data.ColiseumTipsData.GetMessageByRandom(), new Button.Params("O K", delegate
        {
            task.CallbackSuccess();
        }));
    }

    public void PvpClear(PvpBattleAnalyticData pvpBattleAnalyticData, Action onPvpSessionClear)
    {
        Debug.Log(this.name + "#PvpClear -in-");
        Debug.Log("PvpBattleAnalyticData " + pvpBattleAnalyticData.GetAnalyticDataJson());
        Niku.Common.Task<object> task = new Niku.Common.Task<object>();
        // Steps in order: report the result to the server, run the session-clear callback, show a
        // tip, then jump to the result page.
        task.Add(delegate
        {
            CallColiseumFinish(pvpBattleAnalyticData, task);
        }).Add(delegate
        {
            ClearPvpSession(onPvpSessionClear, task);
        }).Add(delegate { DisplayPvpTips(task); }).OnFinish(delegate { SceneRoot.sceneManager.JumpPageSceneWithBlackOut<PvpResultPageScene>(); })
            .Start();
    }

    private void CallColiseumFinish(PvpBattleAnalyticData pvpBattleAnalyticData, Niku.Common.Task<object> task)
    {
        // The current stamina is saved to GamePageScene.beforeStamina before the finish request is
        // sent.
        GamePageScene.beforeStamina = SceneRoot.playerDataManager.playerData.stamina;
        if (pvpSectionData.pvpSession.isSoloPvp)
        {
            // pvpResult and finishHold are sent as their integer enum values.
            Niku.Service.ColiseumServiceGenerated.New().SoloColiseumFinish(pvpSectionData.pvpSession.soloEnemyId, (int)pvpSectionData.pvpResult, (int)pvpSectionData.finishHold, pvpSectionData.coliseumHash, pvpBattleAnalyticData.GetAnalyticDataJson(), delegate
            {
                task.CallbackSuccess();
            });
        }
        else
        {
            Niku.Service.ColiseumServiceGenerated.New().ColiseumFinish(pvpSectionData.pvpSession.playerDeck.playersIdsCsv, (int)pvpSectionData.pvpResult, (int)pvpSectionData.finishHold, pvpSectionData.coliseumHash, pvpSectionData.tagPlayerId, pvpBattleAnalyticData.GetAnalyticDataJson(), delegate
            {
                task.CallbackSuccess();
            });
        }
    }

    private void ClearPvpSession(Action onPvpSessionClear, Niku.Common.Task<object> task)
    {
        // onPvpSessionClear runs synchronously and the step completes right after it; a null
        // callback just completes the step.
        if (onPvpSessionClear != null)
        {
            onPvpSessionClear();
        }
        task.CallbackSuccess();
    }

    public void DisconnectedPopUp()
    {
        ShowDisconnectedPopUpWindow(null);
    }

    private void ShowDisconnectedPopUpWindow(Action onCloseComplete)
    {
        Debug.Log(this.name + "#ShowDisconnectedPopUpWindow -in-");
        Action action = onCloseComplete;
        // Pressing OK jumps to the PVP menu. The optional onCloseComplete runs when the window
        // closes; DisconnectedPopUp passes null for it.
        MessageWindowScene.Open("通信が切断されました", "バトルから離脱します。", new Button.Params("OK", delegate
        {
            SceneRoot.sceneManager.JumpPageSceneWithBlackOut<PVPMenuPageScene>();
        }), null, null, delegate
        {
            if (action != null)
            {
                action();
            }
        });
    }

    public override void StartScene()
    {
        base.StartScene();
    }

    public override void Format()
    {
        base.Format();
    }
}
