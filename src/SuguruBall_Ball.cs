/*
 * Places the ball at the mini character's hand: offset is scaled by the character's X and Y scale,
 * rotated by its Z angle and added to its position. InitBall must set the character first, and
 * GetHandPos returns the same point InitPos assigns.
 */
using NORVIRIX;
using UnityEngine;

public class SuguruBall_Ball : MonoBehaviour {
    [SerializeField]
    Transform BallBase;
    [SerializeField]
    ColorObject BallSprite;
    [SerializeField]
    GameObject MiniChara;

    [SerializeField]
    Vector2 offset = new Vector2(-70, -64);

    public void InitPos() {
        var pos = (Vector2)MiniChara.transform.localPosition;
        var sx = MiniChara.transform.localScale.x;
        var sy = MiniChara.transform.localScale.y;
        // With scale (1, 1) and angle 0 the ball sits at the character's position plus (-70, -64);
        // an X scale of -1 mirrors that to +70.
        transform.localPosition = pos + new Vector2(offset.x * sx,offset.y * sy).GetRotated(MiniChara.transform.localEulerAngles.z);
    }

    public Vector2 GetHandPos() {
        var pos = (Vector2)MiniChara.transform.localPosition;
        var sx = MiniChara.transform.localScale.x;
        var sy = MiniChara.transform.localScale.y;
        return pos + new Vector2(offset.x * sx, offset.y * sy).GetRotated(MiniChara.transform.localEulerAngles.z);
    }

    public void InitBall(GameObject obj) {
        MiniChara = obj;
    }
}
