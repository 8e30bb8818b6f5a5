/*
 * Test button at the top left; each click starts another OverWin OnOpenUI coroutine.
 */
using UnityEngine;

public class WinAnimationSample : MonoBehaviour
{
	[SerializeField]
	private OverWin _winAnimation = null;
	
	//テスト用
	private void OnGUI()
	{
		if (GUI.Button(new Rect(25, 25, 100, 30), "Button")) {
			
			StartCoroutine(_winAnimation.OnOpenUI());
			
		}
	}
}
