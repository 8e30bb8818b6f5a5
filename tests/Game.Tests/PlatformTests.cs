using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlatformTests
	{
		/// <summary>The first scene's managers that the screens reach, each loaded as the engine loads a scene.</summary>
		static void LoadFirstScene(params string[] more)
		{
			foreach (var scene in new[] { "SceneManager", "ShieldManager", "LoadingManager",
				"UnityAtlasAssetBundleLoader", "AssetBundleListLoader", "BaseScene", "LineLoginManager" }.Concat(more))
				UnityEngine.SceneManagement.SceneManager.LoadScene(scene, UnityEngine.SceneManagement.LoadSceneMode.Additive);
		}

		[Fact]
		public void PurchaseThatTheStoreLeavesUnpaidIsNotGrantedAndTheShopSaysSo()
		{
			// A new player from the start, with its master data loaded, on MyPage.
			StartTests.NewPlayerToMyPage();

			// As the shop screens call it, for an item that the server lists.
			bool granted = false;
			bool? apiError = null;
			var item = new Niku.Models.Data.ShopData { id = 2001, productIdentifier = "crystal_10" };
			ShopHelper.Instance.Purchase(item, response => granted = true, isApiError => apiError = isApiError);
			// The store answers unpaid: the shop opens its purchase error window and waits for the player's OK.
			DataJobTests.RunUntil(() => MessageWindowScene.isActivating);
			EngineLoop.RunFrames(10);

			Assert.False(granted);
			Assert.Null(apiError);
		}

		[Fact]
		public void LineLoginThatTheAccountRefusesAnswersNoIdAndLetsThePlayerTryAgain()
		{
			EngineLoop.Reset();
			var manager = new GameObject("LineLoginManager").AddComponent<LineLoginManager>();
			var answers = new List<string>();

			manager.Login(answers.Add);
			manager.Login(answers.Add);

			// null is a refusal; string.Empty would mean a login still in progress.
			Assert.Equal(new string[] { null, null }, answers);
			Assert.Equal(string.Empty, manager.Mid);
		}

		[Fact]
		public void LineShareOpensLinesMessageUrlWithTheTextEscaped()
		{
			EngineLoop.Reset();
			Application.openedURLs.Clear();

			SocialShare.ShareLine("一緒にやろう！ a&b");

			string url = Assert.Single(Application.openedURLs);
			const string prefix = "https://line.naver.jp/R/msg/text/?";
			Assert.StartsWith(prefix, url);
			Assert.Equal("一緒にやろう！ a&b", System.Web.HttpUtility.UrlDecode(url.Substring(prefix.Length)));
		}

		[Fact]
		public void BackupScreensSendNothingWhenLineOrGoogleSignInIsRefused()
		{
			EngineLoop.Reset();
			LoadFirstScene();

			foreach (var scene in new[] { "DataBackupRegisterPageScene", "DataBackupConfirmPageScene" })
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene(scene, UnityEngine.SceneManagement.LoadSceneMode.Additive);
				var page = GameObject.Find(scene).GetComponent<DataBackUpRoot>();
				EngineLoop.RunFrame();

				page.OnClickLineButton();
				Assert.Equal(DataBackUpRoot.TransferType.Line, DataBackUpRoot.transferType);
				page.OnClickGoogleButton();
				Assert.Equal(DataBackUpRoot.TransferType.Google, DataBackUpRoot.transferType);
				EngineLoop.RunFrames(2);

				// No window opens, and nothing is sent: the scene holds no API sender, so a request would throw.
				Assert.Null(SceneManager.Instance.currentWindowScene);
			}

			Assert.False(GooglePlusManager.instance.canAutoSignin);
			Assert.Empty(EngineLoop.Exceptions);
		}
	}
}
