/*
 * Makes follower characters retrace the route of a leading character, spaced out behind it. The
 * leader's moves are recorded as waypoints in positionList, and each follower walks them in order,
 * tracking passIx as the index of the last waypoint it reached. UpdatePosition must be called each
 * frame after SetupFollow and at least one AddFollowChara. It first advances the leader's state
 * machine, which may append waypoints, and then steps the followers in list order, each keeping a
 * gap from the follower ahead of it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RingFollowManager : MonoBehaviour
{
	/// <summary>
	/// Used when the leader turns: the turn waypoint is placed this far past the leader along its
	/// old heading, so followers overshoot before turning.
	/// </summary>
	const double OverRunLength = 50;	// 先頭キャラが何処かに向かう場合、向きを変える事を見せるための空走りの長さ
	/// <summary>
	/// A moving follower only advances while its path distance exceeds the path distance of the
	/// follower before it by more than this.
	/// </summary>
	const double FollowLength = 150;	// 各キャラの最低限維持する間隔

	/// <summary>
	/// 設定：先頭キャラの状態
	/// </summary>
	enum TopConf
	{ 
		Wait	= 0,	// 待機中
		Move	= 1,	// 移動中
		Warp	= 2,	// ワープ中（先頭で出した、キャラ、追尾しないエレメント、他）
		Stop	= 3,	// 停止
	}
	/// <summary>
	/// 設定：後続キャラの状態
	/// </summary>
	enum FollowConf
	{
		Wait			= 0,	// 移動待ち
		Move			= 1,	// 追従移動中
		Stop			= 2,	// 追従完了 = 立ち止まる、の事では無いので注意
	}
	/// <summary>
	/// 座標情報の種類
	/// </summary>
	enum PositionType
	{ 
		None		= 0,
		Point		= 1,			// 指定した位置の座標
		WarpIn		= 2,			// ワープイン
		WarpOut		= 3,			// ワープアウト
	}
	/// <summary>
	/// 後続キャラ情報
	/// </summary>
	class FolllowInfo
	{
		public FollowConf conf;		// 状態
		public int passIx;			// 通過済みの座標位置
		public int charaId;			// キャラID
		public double angle;		// 向き
		public Vector3 position;	// 座標

		public FolllowInfo(int _charaId, double _angle, Vector3 _position, int _passix)
		{
			conf = FollowConf.Wait;
			passIx = _passix;
			charaId = _charaId;

			angle = _angle;
			position = _position;
		}
	}
	/// <summary>
	/// 先頭キャラが設定した、キャラ移動経路情報
	/// </summary>
	class PositionInfo
	{
		public PositionType type;	// 情報の種類
		public double angle;		// 向き
		public Vector3 position;	// 先頭キャラが設定した座標

		public PositionInfo(PositionType _type, double _angle, Vector3 _position)
		{
			type = _type;
			angle = _angle;
			position = _position;
		}
	}

	/// <summary>先頭キャラ情報</summary>
	ChrStatus topCharaStatus { get; set; }
	/// <summary>先頭キャラの状態</summary>
	TopConf topConf { get; set; }
	/// <summary>先頭キャラの座標</summary>
	Vector3 topPosition { get; set; }
	/// <summary>先頭キャラの方向</summary>
	double topAngle { get; set; }
	/// <summary>追尾状態</summary>
	bool isFollowActive { get; set; }

	/// <summary>後続キャラ情報</summary>
	List<FolllowInfo> followList = new List<FolllowInfo>();
	/// <summary>先頭キャラの経路情報</summary>
	List<PositionInfo> positionList = new List<PositionInfo>();

	/// <summary>
	/// 先頭キャラ登録
	/// </summary>
	/// <param name="_chara">先頭キャラの情報</param>
	public void SetupFollow(ChrStatus _chara)
	{
		resetFollowInfo();
		topConf = TopConf.Wait;
		topCharaStatus = _chara;
	}
	/// <summary>
	/// 後続キャラ追尾登録
	/// </summary>
	/// <param name="_charaId">後続キャラのキャラID</param>
	public void AddFollowChara(int _charaId)
	{
		if (isFollowActive == false)
		{
			isFollowActive = true;
			topPosition = topCharaStatus.nowpos;
			topAngle = topCharaStatus.getMoveDir();
			// The first follower seeds positionList with the leader's current spot, so every
			// follower starts on the leader with passIx at that waypoint.
			addNewTopPosition(PositionType.Point, topAngle, topPosition);
		}
		FolllowInfo followInfo = new FolllowInfo(_charaId, topAngle, topPosition, positionList.Count - 1);
		followList.Add(followInfo);
	}
	/// <summary>
	/// 更新
	/// </summary>
	public void UpdatePosition()
	{
		if (isFollowActive == false)
		{
			return;
		}
		// The leader is updated first so that any waypoint it adds this frame is already visible
		// to the followers.
		updateTopCharaInfo();
		updateFollowCharaInfo();
	}

	/// <summary>
	/// 後続開始
	/// </summary>
	/// <param name="_charaId">キャラID</param>
	public void StartFollowMove(int _charaId)
	{
		// Every entry with this id is switched to Move, not only the first.
		foreach (var item in followList)
		{
			if (item.charaId == _charaId)
			{
				item.conf = FollowConf.Move;
			}
		}
	}
	/// <summary>
	/// 先頭に追従完了しているか
	/// </summary>
	/// <param name="_chraraId">キャラID</param>
	public bool isFollowEnd(int _chraraId)
	{
		var followInfo = getFollowInfo(_chraraId);
		// An unknown id also counts as finished, so callers waiting on this do not block.
		if (followInfo == null || followInfo.conf == FollowConf.Stop)
		{
			return true;
		}
		return false;
	}
	public bool isFollowHide()
	{
		if (topConf == TopConf.Warp)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// 向き情報
	/// </summary>
	/// <param name="_chraraId">キャラID</param>
	public double getFollowAngle(int _chraraId)
	{
		var followInfo = getFollowInfo(_chraraId);
		if (followInfo == null)
		{
			return 0;
		}
		return followInfo.angle;
	}
	/// <summary>
	/// 座標情報
	/// </summary>
	/// <param name="_chraraId">キャラID</param>
	public Vector3 getFollowPosition(int _chraraId)
	{
		var followInfo = getFollowInfo(_chraraId);
		if (followInfo == null)
		{
			return Vector3.zero;
		}
		return followInfo.position;
	}

	void updateTopCharaInfo()
	{
		// Stop has no case, so once the leader stops it stays stopped and adds no more waypoints
		// until SetupFollow resets the state.
		switch (topConf)
		{
			case TopConf.Wait:
				_updateTopCharaWait();
				break;

			case TopConf.Move:
				_updateTopCharaMove();
				break;

			case TopConf.Warp:
				_updateTopCharaWarp();
				break;
		}
	}
	void addNewTopPosition(PositionType _type, double _dir, Vector3 _posi)
	{
		var newPositionInfo = new PositionInfo(_type, _dir, _posi);
		positionList.Add(newPositionInfo);
		// A warp exit teleports every follower to the exit point and marks that waypoint as
		// passed, so none of them walks the warp gap.
		if (_type == PositionType.WarpOut)
		{
			int passIx = positionList.Count - 1;
			for (int ii = 0; ii < followList.Count; ++ii)
			{
				var follow = followList[ii];
				follow.angle = _dir;
				follow.position = _posi;
				follow.passIx = passIx;
			}
		}
	}
	void _updateTopCharaWait()
	{
		// Wait becomes Move as soon as the leader has speed, or becomes Stop if its ball reaches
		// CONF_READY without moving.
		if (topCharaStatus.getMoveSpd() > 0)
		{
			topPosition = topCharaStatus.nowpos;
			topAngle = topCharaStatus.getMoveDir();
			topConf = TopConf.Move;
		}
		else if (topCharaStatus.chrBall.GetConf () == ChrBall.CONF_STS.CONF_READY)
		{
			topConf = TopConf.Stop;
		}
	}
	void _updateTopCharaMove()
	{
		if (topCharaStatus.chrBall.GetConf() == ChrBall.CONF_STS.CONF_EXWARP)
		{
			addNewTopPosition(PositionType.WarpIn, topAngle, topCharaStatus.nowpos);
			topConf = TopConf.Warp;
		}
		else if (topAngle != topCharaStatus.getMoveDir())
		{
			// Example: leader at (0,0) heading along the old angle turns; the waypoint is stored
			// 50 units along the old angle from (0,0), but with the new angle.
			addNewTopPosition(PositionType.Point, topCharaStatus.getMoveDir(), topCharaStatus.nowpos + (Vector3)NikuMath.GetAng2Vect(OverRunLength, topAngle));
			topAngle = topCharaStatus.getMoveDir();
		}
		else if (topCharaStatus.getMoveSpd() <= 0 && topCharaStatus.isInExDamage == false)
		{
			topConf = TopConf.Stop;
		}
		topPosition = topCharaStatus.nowpos;
	}
	void _updateTopCharaWarp()
	{
		var ballConf = topCharaStatus.chrBall.GetConf();
		// The warp lasts through both CONF_EXWARP and CONF_EXWARPEND; the exit waypoint is
		// recorded only when the ball has left both.
		if (ballConf != ChrBall.CONF_STS.CONF_EXWARP && ballConf != ChrBall.CONF_STS.CONF_EXWARPEND)
		{
			topPosition = topCharaStatus.nowpos;
			topAngle = topCharaStatus.getMoveDir();
			addNewTopPosition(PositionType.WarpOut, topAngle, topPosition);
			topConf = TopConf.Move;
		}
	}
	void updateFollowCharaInfo()
	{
		if (followList.Count == 0)
		{
			return;
		}

		// Floor speed for followers, taken from the leader's speed value at zero distance and kept
		// between 4 and 55.
		float minSpeedVal = Mathf.Clamp((float)topCharaStatus.getMoveSpd2Val(0, 0), 4.0f, 55.0f);
		// Path distance of the previous follower to the leader; it starts at 0, so the first
		// follower keeps its gap from the leader itself.
		float followCheckDist = 0;
		for (int ii = 0; ii < followList.Count; ++ii)
		{
			var follow = followList[ii];
			if (follow.conf != FollowConf.Move)
			{
				followCheckDist = getTopDistance(follow.charaId);
			}
			else
			{
				float topDist = getTopDistance(follow.charaId);
				// The speed lookup gets the follower's distance minus its ideal spacing. Example:
				// follower index 2 at path distance 400 asks for 400 - 2*150 = 100.
				float speed = (float)topCharaStatus.getMoveSpd2Val(0, topDist - (ii * FollowLength));
				// The result is boosted by 20 percent, capped at 66, then raised to the floor
				// speed.
				speed = Mathf.Clamp(speed * 1.2f, 0, 66.0f);
				if (speed < minSpeedVal)
				{
					speed = minSpeedVal;
				}

				// 最低限の間隔より空いている場合
				if (topDist - followCheckDist > FollowLength)
				{
					var nextPos = getNextFollowPosition(follow);
					// With no waypoint left, the follower heads straight for the leader's live
					// position.
					Vector3 nextPosition = nextPos != null ? nextPos.position : topPosition;
					// If the target is closer than one step, the follower snaps onto it and counts
					// the waypoint as passed instead of stepping past it.
					if (Vector2.Distance(nextPosition, follow.position) < speed)
					{
						follow.angle = nextPos.angle;
						follow.position = nextPosition;
						follow.passIx += 1;
					}
					else
					{
						follow.angle = NikuMath.GetPoint2Ang(follow.position, nextPosition);
						follow.position += (Vector3)NikuMath.GetAng2Vect(speed, follow.angle);
					}
				}
				else if (isFrontCharaMoveEnd(follow.charaId))
				{
					follow.conf = FollowConf.Stop;
				}
				followCheckDist = getTopDistance(follow.charaId);
			}
		}
	}

	void resetFollowInfo()
	{
		followList.Clear();
		positionList.Clear();
		isFollowActive = false;
	}

	PositionInfo getNextFollowPosition(FolllowInfo _follower)
	{
		PositionInfo posi = null;
		if (positionList.Count > (_follower.passIx + 1))
		{
			posi = positionList[_follower.passIx + 1];
		}

		return posi;
	}
	bool isFrontCharaMoveEnd(int _myid)
	{
		// Followers are checked in list order up to the caller, so only the followers ahead of it
		// matter.
		if (topConf != TopConf.Stop)
		{
			return false;
		}
		foreach (var item in followList)
		{
			if (item.charaId == _myid)
			{
				break;
			}
			if (item.conf == FollowConf.Move)
			{
				return false;
			}
		}
		return true;
	}
	FolllowInfo getFollowInfo(int _charaId)
	{
		foreach (var item in followList)
		{
			if (item.charaId == _charaId)
			{
				return item;
			}
		}

		return null;
	}
	float getTopDistance(int chrid)
	{
		float distance = 0;
		foreach (var item in followList)
		{
			if (item.charaId != chrid)
			{
				continue;
			}

			var posi = item.position;
			// Sums the remaining route from the follower through each unpassed waypoint to the
			// leader. The hop that ends at a WarpOut point is skipped, so the warp jump adds no
			// distance. An unknown id gives 0.
			for (int ii = item.passIx + 1; ii < positionList.Count; ++ii)
			{
				if (positionList[ii].type != PositionType.WarpOut)
				{
					distance += Vector2.Distance(posi, positionList[ii].position);
				}
				posi = positionList[ii].position;
			}
			distance += Vector2.Distance(posi, topPosition);

			break;
		}
		return distance;
	}
}
