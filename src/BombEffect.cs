/*
 * Plays a burst of explosions: one large bomb, a flash on a widget, and a list of small bombs
 * scattered at random around a base set from a ring-centre position. The object deactivates itself
 * in Awake. Each time it is enabled, Setup hides the small bombs, recentres them and starts
 * BombAnimationPlay, which gives each bomb its own position, rotation and delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween ;

public class BombEffect : Beltelio.Scene.BaseScript
{
	// Inspector
	[SerializeField]
	GameObject smallBombBase;
	[SerializeField]
	List<BombSingleEffect> bombList;

	[SerializeField]
	BombSingleEffect largeBomb;

	[SerializeField]
	UIWidget flashWidget;

	// bomb scale
	[SerializeField]
	float bombScale = 1.0f;
	// bomb range
	[SerializeField]
	float bombRange = 200.0f;

	public void Awake()
	{
		gameObject.SetActive(false);
	}	

	public void OnEnable()
	{
		Setup();
	}

	[ContextMenu("Execute")]
	public virtual void Setup()
	{
		// The ring-centre constant is multiplied by the base's world X scale.
		smallBombBase.transform.position = NIKU.RING_CENTER_POS3 * smallBombBase.transform.lossyScale.x ;
		bombList.ForEach( aBomb => { aBomb.gameObject.SetActive(false) ; } );
		bombList.ForEach( aBomb => { aBomb.transform.localPosition = Vector3.zero ; } );

		StartCoroutine(BombAnimationPlay()) ;
	}

	/// <summary>
	/// ボムアニメーション流す
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator BombAnimationPlay()
	{
		Debug.Log(name + "#BombAnimationPlay -in-");
		bool playSound = false;

		// エンブレムをコンバー登場
		largeBomb.BombAnimation(0, true);

		//フラッシュ
		var seq = new Sequence();
		seq.Append(HOTween.To(flashWidget, 0.1f,
			new TweenParms()
				.Prop("alpha", 1)
				.Ease(EaseType.EaseOutQuad)));
		seq.Append(HOTween.To(flashWidget, 0.5f,
			new TweenParms()
				.Prop("alpha", 0)
				.Ease(EaseType.EaseInQuad)));

		seq.Play();

		// ランダム登場を実現するための番号管理機能を実装
		List<int> numberList = new List<int>();
		// A shuffled index list gives each bomb a distinct angle slot in random order.
		for (int i = 0; i < bombList.Count ; i++) {
			numberList.Add(i);
		}
		numberList.Shuffle() ;

		bombList.ForEach(
			aBomb => {
				// The flag alternates, so only every other small bomb plays a sound, starting with
				// the first.
				playSound = !playSound;

				// 表示にする角度をランダム管理
				float useAngle = 360.0f / bombList.Count * numberList[bombList.IndexOf(aBomb)] ;
				// 距離をランダムに決める
				float useRange = Mathf.Sqrt(UnityEngine.Random.Range(0, 1.0f)) * bombRange;
				// 位置をランダムにする
				Vector2 usePosition = new Vector2(useRange, 0).GetRotated(useAngle) ;

				// 再生ディレイをランダムにする
				float useDelay = UnityEngine.Random.Range(0, 1.0f) ;

				aBomb.gameObject.SetActive(true);
				aBomb.gameObject.transform.localPosition = usePosition;
				aBomb.gameObject.transform.localRotation = Quaternion.Euler(0,0, UnityEngine.Random.Range(-180.0f, 180.0f) );
				aBomb.gameObject.transform.localScale = Vector3.one * bombScale ;
				aBomb.BombAnimation(useDelay, playSound);

			} ) ;

		// Each bomb runs its own coroutine with a delay of up to 1s; this wait only sets how long
		// this coroutine lasts.
		yield return this.WaitForFixedSeconds(1.5f);
	}
}
