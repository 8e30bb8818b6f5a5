using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstSceneKeepsOneMainSystemWithBothCameras()
		{
			EngineLoop.Reset();
			FirstScene.Print = _ => { };
			var first = FirstScene.Load();
			EngineLoop.RunFrames(2);

			Assert.Same(first.GetComponent<MainSystem>(), MainSystem.Instance);
			Assert.Equal("CameraMain", MainSystem.G_MainCamera.name);
			Assert.Equal("CameraRing", MainSystem.G_RingCamera.name);

			// Loading the scene again, as a scene reload does, leaves the first instance in charge.
			var second = FirstScene.Load();
			EngineLoop.RunFrame();
			Assert.True(second == null);
			Assert.Same(first.GetComponent<MainSystem>(), MainSystem.Instance);
			Assert.Empty(EngineLoop.Exceptions);
		}
	}
}
