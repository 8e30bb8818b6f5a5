/*
 * Runs the first-play gacha type selection: it hides the two type buttons and the mascot, plays
 * two tutorial steps in order, then reveals the buttons and slides them in. A button press stores
 * the chosen type on the tutorial manager and opens a confirmation popup built from that choice.
 * Confirming moves to FirstGachaPageScene, which reads the same stored type.
 */
using UnityEngine;
using System.Collections;
using Niku.Models.Data;
using Niku.Service;
using Holoville.HOTween;

/// <summary>
/// 初プレイ記念ガチャ選択
/// </summary>
public class FirstGachaSelectPageScene : PageSceneRoot {
	
	// 参照
	[SerializeField]
	private GameObject meatkunObject;

	[SerializeField]
	private UILabel meatkunLabel;

	[SerializeField]
	private GameObject seigiChoujinButton;
	
	[SerializeField]
	private GameObject akumaChoujinButton;

	// プロパティ
	public override System.Type defaultGroupScene{
		get{
			return typeof(GachaGroupScene);
		}
	}

	public override System.Type defaultTransitionSource {
		get {
			return typeof(GachaMenuPageScene);
		}
	}

	public override bool isBackButtonEnable{
		get{
			return false;
		}
	}

	public override bool isShowPageHeader{
		get{
			return false;
		}
	}

	public override bool isGuardFooterMenu {
		get {
			return true;
		}
	}
	
	// メソッド
	public override void Init(){
		base.Init();

		seigiChoujinButton.SetActive(false);
		akumaChoujinButton.SetActive(false);
		meatkunObject.SetActive(false);

		StartCoroutine(ShowTutorial());
	}

	/// <summary>
	/// Each tutorial step is awaited by polling a flag that its close callback clears, checking
	/// once per end of frame, so the second step starts only after the first is closed.
	/// </summary>
	private IEnumerator ShowTutorial(){
		bool wait = true;
		FirstGachaTutorialManager.instance.ShowTutorial(TutorialData.Code.OnTutorialSelectGacha1, null, () => {
			wait = false;
		});

		while(wait){
			yield return YieldInstructionCache.WaitForEndOfFrame;
		}

		wait = true;
		FirstGachaTutorialManager.instance.ShowTutorial(TutorialData.Code.OnTutorialSelectGacha2, null, () => {
			wait = false;
		});

		while(wait){
			yield return YieldInstructionCache.WaitForEndOfFrame;
		}

		// The mascot shows the first message of the second step's tutorial data.
		meatkunLabel.text = FirstGachaTutorialManager.instance.GetTutorialData(TutorialData.Code.OnTutorialSelectGacha2).messages[0];
		meatkunObject.SetActive(true);
		seigiChoujinButton.SetActive(true);
		akumaChoujinButton.SetActive(true);

		// The shield is shown for 0.25 seconds, the same length as the slide-in tweens, and hidden
		// once they finish.
		SceneRoot.shieldManager.ShowClearSuperShield();

		// HOTween.From starts each button 300 units off to its side at its current height and
		// eases it back to where it was placed.
		HOTween.From(seigiChoujinButton.transform, 0.25f, new TweenParms().Ease(EaseType.EaseOutQuint).Prop("localPosition", new Vector3(-300f, seigiChoujinButton.transform.localPosition.y, 0f)));
		HOTween.From(akumaChoujinButton.transform, 0.25f, new TweenParms().Ease(EaseType.EaseOutQuint).Prop("localPosition", new Vector3(300f, akumaChoujinButton.transform.localPosition.y, 0f)));

		yield return new WaitForSeconds(0.25f);
		
		SceneRoot.shieldManager.HideClearSuperShield();
	}

	public void ShowConfirmPopup(){
		var title = string.Empty;
		var colorCode = "000000";
		// With no type set, the title stays empty and the color black.
		switch(FirstGachaTutorialManager.instance.selectedFirstGachaType){
			case FirstGachaTutorialManager.FirstGachaType.SeigiChoujin:
				title = "友情パワーで闘う正義超人タイプ";
				colorCode = "FF0000";
				break;
			case FirstGachaTutorialManager.FirstGachaType.AkumaChoujin:
				title = "手段を選ばない悪魔超人タイプ";
				colorCode = "A726FB";
				break;
		}
		// [RRGGBB]...[-] is NGUI color markup, so the chosen type's title shows in red or purple.
		var message = string.Format("あなたの選択したタイプは、\n[{0}]「{1}」[-]\nでよろしいでしょうか？", colorCode, title);

		MessageWindowScene.Open(string.Empty, message, new Button.Params("いいえ"), new Button.Params("はい", () => {
			meatkunObject.SetActive(false);
			ChangePageSceneWithSlideFade<FirstGachaPageScene>();
		}), null, null, true);
	}

	/// <summary>
	/// 青キャラガチャボタン押下
	/// </summary>
	public void OnClickSeigiChoujinButton(){
		FirstGachaTutorialManager.instance.selectedFirstGachaType = FirstGachaTutorialManager.FirstGachaType.SeigiChoujin;
		ShowConfirmPopup();
	}

	/// <summary>
	/// 赤キャラガチャボタン押下
	/// </summary>
	public void OnClickAkumaChoujinButton(){
		FirstGachaTutorialManager.instance.selectedFirstGachaType = FirstGachaTutorialManager.FirstGachaType.AkumaChoujin;
		ShowConfirmPopup();
	}
}
