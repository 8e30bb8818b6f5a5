using UnityEngine;
using System.Collections.Generic;



//A scene class for message window				
public class OpeReserveClearWindowScene: MessageWindowScene {
	
	/// <summary>
	/// Extends the base message window with a second body label and an optional footer.
	/// </summary>
	[SerializeField] private UILabel body2;
	[SerializeField] private UILabel footerLabel;

	
	/// <summary>
	/// Wraps the standard SceneParams with the extra fields, because InitWithParam receives a
	/// single object.
	/// </summary>
	public class CustomSceneParam {
		public SceneParams sceneParam;
		public string body2 = string.Empty;
		public string footerText = string.Empty;
		public NGUIText.Alignment body2Alignment = NGUIText.Alignment.Left;

		public CustomSceneParam (string body2, string footerText, SceneParams sceneParam, NGUIText.Alignment body2Alignment) {
			this.body2 = body2;
			this.footerText = footerText;
			this.sceneParam = sceneParam;
			this.body2Alignment = body2Alignment;
		}
	}
	
	public override void InitWithParam(System.Object sceneParams) {
		// The parameter must be a CustomSceneParam. Open always passes one, and any other type
		// throws an invalid cast.
		CustomSceneParam customSceneParams = (CustomSceneParam)sceneParams;
		this.sceneParams = customSceneParams.sceneParam;
		
		// set up footer text
		if (!string.IsNullOrEmpty(customSceneParams.footerText)) {
			footerLabel.gameObject.SetActive(true);
			footerLabel.text = customSceneParams.footerText;
		}else {
			// An empty or null footer hides the label entirely instead of showing a blank line.
			footerLabel.gameObject.SetActive(false);
		}	
		//set up body2
		body2.text = customSceneParams.body2;
		body2.alignment = customSceneParams.body2Alignment;
		// set up buttons using setUp(title, body, buttons).
		List<Button.Params> buttonParams = new List<Button.Params>();
		//button1
		if (this.sceneParams.buttonParams1 != null) {
			// The caller's handler is stored and replaced with OnButton1Click, so the window's own
			// click handling runs before the stored callback. This mutates the caller's
			// Button.Params object.
			_onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
			this.sceneParams.buttonParams1.onClicked = OnButton1Click;
			buttonParams.Add (this.sceneParams.buttonParams1);
		}else {
			// Button 1 is always present: without params, a button with a null label is still
			// created.
			buttonParams.Add (new Button.Params(null, () => OnButton1Click()));
		}//button2
		if (this.sceneParams.buttonParams2 != null) {
			_onButton2Clicked = this.sceneParams.buttonParams2.onClicked;
			this.sceneParams.buttonParams2.onClicked = OnButton2Click;
			buttonParams.Add (this.sceneParams.buttonParams2);
		}//button3
		if (this.sceneParams.buttonParams3 != null) {
			_onButton3Clicked = this.sceneParams.buttonParams3.onClicked;
			this.sceneParams.buttonParams3.onClicked = OnButton3Click;
			buttonParams.Add (this.sceneParams.buttonParams3);
		}//set the details
		bodyLabel.text = this.sceneParams.body; // show body1
		dialog.SetUp(this.sceneParams.title, this.sceneParams.body, buttonParams);	// using original method	
	}
		
	
	/// <summary>
	/// Opens a window type scene (with at most 3 buttons and a title) with corresponding details.(with body2 and footer)
	/// </summary>
	/// <example>
	///using Niku.Collections;
	///// open a message window scene
	///OpeReserveClearWindowScene.Open(
	///	"title",
	///	"Message :)\nYou have succeeded buying the item\nABC",
	///	"body2", //line 2 of the body
	///	"Press OK to continue.", // footer text
	///	NGUIText.Alignment.Left,
	///	new Button.Params("OK", () => Debug.Log("button 1 is clicked!"))
	///);
	/// </example>
	/// <param name='title'>
	/// Title.
	/// </param>
	/// <param name='body'>
	/// Body.
	/// </param>
	/// <param name='body2'>
	/// Body2.
	/// </param>
	/// <param name='buttonParams1'>
	/// Button params1.
	/// </param>
	/// <param name='buttonParams2'>
	/// Button params2.
	/// </param>
	/// <param name='buttonParams3'>
	/// Button params3.
	/// </param>
	/// <param name='onCloseComplete'>
	/// On close complete.
	/// </param>
	/// <param name='isDelayButtonEvent'>
	/// Is delay button event.
	/// </param>
	public static void Open (string title, string body, string body2, string footerBody,
	                         NGUIText.Alignment body2Alignment = NGUIText.Alignment.Left,
	                         Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Button.Params buttonParams3 = null,
	                         System.Action onCloseComplete = null, bool isDelayButtonEvent = false) {
		
		
		// make parameter
		SceneParams sceneParam = new SceneParams();
		sceneParam.title = title;
		sceneParam.body = body;
		sceneParam.buttonParams1 = buttonParams1;
		sceneParam.buttonParams2 = buttonParams2;
		sceneParam.buttonParams3 = buttonParams3;
		sceneParam.onCloseComplete = onCloseComplete;
		sceneParam.isDelayButtonEvent = isDelayButtonEvent;
		
		CustomSceneParam customSceneParam = new CustomSceneParam(body2, footerBody, sceneParam, body2Alignment);
		
		
		// show it
		if (!MessageWindowScene.existsActive && !isActivating) {
			isActivating = true;			
			SceneRoot.sceneManager.AddScene<OpeReserveClearWindowScene>(() => isActivating = false, customSceneParam);
		}else {
			// The queued window opens through this method again, so it keeps body2, the footer and
			// the alignment.
			sceneParam.openFromQueue = () => Open(title, body, body2, footerBody, body2Alignment, buttonParams1, buttonParams2, buttonParams3, onCloseComplete, isDelayButtonEvent);
			_queuedWindowParams.Add(sceneParam);
		}
	}
}
