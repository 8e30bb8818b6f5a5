/*
 * Runs queued actions one at a time. Each action starts some work and must report back through
 * Callback, CallbackSuccess or CallbackError before the next action is dequeued. Each report
 * stores the metadata, raises OnSuccess or OnError, then continues or ends the run according to
 * finishCondition. A run ends with onFinish when the queue empties, when a step stops it, or when
 * Stop is called. Add and the On setters return the task, so calls chain before Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;

namespace Niku.Common
{
    public class Task<T>
	{
		Queue<System.Action> tasks;
		System.Action onSuccess;
		System.Action onError;
		System.Action onFinish;

		/// <summary>
		/// ERROR stops at the first failure. SUCCESS keeps going only while steps fail and
		/// stops at the first success. Any other value runs every step.
		/// </summary>
		public FinishCondition finishCondition = FinishCondition.ERROR;

		public Task()
		{
			this.tasks = new Queue<System.Action>();
		}

		public Task<T> Add(System.Action t)
		{
			this.tasks.Enqueue(t);
			return this;
		}

		public T LastResult { get; private set; }

		public Metadata LastMetadata { get; private set; }
		//* metadata.isSuccess == true
		public Task<T> OnSuccess(System.Action f)
		{
			this.onSuccess = f;
			return this;
		}
		//* metadata.isSuccess == false
		public Task<T> OnError(System.Action f)
		{
			this.onError = f;
			return this;
		}
		//* 中断したとしても実行される
		public Task<T> OnFinish(System.Action f)
		{
			this.onFinish = f;
			return this;
		}

		/// <summary>
		/// Drops queued steps and last results but keeps the callbacks and finishCondition.
		/// </summary>
		public void Clear()
		{
			this.LastResult = default(T);
			this.LastMetadata = null;
			this.tasks.Clear();
		}

		public void Start()
		{
			this.Do();
		}

		public void Stop()
		{
			this.tasks.Clear();
			// With the queue empty, Do goes straight to onFinish.
			this.Do();
		}

		void Do()
		{
			if (0 < this.tasks.Count)
			{
				var t = this.tasks.Dequeue();
				t.Invoke();
			}
			else
			{
				this.onFinish.Call();
			}
		}

		public void Callback(Metadata metadata, T p)
		{
			// Only this overload sets LastResult; the metadata-only calls leave the previous value
			// in place.
			LastResult = p;
			Callback(metadata);
		}
		
		public void Callback(Metadata metadata)
		{
			this.LastMetadata = metadata;

			if (metadata.isSuccess){
				this.onSuccess.Call();
			}else{
				this.onError.Call();
			}

			if ( this.IsNext(metadata) ){
				this.Do();
			}else{
				// Clearing here keeps later steps from running if Start is called again.
				this.tasks.Clear();
				this.onFinish.Call();
			}
		}
        public void CallbackSuccess()
        {
            Callback(Metadata.CreateSuccess());
        }
        public void CallbackError()
        {
            Callback(Metadata.CreateError());
        }

		bool IsNext(Metadata metadata)
		{
			if (this.finishCondition == FinishCondition.SUCCESS) {
				return !metadata.isSuccess;

			} else if (this.finishCondition == FinishCondition.ERROR) {
				return metadata.isSuccess;
			}
			return true;
		}
	}
}
