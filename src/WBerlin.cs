/*
 * Shows two cuts for a rank only when AnimationPlay is called from outside. OnEnable, Awake and
 * Start are empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// ダブル・ベルリンの演出クラス
/// </summary>
public class WBerlin : MonoBehaviour
{
	[SerializeField]
	private GameObject[] cut1_list;
	[SerializeField]
	private GameObject[] cut2_list;

	private void OnEnable()
	{
	}

	void Awake()
	{
	}

	void Start()
	{
	}

	/// <summary>
	/// アニメーション設定
	/// </summary>
	void AnimInitialize()
	{
		// ランクごとに初期化。
		for ( int index = 0; index < cut1_list.Length; index++ )
		{
			cut1_list[index].SetActive( false );
			cut2_list[index].SetActive( false );
		}
	}
	/// <summary>
	/// アニメーションのルート
	/// </summary>
	public void AnimationPlay( int _rank )
	{
		AnimInitialize();
		StartCoroutine( coRouteAnimation( _rank ) );
	}
	/// <summary>
	/// アニメーションのルート
	/// </summary>
	IEnumerator coRouteAnimation( int _rank )
	{
		yield return null;

		// _rank must be a valid index into both lists. AnimInitialize leaves every other entry
		// hidden, and the second cut appears 0.35 s after the first.
		cut1_list[_rank].SetActive( true );
		yield return new WaitForSeconds( 0.35f );
		cut2_list[_rank].SetActive( true );
	}
}
