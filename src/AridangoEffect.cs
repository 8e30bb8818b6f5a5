/*
 * Exposes the inspector-assigned base transform through a read-only property so other scripts can
 * position things relative to it.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

public class AridangoEffect : BaseScript
{
	#pragma warning disable 0414

	[SerializeField]
	private Transform _BaseTrans;
	public Transform BaseTrans{get{return _BaseTrans;}}

	#pragma warning restore 0414
}
