/*
 * Moves this object by the same amount its snap target moves each frame, only on the chosen axes,
 * in local or world space.
 */
using UnityEngine;

public class SnapPosition : MonoBehaviour 
{
	#region define

	[SerializeField]
	private Transform snapTarget;
	[SerializeField]
	private bool snapX;
	[SerializeField]
	private bool snapY;
	[SerializeField]
	private bool snapZ;
	[SerializeField]
	private bool isLocal;

	#endregion

    #region local variables

	private Transform _t;
	private Vector3 _lastPos;
	private bool _firstFlag;

	#endregion

	#region public function

	public void Resnap()
	{
		_firstFlag = true;
	}

	#endregion

	#region private function

	private void Start () 
	{
		_firstFlag = true;
		_t = transform;
	}
	
	private void Update () 
	{
		// While the target is missing or inactive, _lastPos is not updated. A move made meanwhile
		// is applied in full on the first active frame, unless Resnap re-bases first.
		if(snapTarget == null || !snapTarget.gameObject.activeInHierarchy)
			return;
		
		if(_firstFlag)
		{
			//初回一致
			_lastPos = isLocal ? snapTarget.localPosition : snapTarget.position;
			_firstFlag = false;
		}
		
		Vector3 newPos = isLocal ? snapTarget.localPosition : snapTarget.position;
		if(newPos != _lastPos)
		{
			//フレームの移動を検出
			Vector3 curPos = isLocal ? _t.localPosition : _t.position;
			Vector3 myPos = curPos;
			// With only snapX set, a target moving from x=2 to x=5 adds 3 to this object's x, and
			// y and z stay unchanged.
			myPos.x = snapX ? myPos.x + (newPos.x - _lastPos.x) : myPos.x;
			myPos.y = snapY ? myPos.y + (newPos.y - _lastPos.y) : myPos.y;
			myPos.z = snapZ ? myPos.z + (newPos.z - _lastPos.z) : myPos.z;
			if(myPos != curPos)
			{
				//値が変わったら代入
				if(isLocal)
					_t.localPosition = myPos;
				else
					_t.position = myPos;
			}
			
			_lastPos = newPos;
		}
	}

	#endregion
}
