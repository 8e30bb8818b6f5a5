using UnityEngine;
using NIKU_ENUMS;
using COMBO_PARAM;

/// <summary>
/// Holds no members; the battle rules live in the SeqBattle partial class.
/// </summary>
public class BattleRuleSetController
{

}
