/*
 * Asset holding one ring mob's sprite name, talk text, and offset position and rotation arrays,
 * exposed through read-only properties.
 */
using UnityEngine;

public class RingMobData : ScriptableObject {
	[SerializeField]
	private string _SprName;
	[SerializeField]
	private Vector2[] _OffsetPos;
	[SerializeField]
	private Vector2[] _OffsetRot;
	[SerializeField]
	private string _MobTalk;

	public string SprName { get { return _SprName; } }
	/// <summary>
	/// The getter returns the array field itself, so changing its elements changes the asset's
	/// data.
	/// </summary>
	public Vector2[] OffsetPos { get { return _OffsetPos; } }
	public Vector2[] OffsetRot { get { return _OffsetRot; } }
	public string MobTalk { get { return _MobTalk; } }
}
