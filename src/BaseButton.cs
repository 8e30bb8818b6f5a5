/*
 * Sprite button that records press state and forwards NGUI-style OnPress and OnClick events as
 * messages whose names are set per button. Send delivers each message either to every transform
 * under the target object, passing this button's object, or to the target alone, passing
 * ButtonIndex. Hide and Show toggle the collider and both sprites, while SetActive keeps them
 * visible but grey and without a collider.
 */
using UnityEngine;


/// <summary>
/// スプライトボタンを扱うクラス
/// @memo UIButtonコンポーネントを利用していません
/// </summary>
public class BaseButton : UIPartsBase {

	// 以下を設定してください
	public string onClickFunctionName; // ボタンのメッセージ名
	public string onPressFunctionName; // ボタン押下時のメッセージ名
	public string onReleaseFunctionName; // ボタン解除時のメッセージ名

	public int ButtonIndex; // ボタンのインデックス

	// 以下は内部処理
	[SerializeField]
	private BoxCollider _ButtonCollider = null;
	public BoxCollider ButtonCollider { get { return _ButtonCollider; } }
	[SerializeField]
	private UISprite _BaseSprite = null;
	public UISprite BaseSprite { get { return _BaseSprite; } }
	[SerializeField]
	private UISprite _FadeSprite = null;
	public UISprite FadeSprite { get { return _FadeSprite; } }
	[SerializeField]
	private UILabel _LabelText = null;
	public UILabel TextLabel { get { return _LabelText; } }

	private bool isDown = false; // 押下しているか？

	/// <summary>
	/// ボタン押下
	/// </summary>
	public bool GetLastOnPressEvent() {
		// Returns the state from the most recent OnPress call: true while held, false after
		// release.
		return isDown;
	}

	/// <summary>
	/// OnPress
	/// </summary>
	protected virtual void OnPress(bool _isDown) {
		isDown = _isDown;
		if( isDown ) {
			Send( onPressFunctionName );
		}
		else {
			Send( onReleaseFunctionName );
		}
	}

	/// <summary>
	/// OnClick
	/// </summary>
	protected virtual void OnClick() {
		// Nothing is sent when onClickFunctionName is empty.
		Send( onClickFunctionName );
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	protected override bool Initialize() {
		return true;
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public virtual void Hide() {
		// The label is not hidden here; only the collider and the two sprites are.
		ButtonCollider.enabled = false;
		BaseSprite.enabled     = false;
		FadeSprite.enabled     = false;
	}

	/// <summary>
	/// 表示
	/// </summary>
	public virtual void Show() {
		ButtonCollider.enabled = true;
		BaseSprite.enabled     = true;
		FadeSprite.enabled     = true;
	}


	/// <summary>
	/// ボタンの有効化/無効化
	/// </summary>
	public virtual void SetActive(bool _state) {
		if( _state ) { // 有効化
			ButtonCollider.enabled   = true;
			BaseSprite.color = new Color(1.0f, 1.0f, 1.0f);
			FadeSprite.color = new Color(1.0f, 1.0f, 1.0f);
		}
		else {
			ButtonCollider.enabled   = false;
			// Disabling the collider stops further presses and clicks, and the 0.5 grey tint marks
			// the button as disabled.
			BaseSprite.color = new Color(0.5f, 0.5f, 0.5f);
			FadeSprite.color = new Color(0.5f, 0.5f, 0.5f);
		}
	}

	/// <summary>
	/// メッセージを送る
	/// </summary>
	protected override void Send(string functionName) {
		// When the component is disabled, every message is dropped.
		if (!enabled) {
			return;
		}
		if (string.IsNullOrEmpty(functionName)) {
			return;
		}

		// When no target is set, it becomes this object and stays that way for later sends.
		if (TargetGameObj == null) {
			TargetGameObj = gameObject;
		}

		// 子要素の名称検索する場合
		if (IncludeChildren) {
			// The result includes the target's own transform. Inactive children are skipped by
			// default.
			Transform[] trans = TargetGameObj.GetComponentsInChildren<Transform>();
			for (int i = 0, imax = trans.Length; i < imax; ++i) {
				Transform t = trans[i];
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else {
			// titleボタン用：ボタンのOnReleaseメッセージ送り→インデックス番号
			TargetGameObj.SendMessage(functionName, ButtonIndex, SendMessageOptions.DontRequireReceiver);
		}
	}
}
