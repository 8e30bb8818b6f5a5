/*
 * Reports through IReusableObject that this crack object is not reusable.
 */
using UnityEngine;
using NORVIRIX;
using Beltelio.Scene;

public class MirrorHitCrack : BaseScript, IReusableObject {
    public bool isReusable { get { return false; } }
}
