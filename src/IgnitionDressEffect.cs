using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// 竜の点火服エフェクト
/// </summary>
public class IgnitionDressEffect : MonoBehaviour
{
	/// <summary>
	/// 色付きエフェクト
	/// </summary>
	[SerializeField]
	List<ColorObject> tornadoList;
	/// <summary>
	/// チラチラパーティクル
	/// </summary>
	[SerializeField]
	List<GameObject> particleList;

	/// <summary>
	/// エフェクトの倍率
	/// </summary>
	private static readonly List<float> sizeList = new List<float>()
	{ 1.4f, 1.6f, 1.8f, 2.0f };

	/// <summary>
	/// 現在のランク
	/// </summary>
	private int rank = 0;

	/// <summary>
	/// ランクをインデックスに直す
	/// </summary>
	/// <value>The index of the rank.</value>
	private int rankIndex{ get { return this.rank - 1; } }

	/// <summary>
	/// エフェクトの再生
	/// </summary>
	/// <param name="rank">Rank.</param>
	public void AnimationPlay(int rank = 1)
	{
		// Rank is held to 1 to 4 so rankIndex fits the four sizes; the particle list needs four
		// entries too.
		this.rank = Mathf.Clamp(rank, 1, 4);

		this.tornadoList.ForEach((aTornado) =>
		{
		    aTornado.gameObject.SetActive(true);
		    aTornado.gameObject.transform.localScale = Vector3.one;
		    aTornado.alpha = 0f;
		});

		this.particleList.ForEach((aParticle) =>
		{
		    aParticle.SetActive(false);
		});


		// Only the rank's particle object shows.
		this.particleList[this.rankIndex].SetActive(true);
	    
	    this.StartCoroutine(this.StartAnimation());
	}

	/// <summary>
	/// エフェクトの開始
	/// </summary>
	/// <returns></returns>
	private IEnumerator StartAnimation()
	{
		yield return null;

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_78);
		this.tornadoList[0].ChangeAlpha(1f, 0.5f, null);

		var targetSize = Vector3.one * this.GetEffectSizeByRank();
		HOTween.To(this.tornadoList[0].transform, 0.5f, new TweenParms().Prop("localScale", targetSize).Ease(EaseType.Linear));
	}

	/// <summary>
	/// エフェクトの終了
	/// </summary>
	public IEnumerator FinishAnimation()
	{
		yield return null;

		this.tornadoList[0].ChangeAlpha(0f, 0.2f, null);

		// The tornado grows by five thirds while fading; at rank 4 it goes from 2.0 to about 3.33.
		var targetSize = Vector3.one * this.GetEffectSizeByRank() * (5f / 3f);
		HOTween.To(this.tornadoList[0].transform, 0.2f, new TweenParms().Prop("localScale", targetSize).Ease(EaseType.Linear));

		yield return new WaitForSeconds(0.2f);

		// Destroyed after the fade, so each play needs a new instance.
		Destroy(this.gameObject);
	}

	/// <summary>
	/// ランクに応じた倍率を取得
	/// </summary>
	/// <returns>The effect size by rank.</returns>
	private float GetEffectSizeByRank()
	{
		return IgnitionDressEffect.sizeList[this.rankIndex];
	}
}
