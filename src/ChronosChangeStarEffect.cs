/*
 * Star sparkle that restarts on every enable: the sprite animation is switched off and then on
 * again, and after half a second the star turns 108 degrees. The caller runs Move to slide the
 * star and Hide to fade it out, after which it destroys itself.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

/// <summary>
/// 衣装変化エフェクト.
/// </summary>
public class ChronosChangeStarEffect : BaseScript {
	[SerializeField]private UISprite starSprite = null;
	[SerializeField]private UISpriteAnimation animation = null;
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		starSprite.transform.Identify();
		animation.enabled = false;
		
		base.StartCoroutine(StartAnimation());
	}
	
	private IEnumerator StartAnimation()
	{
		animation.enabled = true;
		
		// アニメーション再生後0.5待機
		yield return this.WaitForFixedSeconds(0.5f);
		
		// アニメーション再生後、時計回転
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade(((t)=>{
			// QuadOut eases the turn so that it starts fast and slows toward 108 degrees over 0.4
			// seconds.
			float angle = NORVIRIX.Fade.Lerp(0f, 108f, t, NORVIRIX.Easing.QuadOut);
			starSprite.transform.localRotation = Quaternion.Euler(0f,0f,angle);
		}),0.4f, false));
	}
	
	public IEnumerator Move(Vector2 moveOffset, float speed)
	{
		// きらきら移動
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade(((t)=>{
			// The speed argument is used as the fade length in seconds, so larger values move more
			// slowly; the slide always starts from the local origin.
			Vector2 pos = NORVIRIX.Fade.Lerp (Vector2.zero, moveOffset, t, NORVIRIX.Easing.Linear);
			transform.localPosition = pos;
		}),speed, false));
		
	}
	
	public void ClearPos()
	{
		transform.localPosition = Vector3.zero;
	}
	
	public IEnumerator Hide()
	{
		// きらきら消え
		
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade(((t)=>{
			float alpha = NORVIRIX.Fade.Lerp (1f, 0f, t, NORVIRIX.Easing.Linear);
			starSprite.alpha = alpha;
		}),0.5f, false));
		
		yield return this.WaitForFixedSeconds(3.0f);
		
		// Destroys the whole object 3 seconds after the fade ends, so Hide is the last thing this
		// instance does.
		Destroy(gameObject);
		
	}
}
