using System.Collections;
using System;

using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// <para>成長・縮小とShake処理の拡張クラス.</para>
/// <para>※シーンロード後、Time.timeScaleが変更された状態でTweenが動作する不具合に対応するため</para>
/// <para>シーンロード後は、TweenではなくHOTween.Toを使います。</para>
/// </summary>
public class MotionObject : ColorObject {
	
	/// <summary>
	/// コールバック.
	/// </summary>
	public delegate void OnComplete();
	
	/// <summary>
	/// アニメーション方向
	/// </summary>
	public enum MotionDirection {
		
		/// <summary>
		/// X軸.
		/// </summary>
		X,
		/// <summary>
		/// Y軸.
		/// </summary>
		Y,
		
	}
	
	
    /// <summary>
    /// 初期化されたか判定.
    /// </summary>
	public bool isInited {
        // False until Setup runs, either from Start or from an explicit call.
        get {
            return _setup;
        }
    }
	
    /// <summary>
    /// 初期座標.
    /// </summary>
	private Vector3 originPosition;
	
    /// <summary>
    /// 初期スケール.
    /// </summary>
	private Vector3 originScale;
	
    /// <summary>
    /// ループ停止.
    /// </summary>
	private bool _loopStop = false;
	
    /// <summary>
    /// 初期化したか判定.
    /// </summary>
	private bool _setup = false;
	
    /// <summary>
    /// 揺れ幅.
    /// </summary>
	private float _value = 0;
	
    /// <summary>
    /// 揺れ時間.
    /// </summary>
	private float _duration = 0;
	
    /// <summary>
    /// 完了時コールバック.
    /// </summary>
	private Action _callback = null;
	
    void Start (){
        if (!_setup){
            Setup();
        }
    }
	
	/// <summary>
	/// セットアップ.
	/// </summary>
    public virtual void Setup (){
        _setup = true;
        this.originPosition = transform.localPosition;
        this.originScale = transform.localScale;
    }
	/// <summary>
	/// 指定方向にランダムな大きさで伸縮させる.
	/// </summary>
	public IEnumerator JellyMotionTween(MotionDirection direction, float minSize, float maxSize, float duration, Action callback = null) {
		
		float halfDuration = duration / 2;
		switch(direction) {
		case MotionDirection.X:
			// X方向に伸縮
			StartMotion(MotionDirection.X, minSize, maxSize, halfDuration);
			yield return new WaitForSeconds(halfDuration);
			
			StartMotion(MotionDirection.X, minSize, maxSize, halfDuration);
			yield return new WaitForSeconds(halfDuration);
			break;
		case MotionDirection.Y:
			// Y方向に伸縮
			StartMotion(MotionDirection.Y, minSize, maxSize, halfDuration);
			yield return new WaitForSeconds(halfDuration);
			
			StartMotion(MotionDirection.Y, minSize, maxSize, halfDuration);
			yield return new WaitForSeconds(halfDuration);
			break;
		}
		
		// 初期スケールに戻す
        transform.localScale = this.originScale;
        // Call is an extension; it is used here so that a null callback can be passed.
        callback.Call();

	}
	
    /// <summary>
    /// モーション開始.
    /// </summary>
    /// <param name="direction">Direction.</param>
    /// <param name="minSize">Minimum size.</param>
    /// <param name="maxSize">Max size.</param>
    /// <param name="halfDuration">Half duration.</param>
	private void StartMotion(MotionDirection direction, float minSize, float maxSize, float halfDuration) {
		// ランダム値を取得
		var randomSize = UnityEngine.Random.Range(minSize,maxSize);
		// 見た目のサイズを変更
		switch(direction) {
		case MotionDirection.X:
            HOTween.To(transform , halfDuration , "localScale" ,
				new Vector3(randomSize , transform.localScale.y , transform.localScale.z));
			break;
		case MotionDirection.Y:
            HOTween.To(transform , halfDuration , "localScale" ,
				new Vector3(transform.localScale.x , randomSize , transform.localScale.z));
			break;
		}
	}
	
	/// <summary>
	/// 揺らす.
	/// </summary>
    public void Shake(float value = 20f, Action callback = null, float duration = 0.1f)
	{
		_callback = callback;
		_value = value;
		_duration = duration;
		
        if(gameObject.activeInHierarchy) {
            StopCoroutine("ShakeUpdate");
	        StartCoroutine("ShakeUpdate");
        } else {
            // On an inactive object a coroutine cannot start, so the callback fires at once so
            // that callers waiting on it still go on.
            if(_callback != null)_callback();
        }
	}
	
    /// <summary>
    /// 停止されるまで揺らし続ける.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <param name="vibration">Vibration.</param>
    public void ShakeLoop(float value = 20f, float vibration = 0.01f){
        this._loopStop = false;
        StartCoroutine(ShakeLoopUpdate(value, vibration));
    }
    
    /// <summary>
    /// ループ停止.
    /// </summary>
    public void ShakeStop(){
        this._loopStop = true;
        transform.localPosition = this.originPosition;
        // Stops every coroutine on this object, including a ShakeUpdate or JellyMotionTween in
        // progress, and their callbacks never fire.
        StopAllCoroutines();
       
    }
    
	/// <summary>
	/// 揺れを徐々に小さくする.
	/// </summary>
    private IEnumerator ShakeUpdate(){
        // 細かく分割して処理
        float w = _duration / 10;
        for(int i = 10; i > 0; i--){
            var delta = i * 0.1f;
            transform.localPosition = ShakePosition(_value * delta);
            yield return new WaitForSeconds(w);
        }
        transform.localPosition = this.originPosition;
       
        // コールバックを代入していれば実行
        if(_callback != null){
            _callback();
        }
    }
    
   
    /// <summary>
    /// カクカクさせるやつ.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <param name="vibration">Vibration.</param>
    private IEnumerator ShakeLoopUpdate(float value, float vibration){
        while(true){
            // ランダムな位置を設定
            transform.localPosition = ShakePosition(value);
            
            // The flag is checked after the new random position is set, so the object always ends
            // back at its origin.
            if(this._loopStop){
                transform.localPosition = this.originPosition;
                break;
            }

            yield return new WaitForSeconds(vibration);
        }
    }
    
    /// <summary>
    /// ランダムな位置取得.
    /// </summary>
    /// <returns>The position.</returns>
    /// <param name="val">Value.</param>
    private Vector3 ShakePosition(float val){
        // Offset is applied only on x and y, within plus or minus val around the origin; z stays
        // unchanged.
        return new Vector3(
            this.originPosition.x + UnityEngine.Random.Range(-val , val)
            , this.originPosition.y + UnityEngine.Random.Range(-val , val)
            , this.originPosition.z
        );
    }
	
	/// <summary>
	/// 初期スケールから拡大する.
	/// </summary>
    public void PopUp(float popScale, float time = 0.3f, EaseType easeType = EaseType.Linear, OnComplete onComplete = null){
		
		Scaling(
			this.originScale,
			this.originScale * popScale,
			time,
			() => {
				if(onComplete != null) {
					onComplete();
				}
			},
			easeType
		);
    }
	/// <summary>
	/// 初期スケールに戻す.
	/// </summary>
    public void PopDown(float time = 0.3f, OnComplete onComplete = null) {
        PopDown(time , EaseType.EaseInOutBack , onComplete);
    }
    
	/// <summary>
	/// 初期スケールに戻す.
	/// </summary>
    public void PopDown(float time , EaseType easeType, OnComplete onComplete = null){
       
        HOTween.To(transform , time , new TweenParms()
			.Prop("localScale" , this.originScale)
			.Ease(easeType)
			.OnComplete((p_callbackData) => {
				// Unity's overloaded null check skips the callback if this component was destroyed
				// before the tween ended.
				if(this != null) {
					if(onComplete != null) {
						onComplete();
					}
				}
			}));
    }
	
	/// <summary>
	/// 拡大縮小.
	/// </summary>
	public void Scaling(float from , float to , float duration , Action callback , EaseType easeType = EaseType.Linear) {
		Scaling(
			new Vector3(from , from , from) ,
			new Vector3(to , to , to) ,
			duration ,
			callback ,
			easeType);
	}
	
	/// <summary>
	/// 拡大縮小.
	/// </summary>
	public void Scaling(Vector3 from , Vector3 to , float duration , Action callback , EaseType easeType = EaseType.Linear) {
		
		// Finishing any running tween on this transform first prevents two tweens fighting over
		// the scale; its callback is still the old one at this point. The start scale is set
		// after it, so the old tween's end value does not replace it.
		if(HOTween.IsTweening(this.transform)){
			HOTween.Complete(transform);
		}
		transform.localScale = from;
		// Shares _callback with Shake and Move, so starting one replaces the pending callback of
		// another.
		_callback = callback;
		HOTween.To(transform , duration , new TweenParms()
			.Prop("localScale" , to)
			.Ease(easeType)
			.OnComplete(Complete));
	}
	
	/// <summary>
	/// 移動.
	/// </summary>
	public void Move(Vector3 from , Vector3 to , float duration , Action callback , EaseType easeType = EaseType.Linear) {
		
		_callback = callback;
		transform.localPosition = from;
		
		// Unlike Scaling, running tweens are not completed first.
		HOTween.To(transform , duration , new TweenParms()
			.Prop("localPosition" , to)
			.Ease(easeType)
			.OnComplete(Complete));
	}
	
	private void Complete() {
		if(_callback != null) {
			_callback();
		}
	}
	
    /// <summary>
    /// MotionObjectを取得し、無ければ追加する.
    /// </summary>
	public static MotionObject GetMotionObject(GameObject go){
		var motion = go.GetComponent<MotionObject>();
		if(motion == null){
			motion = go.AddComponent<MotionObject>();
		}
		return motion;
	}
}
