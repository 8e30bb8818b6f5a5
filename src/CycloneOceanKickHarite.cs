/*
 * Plays a repeating slap animation with a set of hand sprites on one side of a character, swinging
 * that character's head with each slap. A caller first fixes the side and the character with the
 * three-argument setPlay, then starts AnimationPlay as a coroutine. That coroutine cycles through
 * the chosen hands until setPlay(false) clears the shared playing flag. AnimationPlayLast plays
 * one final, longer slap with its own sound. Each slap shows a hand, tweens it from the start
 * scale to the end scale, waits, then hides it and puts its scale back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween;

public class CycloneOceanKickHarite : BaseScript
{
	#region hand
	public enum DirectionType
	{
		/// <summary>
		/// Left uses the RightHands array and Right uses LeftHands; GetHariteList is where this
		/// mapping is made.
		/// </summary>
		Left = 0,
		Right,
	}
	#endregion

	#pragma warning disable 0414
	[SerializeField]
	private ColorObject[] RightHands;
	[SerializeField]
	private ColorObject[] LeftHands;
	#pragma warning restore 0414

	#region PublicVal
	[SerializeField]
	private int HariteNum;
	[SerializeField]
	private Vector3 SideStartScale;
	[SerializeField]
	private Vector3 SideEndScale;
	[SerializeField]
	private float	AnimeTakeTime;
	[SerializeField]
	private float	LastAnimeTakeTime;
	[SerializeField]
	private float	AnimeWaitTime;
	[SerializeField]
	private float	LastAnimeWaitTime;
	[SerializeField]
	private DirectionType Direction;
	#endregion


	#region private
	private bool	bIsPlaying = false;
	private ChrBall	rcvBall;
	#endregion

	public override void OnEnable(){
		base.OnEnable();
	}

	public override void Init()
	{
		// Each hand starts hidden, transparent and at the start scale for the side that uses it,
		// so the first slap tweens from a known state.
		for(int i = 0; i < RightHands.Length; i++){
			RightHands[i].gameObject.SetActive(false);
			RightHands[i].gameObject.transform.localScale = GetStartScale(DirectionType.Left);
			RightHands[i].alpha = 0;
		}
		for(int i = 0; i < LeftHands.Length; i++){
			LeftHands[i].gameObject.SetActive(false);
			LeftHands[i].gameObject.transform.localScale = GetStartScale(DirectionType.Right);
			LeftHands[i].alpha = 0;
		}
	}

	private ColorObject[]	GetHariteList( DirectionType _type){
		switch(_type){
		case DirectionType.Right:
			return LeftHands;
		case DirectionType.Left:
			return RightHands;
		}
		return null;
	}

	private Vector3 GetStartScale( DirectionType _type){
		switch(_type){
		case DirectionType.Right:
			// For Right the x scale is negated, which mirrors the hand horizontally; Left keeps
			// the inspector value as it is.
			return new Vector3(-SideStartScale.x, SideStartScale.y, SideStartScale.z);
		case DirectionType.Left:
			return new Vector3(SideStartScale.x, SideStartScale.y, SideStartScale.z);
		}
		return Vector3.one;
	}
	private Vector3 GetEndScale( DirectionType _type){
		switch(_type){
		case DirectionType.Right:
			return new Vector3(-SideEndScale.x, SideEndScale.y, SideEndScale.z);
		case DirectionType.Left:
			return new Vector3(SideEndScale.x, SideEndScale.y, SideEndScale.z);
		}
		return Vector3.one;
	}


	/// <summary>
	/// Must be called before AnimationPlay, because the non-final slap moves rcvBall's head and
	/// reads Direction.
	/// </summary>
	public void	setPlay( bool val, DirectionType _type, ChrBall ball)
	{
		bIsPlaying = val;
		Direction = _type ;
		rcvBall = ball;
	}

	/// <summary>
	/// Clearing the flag does not cut a slap short. The loop checks the flag only between slaps, so
	/// the current one finishes first.
	/// </summary>
	public void	setPlay( bool val )
	{
		bIsPlaying = val;
	}


	public IEnumerator AnimationPlay()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The hand list is read once after the fixed-update wait, so a later change to Direction
		// does not change this run.
		ColorObject[] HandWork = GetHariteList(Direction);
		if( HandWork == null ) yield break;

		int cur = 0 ;
		while( bIsPlaying ){
			// Each slap finishes before the next one starts. With three hands the index goes 0, 1,
			// 2, 0, and so on.
			yield return StartCoroutine( HariteAnime( HandWork[cur], Direction ) );
			cur ++;
			if( cur >= HandWork.Length){
				cur = 0;
			}					
		}

	}

	public IEnumerator AnimationPlayLast()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		ColorObject[] HandWork = GetHariteList(Direction);
		if( HandWork == null ) yield break;

		// Always uses the third hand, so the array for the chosen side needs at least three
		// entries.
		yield return StartCoroutine( HariteAnime( HandWork[2], Direction, true ) );
	}

	private IEnumerator HariteAnime(ColorObject _colorObj, DirectionType _type, bool bIsLast = false)
	{
		_colorObj.gameObject.SetActive(true);
		_colorObj.alpha = 1.0f;

		if( bIsLast == false ){
			// Over AnimeTakeTime the head angle rises from 0 to a peak and falls back: -20 for
			// Left and +20 for Right.
			StartCoroutine (NORVIRIX.Fade.FloatFade (_t => 
			{
				const DirectionType left = DirectionType.Left;
				rcvBall.SetHeadOnlyAngle( NikuEase.LerpWave (0f, 20*(_type==left?-1:1), _t, NikuEase.EASING.QuadOut, NikuEase.EASING.CircuOut, 1f)); 
			}, AnimeTakeTime));
		}

		HOTween.To( _colorObj.transform , (bIsLast == true ? LastAnimeTakeTime : AnimeTakeTime), new TweenParms().Prop("localScale", GetEndScale(_type)).Ease(EaseType.EaseOutBack));
		if( bIsLast == true ){
			SoundManagerUI.Instance.PlaySE (SeId.SE_28);
		}else{
			SoundManagerUI.Instance.PlaySE (SeId.SE_25);
		}
		// The hand stays at its end scale for the wait time. It is then reset so it can be reused
		// on a later pass of the loop.
		yield return new WaitForSeconds( bIsLast ? LastAnimeWaitTime : AnimeWaitTime);
		_colorObj.alpha = 0f;
		_colorObj.gameObject.transform.localScale = GetStartScale(_type);
		_colorObj.gameObject.SetActive(false);
	}

}
