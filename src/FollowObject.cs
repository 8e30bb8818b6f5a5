/*
 * Every frame, while followObj is set, copies its localPosition plus followOffset onto this
 * object's localPosition.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour
{
	// インスタンス
	private Transform    _Transform;

	public GameObject followObj;
	public Vector3		followOffset;

	private void Awake()
	{
		_Transform = this.transform;
	}

	// Update is called once per frame
	void Update ()
	{
		if (followObj)
		{
			_Transform.localPosition = followObj.transform.localPosition + followOffset;
		}
	}
}
