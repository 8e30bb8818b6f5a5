/*
 * Debug frame-rate display. On each Update while the label is active, it records the real time,
 * drops times at least one second old and shows the count left as the FPS. Label visibility is
 * saved in PlayerPrefsX, and the object destroys itself when Config.isDebug is false.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;

public class FPSCounter : Singleton<FPSCounter> {

	private readonly HashSet<float> updateTimeSet = new HashSet<float>();


	private const string PlayerPrefsKey = "niku_show_fpscounter";

	public static bool showFpsLable{
		get { return PlayerPrefsX.GetBool(PlayerPrefsKey); }
		set { PlayerPrefsX.SetBoolAndSave(PlayerPrefsKey, value); }
	}

	[SerializeField]
	private UILabel fpsLabel;



	public void ToggleShowLabel(){
		showFpsLable = !showFpsLable;
	}

	private void Start(){
		updateTimeSet.Clear();
	}
	
	// Update is called once per frame
	void Update () {
		if(!Config.isDebug)
		{
			Destroy(gameObject);
			return;
		}

		// Visibility follows the saved flag every frame, so ToggleShowLabel takes effect on the
		// next Update.
		if(fpsLabel.gameObject.activeSelf != showFpsLable){
			fpsLabel.gameObject.SetActive( showFpsLable );
		}

		if(fpsLabel.gameObject.activeSelf){
			// 毎フレーム、時刻登録
			updateTimeSet.Add(Time.realtimeSinceStartup);

			// 過去一秒以内の値を抜く（実質一秒前になったら削除で）
			updateTimeSet.RemoveWhere (aTime => aTime <= Time.realtimeSinceStartup - 1f);

			// 残った個数が１秒間のUpdate実行回数！
			fpsLabel.text = updateTimeSet.Count + " FPS";
		}
	}
}
