using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlatformTests
	{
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
	}
}
