/*
 * Plays a beast's close-range attack visuals: a two-stage claw swipe that leaves two blood marks,
 * and a bite shown through FGHTooth, which animates itself when activated. Each attack runs as a
 * coroutine that is returned to the caller. The caller passes a hit callback that is invoked at
 * each strike, and Init hides every part before use.
 */
using UnityEngine;
using System.Collections;

public class FGHFierceAttack : Beltelio.Scene.BaseScript
{
    [SerializeField]
    FGHTooth bite;
    [SerializeField]
    UISpriteAnimation claw1;
    [SerializeField]
    GameObject blood1;
    [SerializeField]
    UISpriteAnimation claw2;
    [SerializeField]
    GameObject blood2;

    ChrStatus target;
    public ChrStatus Target
    {
        set
        {
            target = value;
            // The bite sits 30 units above centre, multiplied by the target's scale, so a chrScale
            // of 2 places it at (0, 60).
            bite.transform.localPosition = bitePos * target.chrScale;
        }
    }

    readonly Vector3 bitePos = new Vector3(0, 30);

    #region Init関数
    public override void Init()
	{
		base.Init ();

        bite.gameObject.SetActive(false);
        claw1.gameObject.SetActive(false);
        blood1.gameObject.SetActive(false);
        claw2.gameObject.SetActive(false);
        blood2.gameObject.SetActive(false);
    }
    #endregion

    public Coroutine ClawAttack(System.Action hitAction)
    {
        return StartCoroutine(ClawAttack_Inner(hitAction));
    }
    IEnumerator ClawAttack_Inner(System.Action hitAction)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 爪一段目発生
        claw1.gameObject.SetActive(true);
        claw1.Reset();
        // The hit callback runs once per claw stage, so twice per claw attack and once per bite.
        // Nothing here hides these parts again until Init runs.
        hitAction.Call();
        yield return this.WaitForFixedSeconds(0.1f);

        // 血だまり発生＆爪2段目発生
        blood1.gameObject.SetActive(true);
        claw2.gameObject.SetActive(true);
        claw2.Reset();
        hitAction.Call();
        yield return this.WaitForFixedSeconds(0.1f);

        // 血だまり発生
        blood2.gameObject.SetActive(true);
        yield return this.WaitForFixedSeconds(0.1f);
    }

    public Coroutine Bite(System.Action hitAction)
    {
        return StartCoroutine(Bite_Inner(hitAction));
    }
    IEnumerator Bite_Inner(System.Action hitAction)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        bite.gameObject.SetActive(true);
        hitAction.Call();
        yield return this.WaitForFixedSeconds(0.5f);
    }
}
