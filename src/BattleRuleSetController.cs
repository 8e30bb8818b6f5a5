/*
 * Declares a battle rule-set class that has no fields, methods or state.
 */
using UnityEngine;
using static NIKU_ENUMS;

public class BattleRuleSetController
{

}
