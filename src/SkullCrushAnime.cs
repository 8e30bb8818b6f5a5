/*
 * Exposes the head and legs transforms assigned in the inspector as read-only properties for other
 * code to move.
 */
using UnityEngine;

public class SkullCrushAnime : MonoBehaviour
{
    [SerializeField]
    Transform _headTrans;
    public Transform headTrans { get { return _headTrans; } }

    [SerializeField]
    Transform _legsTrans;
    public Transform legsTrans { get { return _legsTrans; } }
}
