/*
 * Adds EnableSpring, which triggers the release handling of Press(false).
 */
using UnityEngine;
using Beltelio;

public class BookListScrollView : UIScrollView {

	/// <summary>
	/// バネ機能を有効にする
	/// </summary>
	public void EnableSpring() {
		Press(false);
	}
}
