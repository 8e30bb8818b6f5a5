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
	}
}
