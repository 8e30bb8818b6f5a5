/*
 * Animates a bow: the wire sprite stretches along x while the arrow slides down local y, and the
 * rank decides how far. StartShootingArrowMove draws from rest to the rank's pose, then swaps the
 * wire sprite to _wire_02. ReStartShootingArrowMove restores _wire_01 and eases back to rest.
 * Initials snaps everything to rest without animation. Both coroutines are returned as
 * IEnumerators for the caller to run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShootingArrow : MonoBehaviour
{
	public const string _wire_01				= "59_1EFF_01";
	public const string _wire_02				= "59_1EFF_02";

	[SerializeField] private Transform	G_WireTransform	= null;	// 弓矢の弦
	[SerializeField] private UISprite	G_WireSpite		= null;	// 弓矢の弦テクスチャ
	[SerializeField] private Transform	G_ArrowTransform= null;	// 矢本体

	/// <summary>
	/// In the rest pose the x scale is zero, so the wire has no width until it is drawn.
	/// </summary>
	private readonly Vector3 _default_wire_scale		= new Vector3(   0.0f, 1.25f, 1.0f);
	/// <summary>
	/// Ranks 1 to 4 each add 1 to the x scale (1.7 to 4.7) and 135 to the arrow's drop (-215 to
	/// -620). Any other rank keeps the rest values, so neither coroutine moves anything.
	/// </summary>
	private readonly Dictionary<int, Vector3> _wire_scale_list	= new Dictionary<int, Vector3>()
	{
		{ 1, new Vector3( 1.7f, 1.25f, 1.0f) },
		{ 2, new Vector3( 2.7f, 1.25f, 1.0f) },
		{ 3, new Vector3( 3.7f, 1.25f, 1.0f) },
		{ 4, new Vector3( 4.7f, 1.25f, 1.0f) },
	};
	private readonly Dictionary<int, Vector3> _arrow_endpos_list = new Dictionary<int, Vector3>()
	{
		{ 1, new Vector3(  0.0f, -215.0f, 0.0f) },
		{ 2, new Vector3(  0.0f, -350.0f, 0.0f) },
		{ 3, new Vector3(  0.0f, -485.0f, 0.0f) },
		{ 4, new Vector3(  0.0f, -620.0f, 0.0f) },
	};

	private static ShootingArrow	G_instance = null;
	public static ShootingArrow		Instance { get { return G_instance; } }

	private void Awake()
	{
		if(G_instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		G_instance = this;
	}

	private void OnDestroy()
	{
		if(G_instance == this)
		{
			G_instance	= null;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Only Initials and ChangeArm skip unassigned references; the coroutines use the transforms
	/// directly.
	/// </summary>
	public void Initials()
	{
		if(G_WireSpite != null)
		{
			G_WireSpite.spriteName		= _wire_01;
		}
		if(G_WireTransform != null)
		{
			G_WireTransform.localScale	= _default_wire_scale;
		}
		if(G_ArrowTransform != null)
		{
			G_ArrowTransform.localPosition = Vector3.zero;
		}
	}

	public void ChangeArm(string _name)
	{
		if(G_WireSpite != null)
		{
			G_WireSpite.spriteName		= _name;
		}
	}
	
	public IEnumerator StartShootingArrowMove(int _rank)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		float _time						= 0.15f;
		Vector3 _endScale				= _default_wire_scale;
		if(_wire_scale_list.ContainsKey(_rank))
		{
			_endScale					= _wire_scale_list[_rank];
		}
		Vector3 _endPos					= Vector3.zero;
		if(_arrow_endpos_list.ContainsKey(_rank))
		{
			_endPos						= _arrow_endpos_list[_rank];
		}

		// The pull lasts 0.15 s with ease-out. A 0.1 s pause follows before the wire sprite
		// changes.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				G_WireTransform.localScale			= NORVIRIX.Fade.Lerp(_default_wire_scale, _endScale, _t, NORVIRIX.Easing.QuadOut);
				G_ArrowTransform.localPosition		= NORVIRIX.Fade.Lerp(Vector3.zero, _endPos, _t, NORVIRIX.Easing.QuadOut);
			},
			_time,
			false
		));
		yield return this.WaitForFixedSeconds(0.1f);
		ChangeArm(_wire_02);
	}

	public IEnumerator ReStartShootingArrowMove(int _rank)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		float _time						= 0.15f;
		Vector3 _stScale				= _default_wire_scale;
		if(_wire_scale_list.ContainsKey(_rank))
		{
			_stScale					= _wire_scale_list[_rank];
		}
		Vector3 _stPos					= Vector3.zero;
		if(_arrow_endpos_list.ContainsKey(_rank))
		{
			_stPos						= _arrow_endpos_list[_rank];
		}
		// The sprite is reset before the return motion, the reverse of the order used when
		// drawing.
		ChangeArm(_wire_01);
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				// Ease-in mirrors the draw's ease-out, so the return starts slow and ends fast.
				G_WireTransform.localScale			= NORVIRIX.Fade.Lerp(_stScale, _default_wire_scale, _t, NORVIRIX.Easing.QuadIn);
				G_ArrowTransform.localPosition		= NORVIRIX.Fade.Lerp(_stPos, Vector3.zero, _t, NORVIRIX.Easing.QuadIn);
			},
			_time,
			false
		));
	}
}
