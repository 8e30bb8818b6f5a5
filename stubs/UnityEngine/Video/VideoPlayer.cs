// Stand-in for UnityEngine.Video: a video player that keeps its state and shows nothing.
namespace UnityEngine.Video
{
	public class VideoPlayer : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
