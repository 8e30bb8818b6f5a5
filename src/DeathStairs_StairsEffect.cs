/*
 * Pops up a row of spike objects by tweening each one's Y scale from 0 to 1, and keeps their
 * configured positions for callers. All spikes tween together with the same duration and ease, and
 * ShowToge waits that same duration so the caller resumes once they are fully shown.
 */
using UnityEngine;
using System.Collections;

public class DeathStairs_StairsEffect : MonoBehaviour {

	[SerializeField]
	ColorObject[]	Toge;
	[SerializeField]
	Vector2[]		TogePos;
	[SerializeField]
	float			TogeShowSpeed;
	[SerializeField]
	Holoville.HOTween.EaseType		TogeShowEase;

	public Vector2	GetTogePos(int i){
		Vector2 tmpVec = Vector2.zero;
		// i must be a valid index into TogePos, or the array access throws.
		tmpVec = TogePos [i];
		return tmpVec;
	}

	//今は使っていないがのちのち必要かもしれない
	public void SetStairsSize(float size){
		// Scales the parent of the first spike, so Toge must hold at least one element.
		Toge [0].transform.GetParent ().transform.localScale = new Vector3 (size, size, 1);
	}

	public IEnumerator ShowToge(){
		SoundManagerUI.Instance.PlaySE(SeId.SE_143);
		foreach (ColorObject toge in Toge) {
			// Flattening Y to 0 first makes every call grow the spikes from nothing, even if they
			// were already shown.
			toge.transform.localScale = new Vector3 (1, 0, 1);
			Holoville.HOTween.HOTween.To
			(
				toge.transform,
				TogeShowSpeed,
				new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).Ease(TogeShowEase)
			);
		}
		yield return new WaitForSeconds (TogeShowSpeed);
	}
}
