/*
 * Plays an explosion made of two growing and fading bomb sprites plus a fire particle, with an
 * optional expanding shockwave. OnEnable folds everything away. BombAnimationPlay resets the
 * pieces, sizes the bombs and starts the shockwave for a final bomb. It then starts a coroutine
 * that waits one frame, grows and fades each bomb in turn, and finally deactivates this object, so
 * the next activation resets it again.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Beltelio.Scene;

public class TragedyCanonBall_SpaceExplosion : BaseScript
{
	//
	// Member - Serialize
	//
	// 爆撃エフェクトアニメーション速度の調整
	[SerializeField]
	private float bombExplodeTime = 0.4f;
	[SerializeField]
	private float lastFadeTime = 0.2f;

	// ベースの爆撃エフェクトの大きさ調節
	[SerializeField]
	private ColorObject bomb1;
	[SerializeField]
	private ColorObject bomb2;

	[SerializeField]
	private ParticleSystem Fire; // 爆撃エフェクトの炎の部分
	[SerializeField]
	private Transform BombBaseTrans; // ベースのTrans

	//
	// Method - Builtin
	//
	public override void OnEnable()
	{
		base.OnEnable();

		// The reset matters here because the animation ends by deactivating the object.
		_init();
	}

	//
	// Method - Private
	//
	private void _init()
	{
		// 初期値に畳んで置く
		bomb1.gameObject.SetActive( false );
		bomb2.gameObject.SetActive( false );
		Fire.gameObject.SetActive( false );
		BombBaseTrans.localScale = Vector3.one;
	}

	//
	// Method - Animations
	//

	public UnityEngine.Coroutine StartShockwave()
	{
		return StartCoroutine( StartShockwave_Inner() );
	}

	protected IEnumerator StartShockwave_Inner()
	{
		shockwave.gameObject.SetActive( true );
		shockwave.alpha = 1f;
		shockwave.gameObject.transform.localScale = Vector3.zero;
		// The tween runs in HOTween, so the scale grows to twice shockwaveEndScale and the alpha
		// falls to zero over 1 s, while this coroutine returns after only 0.1 s.
		Holoville.HOTween.HOTween.To( shockwave.transform, 1f, new Holoville.HOTween.TweenParms()
			.Prop( "localScale", Vector3.one * shockwaveEndScale * 2f )
			.Ease( Holoville.HOTween.EaseType.EaseOutQuad ) );
		shockwave.ChangeAlpha( 0f, 1f, null, Holoville.HOTween.EaseType.Linear );

		yield return new WaitForSeconds( 0.1f );
	}

	public void BombAnimationPlay(bool bFinalBomb = false)
	{
		// 初期化しておく
		bomb1.gameObject.SetActive( false );
		bomb1.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
		bomb1.alpha = 0f;

		bomb2.gameObject.SetActive( false );
		bomb2.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
		bomb2.alpha = 0f;

		Fire.gameObject.SetActive( false );
		Fire.Clear();

		// This overwrites the zero scale set above, so both bombs grow from 0.25 on x and y.
		_bombBaseScale();

		// アニメーションの前にやるべき処理はここに書く
		if (bFinalBomb)
		{
			StartShockwave();
		}

		StartCoroutine( BombAnimationPlayExec() );
	}

	private void _bombBaseScale()
	{
		// この２つのパラメーターを使用して爆発エフェクトの大きさを調整する
		float maxScale = _Base_Scale + ( _Add_Value * ComboRank );
		Vector3 addScale = new Vector3( _Add_Value, _Add_Value, 1f );

		bomb1.gameObject.transform.localScale = addScale;    
		bomb2.gameObject.transform.localScale = addScale;    
	}

	private IEnumerator PlaySubExplod()
	{
		for (int i = 0; i < subExplosion.Length; ++i)
		{
			// 非表示になっているハズなので、有効化しておく
			subExplosion[i].gameObject.SetActive(true);

			// The delay comes before each sub explosion's BombAnimationPlay, and activating the
			// sub explosion first runs its OnEnable reset.
			yield return new WaitForSeconds(subExplosionDelay);
			subExplosion[i].BombAnimationPlay(); // サブ爆発用に行う部分
		}
    }

	private IEnumerator BombAnimationPlayExec()
	{
		// ２フレ目で動かす
		yield return null;

		// After the one-frame wait, bomb2 starts 0.1 s after bomb1, bomb1 fades 0.1 s later and
		// bomb2 0.2 s after that, then 0.2 s plus lastDelayTime pass before hiding.
		Fire.gameObject.SetActive( true );

		// BombEffect1
		bomb1.gameObject.SetActive( true );
		bomb1.alpha = 1.0f;
		Holoville.HOTween.HOTween.To( bomb1.transform, bombExplodeTime, new Holoville.HOTween.TweenParms()
			.Prop( "localScale", TranslateScale )
			.Ease( Holoville.HOTween.EaseType.EaseOutQuart ) );

		yield return new WaitForSeconds( 0.1f );

		// BombEffect2
		bomb2.gameObject.SetActive( true );
		bomb2.alpha = 1.0f;
		Holoville.HOTween.HOTween.To( bomb2.transform, bombExplodeTime, new Holoville.HOTween.TweenParms()
			.Prop( "localScale", TranslateScale )
			.Ease( Holoville.HOTween.EaseType.EaseOutQuart ) );

		yield return new WaitForSeconds( 0.1f );

		// 最後に時間を待ってから消える
		bomb1.ChangeAlpha( 0.0f, lastFadeTime, null, Holoville.HOTween.EaseType.Linear );
		yield return new WaitForSeconds( 0.2f );

		bomb2.ChangeAlpha( 0.0f, lastFadeTime, null, Holoville.HOTween.EaseType.Linear );
		yield return new WaitForSeconds( 0.2f );

		// 最終的な待ち時間+消滅処理はこちらでやる
		yield return new WaitForSeconds( lastDelayTime );

		// Deactivating stops this object's coroutines and leaves the next OnEnable to fold the
		// pieces away again.
		this.gameObject.SetActive( false );
	}

	#region SerilizeField

	[SerializeField]
	protected ColorObject shockwave;

	[SerializeField]
	protected float shockwaveEndScale;

	[SerializeField]
	private Vector3 TranslateScale; // 爆発時のエフェクトの拡大率

	[SerializeField]
	private float lastDelayTime; // 最後に消えるまでの待機時間

	[SerializeField]
	protected TragedyCanonBall_SpaceExplosion[] subExplosion;

	[SerializeField]
	protected float subExplosionDelay; // サブ爆発の時間間隔  

	#endregion

	#region Fields

	private  int ComboRank = 1; // コンボ倍率

	private const float _Base_Scale = 0.75f;
	private const float _Add_Value = 0.25f;

 	#endregion

}
