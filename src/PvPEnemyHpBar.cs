/*
 * Adds no members; all behavior comes from the inherited LayerHpBar.
 */
using UnityEngine;

public class PvPEnemyHpBar : LayerHpBar
{
}
