/*
 * Keeps a fixed table of 88 hit records, ids 0 to 87, each holding a hit flag and a position.
 * setHit and clrHit write one record, chkHit reads one flag, and resetHitList clears all 88.
 */
using System.Collections.Generic;
using UnityEngine;

// ヒット情報
public class HitInfo {
	public bool FLAG{ get; set; }
	public int ID{ get; set; }
	public Vector2 POSI{ get; set; }

	public HitInfo(){
	}
};

// ヒットチェック
public class HitCheck {
	public const double NEXT_HITLEN = 150;
	public List<HitInfo> hitlist;

	// コンストラクタ(生成時１回のみ実行)
	public HitCheck() {
		hitlist = new List<HitInfo>();
		for( int i=0; i<88; i++ ){
			HitInfo hittmp = new HitInfo();

			hittmp.FLAG = false;
			hittmp.ID = i;
			hittmp.POSI = new Vector2( 0, 0 );
			hitlist.Add( hittmp );
		}
	}

	// クリア
	public void Clear(){
		if( hitlist != null ){
			hitlist.Clear();
			hitlist = null;
		}
	}

	// ヒット情報設定
	public void setHit( int _id, Vector2 _posi ){
		if( hitlist.Count > _id ){
			hitlist[_id].FLAG = true;
			hitlist[_id].POSI = _posi;
		}
	}

	// ヒット情報クリア
	public void clrHit( int _id ){
		if( hitlist.Count > _id ){
			hitlist[_id].FLAG = false;
			hitlist[_id].POSI = new Vector2(0,0);
		}
	}

	// ヒット情報チェック
	public bool chkHit( int _myid, int _chkid ){
		bool ret = false;

		if( hitlist.Count > _chkid ){
			ret = hitlist[_chkid].FLAG;
		}
		return ret;
	}

	// ヒット情報全クリア
	public void resetHitList(){
		for( int i=0; i<88; i++ ){
			clrHit( i );
		}
	}
};
