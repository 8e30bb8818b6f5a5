/*
 * Gives the Fatal Square attack a door-close time constant, slots for the transforms and scale
 * used in its door and body sequence, and shortcuts to both fighters' current positions.
 */
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class FatalSquareInfo : SpAttackVar1vs1 {
        public const float TIME_DOOR_CLOSE = 0.2f;
        public GameObject tmpChrObj;
        public Transform transDoorOpen;
        public Transform transDoorClose;
        public Transform transBodyActionPrev;
        public Transform transBodyActionAfter;
        public Transform transDoorOpenAfter;
        public Transform transDoorCloseAfter;
        public Vector3 scaleOpenDoorEnd;

        public FatalSquareInfo() {
        }

        public Vector3 atkPos {
            get {
                return atkStatus.nowpos;
            }
        }

        public Vector3 rcvPos {
            get {
                return rcvStatus.nowpos;
            }
        }
    }
}
