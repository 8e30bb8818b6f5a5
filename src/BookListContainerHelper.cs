/*
 * Animates opening and closing the book shelf list. MoveToTargetObject toggles isLockDisplay,
 * fades the scroll panel, and runs a HOTween Sequence that moves this transform and scales
 * bookListSlideObject vertically. Scrolling is off while a shelf is open. SetRealPosition restores
 * the closed layout and strips the anchors, so anchoring no longer repositions the moved rects.
 * isAnimating blocks overlapping toggles until the sequence callback or Format clears it. Init
 * hides stageWidget, and MoveToTargetObject shows it.
 */
using System;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween;

/// <summary>
/// UIListContainerのスクロールビューを制御する
/// </summary>
public class BookListContainerHelper : BaseScript {


	[SerializeField]
	UIPanel scrollPanel;

	[SerializeField]
	UIPanel bookListPanel;

	[SerializeField]
	UIPanel stageListPanel;

	[SerializeField]
	BookListScrollView scrollView;

	[SerializeField]
	UIWidget stageWidget;

	[SerializeField]
	UISprite bookListScrollSpriteAnchor;

	[SerializeField]
	UISprite bookListScrollForegroundSpriteAnchor;

	[SerializeField]
	UISprite stageListScrollSpriteAnchor;

	[SerializeField]
	UISprite stageListScrollForegroundSpriteAnchor;

	[SerializeField]
	Transform pointTransform;

	[SerializeField]
	Transform botTransform;

	[SerializeField]
	Transform bookListSlideObject;

	/// <summary>
	/// Last sequence built by MoveToTargetObject; Format kills it.
	/// </summary>
	Sequence sequence;

	/// <summary>
	/// Set when a toggle starts and cleared in the sequence callback, so calls made while the
	/// tweens run are ignored.
	/// </summary>
	bool isAnimating = false;

	/// <summary>
	/// True while a shelf is open. MoveToTargetObject flips it before any tween runs, so callers
	/// read the new state right after calling it.
	/// </summary>
	public bool isLockDisplay = false;

	/// <summary>
	/// Duration of each tween. Opening or closing chains two tweens, so a full toggle takes twice
	/// this.
	/// </summary>
	public float tweenSpeed = 0.2f;



	/// <summary>
	/// Write-only; forwards the value to stageWidget.alpha.
	/// </summary>
	public float alpha {
		set {
			stageWidget.alpha = value;
		}
	}

    

	public override void Init() {
		base.Init();

		alpha = 0;
	}



	/// <summary>
	/// 表示位置を設定する
	/// </summary>
	public void SetRealPosition() {
		// Anchors are dropped first so they do not pull the rects back after the position and
		// scale set below.
		DisableBookListAnchor();

		// A y scale of 0 is the collapsed state that MoveToTargetObject scales to 1 when opening.
		bookListSlideObject.localScale = new Vector3(1, 0, 1);

		transform.position = pointTransform.position;

		isLockDisplay = false;

		scrollView.enabled = true;
		scrollView.UpdateScrollbars(true);
		scrollPanel.alpha = 1;
	}


	/// <summary>
	/// 指定の位置まで移動する
	/// </summary>
	public void MoveToTargetObject(float y_position = 0, Action onComplete = null) {
		if (isAnimating) {
			return;
		}

		alpha = 1;

		//スクロールパネルがバネで戻るのが嫌なのでバネをDisableする
		scrollView.DisableSpring();

		// Toggle: a call while open closes, a call while closed opens.
		isLockDisplay = !isLockDisplay;

		// The scroll panel fades out while a shelf is open and back in when closed, alongside the
		// sequence.
		HOTween.To(scrollPanel, tweenSpeed, new TweenParms().Prop("alpha", isLockDisplay ? 0 : 1));

		isAnimating = true;

		// When opening, the target is 2 × pointTransform.position minus (0, y_position, 0). For
		// example, pointTransform at (0, 1, 0) with y_position −1 gives (0, 3, 0). When closing,
		// the container returns to pointTransform.
		Vector3 nextPosition = isLockDisplay ? (pointTransform.position + (pointTransform.position - new Vector3(0, y_position, 0))) : pointTransform.position;

		sequence = new Sequence();
		Tweener tweenObject = HOTween.To(bookListSlideObject, tweenSpeed, new TweenParms().Prop("localScale", isLockDisplay ? new Vector3(1, 1, 1) : new Vector3(1, 0, 1)));
		Tweener tweenPos = HOTween.To(transform, tweenSpeed, new TweenParms().Prop("position", nextPosition));

		//表示決定時は位置移動→ゲート演出の順、
		//非表示の際はゲート演出→位置移動の順でSequence
		if (isLockDisplay) {
			// Scrolling is turned off at once when opening, but turned back on only in the
			// callback when closing.
			scrollView.enabled = false;

			sequence.Append(tweenPos);
			sequence.Append(tweenObject);
		} else {
			sequence.Append(tweenObject);
			sequence.Append(tweenPos);
		}

		sequence.AppendCallback(() => {
			scrollView.enabled = !isLockDisplay;

			if (!isLockDisplay) {
				//ここでバネ機能を有効にする
				scrollView.EnableSpring();
			}

			isAnimating = false;

			onComplete.Call();
		});

		sequence.Play();
	}


	/// <summary>
	/// リセット
	/// </summary>
	public override void Format() {
		// Cleared here too, so the guard in MoveToTargetObject does not stay set when the sequence
		// is killed before its callback runs.
		isAnimating = false;

		if (sequence != null) {
			HOTween.Kill(sequence);
		}

		base.Format();
	}



	/// <summary>
	/// アンカーを削除する 
	/// </summary>
	void DisableBookListAnchor() {
		// A new AnchorPoint has no target, so each side of these four sprites and two panels
		// becomes unanchored.
		bookListScrollSpriteAnchor.bottomAnchor = new UIRect.AnchorPoint();
		bookListScrollSpriteAnchor.topAnchor = new UIRect.AnchorPoint();
		bookListScrollSpriteAnchor.leftAnchor = new UIRect.AnchorPoint();
		bookListScrollSpriteAnchor.rightAnchor = new UIRect.AnchorPoint();

		bookListScrollForegroundSpriteAnchor.bottomAnchor = new UIRect.AnchorPoint();
		bookListScrollForegroundSpriteAnchor.topAnchor = new UIRect.AnchorPoint();
		bookListScrollForegroundSpriteAnchor.leftAnchor = new UIRect.AnchorPoint();
		bookListScrollForegroundSpriteAnchor.rightAnchor = new UIRect.AnchorPoint();

		stageListScrollSpriteAnchor.bottomAnchor = new UIRect.AnchorPoint();
		stageListScrollSpriteAnchor.topAnchor = new UIRect.AnchorPoint();
		stageListScrollSpriteAnchor.leftAnchor = new UIRect.AnchorPoint();
		stageListScrollSpriteAnchor.rightAnchor = new UIRect.AnchorPoint();

		stageListScrollForegroundSpriteAnchor.bottomAnchor = new UIRect.AnchorPoint();
		stageListScrollForegroundSpriteAnchor.topAnchor = new UIRect.AnchorPoint();
		stageListScrollForegroundSpriteAnchor.leftAnchor = new UIRect.AnchorPoint();
		stageListScrollForegroundSpriteAnchor.rightAnchor = new UIRect.AnchorPoint();

		bookListPanel.bottomAnchor = new UIRect.AnchorPoint();
		bookListPanel.topAnchor = new UIRect.AnchorPoint();
		bookListPanel.leftAnchor = new UIRect.AnchorPoint();
		bookListPanel.rightAnchor = new UIRect.AnchorPoint();

		stageListPanel.bottomAnchor = new UIRect.AnchorPoint();
		stageListPanel.topAnchor = new UIRect.AnchorPoint();
		stageListPanel.leftAnchor = new UIRect.AnchorPoint();
		stageListPanel.rightAnchor = new UIRect.AnchorPoint();
	}
}
