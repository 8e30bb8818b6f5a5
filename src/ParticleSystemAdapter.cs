/*
 * Exposes a list of particle systems set in the inspector as a read-only collection you can index,
 * count and enumerate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ParticleSystemAdapter: MonoBehaviour, IEnumerable<ParticleSystem> {
	[SerializeField]
	List<ParticleSystem> particleSystems = new List<ParticleSystem>();

	/// <summary>
	/// The non-generic enumerator delegates to the generic one, so both walk the same list.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator(){
		return this.GetEnumerator();
	}

	public ParticleSystem this[int index] {
		get {
			// Bad indexes throw IndexOutOfRangeException with this message, rather than the
			// exception List itself would throw.
			if(index < 0 || index >= particleSystems.Count) {
				throw new IndexOutOfRangeException("渡されたインデックス：「" + index + "」は登録されたどの「ParticleSystem」にも当てはまりません。");
			}
			return particleSystems[index];			
		}
	}

	public int Count
	{
		get {
			return particleSystems.Count;
		}
	}

	public IEnumerator<ParticleSystem> GetEnumerator(){
		return particleSystems.GetEnumerator();
	}
} 
