/*
 * Base for result labels that BoostGauge activates and waits on; the default animation waits 0.8
 * seconds, then deactivates its own object.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Niku.Common;

/// <summary>
/// バーストブーストゲージのラベル
/// </summary>
public abstract class BoostResultLabel : MonoBehaviour {
	[SerializeField]
	protected UISprite labelSprite;
	
	/// <summary>
	/// ラベルのアニメーション開始
	/// （コルーチンなので１フレーム目はアニメーション処理は行われない）
	/// </summary>
	/// <returns>アニメーションが終るまで制御を行う</returns>
	public virtual IEnumerator StartAnimation() {
		yield return this.WaitForFixedSeconds(0.8f);
		this.gameObject.SetActive(false);
	}
}
