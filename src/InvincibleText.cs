/*
 * Plays a staged text intro. Each text object pops in from 1.5x scale with a sound, a screen
 * shake, and an additive flash that grows to 2x while fading, and the texts start one after
 * another. Then all normal layers scale up and fade out together. The lists are parallel by index,
 * so each list read below needs at least TextObjectList.Count entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InvincibleText : MonoBehaviour
{
	#region 変数

	[SerializeField]
	private List<GameObject>		TextObjectList;
	[SerializeField]
	private List<Transform>			TextTransNormalList;
	[SerializeField]
	private List<Transform>			TextTransAdditiveList;
	[SerializeField]
	private List<UITexture>			TextTextureNormalList;
	[SerializeField]
	private List<UITexture>			TextTextureAdditiveList;

	[SerializeField]
	private List<float>				DelayBeforeNext;	// 次のテキスト出力までの時間

	#endregion

	private void Awake()
	{
		Initialize();
	}

	/// <summary>初期化</summary>
	private void Initialize()
	{
		// Hides every text and both texture layers so each run starts from a blank state;
		// InvincibleTextAnimation calls this again before it begins.
		foreach(var textObj in TextObjectList)
		{
			textObj.SetActive(false);
		}
		foreach(var textTrans in TextTextureNormalList)
		{
			textTrans.enabled = false;
		}
		foreach(var textTrans in TextTextureAdditiveList)
		{
			textTrans.enabled = false;
		}
	}

	/// <summary>アニメーション開始</summary>
	public IEnumerator InvincibleTextAnimation()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Initialize();

		List<Coroutine> textCoList = new List<Coroutine>();
		for(int i = 0;i < TextObjectList.Count;i++)
		{
			textCoList.Add(StartCoroutine(InvincibleTextDispAnimation(i)));

			// ちょっと待つ
			if(i < DelayBeforeNext.Count)
			{
				yield return this.WaitForFixedSeconds(DelayBeforeNext[i]);
			}
		}
		// Waits for every pop-in to finish before the closing sound; each takes one fixed update
		// plus about 0.05 and 0.2 seconds of fades.
		yield return this.WaitForCoroutineGroup(textCoList);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1.0f);

		// ちょっと待ってからフェードアウト
		yield return this.WaitForFixedSeconds(0.6f);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			// Scale eases from 1 to 1.5 and alpha from 1 to 0 over 0.3 seconds; the additive
			// layers are already transparent from their own fades.
			float scale_Out = NikuEase.Lerp (1.0f, 1.5f, _t, NikuEase.EASING.QuadOut);
			float alpha_out = NikuEase.Lerp (1.0f, 0.0f, _t, NikuEase.EASING.QuadIn);
			for(int i = 0;i < TextObjectList.Count;i++)
			{
				TextTransNormalList[i]	.localScale	=	new Vector3(scale_Out, scale_Out, 1.0f);
				TextTextureNormalList[i].alpha		=	alpha_out;
			}
		}, 0.3f));
	}

	/// <summary>テキスト出力のアニメーション</summary>
	private IEnumerator InvincibleTextDispAnimation(int _textNum)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		if(_textNum < 0 || _textNum >= TextObjectList.Count)
			yield break;

		TextTransNormalList[_textNum].localScale = new Vector3(1.5f,1.5f,1.0f);
		TextTextureNormalList[_textNum].enabled = true;

		TextObjectList[_textNum].SetActive(true);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			float scale = NikuEase.Lerp (1.5f, 1.0f, _t, NikuEase.EASING.QuadOut);
			TextTransNormalList[_textNum].localScale = new Vector3(scale,scale,1.0f);
		}, 0.05f));

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1.0f);

		SeqBattle.Instance.InstanceG_BoundEffect.SetBoundEx (20.0, 0.2f);

		TextTransAdditiveList[_textNum].localScale = Vector3.one;
		TextTextureAdditiveList[_textNum].enabled = true;

		var co = StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			float scale = NikuEase.Lerp (1.0f, 2.0f, _t, NikuEase.EASING.QuadOut);
			TextTransAdditiveList[_textNum].localScale = new Vector3(scale,scale,1.0f);
		}, 0.15f));

		// The 0.15 second grow runs alongside this 0.2 second fade, so the method returns only
		// after both have finished.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
			{
				TextTextureAdditiveList[_textNum].alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.QuadIn);
			}, 0.2f));
	}
}
