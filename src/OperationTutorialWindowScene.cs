/*
 * Tutorial dialog that shows messages one at a time with a typewriter effect. Open builds the
 * parameters and adds the scene. InitWithParam resets state and starts PlayFukidashi, which grows
 * the balloon and reveals one character every 0.02 s of unscaled time. After each message it shows
 * an end marker and waits until a tap clears it. A tap while typing completes the message, a tap
 * on the marker advances, and a tap on the last marker closes once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using System;
using Beltelio;

public class OperationTutorialWindowScene : WindowSceneRoot {

	public class SceneParams : SceneParamsBase {
		public List<string> messages;
	}

	[SerializeField]
	private GameObject balloonBase;
	[SerializeField]
	private UITexture captionTexture;
	[SerializeField]
	private UILabel messageLabel;
	[SerializeField]
	private UISprite messageEnd;
	[SerializeField]
	private UITexture characterSprite;

	private string currentMessage = string.Empty;
	private int messageCounter;
	private int textCounter;
	private bool isSafeToClose;
	private bool isMessageEnd {
		get { return messageEnd.gameObject.activeSelf; }
		set { messageEnd.gameObject.SetActive(value); }
	}
	private bool isAllMessageEnd {
		// True once the last message has finished typing.
		get { return messageCounter == sceneParams.messages.Count - 1 && isMessageEnd; }
	}

	private new SceneParams sceneParams {
		get { return (SceneParams)_sceneParamsBase; }
		set { _sceneParamsBase = value; }
	}

	public override void InitWithParam(object sceneParams) {
		this.sceneParams = (SceneParams)sceneParams;

		captionTexture.SetBonbeTutorialTextures();
		characterSprite.SetBonbeTopTextures(1,true);

		messageCounter = 0;
		textCounter = 0;
		currentMessage = string.Empty;
		balloonBase.transform.localScale = Vector3.zero;
		messageLabel.text = string.Empty;
		isMessageEnd = false;

		StartCoroutine(PlayFukidashi());
	}

	private IEnumerator PlayFukidashi() {

		var messages = sceneParams.messages;
		balloonBase.transform.localScale = Vector3.zero;
		isSafeToClose = true;
		var tweener = HOTween.To(balloonBase.transform, 0.3f, new TweenParms()
		         .Prop("localScale", Vector3.one).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		yield return StartCoroutine(tweener.WaitForCompletion());
		messageCounter = 0;

		while (messageCounter < messages.Count) {
			currentMessage = messages[messageCounter];
			textCounter = 0;

			while (textCounter < currentMessage.Length) {

				// Skips forward to the closing bracket so a markup tag appears in one step rather
				// than character by character; the message must contain the ']'.
				if (currentMessage[textCounter] == '[') {
					while (currentMessage[textCounter] != ']'){
						textCounter++;
					}
				}
				float counter = 0.0f;
				// Unscaled time keeps typing running even when the time scale is 0.
				while (counter < 0.02f){
					yield return YieldInstructionCache.WaitForEndOfFrame;
					counter += Time.unscaledDeltaTime;
				}

				messageLabel.text = currentMessage.Substring(0,textCounter + 1);
				textCounter++;
			}
			isMessageEnd = true;
			while (isMessageEnd){
				yield return null;
			}
			messageCounter++;
			
		}
	}
	
	public static void Open(List<string> messages,Action onCloseComplete = null) {
		var param = new SceneParams();
		param.messages = messages;
		param.onCloseComplete = onCloseComplete;	
		SceneRoot.sceneManager.AddScene<OperationTutorialWindowScene>(null,param);
	}

	public void OnClickFukidashi() {
		if(isAllMessageEnd) {
			if(isSafeToClose) {
				// Cleared first so repeated taps do not close the window twice.
				isSafeToClose = false;
				Close();
			}
		} else if(isMessageEnd) {
			isMessageEnd = false;
		} else {
			// Moves to the last index; the typing loop's next step then shows the whole message.
			textCounter = currentMessage.Length - 1;
		}
	}
}
