/*
 * Plays a two-letter hit animation each time the object is enabled. Setup shrinks nothing but
 * resets both letters to 6x scale off to the right, colours every sprite black, clears both
 * particle systems, raises AnimationFlg and starts CoPlayAnimation. Each letter slides in, fires
 * its particle burst, and flashes white then black with its dot. Both then flash together,
 * Lightning appears, and everything fades. Tweens use TimeScaleIndependentUpdate and most waits
 * use the private unscaled helper, so the timing holds in real time even when Time.timeScale is
 * changed.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class KOAnimation : MonoBehaviour {

	[SerializeField] private MotionObject k;
	[SerializeField] private MotionObject o;
	[SerializeField] private UISprite kColor;
	[SerializeField] private UISprite oColor;
	[SerializeField] private UISprite dot1;
	[SerializeField] private UISprite dot2;
	[SerializeField] private GameObject Lightning;
	
	[SerializeField] private ParticleSystem explosionK;
	[SerializeField] private ParticleSystem explosionO;
	
	[SerializeField] private MotionObject all;

	/// <summary>
	/// True from Setup until the final fade has just been started.
	/// </summary>
	public bool AnimationFlg{ get ;private set;}


	public void OnEnable(){
		Setup();
	}
	public void Setup(){
		k.gameObject.SetActive(false);
		o.gameObject.SetActive(false);
		// Letters start at 6x scale and shifted right (600 and 185 units). The coroutine tweens
		// them to 1x at the origin.
		k.gameObject.transform.localScale =new Vector3(6.0f,6.0f,1.0f);
		o.gameObject.transform.localScale =new Vector3(6.0f,6.0f,1.0f);
		
		k.gameObject.transform.localPosition = new Vector3(600,0,0);
		o.gameObject.transform.localPosition = new Vector3(185,0,0);
		
		explosionK.gameObject.SetActive(false);
		explosionO.gameObject.SetActive(false);
		// Clear removes particles left over from a previous play.
		explosionK.Clear();
		explosionO.Clear();
		
		Lightning.SetActive(false);
		
		// Black is the resting colour, so tweening to white and back reads as a flash.
		kColor.color = Color.black;
		oColor.color = Color.black;
		dot1.color = Color.black;
		dot2.color = Color.black;
		
		all.alpha = 1.0f;
		
		AnimationFlg =true;
		StartCoroutine(CoPlayAnimation());
	}//end Setup()
	
	private IEnumerator CoPlayAnimation(){
		
		yield return null;
		

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_62, 1.0f);
		k.gameObject.SetActive(true);
		HOTween.To(k.gameObject.transform,0.1f,new TweenParms().Prop("localScale",new Vector3(1.0f,1.0f,1.0f)).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(k.gameObject.transform,0.1f,new TweenParms().Prop("localPosition",new Vector3(0.0f,0.0f,0.0f)).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		
		// Unity's WaitForSeconds counts scaled time. Multiplying by Time.timeScale makes this
		// about 0.1 real seconds; with timeScale 0.5 it waits 0.05 scaled seconds, which is 0.1
		// real seconds.
		yield return new WaitForSeconds( 0.1f * Time.timeScale);
		
		explosionK.gameObject.SetActive(true);
		explosionK.Play();
		
		// Unlike the wait above, this is the private helper, which counts unscaled frame time.
		yield return StartCoroutine( WaitForSeconds(0.05f,true) );

		HOTween.To(kColor,0.05f,new TweenParms().Prop("color",Color.white).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(dot1,0.05f,new TweenParms().Prop("color",Color.white).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));

		yield return StartCoroutine( WaitForSeconds(0.05f,true) );
		
		HOTween.To(kColor,0.1f,new TweenParms().Prop("color",Color.black).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(dot1,0.1f,new TweenParms().Prop("color",Color.black).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		
		yield return StartCoroutine( WaitForSeconds(0.1f,true) );
		
		o.gameObject.SetActive(true);
		HOTween.To(o.gameObject.transform,0.1f,new TweenParms().Prop("localScale",new Vector3(1.0f,1.0f,1.0f)).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(o.gameObject.transform,0.1f,new TweenParms().Prop("localPosition",new Vector3(0.0f,0.0f,0.0f)).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));

		yield return StartCoroutine( WaitForSeconds(0.1f,true) );
		
		explosionO.gameObject.SetActive(true);
		explosionO.Play();
		
		yield return StartCoroutine( WaitForSeconds(0.05f,true) );
		
		HOTween.To(oColor,0.05f,new TweenParms().Prop("color",Color.white).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(dot2,0.05f,new TweenParms().Prop("color",Color.white).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));

		yield return StartCoroutine( WaitForSeconds(0.05f,true) );
		
		HOTween.To(oColor,0.1f,new TweenParms().Prop("color",Color.black).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(dot2,0.1f,new TweenParms().Prop("color",Color.black).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));

		
		yield return StartCoroutine( WaitForSeconds(0.05f,true) );
		
		// Both letters and both dots flash white together for 0.02 s, then Lightning appears as
		// they fade back to black over 0.2 s.
		HOTween.To(kColor,0.02f,new TweenParms().Prop("color",Color.white).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(dot1,0.02f,new TweenParms().Prop("color",Color.white).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(oColor,0.02f,new TweenParms().Prop("color",Color.white).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(dot2,0.02f,new TweenParms().Prop("color",Color.white).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		

		yield return StartCoroutine( WaitForSeconds(0.02f,true) );
		
		Lightning.SetActive(true);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_67, 1.0f);
		
		HOTween.To(kColor,0.2f,new TweenParms().Prop("color",Color.black).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(dot1,0.2f,new TweenParms().Prop("color",Color.black).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(oColor,0.2f,new TweenParms().Prop("color",Color.black).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(dot2,0.2f,new TweenParms().Prop("color",Color.black).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		
		yield return StartCoroutine(WaitForSeconds(1.0f,true));
		
		// The duration is multiplied by Time.timeScale, as in the first wait.
		all.ChangeAlpha(0.0f,0.3f * Time.timeScale,null,EaseType.Linear);
		
		// Cleared right after the fade is started, not when it finishes.
		AnimationFlg = false;
	}//end CoPlayAnimation()

	/// <summary>
	/// With timeScaleIndependent true, this subtracts Time.unscaledDeltaTime once per frame until
	/// the time left is 0 or below. At 60 fps, 0.05 s takes about three frames, and it can run up
	/// to one frame long. A time of 0 or less ends without yielding.
	/// </summary>
	private IEnumerator WaitForSeconds( float time, bool timeScaleIndependent )
	{
		if( timeScaleIndependent )
		{
			while( 0 < time )
			{
				time -= Time.unscaledDeltaTime;
				yield return null;
			}
		}
		else
		{
			// The new expression here names Unity's WaitForSeconds type, not this method, so it
			// waits in scaled time.
			yield return new WaitForSeconds( time );
		}
	}
}
