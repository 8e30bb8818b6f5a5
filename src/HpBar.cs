/*
 * Draws an HP gauge with two fills: the front sprite jumps straight to the current share of HP,
 * and the back sprite trails behind it. After Play, FixedUpdate waits DelayTime and then drains
 * the back fill at BarSpeed per second until it meets the front. While the front fill is at or
 * under CrisisLine the frame colour tween plays; otherwise it stops and the frame turns white.
 * Launch must set MaxHP before any HP is shown.
 */
using UnityEngine;

public class HpBar : MonoBehaviour {

	[SerializeField]
	private Transform		HPBarTrans;

	[SerializeField]
	private GameObject		HpBarObj;
	[SerializeField]
	private UISprite		BackHpSprite;
	[SerializeField]
	private UISprite		FrontHpSprite;
	[SerializeField]
	private UISprite		FrameHpSprite;
	[SerializeField]
	private TweenColor		FrameTweenColor;

	[SerializeField]
	private float			BarSpeed;
	[SerializeField]
	private float			DelayTime;
	[SerializeField]
	private float			CrisisLine;

	const float				WIDTH_SPACE = 13;
	const float				GAUGE_M_SIZE_POS = -47;

	/// <summary>
	/// Delay left before the back fill starts to drain; Play resets it to DelayTime.
	/// </summary>
	float					_CurrentDelayTime = 1;
	bool					_AnimFlag = false;

	public int MaxHP{
		get;
		private set;
	}

	public int HP{
		get;
		private set;
	}

	public	bool NowPlaying{
		get{
			if( _AnimFlag == true && HpBarObj.activeSelf == true ){
				return true;
			}
			return false;
		}
	}

	// Use this for initialization
	void Start () {
		if(!Initialize()){
			Debug.LogError("Initialize error:" + GetType().FullName);
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		// Nothing animates until Launch has set MaxHP.
		if( MaxHP == 0 )return;

		if( _AnimFlag == true )
		{
			if( FrontHpSprite.fillAmount < BackHpSprite.fillAmount )
			{
				if( _CurrentDelayTime > 0 )
				{
					// Inside FixedUpdate, Time.deltaTime returns the fixed step length.
					_CurrentDelayTime -= Time.deltaTime;
				}
				else
				{
					BackHpSprite.fillAmount -= (Time.deltaTime * BarSpeed);
					if( BackHpSprite.fillAmount < FrontHpSprite.fillAmount )
					{
						BackHpSprite.fillAmount = FrontHpSprite.fillAmount;
						_AnimFlag = false;
						if( FrontHpSprite.fillAmount <= CrisisLine )
						{
							StartFadeFrameColor();
						}
						else
						{
							StopFadeFrameColor();
						}
					}
				}
			}
			else
			{
				// The front is at or above the back, as after a heal, so the back fill snaps to
				// the front at once.
				BackHpSprite.fillAmount = FrontHpSprite.fillAmount;
				_AnimFlag = false;
				if( FrontHpSprite.fillAmount <= CrisisLine )
				{
					StartFadeFrameColor();
				}
				else
				{
					StopFadeFrameColor();
				}
			}
		}
	}

	/// <summary>
	/// Puts the tween at its start and disables it; from then on the tween's enabled flag serves as
	/// the is-playing test in StartFadeFrameColor and StopFadeFrameColor.
	/// </summary>
	bool Initialize(){
		if( FrameTweenColor != null ){

			FrameTweenColor.PlayForward();
			FrameTweenColor.ResetToBeginning();
			FrameTweenColor.enabled = false;
		}
		return true;
	}

	/// <summary>
	/// GameStartSetup
	/// <param name="_maxHp"> 最大HP </param>
	/// <param name="_size"> サイズ </param>
	/// </summary>
	public void Launch( int _maxHp, float _size ){
		SetGaugePos( _size );

		MaxHP = _maxHp;
	}

	/// <summary>
	/// Sets the gauge position.
	/// </summary>
	/// <param name="_size">Size.</param>
	public void SetGaugePos( float _size ){
		// The offset scales with size and is -47 at size 0.56: size 1.12 gives -94, and size 0.28
		// gives -23.5.
		float pos = GAUGE_M_SIZE_POS * (_size/ 0.56f);
		HPBarTrans.localPosition = new Vector3( HPBarTrans.localPosition.x, pos, HPBarTrans.localPosition.z );
	}

	public Vector3 GetGaugePos(){
		return HPBarTrans.localPosition;
	}

	public void ResetHpBar(){
		HP = MaxHP;
		FrontHpSprite.fillAmount = 1.0f;
		BackHpSprite.fillAmount = 1.0f;
		StopFadeFrameColor();
	}

	public void SetHP(int _hp)
	{
		HP = _hp;
		if(_hp < 0)
		{
			HP = 0;
		}

		FrontHpSprite.fillAmount = ((float)_hp/(float)MaxHP);
		if( FrontHpSprite.fillAmount <= CrisisLine )
		{
			StartFadeFrameColor();
		}
		else
		{
			StopFadeFrameColor();
		}
	}

	/// <summary>
	/// Sets both fills to the new share, so no trailing drain follows.
	/// </summary>
	public void SetHPDirect(int _hp)
	{
		HP = _hp;
		if(_hp < 0)
		{
			HP = 0;
		}

		FrontHpSprite.fillAmount = ((float)HP/(float)MaxHP);
		BackHpSprite.fillAmount = FrontHpSprite.fillAmount;
		if( FrontHpSprite.fillAmount <= CrisisLine )
		{
			StartFadeFrameColor();
		}
		else
		{
			StopFadeFrameColor();
		}
	}
	
	public void SetHPUp(int _hp)
	{
		HP = _hp;
		if(_hp < 0)
		{
			HP = 0;
		}
		
		FrontHpSprite.fillAmount = ((float)HP/(float)MaxHP);
		if( FrontHpSprite.fillAmount <= CrisisLine )
		{
			StartFadeFrameColor();
		}
		else
		{
			StopFadeFrameColor();
		}
	}


	public void StartFadeFrameColor()
	{
		// Returns early if the tween is already playing, so repeated calls while in crisis do not
		// restart it.
		if( FrameTweenColor != null ){
			if( FrameTweenColor.enabled == true ){
				return;
			}
			FrameTweenColor.Play(true);
		}
	}

	public void StopFadeFrameColor()
	{
		// カラーフェードの終了
		if( FrameTweenColor != null ){
			// 再生中でなければ何もしない
			if( FrameTweenColor.enabled == false ){
				return;
			}
			FrameTweenColor.enabled = false;
			// 色を戻す
			FrameTweenColor.ResetToBeginning();
		}
		// 画像の色も戻しとく
		FrameHpSprite.color = Color.white;
	}

	/// <summary>
	/// Arms the trailing drain only while the bar object is shown.
	/// </summary>
	public void Play(){
		if( HpBarObj.activeSelf == true )
		{
			_CurrentDelayTime = DelayTime;
			_AnimFlag = true;
		}
	}

	public	void HpGaugeDispOnOff( bool _flg ){
		HpBarObj.SetActive( _flg );
	}
}
