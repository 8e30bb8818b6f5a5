// Stand-in for HOTween's IHOTweenComponent: a tween or a sequence, as a sequence takes them.
namespace Holoville.HOTween
{
	public interface IHOTweenComponent
	{
		bool isComplete { get; }
		bool isPaused { get; }
		void Play();
		void Pause();
		void Complete();
		void Kill();
	}
}
