/*
 * Flip-book animation for a UISprite. It collects the atlas sprite names that start with _prefix,
 * sorts them, and steps through them at _fps inside Update. Awake builds the list and picks a
 * start frame; Init resets autoplay state unless Play ran since the last Init. Play and Stop
 * toggle _active. On reaching the last frame, playback wraps to frame 0 and continues only when
 * looping, optionally hiding the sprite. A positive _animationStopCount ends looping after that
 * many frame advances.
 */
using System.Collections.Generic;

using UnityEngine;

using Beltelio.Scene;

public class SpriteAnimationObject : BaseScript
{
	//
	// Fields
	//

	/// <summary>タイムスケール非依存か</summary>
	[SerializeField] private bool _timeScaleIndependent;

	/// <summary>プレフィックス</summary>
	[SerializeField] private string _prefix;

	/// <summary>スプライト</summary>
	[SerializeField] private UISprite _sprite;

	/// <summary>fps</summary>
	[SerializeField] private int _fps;

	/// <summary>ループ</summary>
	[SerializeField] private bool _loop;

	/// <summary>自動的に再生を始めるか</summary>
	[SerializeField] private bool _autoPlay;

	/// <summary>再生始めるフレーム</summary>
	[SerializeField] private int _startFrame;

	/// <summary>ランダムで再生始めるフレームを決めるか</summary>
	[SerializeField] private bool _startFrameRandom;

	/// <summary>非表示設定にするか</summary>
	[SerializeField] private bool _hide;

	/// <summary>開始時に表示するか</summary>
	[SerializeField] private bool _showAtStart;
	
	/// <summary>リサイズしないか</summary>
	[SerializeField] private bool _notResize;

	/// <summary>アニメーションを止めるカウント</summary>
	[SerializeField]
	private int _animationStopCount;

	/// <summary>Depth値</summary>
	private int _depth;

	/// <summary>アクティブ</summary>
	private bool _active;

	/// <summary>スプライト名群</summary>
	private List<string> _spriteNames;

	/// <summary>カウント</summary>
	private int _count;

	/// <summary>どれだけ呼吸時間を置いていたかを保持するデルタ</summary>
	private float _delta;

	/// <summary>再生したか</summary>
	private bool _isPlay;

	/// <summary>止めるカウント</summary>
	private int	_stopCount;

	//
	// Properties
	//

	/// <summary>
	/// アニメーションを止めるカウント
	/// </summary>
	public int animationStopCount
	{
		get { return _animationStopCount; }
		set { _animationStopCount = value; }
	}


	/// <summary>
	/// Depth値 
	/// </summary>
	public int depth
	{
		get { return _depth; }
		set
		{
			// Depth is pushed straight to the sprite as well as cached.
			_depth = value;
			_sprite.depth = _depth;
		}
	}

	/// <summary>
	/// プレフィックス
	/// </summary>
	public string prefix
	{
		get { return _prefix; }
		set
		{
			// Changing the prefix rebuilds the frame list immediately.
			_prefix = value;
			GetPrefixSprites();
		}
	}
	
	//
	// Methods
	//

	/// <summary>
	/// 生成時に呼ばれる
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		_spriteNames = new List<string>();
		GetPrefixSprites();
		if(_startFrameRandom == true) {
			// The int overload excludes its upper bound, so five frames give a start of 0 to 3.
			_count = Random.Range(0, _spriteNames.Count - 1);
		} else {
			_count = _startFrame;
		}
		_active = _autoPlay;
		// Visibility at start follows _showAtStart even when _autoPlay is set.
		_sprite.enabled = _showAtStart;
		_stopCount = 0;
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public override void Init()
	{
		base.Init();
		
		// Autoplay restarts from _startFrame, not from a random frame.
		if(_autoPlay == true) {
			_count = _startFrame;
			_sprite.enabled = true;
		}
		
		// If Play was called before this Init, its _active is kept; the flag is then cleared so
		// the next Init resets normally.
		if(_isPlay == false) {
			_active = _autoPlay;
		} else {
			_isPlay = false;
		}
	}

	/// <summary>
	/// アトラスから同じ接頭文字のものを取得する
	/// </summary>
	private void GetPrefixSprites()
	{
		// An empty or null prefix takes every sprite in the atlas. Sorting by string order keeps
		// zero-padded names such as _01, _02 and _10 in numeric order.
		_spriteNames = new List<string>();
		
		List<UISpriteData> list = _sprite.atlas.spriteList;
		for(int i = 0, max = list.Count; i < max; ++i) {
			UISpriteData data = list[i];
			if(string.IsNullOrEmpty(_prefix) == true || data.name.StartsWith(_prefix) != false) {
				_spriteNames.Add(data.name); 
			}
		}
		_spriteNames.Sort();
		
		// The first frame is shown only when something matched; otherwise the sprite name stays
		// unchanged.
		if(_spriteNames.Count > 0) {
			_sprite.spriteName = _spriteNames[0];
		}
	}
	
	/// <summary>
	/// 再生する
	/// </summary>
	public void Play()
	{
		Play(0);
	}

	/// <summary>
	/// 指定のフレームから再生する
	/// </summary>
	public void Play(int i)
	{
		_active = true;
		_count = i;
		// i indexes the list directly, so it must lie between 0 and Count - 1.
		_sprite.spriteName = _spriteNames[i];
		_isPlay   = true;
		_sprite.enabled = true;
	}

	/// <summary>
	/// 停止する
	/// </summary>
	public void Stop()
	{
		_active = false;
	}
	
	private void Update()
	{
		if(_sprite == null) {
			return;
		}
		
		// With only one frame or with _fps at zero, the sprite stays still.
		if(_active == true &&
			_spriteNames.Count > 1 &&
			Application.isPlaying &&
			_fps > 0) {
			_delta += !_timeScaleIndependent ? Time.deltaTime : Time.unscaledDeltaTime;
			float step = 1f / _fps;
			// At most one frame advances per Update and the surplus carries over. At 20 fps the
			// step is 0.05 s, so a delta of 0.07 advances one frame and leaves 0.02.
			if(step < _delta) {
				_delta = step > 0f ? _delta - step : 0f;
				if(++_count >= _spriteNames.Count) {
					_count = 0;
					// A non-looping run stops here with _count at 0, while the last frame stays
					// displayed because the name is not updated below.
					_active = _loop;
					if(_hide == true) {
						_sprite.enabled = false;
					}
				}
				
				if(_active == true) {
					_sprite.spriteName = _spriteNames[_count];
					if(_notResize == false) {
						_sprite.MakePixelPerfect();
					}
				}
				// _stopCount counts frame advances, not loops: a count of 10 with 4 frames stops
				// during the third pass.
				if(_animationStopCount > 0 && _loop == true )
				{
					_stopCount++;
					if ( _animationStopCount <= _stopCount )
					{
						_loop   = false;
						_active = _loop;
					}
				}
			}
		}
	}
}
