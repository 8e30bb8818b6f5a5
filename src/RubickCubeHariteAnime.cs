/*
 * Plays a burst of hand strikes in one of four directions. Init hides every hand and sets it to
 * its start scale. AnimationPlay picks the hand array for a direction and runs HariteAnime on each
 * hand one after another. HariteAnime shows the hand, tweens its scale to the end value, and after
 * a wait hides it and restores the start scale, so the next pass begins from the same state. Down
 * is the closing strike: it uses the Last scales and times and plays once instead of HariteNum
 * times.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// Rubick cube harite anime.
/// </summary>
public class RubickCubeHariteAnime : BaseScript
{
	public enum DirectionType
	{ 
		Left,
		Up,
		Right,
		Down,
	}

	[SerializeField] ColorObject[] RightHands;
	[SerializeField] ColorObject[] LeftHands;
	[SerializeField] ColorObject[] UpHands;
	[SerializeField] ColorObject[] DownHands;




	[SerializeField] int HariteNum;

	[SerializeField] Vector3 SideStartScale;
	[SerializeField] Vector3 SideEndScale;

	[SerializeField] Vector3 UpStartScale;
	[SerializeField] Vector3 UpEndScale;

	[SerializeField] Vector3 LastStartScale;
	[SerializeField] Vector3 LastEndScale;



	[SerializeField] float AnimeTakeTime;
	[SerializeField] float LastAnimeTakeTime;

	[SerializeField] float AnimeWaitTime;
	[SerializeField] float LastAnimeWaitTime;


	[SerializeField] DirectionType Direction;

	public override void OnEnable()
	{
		base.OnEnable();
	}


	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init()
	{
		for (int i = 0; i < RightHands.Length; i++)
		{
			RightHands[i].gameObject.SetActive(false);
			RightHands[i].gameObject.transform.localScale = GetStartScale(DirectionType.Left);
			RightHands[i].alpha = 0f;
		}
		for (int i = 0; i < LeftHands.Length; i++)
		{
			LeftHands[i].gameObject.SetActive(false);
			LeftHands[i].gameObject.transform.localScale = GetStartScale(DirectionType.Right);
			LeftHands[i].alpha = 0f;
		}
		for (int i = 0; i < UpHands.Length; i++)
		{
			UpHands[i].gameObject.SetActive(false);
			UpHands[i].gameObject.transform.localScale = GetStartScale(DirectionType.Up);
			UpHands[i].alpha = 0f;
		}
		for (int i = 0; i < DownHands.Length; i++)
		{
			DownHands[i].gameObject.SetActive(false);
			DownHands[i].gameObject.transform.localScale = LastStartScale;
			DownHands[i].alpha = 0f;
		}
	}

	/// <summary>
	/// Directions map to the opposite side's array: Right plays LeftHands and Left plays
	/// RightHands, matching the start scales Init gives those arrays.
	/// </summary>
	ColorObject[] GetHariteList(DirectionType _type)
	{
		switch(_type)
		{
			case DirectionType.Up:
				return UpHands;
			case DirectionType.Down:
				return DownHands;
			case DirectionType.Right:
				return LeftHands;
			case DirectionType.Left:
				return RightHands;
			default:
				return null;
		}
	}
	Vector3 GetStartScale(DirectionType _type)
	{
		switch(_type)
		{
			case DirectionType.Up:
				return UpStartScale;
			case DirectionType.Down:
				return LastStartScale;
			case DirectionType.Right:
				// Right mirrors the side scale by negating X, so one set of side values serves
				// both directions.
				return new Vector3(-SideStartScale.x, SideStartScale.y, SideStartScale.z);
			case DirectionType.Left:
			    return SideStartScale;
			default:
			    return Vector3.one;
		}
	}

	Vector3 GetEndScale(DirectionType _type)
	{
		switch(_type)
		{
			case DirectionType.Up:
				return UpEndScale;
			case DirectionType.Down:
				return LastEndScale;
			case DirectionType.Right:
				return new Vector3(-SideEndScale.x, SideEndScale.y, SideEndScale.z);
			case DirectionType.Left:
				return SideEndScale;
			default:
				return Vector3.one;
		}
	}

	public IEnumerator AnimationPlay(DirectionType _type)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		ColorObject[] HandWork = GetHariteList(_type);
		// A direction outside the enum yields no array and ends the coroutine.
		if (HandWork == null)
			yield break;

		// Each pass plays every hand in order, waiting for each to finish; with HariteNum 3 and
		// two hands, Left runs six strikes, while Down runs each down hand once.
		int cnt = ( _type == DirectionType.Down ) ? 1 : HariteNum;
		for (int ii = 0; ii < cnt; ++ii) 
		{
			foreach (ColorObject color in HandWork) 
			{
				yield return StartCoroutine(HariteAnime(color, _type));
			}
		}
	}

	IEnumerator HariteAnime(ColorObject _colorObj, DirectionType _type)
	{
		_colorObj.gameObject.SetActive(true);
		_colorObj.alpha = 1f;
		float takeTime = (_type == DirectionType.Down) ? LastAnimeTakeTime : AnimeTakeTime;
		HOTween.To(_colorObj.transform, takeTime, new TweenParms().Prop("localScale", GetEndScale(_type)).Ease(EaseType.EaseOutBack));
		// The wait, not the tween time, decides when the hand is hidden and reset.
		yield return new WaitForSeconds(( _type == DirectionType.Down ) ? LastAnimeWaitTime : AnimeWaitTime);
		_colorObj.alpha = 0f;
		_colorObj.gameObject.transform.localScale = GetStartScale(_type);
		_colorObj.gameObject.SetActive(false);
	}
}
