/*
 * Singleton that finds the four RingBomb children under LayerMove/LayerMED, then arms free bombs,
 * reports their state and detonates them. Update retries Initialize each frame until the battle
 * prefabs are loaded and the bombs are found. Every other public method walks RingBombList, so it
 * needs that step to have succeeded first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
// 爆弾
/// </summary>
public class RingBombManager : MonoBehaviour
{
	//--------------------------------------------------------------------------------------
	private RingBomb[] RingBombList;
	
	//--------------------------------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------------------------------
	private static RingBombManager _instance = null;
	public static RingBombManager Instance{
		get{
			return _instance;
		}
	}
	public bool IsInitialize { get; private set; }
	
	
	
	
	// Use this for initialization
	void Awake(){
		
		_instance 		= this;
		this.IsInitialize = false;
		this.RingBombList = null;
	}
	// Use this for initialization
	void Start(){
		
	}
	// Update is called once per frame
	void Update(){
		
		if(this.IsInitialize == false){
			// Stays false while any precondition in Initialize fails, and is retried on the next
			// frame.
			this.IsInitialize = this.Initialize();
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	bool Initialize()
	{
		if(SeqBattle.Instance.SeqBattlePrefabsLoaded == false ) {
			return false;
		}
		
		Transform transLayerMED = transform.FindChild("LayerMove/LayerMED");
		if (transLayerMED == null) {
			return false;
		}
		
		if (RingBombList == null) {
			RingBombList = transLayerMED.gameObject.GetComponentsInChildren<RingBomb>(true);
			if (RingBombList == null) {
				return false;
			}
			// Exactly four bombs are required; any other count discards the array so the next call
			// searches again.
			if(RingBombList.Length != 4){
				RingBombList = null;
				return false;
			}
		}
		
		int cnt = 0;
		foreach (RingBomb item in RingBombList) {
			// Names run RingBomb01 to RingBomb04 in the order GetComponentsInChildren returned
			// them.
			item.name = "RingBomb" + string.Format("{0:D2}", cnt + 1);
			item.transform.parent = transLayerMED;
			cnt++;
		}
		
		return true;
	}
	
	//--------------------------------------------------------------------------------------
	// リングボムデータを配列でもらう
	//--------------------------------------------------------------------------------------
	public List<RingBomb> GetActiveBombList(){
		
		// A new list is built on each call, so callers may change it without touching
		// RingBombList.
		List<RingBomb> RingBombListRet = new List<RingBomb>();
		
		foreach( RingBomb _data in RingBombList ){
			if( _data.IsActive ){ 
				RingBombListRet.Add( _data );
			}
		}
		
		return RingBombListRet;
	}
	
	/// <summary>
	/// ボムの表示準備中か確認
	/// </summary>
	/// <returns><c>true</c>, if dom ready was chked, <c>false</c> </returns>
	public bool ChkBombReady() {
		foreach (RingBomb item in RingBombList) {
			if (item.IsActive) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ボムの表示中か確認
	/// </summary>
	/// <returns><c>true</c> if dom anime was chked, <c>false</c>.</returns>
	public bool ChkBombAnime() {
		foreach (RingBomb item in RingBombList) {
			if (item.IsPlaying) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ボムのアニメ終了待機 
	/// </summary>
	/// <returns>The bomb anime end.</returns>
	public IEnumerator WaitBombAnimeEnd() {
		int loopCnt = 300;
		// Short-circuiting skips the counter once no bomb is playing; otherwise loopCnt-- > 0
		// passes for 300, 299 down to 1, so the wait ends after at most 300 fixed steps even if a
		// bomb keeps playing.
		while (ChkBombAnime() && loopCnt-- > 0) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
	
	/// <summary>
	/// リングボムの有効化
	/// </summary>
	/// <param name="_pos"></param>
	public void SetBomb(Vector2 _pos, float _scale , int _rank ,int _damage) {
		// Arms only the first inactive bomb; if all four are active, the request is dropped.
		foreach( RingBomb tmp in RingBombList ){
			if( !tmp.IsActive ){
				tmp.SetDropBomb( _pos, _scale  , _rank, _damage);
				break;
			}
		}
	}
	
	public void ExplordBomb() {
		foreach( RingBomb _data in RingBombList ){
			if( _data.IsActive ){
				// Damage for each active bomb is sent to SeqBattle, using its position, rank and
				// damage, before that bomb's own explosion call.
				SeqBattle.Instance.SetSuicideAttackDamage(_data.Position ,_data.HitRank,_data.HitDamage );					
				_data.ExplordBomb();	
			}
		}
	}
}
