/*
 * Exposes a write-only setter that moves the head transform locally.
 */
using Beltelio.Scene;
using UnityEngine;

public class KoushienYurashiHead : BaseScript {
    [SerializeField]
    private Transform headPos;

    public Vector3 HeadPos { set { headPos.localPosition = value; } }
}
