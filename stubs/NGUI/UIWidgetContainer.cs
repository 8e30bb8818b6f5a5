// Stand-in for NGUI's UIWidgetContainer: the base of the behaviours that hold widgets (grids, tables, bars, toggles).
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
