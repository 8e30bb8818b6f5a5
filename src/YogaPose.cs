/*
 * Holds one serialized widget reference for other code to read.
 */
using UnityEngine;

public class YogaPose : MonoBehaviour
{
	[SerializeField]
	public UIWidget yogaPoseWidget;
}
