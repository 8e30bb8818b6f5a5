/*
 * Shows the first-play commemorative gacha page for the type picked on the previous page and lets
 * the player draw it. InitAsync resolves the gacha id from the tutorial manager's selection,
 * stores its GachaData in the shared gacha section data, and fills the labels from that data.
 * After the tutorial tip closes it starts a looping arrow tween, which OnDisable kills. A draw
 * request marks the gacha tutorial complete whether it succeeds or fails.
 */
using UnityEngine;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using Holoville.HOTween;

/// <summary>
/// 初プレイ記念ガチャシーン
/// </summary>
public class FirstGachaPageScene : PageSceneRoot {
	private const string RequireCrystalNumFormat = "1回：超人玉{0}個";
	private const string PlayerCrystalNumFormat = "所持超人玉：{0}個";
	private const string DrawableCountFormat = "あと{0}回ガチャれます！";
	
	// 参照
	[SerializeField]
	private UILabel requiredCrystalNumLabel;
	
	[SerializeField]
	private UILabel playerCrystalNumLabel;
	
	[SerializeField]
	private UILabel drawableGachaCountLabel;
	
	[SerializeField]
	private UILabel descriptionLabel;

	[SerializeField]
	private Transform arrowTransform;

	// 変数
	private Tweener arrowTweener;

	// プロパティ
	public override System.Type defaultGroupScene{
		get{
			return typeof(GachaGroupScene);
		}
	}
	
	public override System.Type defaultTransitionSource {
		get {
			return typeof(FirstGachaSelectPageScene);
		}
	}
	
	public override bool isBackButtonEnable{
		get{
			return false;
		}
	}
	
	public override string pageTitle {
		get {
			return "初プレイ記念";
		}
	}
	
	public override string pageSubTitle {
		get {
			return "シングル";
		}
	}

	public override bool isGuardFooterMenu {
		get {
			return true;
		}
	}
	
	private GachaSectionData gachaSectionData{
		get{
			return SceneRoot.sectionDataManager.gachaSectionData;
		}
	}

	/// <summary>
	/// Any selection other than AkumaChoujin, including none, falls back to the Seigi tutorial
	/// gacha id.
	/// </summary>
	private int selectedFirstGachaId{
		get{
			var id = 0;
			switch(FirstGachaTutorialManager.instance.selectedFirstGachaType){
				case FirstGachaTutorialManager.FirstGachaType.SeigiChoujin:
					id = BattleValueData.tutoriaSeigiGachaId;
					break;
				case FirstGachaTutorialManager.FirstGachaType.AkumaChoujin:
					id = BattleValueData.tutorialAkumaGachaId;
					break;
				default:
					id = BattleValueData.tutoriaSeigiGachaId;
					break;
			}
			return id;
		}
	}
	
	// メソッド
	public override void InitAsync(System.Action onComplete){
		base.InitAsync(onComplete);
		
		// Must run before the labels below, which read required crystals and drawable count from
		// the section data that now holds this gacha.
		SceneRoot.sectionDataManager.gachaSectionData.gachaData = GachaData.GetDataById(selectedFirstGachaId);
		
		descriptionLabel.text          = gachaSectionData.gachaData.description;
		requiredCrystalNumLabel.text   = string.Format(RequireCrystalNumFormat,gachaSectionData.requierdCrystal);
		playerCrystalNumLabel.text     = string.Format(PlayerCrystalNumFormat,SceneRoot.playerDataManager.playerData.maxLimitAppliedCrystal);
		drawableGachaCountLabel.text   = string.Format(DrawableCountFormat,gachaSectionData.selectedGachaDrawableCount);
		drawableGachaCountLabel.gameObject.SetActive(gachaSectionData.canDrawSelectedGacha);

		// ツールチップ表示
		FirstGachaTutorialManager.instance.ShowTutorial(TutorialData.Code.OnTutorialGachaSequence2, null, () => {
			// Loops(-1) with Yoyo bounces the arrow forever between its start and y = 30, so it
			// has to be killed in OnDisable.
			arrowTweener = HOTween.To(arrowTransform, 0.45f, new TweenParms().Loops(-1,LoopType.Yoyo).Prop("localPosition", new Vector3(0f, 30f)));
		});
	}

	public override void OnDisable(){
		base.OnDisable();

		if(arrowTweener != null){
			HOTween.Kill(arrowTweener);
		}
	}

	/// <summary>
	/// ガチャを引く
	/// </summary>
	private void StartGachaDraw(){		
		// ヒーローボックスがオーバーしてたらアラートを出す
		if(HeroBoxMaxAlertHelper.ShowGachaHeroBoxMaxAlert()) return;
		
		// The draw uses the same id as InitAsync; on error the tutorial is still flagged complete
		// and the player is sent to My Page instead of the animation.
		GachaServiceGenerated.New().GachaDraw(selectedFirstGachaId, response =>{
			TutorialManager.instance.isGachaTutorialCompleted = true;
			ChangePageSceneWithBlackOut<GachaAnimationPageScene>(null);
		},error =>{ 
			TutorialManager.instance.isGachaTutorialCompleted = true;
			ChangePageSceneWithBlackOut<MyPagePageScene>(null); 
		});
	}

	public void OnClickGachaButton(){
		StartGachaDraw();
	}
}; // class FirstGachaPageScene
