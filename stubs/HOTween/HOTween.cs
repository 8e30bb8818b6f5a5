// Stand-in for HOTween (Holoville.HOTween): the entry point of the tween library. To/From start tweens that run
// on the engine's frames; Kill, Complete and IsTweening find them by target, by id or as themselves.
using System.Linq;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		public static UpdateType defUpdateType = UpdateType.Update;
		public static EaseType defEaseType = EaseType.EaseOutQuad;
		public static float defTimeScale = 1f;

		public static Tweener To(object target, float duration, TweenParms parms) { return Start(new Tweener(target, duration, parms ?? new TweenParms(), false)); }
		public static Tweener To(object target, float duration, string propName, object endVal) { return To(target, duration, new TweenParms().Prop(propName, endVal)); }
		public static Tweener To(object target, float duration, string propName, object endVal, bool isRelative) { return To(target, duration, new TweenParms().Prop(propName, endVal, isRelative)); }

		public static Tweener From(object target, float duration, TweenParms parms) { return Start(new Tweener(target, duration, parms ?? new TweenParms(), true)); }
		public static Tweener From(object target, float duration, string propName, object fromVal) { return From(target, duration, new TweenParms().Prop(propName, fromVal)); }
		public static Tweener From(object target, float duration, string propName, object fromVal, bool isRelative) { return From(target, duration, new TweenParms().Prop(propName, fromVal, isRelative)); }

		/// <summary>Shakes the named values around their present ones by the given offsets, fading out, and ends where they were.</summary>
		public static Tweener Shake(object target, float duration, TweenParms parms, float amplitude = 0.1f, float period = 0f)
		{
			// The amplitude argument is never read here, unlike HOTween, where it sets how far the
			// shake swings; the size of the shake comes only from the values given in parms. A
			// period of 0 or less becomes a tenth of the duration, so 2 seconds gives a 0.2 second
			// period.
			var tweener = new Tweener(target, duration, parms ?? new TweenParms(), false);
			tweener.shakePeriod = period > 0f ? period : duration / 10f;
			return Start(tweener);
		}

		static Tweener Start(Tweener tweener)
		{
			if (!tweener.isPaused) TweenRunner.Add(tweener);
			return tweener;
		}

		static ABSTweenComponent[] Find(object target)
		{
			if (target is ABSTweenComponent component) return new[] { component };
			return TweenRunner.running.Where(c => target is string id ? c.id == id : target is int intId ? c.intId == intId : c.HasTarget(target)).ToArray();
		}

		public static int Kill() { var all = TweenRunner.running.ToArray(); foreach (var c in all) c.Kill(); return all.Length; }
		public static int Kill(object target) { var found = Find(target); foreach (var c in found) c.Kill(); return found.Length; }
		public static int Complete() { var all = TweenRunner.running.ToArray(); foreach (var c in all) c.Complete(); return all.Length; }
		public static int Complete(object target) { var found = Find(target); foreach (var c in found) c.Complete(); return found.Length; }
		public static int Pause(object target) { var found = Find(target); foreach (var c in found) c.Pause(); return found.Length; }
		public static int Play(object target) { var found = Find(target); foreach (var c in found) c.Play(); return found.Length; }

		public static bool IsTweening(object target)
		{
			// Tweens placed in a sequence leave the running list, and sequences report no target,
			// so a target tweened only inside a sequence gives false here; HOTween also counts
			// tweens nested in sequences.
			return Find(target).Any(c => !c.destroyed && !c.isPaused && !c.isComplete);
		}
	}
}
