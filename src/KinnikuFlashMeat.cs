/*
 * Wraps a meat character's transform, panel, sprite and shadow, letting callers set its local
 * position, rotation, draw order, face sprite and shadow visibility; it keeps no state beyond the
 * serialized references.
 */
using UnityEngine;
using NORVIRIX;
using Beltelio.Scene;

public class KinnikuFlashMeat : MonoBehaviour {
	const string MeatSprite = "meat_baby";
	const string MeatHappySprite = "meat_baby_smile";

	#region Field
	[SerializeField] private Transform meatBase;
	[SerializeField] private UISprite meatSprite;
	[SerializeField] private UIPanel meatPanel;
	[SerializeField] private ColorObject shadowSprite;

	#endregion


	#region Prop

	public Vector3 MeatPosition {
		get { return meatBase.localPosition; }
		set { meatBase.localPosition = value; }
	}

	public Quaternion MeatRotation {
		get { return meatBase.localRotation; }
		set { meatBase.localRotation = value; }
	}

	/// <summary>
	/// Reading returns the panel's starting queue. Setting it also switches the panel to StartAt
	/// mode, so the assigned value actually governs draw order.
	/// </summary>
	public int MeatRenderQueue {
		get { return meatPanel.startingRenderQueue; }
		set {
			meatPanel.renderQueue = UIPanel.RenderQueue.StartAt;
			meatPanel.startingRenderQueue = value;
		}
	}

	public void ShowWalkingSprite() {
		ChangeSprite(MeatSprite);
	}

	public void ShowHappySprite() {
		ChangeSprite(MeatHappySprite);
	}

	/// <summary>
	/// MakePixelPerfect resizes the sprite to the new sprite's native size, so faces of different
	/// sizes are not stretched to the old dimensions.
	/// </summary>
	void ChangeSprite(string _spriteName) {
		meatSprite.spriteName = _spriteName;
		meatSprite.MakePixelPerfect();
	}

	/// <summary>
	/// Visibility is toggled only through alpha (1 or 0); the shadow object itself stays active.
	/// </summary>
	public void ShadowDisp(bool _isShow) {
		shadowSprite.alpha = _isShow ? 1f : 0f;
	}

	#endregion
}
