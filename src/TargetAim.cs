/*
 * Aim cursor that either sits at a given spot or follows a target Transform every frame. Start
 * runs Initialize; the first Update after that registers once with TargetAimManager and hides the
 * object. Since Unity runs no Update on an inactive object, homing resumes only after Manual,
 * Homing or Show activates it again. Stop clears the target, hides it and resets the slot id to -1
 * and the scale.
 */
using UnityEngine;

public class TargetAim : MonoBehaviour {
	/** 初期化済みフラグ */
	private bool Initialized;
	/** TargetAimManagerにEntryしたかどうか */
	private bool HasEntry;

	#region キャッシュ
	/** キャッシュ */
	private GameObject MyGameObject;
	private Transform MyTransform;
	/** ホーミング用のトランスフォーム */
	private Transform TargetTransform;
	#endregion

	#region SerializeField
	[SerializeField] private GameObject RedCursor;
	[SerializeField] private GameObject GreenCursor;
	#endregion

	#region プロパティ
	/** アクティブ状態 */
	public bool IsActive {
		get;
		private set;
	}
	/** ナウホーミング */
	public bool NowHoming {
		get;
		private set;
	}

	/** 現在アクティブになっているターゲットアイムのスロット番号 */
	private int _RinkSlotId = -1;
	public int RinkSlotId {
		get { return _RinkSlotId; }
		set { _RinkSlotId = value; }
	}
	#endregion

	void Start() {
		if (!Initialize()) {
			Debug.LogError("初期処理エラー：" + GetType().FullName + " オブジェクト名：" + gameObject.name);
		}
		// Set whatever Initialize returns, so Update goes ahead even after the error is logged.
		Initialized = true;
	}

	void Update() {
		if (!Initialized) {
			return;
		}

		// Registration waits for the first Update.
		if (!HasEntry) {
			TargetAimManager.Entry(this);
			HasEntry = true;
			SetActiveTargetAime(false);
		}

		// Copies only x and y of the target's localPosition and forces z to 0; if the target has
		// been destroyed, homing stops and the cursor stays where it last was.
		if (IsActive && NowHoming) {
			if (TargetTransform == null) {
				NowHoming = false;
				return;
			}

			MyTransform.localPosition = new Vector3(TargetTransform.localPosition.x, TargetTransform.localPosition.y, 0);
		}
	}

	// ---------------------------------------------------------
	// Initialize
	// ---------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	private bool Initialize() {
		Initialized = false;

		IsActive = false;
		HasEntry = false;
		NowHoming = false;

		TargetTransform = null;

		MyTransform = transform;
		MyGameObject = gameObject;

		return true;
	}

	#region プライペイトメソッド
	private void SetActiveTargetAime(bool _value) {
		// Skips SetActive when the hierarchy state already matches.
		if (MyGameObject.activeInHierarchy == _value) {
			return;
		}
		MyGameObject.SetActive(_value);
	}
	#endregion

	/// <summary>
	/// Zero scale hides the cursor without deactivating it, so Update keeps running.
	/// </summary>
	public void DispSclaeTarget(bool _b){
		if (!_b) {
			MyTransform.localScale = Vector3.zero;
		}else {
			MyTransform.localScale = Vector3.one;
		}
	}

	public void ManualActive() {
		SetActiveTargetAime(true);
		IsActive = true;
	}

	public void Show() {
		SetActiveTargetAime(true);
	}

	public void Hide() {
		SetActiveTargetAime(false);
	}

	/// <summary>
	/// Places it once without touching NowHoming, so if homing was on, the next Update moves it
	/// back onto the homing target.
	/// </summary>
	public void Manual(Transform _target) {
		SetActiveTargetAime(true);
		IsActive = true;
		MyTransform.localPosition = new Vector3(_target.localPosition.x, _target.localPosition.y, 0);
	}

	public void Manual(Vector3 _target) {
		SetActiveTargetAime(true);
		IsActive = true;
		MyTransform.localPosition = new Vector3(_target.x, _target.y, 0);
	}

	public void Homing(Transform _target) {
		TargetTransform = _target;
        IsActive = true;
        NowHoming = true;

        SetActiveTargetAime(true);
	}

	public void Stop() {
		TargetTransform = null;
        SetActiveTargetAime(false);
        IsActive = false;
        NowHoming = false;
        RinkSlotId = -1;
        MyTransform.localScale = Vector3.one;
    }

	/// <summary>
	/// On shows both cursors at full scale; off hides both and shrinks to 0.6.
	/// </summary>
	public void SetRedGreenAnimation(bool isOn){
		RedCursor.SetActive (isOn);
		GreenCursor.SetActive (isOn);
		this.transform.localScale = Vector3.one * (isOn ? 1 : 0.6f);
	}


	public override string ToString() {
		return string.Format("[TargetAim: IsActive={0}, NowHoming={1}, RinkSlotId={2}]", IsActive, NowHoming, RinkSlotId);
	}
}
