using System;
using UnityEngine;

/// <summary>
/// Box spotlight shield. For showing about the cropped selector window, battle result Box, etc.
/// </summary>
internal class BoxSpotlightShield : TargetedShieldBase {

	#region Member

	[SerializeField]
	private ShieldPanel leftShield;

	[SerializeField]
	private ShieldPanel rightShield;

	[SerializeField]
	private ShieldPanel topShield;

	[SerializeField]
	private ShieldPanel bottomShield;

	/// <summary>
	/// Value for updatePadding. the rate against the targetWidget size. from top to bottom left to right.
	/// </summary>
	[SerializeField]
	private float padding;

	#endregion Member

	#region Property
	/// <summary>
	/// The four side panels fade together with the centre panel, so their alphas must be kept in
	/// step.
	/// </summary>
	public override float alpha {
		get {
			return panel.alpha;
		}
		set {
			panel.alpha = value;
			leftShield.alpha = value;
			rightShield.alpha = value;
			topShield.alpha = value;
			bottomShield.alpha = value;
		}
	}

	/// <summary>
	/// update whole shield position
	/// </summary>
	public float Padding {
		set {
			padding = value;
			AdjustShieldPosition();
		}
	}
	#endregion Property

	#region Method

	/// <summary>
	/// Update absolute position of each shield by padding value.
	/// </summary>
	protected override void AdjustShieldPosition() {
		// specify gameObject not ShieldPanel to get sprite.
		var leftSprite = leftShield.gameObject.GetChild(0).GetComponent<UISprite>();
		var rightSprite = rightShield.gameObject.GetChild(0).GetComponent<UISprite>();
		var topSprite = topShield.gameObject.GetChild(0).GetComponent<UISprite>();
		var bottomSprite = bottomShield.gameObject.GetChild(0).GetComponent<UISprite>();

		// Fix Left Shield position.
		// This shield won't move up-down positions.
		leftSprite.rightAnchor.target = targetWidget.transform;
		// Relative anchor values are fractions of the target size: with padding 0.05, the left
		// edge sits 5% of the target width beyond it.
		leftSprite.rightAnchor.relative = -padding;
		leftSprite.UpdateAnchors();
		// Colliders sized to the sprites block taps outside the spotlight while the hole over the
		// target stays touchable.
		NGUITools.AddWidgetCollider(leftSprite.gameObject);

		// Fix Right Shield position.
		// This shield won't move up-down positions.
		rightSprite.leftAnchor.target = targetWidget.transform;
		rightSprite.leftAnchor.relative = 1 + padding;
		rightSprite.UpdateAnchors();
		NGUITools.AddWidgetCollider(rightSprite.gameObject);

		// Fix Top shield position.
		// width is affected by the size of both side shields.
		topSprite.bottomAnchor.target = targetWidget.transform;
		topSprite.bottomAnchor.relative = 1 + padding;
		// Top and bottom stretch between the side sprites, so the left and right sprites must be
		// anchored first.
		topSprite.rightAnchor.target = rightSprite.transform;
		topSprite.rightAnchor.relative = 0;
		topSprite.leftAnchor.target = leftSprite.transform;
		topSprite.leftAnchor.relative = 1;
		topSprite.UpdateAnchors();
		NGUITools.AddWidgetCollider(topSprite.gameObject);

		// Fix Bottom shield position.
		// width is affected by the size of both side shields.
		bottomSprite.topAnchor.target = targetWidget.transform;
		bottomSprite.topAnchor.relative = -padding;
		bottomSprite.rightAnchor.target = rightSprite.transform;
		bottomSprite.rightAnchor.relative = 0;
		bottomSprite.leftAnchor.target = leftSprite.transform;
		bottomSprite.leftAnchor.relative = 1;
		bottomSprite.UpdateAnchors();
		NGUITools.AddWidgetCollider(bottomSprite.gameObject);

		base.AdjustShieldPosition();
	}

	public override void Show(System.Action onComplete = null, ShieldLoadingType loadingType = ShieldLoadingType.Short) {
		showingCount++;
		Debug.Log(this.name + "#Show showingCount=" + showingCount + " type=" + loadingType);

		// Only the side panels run the fade, so onComplete is passed to one of them and runs once
		// for a single Show.
		if (showingCount == 1) {
			gameObject.SetActive(true);
			leftShield.Show(onComplete, loadingType);
			rightShield.Show(null, loadingType);
			topShield.Show(null, loadingType);
			bottomShield.Show(null, loadingType);
		} else {
			if (currentLoadingType == ShieldLoadingType.Short && loadingType == ShieldLoadingType.Long) {
				ShowLoading(loadingType, true);
			}
			onComplete.Call();
		}
	}

	public override void Hide(System.Action onComplete = null, ShieldLoadingType loadingType = ShieldLoadingType.Short) {
		showingCount--;
		Debug.Log(this.name + "#Hide showingCount=" + showingCount);

		if (showingCount < 0) {
			showingCount = 0;
			onComplete.Call();
		} else if (showingCount == 0) {
			// This object is deactivated once the side panels have faded out.
			leftShield.Hide(() => {
				if (showingCount == 0) {
					gameObject.SetActive(false);
				}
				onComplete.Call();
			}, loadingType);
			rightShield.Hide(null, loadingType);
			topShield.Hide(null, loadingType);
			bottomShield.Hide(null, loadingType);
		} else {
			onComplete.Call();
		}
	}
	#endregion Method
}
