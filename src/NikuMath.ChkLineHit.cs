using UnityEngine;

public partial class NikuMath : MonoBehaviour {
	/// <summary>
	/// 線分の交差判定: the segment _st-_ed against the segment _line (x1,y1,x2,y2), as the ring
	/// edges of RingAreaTbl are written. On a crossing, ends included, _hitPos is the crossing point
	/// and true is returned; parallel segments never cross and leave _hitPos as it was.
	/// </summary>
	public static bool ChkLineHit(Vector2 _st, Vector2 _ed, Vector4 _line, ref Vector2 _hitPos) {
		Vector2 d1 = _ed - _st;
		Vector2 d2 = new Vector2(_line.z - _line.x, _line.w - _line.y);
		float cross = d1.x * d2.y - d1.y * d2.x;
		if (cross == 0f) {
			return false;
		}
		float ox = _line.x - _st.x;
		float oy = _line.y - _st.y;
		float t = (ox * d2.y - oy * d2.x) / cross;
		float u = (ox * d1.y - oy * d1.x) / cross;
		if (t < 0f || t > 1f || u < 0f || u > 1f) {
			return false;
		}
		_hitPos = _st + d1 * t;
		return true;
	}
}
