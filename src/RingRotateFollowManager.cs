/*
 * Places follower characters on a circle of radius 120 around a lead character and spins them
 * while the lead moves. SetupRotateFollow stores the lead and clears old followers. The first
 * AddRotateFollowChara turns following on and snapshots the lead's position and direction. Each
 * UpdatePosition then advances the lead through Wait, Move and Stop and lays the followers out
 * evenly around the lead's latest position; callers read these back by character ID. isFollowEnd
 * reports when the lead has stopped.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 回転キャラ管理クラス.
/// </summary>
public class RingRotateFollowManager : MonoBehaviour {
	private class RotateFolllowInfo {
		public int charaId;
		public Vector3 position;

		public RotateFolllowInfo( int _charaId, Vector3 _position ) {
			charaId = _charaId;
			position = _position;
		}
	}

	/// <summary>
	/// Wait lasts until the lead gains speed and Move until it stops. Stop is left only by a new
	/// SetupRotateFollow.
	/// </summary>
	private enum TopConf {
		Wait,
		Move,
		Stop,
	}
	
	private ChrStatus topCharaStatus { get; set; }
	private TopConf topConf { get; set; }
	private Vector3 topPosition { get; set; }
	private double topAngle { get; set; }
	private double topFollowAngle { get; set; }
	private bool isRotateFollowActive { get; set; }
	private List<RotateFolllowInfo> rotateFollowList = new List<RotateFolllowInfo>();
	
	/// <summary>
	/// Revolutions per second: the phase advances 360 * fixedDeltaTime * 2 degrees per update,
	/// which is 14.4 degrees when fixedDeltaTime is 0.02.
	/// </summary>
	private const float RotateSpeed = 2f;
	/// <summary>
	/// Radius of the follower circle, in the units of the lead's position.
	/// </summary>
	private const double RotateLength = 120;

	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <param name="_chara">トップへのポインタ.</param>
	public void SetupRotateFollow( ChrStatus _chara ) {
		// Clears followers and isRotateFollowActive from any earlier setup, so the next follower
		// captures the new lead.
		resetRotateFollowInfo();
		isRotateFollowActive = false;
		topConf = TopConf.Wait;
		topFollowAngle = 0;
		topCharaStatus = _chara;
	}
	
	/// <summary>
	/// キャラクター追加.
	/// </summary>
	/// <param name="_charaId">管理IDです.</param>
	public void AddRotateFollowChara( int _charaId ) {
		if ( isRotateFollowActive == false ) {
			isRotateFollowActive = true;
			topPosition = topCharaStatus.nowpos;
			topAngle = topCharaStatus.getMoveDir();
		}
		
		// Until the next UpdatePosition, a new follower sits on the lead's snapshot position.
		var rotateFollowInfo = new RotateFolllowInfo( _charaId, topPosition );
		rotateFollowList.Add( rotateFollowInfo );	
	}
	
	/// <summary>
	/// フレーム毎の位置情報を更新. 回転追従開始時のみ条件によってupdateが走らないので止まっているのは正常.
	/// </summary>
	public void UpdatePosition() {
		if ( isRotateFollowActive == false ) {
			return;
		}
		
		// The lead is updated first, so followers are placed around the position and phase from
		// this frame.
		updateTopCharaInfo();
		updateFollowCharaInfo();
	}
	
	/// <summary>
	/// 追尾が終了したののかをチェック.
	/// </summary>
	public bool isFollowEnd() {
		if ( topConf == TopConf.Stop ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 追尾キャラの角度を取得.
	/// </summary>
	public double getFollowAngle() {
		// This is the lead's movement direction, not the followers' spinning phase.
		return topAngle;
	}

	/// <summary>
	/// 回転角度を取得.
	/// </summary>
	public double getRotateAngle( int _chraraId ) {
		var topPosition = getFollowPosition( _chraraId );
		// Angle from the lead's point to the follower's point; an unknown ID puts the follower at
		// Vector3.zero.
		return NikuMath.GetPoint2Ang(this.topPosition, topPosition);
	}
	
    /// <summary>
	/// 回転キャラのポジション取得.
	/// </summary>
	/// <param name="_chraraId">追加時に指定したキャラID.</param>
	/// <returns>ポジションです.</returns>
	public Vector3 getFollowPosition( int _chraraId ) {
		var info = getFollowInfo( _chraraId );
		
		if ( info == null ) {
			return Vector3.zero;
		}
		
		return info.position;
	}
	
	//=====
	// 以下プライベートメソッド群.
	//=====

	/// <summary>
	/// キャラの位置情報更新.
	/// </summary>
	void updateTopCharaInfo() {
		switch ( topConf ) {
		case TopConf.Wait :
			_updateTopCharaWait();
			break;
		case TopConf.Move :
			_updateTopCharaMove();
			break;
		}
	}
	
	void _updateTopCharaWait() {
		// スピード変化から変わったら動いたと見なす
		if ( topCharaStatus.getMoveSpd() > 0 ) {
			// Position and direction are refreshed only once the lead moves; while waiting they
			// keep the snapshot from AddRotateFollowChara.
			topPosition = topCharaStatus.nowpos;
			topAngle = topCharaStatus.getMoveDir();
			topConf = TopConf.Move;
		}
		// リング上でない時は終了する
		else if ( topCharaStatus.chrBall.GetConf() == ChrBall.CONF_STS.CONF_READY ) {
			topConf = TopConf.Stop;
		}
	}
	
	/// <summary>
	/// On a frame where the direction changes, only the angle is updated and the stop check is
	/// skipped. Position and phase advance on every Move frame, including the one that switches to
	/// Stop.
	/// </summary>
	void _updateTopCharaMove() {
		// 角度が異なる場合は追従角度を変更する
		if ( topAngle != topCharaStatus.getMoveDir() ) {
			topAngle = topCharaStatus.getMoveDir();
		}
		// スピードが0になり、リング外でない場合は移動を終了する
		else if ( topCharaStatus.getMoveSpd() <= 0 && topCharaStatus.isInExDamage == false ) {
			topConf = TopConf.Stop;
		}
		
		topPosition = topCharaStatus.nowpos;
		topFollowAngle += 360f * Time.fixedDeltaTime * RotateSpeed;
	}

	/// <summary>
	/// 2宇宙用リング回転キャラ体情報の更新.
	/// </summary>
	void updateFollowCharaInfo() {
		if ( rotateFollowList.Count == 0 ) {
			return;
		}
		
		// Followers are evenly spaced in the order they were added. With 3 followers angleFace is
		// 120, so they sit at the phase, phase+120 and phase+240 degrees.
		var angleFace = 360.0 / rotateFollowList.Count;
		var angleBase = topFollowAngle;
		
		foreach ( RotateFolllowInfo info in rotateFollowList ) {
			info.position = this.topPosition + (Vector3)NikuMath.GetAng2Vect( RotateLength, angleBase );
			angleBase += angleFace;
		}
	}
	
	void resetRotateFollowInfo() {
		rotateFollowList.Clear();
	}
	
	RotateFolllowInfo getFollowInfo( int _charaId ) {
		foreach ( RotateFolllowInfo info in rotateFollowList ) {
			// If IDs repeat, only the first entry added is found.
			if ( info.charaId == _charaId ) {
				return info;
			}
		}
		
		return null;
	}
}
