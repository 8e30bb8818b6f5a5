/*
 * A single dot whose animation is instant: reset hides it by setting alpha to 0, and animating
 * forward jumps straight to alpha 1 and then waits one frame.
 */
namespace PVP.MatchingAnimations
{
	using UnityEngine;
	using System.Collections;


	[RequireComponent(typeof(UISprite))]
	class DotAnimatedObject : AbstractAnimatedObject {

		private UISprite _sprite;

		/// <summary>
		/// Looks up the UISprite on first access and caches it; RequireComponent keeps one
		/// attached.
		/// </summary>
		public UISprite Sprite
		{
			get 
			{
				if(_sprite == null)
				{
					_sprite = gameObject.GetComponent<UISprite>();
				}
				return _sprite;
			}
		}

		protected override IEnumerator AnimateForwardCoroutineImplementation ()
		{
			Skip();
			yield return null;
		}

		protected override void ResetForward ()
		{
			Sprite.alpha = 0;
		}

		protected override void SkipForward ()
		{
			Sprite.alpha = 1;
		}
	}
}
