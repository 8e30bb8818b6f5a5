/*
 * Routes link strings to in-game destinations. OpenLink parses the link as a Uri and hands
 * http-scheme links to LinkHelper. For the inapplink scheme it looks up the host part as a page
 * code in a table of handlers, most of which jump to a page scene with a blackout transition. Some
 * handlers pass the link's query string on as a scene parameter. StageSelectHandler checks quest
 * access first and, when access is refused or needs a warning, re-enters OpenLink with a rebuilt
 * inapplink link, so the table and the handler call into each other.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public class InAppLinkManager
{
	/// <summary>
	/// Resolved through SingletonContainer on every access; handlers in the table and
	/// StageSelectHandler use it to call OpenLink again.
	/// </summary>
	public static InAppLinkManager instance
	{
		get
		{
			return SingletonContainer.GetInstance<InAppLinkManager>();
		}
	}

	private static SceneManager sceneManager
	{
		get
		{
			return Singleton<SceneManager>.Instance;
		}
	}

	private static PageSceneRoot currentPageScene
	{
		get
		{
			return sceneManager.currentPageScene;
		}
	}

	private static BattleSectionData battleSectionData
	{
		get
		{
			return SectionDataManager.instance.battleSectionData;
		}
	}

	/// <summary>
	/// Maps page codes, the host part of an inapplink Uri, to handlers. The argument is Uri.Query,
	/// which keeps its leading '?' or is empty; handlers written as parameterless delegate blocks
	/// ignore it. Several codes share a destination, such as the three that open ShopMenuPageScene.
	/// </summary>
	private readonly Dictionary<string, Action<string>> pageCodePageNameDict = new Dictionary<string, Action<string>>
	{
		{
			"nws-a001",
			delegate
			{
				NewsWindowScene.OpenWithApiCall();
			}
		},
		{
			"mpg-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<MyPagePageScene>(null);
			}
		},
		{
			"mbx-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<MessageBoxPageScene>(null);
			}
		},
		{
			"msn-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<MissionListPageScene>(null);
			}
		},
		{
			"mny-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<OtherMenuPageScene>(null);
			}
		},
		{
			"scr-a001",
			delegate
			{
				Application.OpenURL(ApplicationLogic.instance.versionInfo.linkDomain + "/web/serial");
			}
		},
		{
			"hlp-a001",
			delegate
			{
				WebViewPageScene.ShowHelp();
			}
		},
		{
			"ots-a001",
			delegate
			{
				MailHelper.SendMailToContact(string.Empty);
			}
		},
		{
			"kst-a001",
			delegate
			{
				WebViewPageScene.ShowSettlement();
			}
		},
		{
			"sti-b001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<NotificationSettingPageScene>(null);
			}
		},
		{
			"hmt-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<TransferSecretPasswordPageScene>(null);
			}
		},
		{
			"qst-e001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<BattleMenuPageScene>(null);
			}
		},
		{
			"qst-a001",
			delegate(string queryParameter)
			{
				sceneManager.JumpPageSceneWithBlackOut<QuestSelectPageScene>(queryParameter);
			}
		},
		{
			"qst-a002",
			delegate(string queryParameter)
			{
				StageSelectHandler(queryParameter);
			}
		},
		{
			"qst-b001",
			delegate(string queryParameter)
			{
				sceneManager.JumpPageSceneWithBlackOut<QuestSelectPageScene>(queryParameter);
			}
		},
		{
			"qst-b002",
			delegate(string queryParameter)
			{
				StageSelectHandler(queryParameter, false);
			}
		},
		{
			"cjn-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<HeroMenuPageScene>(null);
			}
		},
		{
			"tkn-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<TrainingBaseHeroSelectPageScene>(null);
			}
		},
		{
			"kks-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<AwakingBaseHeroSelectPageScene>(null);
			}
		},
		{
			"bkk-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<SaleHeroPageScene>(null);
			}
		},
		{
			"scj-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<HeroListPageScene>(null);
			}
		},
		{
			"ksa-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<MaterialListPageScene>(null);
			}
		},
		{
			"cjz-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<HeroCollectionPageScene>(null);
			}
		},
		{
			"cjk-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<StoryListPageScene>(null);
			}
		},
		{
			"gch-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<GachaMenuPageScene>(null);
			}
		},
		{
			"nmg-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<FriendGachaPageScene>(null);
			}
		},
		{
			"pmg-a001",
			delegate(string queryParameter)
			{
				// For a query of "?x=7" the scene receives "?x=7&is_multi=0"; with no query it
				// receives just "&is_multi=0". The 10p-a001 entry differs only in is_multi=1.
				sceneManager.JumpPageSceneWithBlackOut<SpecialGachaPageScene>(queryParameter + "&is_multi=0");
			}
		},
		{
			"10p-a001",
			delegate(string queryParameter)
			{
				sceneManager.JumpPageSceneWithBlackOut<SpecialGachaPageScene>(queryParameter + "&is_multi=1");
			}
		},
		{
			"sgt-a001",
			delegate
			{
				WebViewPageScene.ShowGachaRate(0);
			}
		},
		{
			"rul-e001",
			delegate
			{
				WebViewPageScene.ShowSettlement();
			}
		},
		{
			"rul-f001",
			delegate
			{
				WebViewPageScene.ShowTokushou();
			}
		},
		{
			"frd-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<FriendMenuPageScene>(null);
			}
		},
		{
			"fst-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<FriendInvitationMenuPageScene>(null);
			}
		},
		{
			"fks-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<FriendSearchPageScene>(null);
			}
		},
		{
			"fir-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<FriendListPageScene>(null);
			}
		},
		{
			"fsi-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<FriendRequestListPageScene>(null);
			}
		},
		{
			"shp-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<ShopMenuPageScene>(null);
			}
		},
		{
			"cjd-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<HeroBallInfoPageScene>(null);
			}
		},
		{
			"skf-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<ShopMenuPageScene>(null);
			}
		},
		{
			"bkc-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<ShopMenuPageScene>(null);
			}
		},
		{
			"pvp-a001",
			delegate
			{
				// With the coliseum disabled by config the link falls back to the qst-e001 entry;
				// otherwise the jump waits for the callback given to CheckColiseumDeck.
				if (Config.colisseumEnable)
				{
					PlayerDeckData.CheckColiseumDeck(delegate
					{
						sceneManager.JumpPageSceneWithBlackOut<PVPMenuPageScene>(null);
					});
				}
				else
				{
					instance.OpenLink("inapplink://qst-e001");
				}
			}
		},
		{
			"bak-a001",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<DataBackupPageScene>(null);
			}
		},
		{
			"bak-a002",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<DataBackupRegisterPageScene>(null);
			}
		},
		{
			"bak-b002",
			delegate
			{
				sceneManager.JumpPageSceneWithBlackOut<DataBackupRegisterPageScene>(null);
			}
		},
		{
			"clg-a001",
			delegate
			{
				// When panel missions are disabled this does nothing, though OpenLink still runs
				// beforeOpenUrl and onOK around it.
				if (PanelMissionHelper.isPanelMissionEnabled)
				{
					sceneManager.JumpPageSceneWithBlackOut<PanelChallengePageScene>(PanelChallengePageScene.CreateSceneParam(false));
				}
			}
		}
	};

	/// <summary>
	/// A null or empty link returns at once without calling either callback. For http-scheme links
	/// both callbacks go to LinkHelper.OpenLink; for inapplink links beforeOpenUrl runs before the
	/// handler and onOK after it returns. Other schemes and unknown page codes are ignored, also
	/// without callbacks.
	/// </summary>
	public void OpenLink(string link, Action onOK = null, Action beforeOpenUrl = null)
	{
		Debug.Log("#OpenLink link=" + link);
		if (link.IsNullOrEmpty())
		{
			return;
		}
		Uri uri = new Uri(link);
		// Contains rather than equality, so both http and https match.
		if (uri.Scheme.Contains("http"))
		{
			LinkHelper.OpenLink(link, onOK, beforeOpenUrl);
		}
		else if (uri.Scheme.Contains("inapplink") && pageCodePageNameDict.ContainsKey(uri.Host))
		{
			beforeOpenUrl.Call();
			Action<string> action = pageCodePageNameDict[uri.Host];
			action.Call(uri.Query);
			onOK.Call();
		}
	}

	/// <summary>
	/// Decides where a stage-select link really goes. isEventQuest picks the quest-select code used
	/// in redirects: qst-a001 for the qst-a002 entry, qst-b001 for qst-b002.
	/// </summary>
	private static void StageSelectHandler(string queryParameter, bool isEventQuest = true)
	{
		Debug.Log("#StageSelectHandler - queryParameter=" + queryParameter + "; isEventQuest=" + isEventQuest);
		StageSelectPageScene.SceneParam sceneParam = StageSelectPageScene.SceneParam.CreateByQueryParameter(queryParameter);
		string questSelectCode = ((!isEventQuest) ? "qst-b001" : "qst-a001");
		PlayerQuestData playerQuestData = sceneParam.playerQuestData;
		// Wars-tower quests during an open tower term skip the access check. They open quest
		// select while the tower is not released; otherwise the quest is stored in the shared
		// battle section data before stage select opens.
		if (playerQuestData.isWarsTower && TowerTermData.isOpen())
		{
			if (!QuestSelectPageScene.isWarsTowerReleased)
			{
				sceneManager.JumpPageSceneWithBlackOut<QuestSelectPageScene>(null);
			}
			else
			{
				battleSectionData.playerQuestData = playerQuestData;
				sceneManager.JumpPageSceneWithBlackOut<StageSelectPageScene>(queryParameter);
			}
			return;
		}
		// Refusal codes below re-enter OpenLink with a new inapplink link instead of jumping
		// directly, so redirects go through the same table; any unlisted result opens stage select
		// with the original query.
		int accessResult = InAppLinkQuestSelectPageHelper.Instance.VerifyAccess<StageSelectPageScene>(queryParameter);
		switch (accessResult)
		{
		// The only code whose target depends on isEventQuest: qst-a001 with episode 1 for event
		// quests, qst-e001 otherwise.
		case 1005:
			if (isEventQuest)
			{
				instance.OpenLink("inapplink://qst-a001?episode_id=1");
			}
			else
			{
				instance.OpenLink("inapplink://qst-e001");
			}
			break;
		case 1001:
			instance.OpenLink("inapplink://qst-a001?episode_id=1");
			break;
		case 1002:
			instance.OpenLink("inapplink://qst-e001");
			break;
		case 1007:
			instance.OpenLink("inapplink://" + questSelectCode + "?episode_id=" + sceneParam.playerQuestData.questData.episodeId + "&warning_code=" + 6 + "&quest_id=" + sceneParam.questId);
			break;
		case 1003:
			// With the difficult-battle notification setting off, this result opens stage select
			// directly without a warning.
			if (!SettingsManager.instance.difficultBattleNotification)
			{
				sceneManager.JumpPageSceneWithBlackOut<StageSelectPageScene>(queryParameter);
			}
			else
			{
				instance.OpenLink("inapplink://" + questSelectCode + "?episode_id=" + sceneParam.playerQuestData.questData.episodeId + "&warning_code=" + 2 + "&quest_id=" + sceneParam.questId);
			}
			break;
		case 1004:
			instance.OpenLink("inapplink://" + questSelectCode + "?episode_id=" + sceneParam.playerQuestData.questData.episodeId + "&warning_code=" + 4 + "&quest_id=" + sceneParam.questId);
			break;
		case 1006:
			instance.OpenLink("inapplink://" + questSelectCode + "?episode_id=" + sceneParam.playerQuestData.questData.episodeId + "&warning_code=" + 5 + "&quest_id=" + sceneParam.questId);
			break;
		default:
			sceneManager.JumpPageSceneWithBlackOut<StageSelectPageScene>(queryParameter);
			break;
		}
	}
}
