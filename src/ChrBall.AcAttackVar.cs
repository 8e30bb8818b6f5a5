/*
 * Base state for one attack: the attacker's id, status, ball, starting position and combo rank,
 * settable only from inside AcAttackVar.
 */
using UnityEngine;
public partial class ChrBall
{
    public abstract partial class AcAttackVar
    {
        protected AcAttackVar() { }
        public int myChrId { get; private set; }
        public ChrStatus myStatus { get; private set; }
        public ChrBall myBall { get; private set; }
        public Vector3 initialPos { get; private set; }
        public int comboRank { get; private set; }
    }
}
