/*
 * Dims or restores every UISprite and UITexture under this object, and single ChrInfo icons, by
 * changing their RGB while keeping alpha. Initialize gathers the components lazily, first in Start
 * and then again on each Update until it succeeds. Every public method returns false while
 * G_InitialF is still false. Dimming sets RGB to RS_FADE_VAL (0.5), and clearing sets it back to
 * 1.
 */
using UnityEngine;

/// <summary>
/// RingBattle 画面フェード用
/// </summary>
public class RingSysFade : MonoBehaviour
{
	// 定数.
	private const float		RS_FADE_VAL = 0.5f;

	// 局所管理変数
	private bool		G_InitialF;
	private Transform	G_Transform;
	// 画像情報.
	private UITexture[]		G_TexList;
	private UISprite[]		G_SprList;
	/// <summary>
	/// Four slots filled from the children RingChrInfo/ChrInfo1 to ChrInfo4; slot i holds
	/// ChrInfo(i+1).
	/// </summary>
	private ChrInfo[]		G_ChrInfo;

	/// <summary>
	/// シングルトンインスタンス
	/// </summary>
	private static RingSysFade _instance = null;
	public static RingSysFade Instance { get { return _instance; } }

	// Unityコールバック.
	void Awake()
	{
		_instance = this;
		// ------------------
		G_Transform = transform;
		G_TexList = null;
		G_SprList = null;
		G_ChrInfo = null;
		G_InitialF = false;
	}
	// 初期化
	private bool Initialize()
	{
		Transform l_chrinfo = null;

		// スプライトを取得
		if (G_SprList == null) {
			// Each list is fetched only while it is still null, so components added under this
			// object after initialization are not included.
			if ((G_SprList = G_Transform.GetComponentsInChildren<UISprite>()) == null) {
				return false;
			}
		}

		// テクスチャを取得
		if (G_TexList == null) {
			if ((G_TexList = G_Transform.GetComponentsInChildren<UITexture>()) == null) {
				return false;
			}
		}

		// 配列エリア確保
		if(G_ChrInfo == null){
			G_ChrInfo = new ChrInfo[4];
			for (int l_i = 0; l_i < 4; l_i++) {
				G_ChrInfo[l_i] = null;
			}
		}

		// コンポーネント取得
		for (int l_i = 0; l_i < 4; l_i++) {
			// Retries skip slots already filled, so a partial success is kept and only the missing
			// ChrInfo objects are searched for again.
			if(G_ChrInfo[l_i] == null){
				if ((l_chrinfo = G_Transform.FindChild("RingChrInfo/ChrInfo" + (l_i+1))) != null) {
					if((G_ChrInfo[l_i] = l_chrinfo.GetComponent<ChrInfo>()) == null){
						return false;
					}
				}else{
					return false;
				}
			}
		}
		return true;
	}
	// Use this for initialization
	void Start()
	{
		G_InitialF = Initialize();
	}

	// Update is called once per frame
	void Update()
	{
		if (!G_InitialF) {
			if (!(G_InitialF = Initialize())) {
				return;
			}
		}
	}
	// 全体にフェードを行う
	public bool SetColorFade()
	{
		// 初期化されていなければ返す
		if(!G_InitialF){ 
			return false; 
		}
		for (int l_i = 0; l_i < G_SprList.Length; l_i++) {
			// Alpha is read back and kept, so a sprite at (1,1,1,0.3) becomes (0.5,0.5,0.5,0.3).
			G_SprList[l_i].color = new Color(RS_FADE_VAL, RS_FADE_VAL, RS_FADE_VAL, G_SprList[l_i].color.a);
		}
		for (int l_i = 0; l_i < G_TexList.Length; l_i++) {
			G_TexList[l_i].color = new Color(RS_FADE_VAL, RS_FADE_VAL, RS_FADE_VAL, G_TexList[l_i].color.a);
		}
		return true;
	}
	// 全体にかかっているフェードを解除する
	public bool ClrColorFade()
	{
		// 初期化されていなければ返す
		if(!G_InitialF){ 
			return false; 
		}
		for (int l_i = 0; l_i < G_SprList.Length; l_i++) {
			G_SprList[l_i].color = new Color(1f, 1f, 1f, G_SprList[l_i].color.a);
		}
		for (int l_i = 0; l_i < G_TexList.Length; l_i++) {
			G_TexList[l_i].color = new Color(1f, 1f, 1f, G_TexList[l_i].color.a);
		}
		return true;
	}
	// リングアイコンをフェードさせる
	public bool SetColorFadeIcon(int _id, bool _grayF)
	{
		// 不正な値をキャンセル
		if (_id >= 4){
			// Ids 0 to 3 map to ChrInfo1 to ChrInfo4; 4 and above return false.
			return false; 
		}
		// 初期化されていなければ返す
		if(!G_InitialF){
			return false; 
		}
		// The icon's own Initialized flag is checked as well, because the ChrInfo component can be
		// found before it reports ready.
		if (!G_ChrInfo[_id].Initialized) {
			return false;
		}
		// The grey flag is passed on to ChrInfo.SetColor together with the 0.5 RGB.
		G_ChrInfo[_id].SetColor(RS_FADE_VAL, RS_FADE_VAL, RS_FADE_VAL, _grayF);
		return true;
	}
	// リングアイコンのフェード解除
	public bool ClrColorFadeIcon(int _id, bool _grayF)
	{
		// 不正な値をキャンセル
		if (_id >= 4){
			return false; 
		}
		// 初期化されていなければ返す
		if(!G_InitialF){
			return false; 
		}
		if (!G_ChrInfo[_id].Initialized) {
			return false;
		}
		G_ChrInfo[_id].SetColor(1f, 1f, 1f, _grayF);
		return true;
	}
}
