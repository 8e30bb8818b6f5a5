/*
 * Still-image banner that adds nothing to its base class.
 */
using UnityEngine;

public class BattleMenuColiseumBanner : AbstractStillImageBanner
{
}
