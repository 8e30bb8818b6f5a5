/*
 * Base MonoBehaviour that turns Unity's lifecycle into two hooks: Init when the object becomes
 * active and Format when it is deactivated. _startedFlag keeps OnEnable and OnDisable from calling
 * them before Start, so the first Init comes from Start and later ones from re-enabling.
 */
using System;
using Beltelio;
using UnityEngine;
using System.Collections;

namespace Beltelio.Scene
{
	public class BaseScript : MonoBehaviour
    {
		bool _startedFlag = false;
		
		public BaseScript()
        {
		}
		
		public virtual void Awake() {
		}

		public virtual void OnEnable() {
			// Unity calls OnEnable before Start on first activation, so without this check Init
			// would run twice.
			if(!_startedFlag)
			{
				return;
			}
			Init ();
		}
		
		public virtual void Start() {
			Init ();
			_startedFlag = true;
		}
		
		public virtual void OnDisable() {
			if(!_startedFlag)
			{
				return;
			}
			Format ();
		}
		
		public virtual void OnDestroy() {
		}

		protected IEnumerator WaitAndCall(float delayTime, Action callback)
        {
            yield return new WaitForSeconds(delayTime);
            callback.Call();
		}

        protected IEnumerator WaitForEndOfFrameAndCall(Action callback, int frameCount = 1)
        {
            // Yields frameCount times; a count of 0 or less calls back on the coroutine's first
            // step.
            while( frameCount --> 0)
            {
                yield return YieldInstructionCache.WaitForEndOfFrame;
            }
            callback.Call();            
        }

        protected IEnumerator WaitForSkipFrame(Action callback, int frameCount = 1)
        {
            while( frameCount --> 0)
            {
                // Yielding null waits for the next frame's update rather than the end of the
                // frame.
                yield return null;
            }
            callback.Call();            
        }

		public virtual void Init ()
        {

		}
		public virtual void Format ()
        {

		}
		
		protected virtual void Preformat ()
        {
			
		}
	}
}
