/*
 * On each enable, rewinds the hand's position tween to its start and plays it forward one frame
 * later.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class TutorialPullHandAnimation : MonoBehaviour
{
	[SerializeField]
	private TweenPosition handAnim = null;
	
	#region MonoBehaviour実装
	public void OnEnable()
	{
		Setup();
	}
	#endregion
	
	
	#region Public
	public void Setup()
	{
		handAnim.ResetToBeginning();
		StartCoroutine(CoPlayAnimation());
	}
	#endregion

	
	#region コルーチン
	private IEnumerator CoPlayAnimation()
	{
		yield return null;
		
		handAnim.PlayForward();
	}
	#endregion
}
