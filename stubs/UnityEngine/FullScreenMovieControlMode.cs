// Stand-in for UnityEngine.FullScreenMovieControlMode: how the player may control a full-screen movie.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}
}
