// Stand-in for UnityEngine.AnimationClip: a named length of animation; holds no curves.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;

		/// <summary>Poses the object as the clip does at the time; the clip holds no curves, so nothing moves.</summary>
		public void SampleAnimation(GameObject go, float time) { }
	}
}
