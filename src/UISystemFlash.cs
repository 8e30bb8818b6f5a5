/*
 * Drives the alpha of a full-screen image for white flash and fade effects through a state machine
 * run in FixedUpdate. Awake stores the instance in a static field that the static SetFlash,
 * SetFade and ChkFlash use, so these calls need an instance that has already run Awake. The INIT
 * state retries Initialize until img01 and its sprite are found, and the setters are ignored until
 * then. FADEOUT raises alpha to 1 and FADEIN lowers it to 0 and disables the sprite; both end in
 * WAIT, except in FLASH mode, where FADEOUT leads into FADEIN.
 */
using UnityEngine;


/// <summary>
/// システム演出UI
/// </summary>
public class UISystemFlash : UIBase
{
	//--------------------------------
	//  enum
	//--------------------------------
	public enum FLASH_CONF : int
	{
		INIT = 0	,	// 初期化状態
		READY		,	// 準備完了
		FADEIN		,	// フェードイン中
		FADEOUT		,	// フェードアウト中
		WAIT		,	// 待機

		CNT 		,	// 状態数
	};

	public enum FLASH_MODE : int
	{
		NONE = -1	,	// 何も演出しない
		FADEIN		,	// 白塗りから徐々に透明
		FADEOUT		,	// 透明から徐々に白塗り
		FLASH		,	// 一瞬白くなって徐々に透明（FADEOUTしてからFADEIN演出）

		CNT 		,	// 状態数
	};

	//--------------------------------
	//  Instance
	//--------------------------------
	private static UISystemFlash _instance;

	//--------------------------------
	//  Transform
	//--------------------------------
	private Transform	_Transform;
	private Transform	_TrnImage;
	private UISprite	_SprImage;

	/// <summary>
	/// The step per physics update is deltaTime*60/_FadeTime. With _FadeTime 30 and a 0.02 s fixed
	/// step, alpha moves 0.04 per step, so the fade takes 25 steps, or 0.5 s.
	/// </summary>
	private float		_FadeTime;		// FadeInかFadeOutにかかるフレーム数
	private float		_FadeAlpha;		// 白塗り透明度(0.0 〜 1.0)

	private FLASH_MODE	_Mode;
	private FLASH_CONF	_Conf;


	private bool Initialize()
	{
		if(_TrnImage==null) {
			if((_TrnImage=_Transform.FindChild("img01"))==null) return false;
		}
		if(_SprImage==null) {
			if((_SprImage=_TrnImage.GetComponent<UISprite>())==null) return false;
		}
		// The image starts hidden and fully transparent.
		_SprImage.enabled = false;

		_FadeAlpha = 0f;
		_SprImage.color = new Color( _SprImage.color.r,  _SprImage.color.g, _SprImage.color.b, _FadeAlpha );

		return true;
	}


	#region MonoBehaviour

	protected override void Awake()
	{
		base.Awake();
		_instance = this;

		_Transform	= transform;
		_TrnImage	= null;
		_SprImage	= null;

		_FadeTime	= 0f;

		_FadeAlpha	= 0f;

		_Mode		= FLASH_MODE.NONE;
		_Conf		= FLASH_CONF.INIT;
	}
	protected override void Start()
	{
		base.Start();
	}
	protected override void FixedUpdate()
	{
		base.FixedUpdate();

		switch(_Conf) {

		case FLASH_CONF.INIT:
			if(Initialize()) _Conf = FLASH_CONF.READY;
			break;

		case FLASH_CONF.READY:
			break;

		case FLASH_CONF.FADEIN:
			_FadeAlpha -= Time.deltaTime * (60f/_FadeTime);
			if(_FadeAlpha<=0f) {
				_FadeAlpha	= 0f;
				_SprImage.enabled = false;
				_Conf = FLASH_CONF.WAIT;
			}
			_SprImage.color = new Color( _SprImage.color.r,  _SprImage.color.g, _SprImage.color.b, _FadeAlpha );
			break;

		case FLASH_CONF.FADEOUT:
			_FadeAlpha += Time.deltaTime * (60f/_FadeTime);
			if(_FadeAlpha>=1f) {
				_FadeAlpha	= 1f;
				// In FLASH mode, alpha reaches full white and then fades back to transparent.
				if(_Mode==FLASH_MODE.FLASH) _Conf = FLASH_CONF.FADEIN;
				else _Conf = FLASH_CONF.WAIT;
			}
			_SprImage.color = new Color( _SprImage.color.r,  _SprImage.color.g, _SprImage.color.b, _FadeAlpha );
			break;

		case FLASH_CONF.WAIT:
			break;
		}
	}
	
	#endregion

	//--------------------------------
	//  関数
	//--------------------------------
	// フラッシュ演出セット
	public static void SetFlash( float _frame )
	{
		// Because READY follows INIT in the enum, every state after initialization accepts a new
		// effect, and a fade already running restarts.
		if(_instance._Conf>=FLASH_CONF.READY) {
			_instance._FadeTime	= _frame;
			_instance._Mode = FLASH_MODE.FLASH;
			_instance._Conf = FLASH_CONF.FADEOUT;
			_instance._FadeAlpha = 0f;
			_instance._SprImage.enabled = true;
			_instance._SprImage.color = new Color( _instance._SprImage.color.r,  _instance._SprImage.color.g, _instance._SprImage.color.b, _instance._FadeAlpha );
		}
	}

	// フェード演出セット
	public static void SetFade( float _frame, FLASH_MODE _mode )
	{
		if(_instance._Conf>=FLASH_CONF.READY) {
			// Durations of zero or less become 1 frame, so the step never divides by zero.
			if((_instance._FadeTime	= _frame) <= 0f)
			{
				_instance._FadeTime	= 1;
			}
			_instance._Mode = _mode;
			_instance._SprImage.enabled = true;
			// Any mode other than FADEOUT, including FLASH and NONE, starts from white and fades
			// in.
			if(_mode==FLASH_MODE.FADEOUT) {
				_instance._Conf = FLASH_CONF.FADEOUT;
				_instance._FadeAlpha = 0f;
			} else {
				_instance._Conf = FLASH_CONF.FADEIN;
				_instance._FadeAlpha = 1f;
			}
			_instance._SprImage.color = new Color( _instance._SprImage.color.r,  _instance._SprImage.color.g, _instance._SprImage.color.b, _instance._FadeAlpha );
		}
	}
	public static bool ChkFlash()
	{
		// True when no fade is running, either before any effect or after one has finished.
		if(_instance._Conf==FLASH_CONF.READY || _instance._Conf==FLASH_CONF.WAIT) return true;
		return false;
	}
}
