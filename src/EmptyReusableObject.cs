/*
 * Implements IReusableObject on a BaseScript, with isReusable always returning false.
 */
using UnityEngine;

public class EmptyReusableObject : Beltelio.Scene.BaseScript, IReusableObject {

	public bool isReusable { get { return false; } }
}
