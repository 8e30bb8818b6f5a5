// Stand-in for UnityEngine.Animator: takes the states it is told to play; animates nothing.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;

		public void Play(string stateName) { }
		public void Play(string stateName, int layer) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
		public void SetTime(double time) { }
		public void Stop() { }
	}
}
