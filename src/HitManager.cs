/*
 * Keeps a shared, index-addressed list of HitCheck objects and forwards per-index calls to them.
 * Init appends 148 freshly reset entries, and Reset resets every entry in place. Clear clears each
 * entry and then empties the list, so Init must run again before the index calls can succeed. The
 * four per-index methods check _myid against the list and _chkid against that entry's hitlist; out
 * of range, they log an error and do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public static class HitManager {

    /*==================================================
		{
			내용 : 당랑 체크
			이력 : 2016/02/16
		}
	==================================================*/
	public static List<HitCheck>	HitCheckList;

    /*==================================================
		{
			내용 : 컨스트럭터
			이력 : 2016/02/16
		}
	==================================================*/
    static HitManager() {
		// The static constructor creates the list before any member is used. Calls made before
		// Init therefore find an empty list and fail their range check instead of throwing.
		HitCheckList = new List<HitCheck>();
    }

    /*==================================================
		{
			내용 : 초기화
			이력 : 2016/02/16
		}
	==================================================*/
    public static void Init() {
        // Init appends rather than replaces, so calling it twice without Clear leaves 296 entries.
        for (int i = 0; i < 148; i++)
        {
            HitCheck _hitcheck = new HitCheck();
            _hitcheck.resetHitList();
            HitCheckList.Add(_hitcheck);
        }

    }

    /*==================================================
		{
			내용 : 클리어 처리
			이력 : 2016/02/16
		}
	==================================================*/
    public static void Clear() {
        if (HitCheckList != null) {
            foreach (HitCheck _target in HitCheckList)
            {
                _target.Clear();
            }

        }

        HitCheckList.Clear();
    }

    /*==================================================
		{
			내용 : 일반 리셋
			이력 : 2016/02/16
		}
	==================================================*/
    public static void Reset() {
		if (HitCheckList != null){
			foreach( HitCheck _target in HitCheckList ){
				_target.resetHitList();
			}
		}
    }

    /*==================================================
		{
			내용 : 당랑체크 표시
			이력 : 2016/02/16
		}
	==================================================*/
    public static void setHit(int _myid , int _chkid, Vector2 _posi) {
        if (!(_myid >= 0 && _myid < HitCheckList.Count)) {
            Debug.LogError("setHit ERR _myid:" + _myid);return;
        }
        // The valid range for _chkid depends on the chosen entry's hitlist, so it is checked only
        // after _myid is known to be valid.
        if (!(_chkid >= 0 && _chkid < HitCheckList[_myid].hitlist.Count)) {
            Debug.LogError("setHit ERR _chkid:" + _chkid); return;
        }

		HitCheckList[_myid].setHit(_chkid,_posi);
	}

    /*==================================================
		{
			내용 : 당랑체크 리셋
			이력 : 2016/02/16
		}
	==================================================*/
    public static void clrHit(int _myid, int _chkid) {
        if (!(_myid >= 0 && _myid < HitCheckList.Count)) {
            Debug.LogError("clrHit ERR _myid:" + _myid); 
            return;
        }
        if (!(_chkid >= 0 && _chkid < HitCheckList[_myid].hitlist.Count)) {
            Debug.LogError("clrHit ERR _myid:" + _chkid);
            return;
        }
		HitCheckList[_myid].clrHit(_chkid);
	}

    /*==================================================
		{
			내용 : 당랑 체크 가져오기
			이력 : 2016/02/16
			작성 : 2015/09/18
			참고 : 예외처리는 최소화 해놨다
		}
	==================================================*/
    public static bool chkHit(int _myid, int _chkid) {
        bool _result = false;

		// Bad indices return false, so the caller cannot tell an index error from a plain false
		// result.
		if( !(_myid>= 0 && _myid < HitCheckList.Count) ){ Debug.LogError( "chkHit ERR _myid:" + _myid ); return false; }
		if( !(_chkid >= 0 && _chkid < HitCheckList[ _myid].hitlist.Count )){ Debug.LogError( "chkHit ERR _myid:" + _chkid ); return false; }

		//안으로 직접 들어가서 해야한다
		_result = HitCheckList[_myid].chkHit(_myid,_chkid);

        return _result;
	}

    /*==================================================
		{
			내용 : 당랑체크 초기화
			이력 : 2016/02/16
		}
	==================================================*/
    public static void resetHit(int _myid) {
        if (!(_myid >= 0 && _myid < HitCheckList.Count)) {
            Debug.LogError("resetHit ERR _myid:" + _myid); 
            return;
        }

		HitCheckList[_myid].resetHitList();
	}
};
