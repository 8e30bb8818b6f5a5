/*
 * Inherits everything from LayerHpBar and declares nothing of its own.
 */
using UnityEngine;

public class PvPPlayerHpBar : LayerHpBar
{
}
