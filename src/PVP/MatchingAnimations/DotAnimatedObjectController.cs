/*
 * Animates a row of dots in a repeating cycle. Each pass resets every dot, then reveals the dots
 * one by one, waiting timeBetweenAnimation seconds before each, and ends with one more pause.
 * AnimateForward starts the cycle at most once per enable, and Loop calls the base forward
 * animation on every frame.
 */
namespace PVP.MatchingAnimations
{
	using System.Collections;
	using UnityEngine;

    class DotAnimatedObjectController : AbstractAnimatedObject
    {
		[SerializeField]
		private AbstractAnimatedObject[] dots;

		
		[SerializeField]
		private float timeBetweenAnimation = .3f;

		/// <summary>
		/// Stops repeated AnimateForward calls from starting extra loops; OnEnable clears it so a
		/// re-enabled object can start again.
		/// </summary>
		private bool animateOnce;

		public override void OnEnable()
		{
			base.OnEnable();
			animateOnce =false;
		}

		public override AbstractAnimatedObject AnimateForward()
		{
			if(animateOnce)
			{
				return this;
			}
			animateOnce = true;
			StartCoroutine(Loop());
			return this;
		}

		IEnumerator Loop()
		{
			while (true) 
			{
				base.AnimateForward();
				yield return null;
			}
		}

		protected override void ResetForward ()
		{
			foreach(AbstractAnimatedObject dot in dots)
			{
				dot.Reset();
			}
		}

		protected override IEnumerator AnimateForwardCoroutineImplementation ()
		{
			Reset();
			foreach(AbstractAnimatedObject aao in dots)
			{
				// With three dots and the default 0.3 seconds, a pass spends 1.2 seconds waiting,
				// plus each dot's own animation time.
				yield return new WaitForSeconds(timeBetweenAnimation);
				yield return StartCoroutine(aao.AnimateForwardCoroutine());
			}
			yield return new WaitForSeconds(timeBetweenAnimation);
		}

		protected override void SkipForward ()
		{
			foreach(AbstractAnimatedObject dot in dots)
			{
				dot.Skip();
			}
		}

    }
	
}
