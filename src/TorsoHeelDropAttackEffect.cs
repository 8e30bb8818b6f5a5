/*
 * Draws an attack with trailing afterimages, where each sprite after the first lags the lead by a
 * fixed number of recorded positions and angles. Two history buffers, each twice as long as its
 * sprite list, are shifted by the positionList and angleList setters, with index 0 holding the
 * newest value. Setup must run first because it allocates both buffers. After that, UpdatePosition
 * and UpdateAngle push new values, and MeatShadow replays the current position until the trail
 * catches up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

public class TorsoHeelDropAttackEffect : MonoBehaviour {

	#region Field
	[SerializeField]
	private List<UISprite> attackImageList = new List<UISprite>();

	[SerializeField]
	private List<Transform> attackTransList = new List<Transform>();

	private Vector2[] _positionList;

	private float[] _angleList;

	#endregion

	#region property

	private float imgScale {
		set {
			Vector3 scale = new Vector3(value, value, 1);
			foreach(UISprite sprite in attackImageList) {
				sprite.transform.localScale = scale;
			}
		}
	}

	private bool imgSideLeft {
		set {
			foreach(UISprite sprite in attackImageList) {
				Vector3 euler = sprite.transform.localEulerAngles;
				// A y rotation of 0 faces left and 180 mirrors the sprite to face right.
				euler.y = value ? 0.0f : 180.0f;
				sprite.transform.localEulerAngles = euler;
			}
		}
	}

	/// <summary>
	/// Setting pushes the value into index 0, shifts older entries one slot toward the end and
	/// drops the oldest. Getting returns the newest value.
	/// </summary>
	private Vector2 positionList {
		get {
			return _positionList[0];
		}
		set {
			for(int ii = _positionList.Length - 1; ii > 0; --ii) {
				_positionList[ii] = _positionList[ii - 1];
			}
			_positionList[0] = value;
		}
	}

	private float angleList {
		get {
			return _angleList[0];
		}
		set {
			for(int ii = _angleList.Length - 1; ii > 0; --ii) {
				_angleList[ii] = _angleList[ii -1];
			}
			_angleList[0] = value;
		}
	}
	#endregion

	#region Method
	/// <summary>
	/// Both lists must exist, be non-empty and have equal counts, because the buffers are sized
	/// from each list and the update methods index the lists and buffers in step.
	/// </summary>
	public bool isResorceSafe() {
		if(attackImageList != null 
			&& attackTransList != null
			&& attackImageList.Count == attackTransList.Count
			&& attackImageList.Count >0) {
			return true;
		}
		return false;
	}

	public void Setup(Vector2 _pos, float _angle, float _scale, bool _leftF) {
		// Two slots per sprite: sprite ii reads entry ii * 2. With 3 sprites each buffer holds 6
		// entries, and sprites 1 and 2 show the values from 2 and 4 updates ago.
		_positionList = new Vector2[attackTransList.Count * 2];
		_angleList = new float[attackImageList.Count * 2];
		imgScale = _scale;
		imgSideLeft = _leftF;
		// Filling both buffers with the start values keeps the trailing sprites on the lead at
		// first, instead of at zero.
		ResetPosition(_pos);
		ResetAngle(_angle);
		UpdatePosition(_pos);
		UpdateAngle(_angle);
	}

	public void ResetPosition(Vector2 _pos) {
		for(int ii = 0; ii < _positionList.Length; ++ii) {
			_positionList[ii] = _pos;
		}
	}

	public void ResetAngle(float _angle) {
		for(int ii = 0; ii < _angleList.Length; ++ii) {
			_angleList[ii] = _angle;
		}
	}

	public void UpdatePosition(Vector2 _pos) {
		positionList = _pos;
		transform.localPosition = _pos;
		for(int ii = 1; ii < attackTransList.Count; ++ii) {
			int index = ii * 2;
			// The parent itself moves to _pos, so each trail offset is taken relative to the
			// newest entry. Sprite 0 keeps its own local position.
			attackTransList[ii].localPosition = _positionList[index] - _positionList[0];
		}
	}

	public void UpdateAngle(float _angle) {
		angleList = _angle;
		Vector3 eulerAngle = attackImageList[0].transform.localEulerAngles;
		eulerAngle.z = _angle;
		attackImageList[0].transform.localEulerAngles = eulerAngle;
		for(int ii = 1; ii < attackImageList.Count; ++ii) {
			int index = ii * 2;
			Vector3 eulerAngle_ = attackImageList[ii].transform.localEulerAngles;
			eulerAngle_.z = _angleList[index];
			attackImageList[ii].transform.localEulerAngles = eulerAngle_;
		}
	}

	public IEnumerator MeatShadow() {
		for(int ii = 0; ii < _positionList.Length; ++ii) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
			// Pushes the current position again once per fixed update, as many times as the buffer
			// has slots. Every slot then ends up equal, and the trail collapses onto the lead;
			// angles are left unchanged.
			UpdatePosition(positionList);
		}
	}
	#endregion
}
