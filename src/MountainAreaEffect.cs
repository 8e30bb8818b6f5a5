/*
 * Positions and sizes one NGUI sprite that marks an area on screen, either as a corner block
 * anchored at one of four rope posts or as a tall rotated strip, and shows or hides a separate
 * base object. Both public setters work out a position, pivot and size and pass them to
 * _setParame. _setParame needs _Mytrans, which is cached in Start, so neither setter may be called
 * before Start has run. Awake keeps the first instance as the static Instance and destroys the
 * GameObject of any later one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マウンテン用クラス
/// </summary>
public class MountainAreaEffect : MonoBehaviour {
	/// <summary>マウンテンベースObj</summary>
	[SerializeField]	private GameObject G_MountainBaseObj;
	/// <summary>マウンテンSprite</summary>
	[SerializeField]	private UISprite G_MountainSprite;

	private Transform _Mytrans;

	/// <summary>
	/// Maps rank to block count, at 30 by 35 pixels per block; rank 3 gives 8 blocks and a 240 by
	/// 280 sprite.
	/// </summary>
	private readonly Dictionary<int, int> _block_num = new Dictionary<int, int>(){
		{1, 6},
		{2, 7},
		{3, 8},
		{4, 10}
	};

	/// <summary>
	/// Maps rank to a width scale for the tall strip; rank 2 scales the 145-pixel base width by
	/// 0.7.
	/// </summary>
	private readonly Dictionary<int, float> _tatsumaki_d_rate = new Dictionary<int, float>(){
		{1, 0.6f},
		{2, 0.7f},
		{3, 0.8f},
		{4, 1f}
	};

	#region 単一インスタンス
	static MountainAreaEffect _instance = null;
	public static MountainAreaEffect Instance{
		get{return _instance;}
	}

	/// <summary>
	/// awake
	/// </summary>
	void Awake () {
		if (_instance != null) {
			Destroy (gameObject);
			return;
		}

		_instance = this;
	}
	
	/// <summary>
	/// on destroy
	/// </summary>
	void OnDestroy () {
	}
	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns>成功：true　失敗：false</returns>
	bool Initialize () {
		_Mytrans = gameObject.transform;
		
		
		return true;
	}
	
	void Start() {
		if (!Initialize()) {
			Debug.LogError("Initialize error :" + GetType().FullName);
		}
	}

	/// <summary>
	/// マウンテン用エフェクトセット
	/// </summary>
	/// <param name="_postType">ロープ十字ポジションタイプ</param>
	/// <param name="_rank">位置ランク(速度ランク)</param>
	public void SetMountainAreaEffect(NIKU_ENUMS.ROPEINF _postType, int _rank){

		// Unknown ranks fall back to 6 blocks, which gives 180 by 210.
		int _block = 6;
		if(_block_num.ContainsKey(_rank)){
			_block = _block_num[_rank];
		}
		UIWidget.Pivot _color_pivot = UIWidget.Pivot.Center;
		Vector3 _pos = Vector3.zero;
		int _w = 30 * _block;
		int _h = 35 * _block;

		// The pivot is the corner on the post's side, so the sprite grows from that corner toward
		// the middle. Any other post type leaves the sprite centred at the origin.
		switch(_postType){
		case NIKU_ENUMS.ROPEINF.POST_RU:
			_pos = new Vector3(300f, 440f, 0f);
			_color_pivot = UIWidget.Pivot.TopRight;
			break;
		case NIKU_ENUMS.ROPEINF.POST_RD:
			_pos = new Vector3(300f, -260f, 0f);
			_color_pivot = UIWidget.Pivot.BottomRight;
			break;
		case NIKU_ENUMS.ROPEINF.POST_LU:
			_pos = new Vector3(-300f, 440f, 0f);
			_color_pivot = UIWidget.Pivot.TopLeft;
			break;
		case NIKU_ENUMS.ROPEINF.POST_LD:
			_pos = new Vector3(-300f, -260f, 0f);
			_color_pivot = UIWidget.Pivot.BottomLeft;
			break;
		}

		_setParame(_pos, _color_pivot, _w, _h);
	}

	/// <summary>
	/// マウンテン用エフェクト反映
	/// </summary>
	/// <param name="_pos">エフェクト位置</param>
	/// <param name="_pivot">エフェクトピボットポジション</param>
	/// <param name="_w">エフェクトwidth</param>
	/// <param name="_h">エフェクトheight</param>
	void _setParame(Vector3 _pos, UIWidget.Pivot _pivot, int _w, int _h, float _ang = 0f){
		_Mytrans.localPosition = _pos;
		G_MountainSprite.pivot = _pivot;
		G_MountainSprite.SetDimensions(_w, _h);
		// Zeroing the sprite's own offset puts its pivot exactly on this object's position.
		G_MountainSprite.transform.localPosition = Vector3.zero;
		G_MountainSprite.transform.localRotation = Quaternion.Euler(0f, 0f, _ang);
	}

	/// <summary>
	/// マウンテン用エフェクト(拡大式)
	/// </summary>
	/// <param name="_pos">エフェクト位置</param>
	/// <param name="_ang">角度</param>
	/// <param name="_rank">位置ランク(速度ランク)</param>
	public void SetTatsumakiAreaEffect(Vector3 _pos, float _ang, int _rank){

		// With a bottom pivot and a height of 900, the strip reaches out from _pos and turns about
		// its base by _ang degrees.
		UIWidget.Pivot _color_pivot = UIWidget.Pivot.Bottom;
		float _d_rate = 1f;
		if(_tatsumaki_d_rate.ContainsKey(_rank)){
			_d_rate = _tatsumaki_d_rate[_rank];
		}
		int _w = (int)NikuMath.MulIntFloat(145, _d_rate);
		int _h = 900;
		_setParame(_pos, _color_pivot, _w, _h, _ang);
	}

	/// <summary>
	/// マウンテンベース表示
	/// </summary>
	/// <param name="_b">表示する:true 表示しない:false</param>
	public void DispMountainAreaEffect(bool _b){
		// SetActive runs only when the state would change. A null base object makes this call do
		// nothing.
		if(G_MountainBaseObj != null){
			if(_b){
				if(!G_MountainBaseObj.activeSelf){
					G_MountainBaseObj.SetActive(_b);
				}
			}else{
				if(G_MountainBaseObj.activeSelf){
					G_MountainBaseObj.SetActive(_b);
				}
			}
		}
	}
}
