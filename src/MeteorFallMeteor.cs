/*
 * Plays a meteor strike. The meteor flies in diagonally from one side while its shadow grows, and
 * the damage callback fires on impact. An explosion then runs alongside debris pieces that fly out
 * to random points while a shared debris color fades. MeteorFall finishes only after the whole
 * explosion group is done, so callers can yield on it for the full effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MeteorFallMeteor : Beltelio.Scene.BaseScript
{
    private const float DebrisAnimationTime = 0.4f;

    [SerializeField] private Transform meteorMoveBase;
    [SerializeField] private Transform meteorOffsetBase;
    [SerializeField] private Transform shadowBase;
    [SerializeField] private ColorObject debrisColor;
    [SerializeField] private List<Transform> debrisList;
    [SerializeField] private MeteorFallExplosion explosion;


    public override void Init ()
    {
        base.Init ();
        meteorMoveBase.gameObject.SetActive (false);
        debrisColor.alpha = 0f;
    }

    public IEnumerator MeteorFall (bool isFromRight, System.Action damageCallBack)
    {
        //ダメージ以外の表示部分の完成
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Two nested transforms split the path: the move base slides 1000 units sideways and the
        // offset base 1000 units up, so together they trace a 45-degree diagonal.
        meteorMoveBase.localPosition = (isFromRight ? Vector3.right : Vector3.left) * 1000f;
        meteorOffsetBase.localPosition = Vector3.up * 1000f;
        // A tilt of -45 or 45 degrees lines the meteor up with that diagonal for the chosen side.
        meteorOffsetBase.localRotation = Quaternion.AngleAxis (isFromRight ? -45f : 45f, Vector3.forward);
        shadowBase.localScale = Vector3.zero;
        meteorMoveBase.gameObject.SetActive (true);
        //隕石落下アニメ
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return NORVIRIX.Fade.FloatFade ((_t) =>
            {
                float currentPos = NikuEase.Lerp (1000f, 0f, _t, NikuEase.EASING.Linear);
                meteorMoveBase.localPosition = (isFromRight ? Vector3.right : Vector3.left) * currentPos;
                meteorOffsetBase.localPosition = Vector3.up * currentPos;
                shadowBase.localScale = NikuEase.Lerp (Vector3.zero, Vector3.one, _t, NikuEase.EASING.Linear);
            }, 0.5f);
        // Damage fires exactly when the 0.5-second fall reaches zero offset.
        damageCallBack.Call ();


        //爆発飛び散り
        Coroutine co = StartCoroutine (Explosion ());
        // The meteor stays visible for 0.2 seconds into the explosion before it is hidden.
        yield return this.WaitForFixedSeconds (0.2f);
        meteorMoveBase.gameObject.SetActive (false);
        yield return co;
    }

    IEnumerator Explosion ()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        List<Coroutine> coList = new List<Coroutine> ();

        coList.Add (StartCoroutine (explosion.BombAnimationPlay ()));

        debrisColor.alpha = 1f;
        foreach (Transform _debri in debrisList) {
            // Each piece gets its own random target within a radius of 175 units.
            coList.Add (StartCoroutine (SingleDebris (_debri, (Vector3)Random.insideUnitCircle * 175f)));
        }
        coList.Add (StartCoroutine (NORVIRIX.Fade.FloatFade ((_t) =>
            {
                debrisColor.alpha = NikuEase.Lerp (1f, 0f, _t, NikuEase.EASING.QuadIn);
            }, DebrisAnimationTime)));
        yield return this.WaitForCoroutineGroup (coList);
    }

    IEnumerator SingleDebris (Transform _debri, Vector3 _targetPos)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return NORVIRIX.Fade.FloatFade ((_t) =>
            {
                //動き
                Vector3 linearMovement = NikuEase.Lerp (Vector3.zero, _targetPos, _t, NikuEase.EASING.Linear);
                // The wave term adds a vertical offset of up to 75 units on top of the straight
                // path, which gives each piece an arc.
                Vector3 bumMovement = NikuEase.LerpWave (Vector3.zero, Vector3.up * 75f, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadIn, 1f, 0f);
                // Pieces heading right spin to -180 degrees and the rest to 180 over 0.4 seconds;
                // for example, a target x of 60 gives -180.
                float burstAngle = NikuEase.Lerp (0f, _targetPos.x > 0 ? -180f : 180f, _t, NikuEase.EASING.Linear);
                Vector3 currentLocalPos = linearMovement + bumMovement;
                //反映
                _debri.localPosition = currentLocalPos;
                _debri.localRotation = Quaternion.AngleAxis (burstAngle, Vector3.forward);
            }, DebrisAnimationTime);
    }
}
