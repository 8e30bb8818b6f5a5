/*
 * Keeps a UITable's content centered on this object's origin. Each time the table repositions, the
 * object is moved opposite to the center of its widget bounds.
 */
using UnityEngine;


[ExecuteInEditMode]
public class CenterTable : MonoBehaviour {
	UITable _table;
	
	public bool centerX = true;
	public bool centerY = true;

	public void Start () {
		Init();
	}
	public void Update() {
		// In edit mode, the table lookup is retried every frame while the table is missing.
		if( !Application.isPlaying && _table == null ){
			Init();
		}
	}
	void Init () {
		_table = GetComponent<UITable>();
		if( _table != null){
			_table.onReposition += Reposition;
			Reposition();
		}
	}

	public void Reposition () {
		if(_table == null){
			Init();
			return;
		}

		Bounds b = NGUIMath.CalculateRelativeWidgetBounds (transform);
		transform.localPosition = new Vector3(
			centerX ? -b.center.x : transform.localPosition.x,
			centerY ? -b.center.y : transform.localPosition.y,
			transform.localPosition.z);
	}
}
