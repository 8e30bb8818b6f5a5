/*
 * Generic base that keeps one component instance per type T. Instance finds one in the scene on
 * first access, and Awake either claims the slot or removes a duplicate component. Init runs once
 * per T, from whichever of the two gets there first.
 */
using UnityEngine;
using System.Collections;

namespace Beltelio {
	/// <summary>
	/// シングルトンベースクラス
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T> {
		protected Singleton(){}

		private static T _instance;
		public static T Instance {
			get{
				if( _instance == null ){
					_instance = FindObjectOfType( typeof(T) ) as T;

					if( _instance == null ){
						return null;
					}

					if( !isInitialized ){
						isInitialized = true;
						_instance.Init();
					}
				}

				return _instance;
			}
		}	
		
		/// <summary>インスタンス生成できないようにガードをかける</summary>
		virtual public void Awake() {
			if(_instance == null) {
				_instance = this as T;
			} else if( _instance != this ) {
				// Only this component is destroyed, not its GameObject.
				DestroyImmediate(this);
				return;
			}

			if( !isInitialized ){
				isInitialized = true;
				_instance.Init();
			}
		}
		/// <summary>
		/// This flag is static per closed type T and is never reset, so Init does not run again for
		/// a replacement instance, even after OnApplicationQuit clears the reference.
		/// </summary>
		static bool isInitialized = false;
		/// <summary>初期化</summary>
		public virtual void Init(){}
		
		/// <summary>アプリ終了時にインスタンスの参照を破棄する</summary>
		void OnApplicationQuit() {
			_instance = null;
		}
		
		/// <summary>delayTime秒待ってcallback</summary>
		protected IEnumerator WaitAndCall(float delayTime, System.Action callback) {
			yield return new WaitForSeconds(delayTime);
			callback.Call();
		}
		protected IEnumerator WaitForEndOfFrameAndCall(System.Action callback) {
			yield return YieldInstructionCache.WaitForEndOfFrame;
			callback.Call();
		}
	}
}
