/*
 * Drives a present sprite. ChangeSprite formats the number into the name, so 3 selects Present3,
 * and does nothing when no sprite is assigned. FadeOut waits one fixed update, then fades the
 * sprite out over 0.5 s. BaseTransform exposes a separate base transform.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// サンタバズーカのアニメクラス
/// </summary>
public class XmaspringBazookaAnime : MonoBehaviour {
	// ================================ ================================ 宣言系

	/// <summary>スプライト名の前半の書式</summary>
	const string SpriteNamePrefix = "Present{0}";

	/// <summary>UISpriteのコンポーネント</summary>
	[SerializeField] UISprite UiSprite	= null;

	/// <summary>ベースの位置</summary>
	[SerializeField] Transform _BaseTransform = null;


	// ================================ ================================ 取得と変更

	/// <summary>アニメを取得する</summary>
	public Transform BaseTransform { get { return _BaseTransform; } }


	// ================================ ================================ 処理

	/// <summary>スプライトを変える</summary>
	public void ChangeSprite( int _number ) {

		// 対象が無効なら終了する
		if ( UiSprite == null ) { return; }

		// 指定のスプライトに変える
		UiSprite.spriteName = string.Format( SpriteNamePrefix, _number );

	}

	/// <summary>フェードアウトする</summary>
	public IEnumerator FadeOut() {

		// 最短な更新タイミング
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 0.5秒かけて、アルファを下げる
		yield return this.StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) => {
			// Alpha is 1 - t, so it is 0.5 halfway through the fade.
			UiSprite.alpha = NikuEase.Lerp( 1f, 0f, _t, NikuEase.EASING.Linear );
		}, 0.5f ) );

	}

}
