/*
 * Shows a special gacha page (single, multi, bonus, service or step-up) from the shared gacha
 * section data and sends draw requests. When opened with a query string, it parses the group
 * number and multi flag, reloads the gacha list, picks the matching gacha and only then updates
 * the display; otherwise it displays the current section data at once. UpdateDisplay also advances
 * step-up gachas: a successful step draw sets isShowNextStepGacha and the next step map, and the
 * next UpdateDisplay swaps that step's gacha in before the labels and buttons are set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;

/// <summary>
/// スペシャルガチャ/
/// </summary>
public class SpecialGachaPageScene : PageSceneRoot
{
	private const string RequireCrystalNumFormat       = "1回：超人玉{0}個";
	private const string PlayerCrystalNumFormat        = "所持超人玉：{0}個";
	private const string DrawableCountFormat           = "あと{0}回ガチャれます！";

	public class SceneParam
	{
		public int gachaGroupNumber{
			get;
			private set;
		}
		public bool isMulti{
			get;
			private set;
		}
		// ==== メソッド ===================================

		/// <summary>
		/// プライベートコンストラクタ
		/// </summary>
		private SceneParam(){
		}

		/// <summary>
		/// A null or non-string parameter yields gachaGroupNumber 0 and isMulti false; is_multi is
		/// read only when gacha_group_number is present, and any nonzero value means multi.
		/// </summary>
		public  static SceneParam CreateByQueryParameter(string queryParameter){
			SceneParam sceneParam = new SceneParam();
			if (queryParameter is string) {
				Dictionary<string,string> querys = StringExtensions_Url.GetQueryParameters(queryParameter);
				if(querys.ContainsKey("gacha_group_number")){					
					sceneParam.gachaGroupNumber = Convert.ToInt32(querys["gacha_group_number"]);					
					
					// is_multiが0ならシングル
					sceneParam.isMulti = Convert.ToInt32(querys["is_multi"]) == 0 ? false : true;					
				}				
			}
			
			return sceneParam;
		}
	}

	// ==== 参照 =======================================
	[SerializeField]
	private UILabel descriptionLabel;
	
	[SerializeField]
	private UILabel requiredCrystalNumLabel;

	[SerializeField]
	private UILabel playerCrystalNumLabel;

	[SerializeField]
	private UILabel drawableGachaCountLabel;

	[SerializeField]
	private UILabel crystalShortageLabel;

	[SerializeField]
	private UIButton gachaButton;

	[SerializeField]
	private UIButton buyButton;

	[SerializeField]
	private GameObject gachaListButton;

	// ==== スクリプトクラス変数 =======================
	private bool isWaitForDrawGachaResponse = false;


	// ==== プロパティ ==================================

	public override string pageCode{
		// Step and None gachas get an empty code.
		get{
			string code = string.Empty;
			
			if (gachaType == GachaData.Type.Special) {
				// シングル
				code = "pmg-a001";
			}
			else if (gachaType == GachaData.Type.Special11Ren) {
				// 11連
				code = "10p-a001";
			}
			else if (gachaType == GachaData.Type.Bonus) {
				// ボーナス
				code = "bng-a001";
			}
			else if (gachaType == GachaData.Type.Service) {
				// サービスガチャ
				code = "svg-a001";
			}
			
			return code;
		}
	}

	public override Type defaultGroupScene {
		get {
			return typeof(GachaGroupScene);
		}
	}

	public override Type defaultTransitionSource {
		get {
			return typeof(GachaMenuPageScene);
		}
	}
	
	public override string pageTitle {
		get {
			return gachaData.name;
		}
	}
	
	public override string pageSubTitle {
		get {
			// Multi and 11-draw service gachas show gachaData.amount, e.g. 11 gives "11連"; bonus
			// and step gachas get no subtitle.
			string subTitle = string.Empty;
			
			if (gachaType == GachaData.Type.Special) {
				// シングル
				subTitle = "シングル";
			}
			else if (gachaType == GachaData.Type.Special11Ren) {
				// 11連
				subTitle = string.Format("{0}連", gachaData.amount);
			}
			else if (gachaType == GachaData.Type.Bonus) {
				// ボーナス
				subTitle = string.Empty;
			}
			else if (gachaType == GachaData.Type.Service) {
				// サービスガチャ
				subTitle = gachaSectionData.is11RenServiceGacha
					? string.Format("{0}連", gachaData.amount)
						: "シングル";

			}
			else if (gachaType == GachaData.Type.Step) {
				subTitle = string.Empty;
			}

			return subTitle;
		}
	}
	public GachaData gachaData {
		get {
			return gachaSectionData.gachaData;
		}
	}
	
	public GachaData.Type gachaType {
		get {
			// Null gacha data maps to Type.None, so pageCode and pageSubTitle return empty strings
			// for it.
			return gachaData != null ? gachaData.gachaTypeEnum : GachaData.Type.None;
		}
	}

	private bool isHeroBoxMax {
		get{
			int heroBoxCount = PlayerHeroData.GetDataList().Count;
			int heroBoxMax   = SceneRoot.playerDataManager.playerData.heroCapacity;
			// Strictly greater: a box exactly at capacity is not reported as over.
			if (heroBoxCount > heroBoxMax) {
				return true;
			}
			
			return false;
		}
	}
	
	private GachaSectionData gachaSectionData {
		get {
			return SceneRoot.sectionDataManager.gachaSectionData;
		}
	}

	// ==== メソッド ====================================

	public override void InitAsync(Action onComplete){
		// Any exception from UpdateDisplay is logged and swallowed so base.InitAsync, which
		// receives onComplete, still runs.
		try {
			UpdateDisplay();
		}catch{
			Debug.LogError(name + " #UpdateDisplay 失敗");
		}
		
		// 親クラス初期化処理実行
		base.InitAsync(onComplete);
	}
	
	/// <summary>
	/// 引数付きで初期化
	/// </summary>
	/// <param name="sceneParam">Scene parameters.</param>
	public override void InitWithParam(object sceneParam){
		if (sceneParam != null) {
			SceneParam param = SceneParam.CreateByQueryParameter(sceneParam as string);
			
			// The section data is replaced before the list request, and base.InitWithParam below
			// runs without waiting for the response; the display is filled only in the callback.
			SceneRoot.sectionDataManager.gachaSectionData = new GachaSectionData();
			GachaServiceGenerated.New().GachaMultiList(response =>{
				GachaMultiListData gacha = response.gachas;
				
				SceneRoot.sectionDataManager.gachaSectionData.gachaMultiListData = gacha;
				
				// 該当するガチャが見つかったか
				SceneRoot.sectionDataManager.gachaSectionData.gachaData = gacha.GetGachaDataByGroupNumber(param.gachaGroupNumber, param.isMulti);
				// No gacha matches the group number and multi flag, so an out-of-period message is
				// shown and OK returns to the previous page.
				if(!SceneRoot.sectionDataManager.gachaSectionData.gachaData.isNull){
					UpdateDisplay();					
				}else{
					MessageWindowScene.Open("エラー", "ガチャ期間外です。", new Button.Params("OK", () =>{
						BackPageScene();
					}));
				}				
			});			
		}else{
			UpdateDisplay();
		}
		
		base.InitWithParam(sceneParam);
	}
	
	// ==== メソッド ====================================
	
	private void UpdateDisplay() {
		// Clears any pending-draw flag so the gacha button works again when the page is shown.
		isWaitForDrawGachaResponse = false;
		
		// 次ステップのガチャモードならガチャデータ更新
		if(gachaSectionData.isShowNextStepGacha){
			gachaSectionData.isShowNextStepGacha = false;
			
			// 次ステップが存在してればそのステップに、無ければガチャメニューに戻す
			bool isNextStepExist = gachaSectionData.nextStepGachaMap != null && gachaSectionData.nextStepGachaMap.gachaStepId != 0;
			// A gachaStepId of 0 means there is no next step; the display is still filled below
			// after BackPageScene is called.
			if(isNextStepExist){
				gachaSectionData.gachaData = gachaSectionData.nextStepGachaMap.gacha;				
				gachaSectionData.gachaData.gachaStepId = gachaSectionData.nextStepGachaMap.gachaStepId;
				gachaSectionData.nextStepGachaMap      = null;
			}else{
				BackPageScene();
			}
		}
		
		// ボーナスガチャかどうか
		var isBonsaGacha    = (gachaType == GachaData.Type.Bonus    );
		var isServiceGacha  = (gachaType == GachaData.Type.Service  );
		var isStepGacha     = (gachaType == GachaData.Type.Step     );
		
		CommonScene.instance.ReloadPageTitle();
		CommonScene.instance.footerMenu.ReloadPageDescription();
		
		bool isDrawableGacha = gachaSectionData.canDrawSelectedGacha;
		
		descriptionLabel.text = gachaSectionData.gachaData.description;
		// Bonus gachas show no crystal or count text, and their description is placed at y 100
		// instead of 210.
		descriptionLabel.transform.localPosition = isBonsaGacha ? new Vector3(0, 100) : new Vector3(0, 210);
		
		drawableGachaCountLabel .gameObject.SetActive(isDrawableGacha );
		crystalShortageLabel    .gameObject.SetActive(!isDrawableGacha);

		// 当選率ボタンの表示非表示
		gachaListButton.gameObject.SetActive(!gachaData.isHiddenRate);
		
		// Exactly one of buy and draw is shown: the buy button only when the selected gacha can't
		// be drawn.
		buyButton.gameObject.SetActive(!isDrawableGacha);
		gachaButton.gameObject.SetActive(isDrawableGacha);			
		if(isStepGacha){
			SetDisplay(string.Format(RequireCrystalNumFormat, gachaSectionData.requierdCrystal),
			           string.Format(PlayerCrystalNumFormat , SceneRoot.playerDataManager.playerData.maxLimitAppliedCrystal),
			           string.Empty);

		}else if(isServiceGacha){
			int drawCount = gachaSectionData.selectedGachaDrawableCount;
			if(gachaSectionData.is11RenServiceGacha){
				// An 11-draw service gacha counts whole 11-draw sets, e.g. 23 remaining draws show
				// 2; with fewer than 11 left the page goes back.
				drawCount = drawCount / 11;
				if(drawCount == 0) BackPageScene();
			}
			var countText = string.Format(DrawableCountFormat, drawCount);
			SetDisplay(string.Empty, string.Empty, countText);
		}else if(!isBonsaGacha){
			SetDisplay(string.Format(RequireCrystalNumFormat, gachaSectionData.requierdCrystal),  
			           string.Format(PlayerCrystalNumFormat , SceneRoot.playerDataManager.playerData.maxLimitAppliedCrystal),  
			           string.Format(DrawableCountFormat    , gachaSectionData.selectedGachaDrawableCount));
		}
	}

	private void SetDisplay(string requiredCrystalText                = "",
	                        string maxLimitAppliedCrystalText         = "",
	                        string selectedGachaDrawableCountText     = ""
	                        ) {
		requiredCrystalNumLabel.text    = requiredCrystalText;
		playerCrystalNumLabel.text      = maxLimitAppliedCrystalText;
		drawableGachaCountLabel.text    = selectedGachaDrawableCountText;
	}
	
	/// <summary>
	/// ガチャを引く
	/// </summary>
	private void StartGachaDraw(){
		if(HeroBoxMaxAlertHelper.ShowGachaHeroBoxMaxAlert()) return;

		// Ignores the press while an unfinished gacha exists or a draw request is pending; the
		// flag is cleared in every response and error callback.
		if (GachaService.isNonFinishGachaExist || isWaitForDrawGachaResponse) 
			return;
		
		isWaitForDrawGachaResponse = true;
		
		// ステップアップガチャと通常で処理変更
		if(gachaData.isStepGacha){
			// ステップアップ
			GachaServiceGenerated.New().GachaDrawStep(gachaData.gachaStepId, response =>{
				isWaitForDrawGachaResponse = false;

				// 次のガチャステップへのフラグ
				gachaSectionData.isShowNextStepGacha = true;
				// Stored here and consumed by UpdateDisplay the next time this page is shown,
				// which swaps in the next step's gacha.
				gachaSectionData.nextStepGachaMap = response.nextGachaStepNumberMap;
				
				ChangePageSceneWithBlackOut<GachaAnimationPageScene>(null);			
			},error =>{
				isWaitForDrawGachaResponse = false;
			});
		}else{
			// 通常
			GachaServiceGenerated.New().GachaDraw(gachaData.id, response =>{
				isWaitForDrawGachaResponse = false;
				
				// ガチャを引く毎にガチャ回数を減らす
				gachaSectionData.gachaData.gachaRestCount--;
				ChangePageSceneWithBlackOut<GachaAnimationPageScene>(null); 
				
			},error =>{ 
				isWaitForDrawGachaResponse = false;
			});
		}
	}
	
	/// <summary>
	/// 購入ボタン押下
	/// </summary>
	public void OnClickBuyButton(){
		SceneRoot.sceneManager.JumpPageSceneWithBlackOut<HeroBallListPageScene>();
	}
	
	/// <summary>
	/// ガチャボタン押下
	/// </summary>
	public void OnClickGachaButton(){		
		StartGachaDraw();
	}
	
	/// <summary>
	/// 当選率一覧ボタン押下
	/// </summary>
	public void OnClickDrwaHeroListButton(){
		// Opens the rate list web view for the current gacha id; the button is hidden when
		// gachaData.isHiddenRate is set.
		WebViewPageScene.ShowGachaRate(gachaData.id);
	}
}
