/*
 * Plays a handshake sequence. SetupHand mirrors and scales the arm and stores the human script,
 * the target ball and the particle system. StartGraspAnime then runs the grasp: our hand slides
 * in, the enemy hand appears and slides in from the opposite side, and the fingers close. After
 * that the human coroutine, the particles and the sounds start while the whole arm trembles.
 * IsGraspAnime stays true from the start call until the trembling ends, so callers can poll it.
 * SetupHand must run first, or the calls made on human and particle fail.
 */
using UnityEngine;
using NORVIRIX;
using System.Collections;

public class ReiNoHigeki2_HandShake : MonoBehaviour {

    // 霊腕のベース
    [SerializeField]
    Transform G_ArmBase;

    // 敵の手
    [SerializeField]
    Transform G_EnemyHand;

    // 味方の手
    [SerializeField]
    Transform G_MyHand;

    // 味方の手アップ
    [SerializeField]
    Transform G_MyFingerUP;

    // 味方の手ダウン
    [SerializeField]
    Transform G_MyFingerDW;

    ChrBall targetBall;
    ParticleSystem particle;

    // 握りアニメーション中フラグ
    bool G_GraspAnimeFlag;
    // 人間
    ReiNoHigeki2_Human human;

    /// <summary>
    /// 握っているフラグ
    /// </summary>
    public bool IsGraspAnime
    {
        get { return G_GraspAnimeFlag; }
    }

    /// <summary>
    /// 腕を配置
    /// （どっち見てるかとスケール）
    /// </summary>
    /// <param name="_leftF"></param>
    /// <param name="_scale"></param>
    public void SetupHand(bool _leftF, float _scale,ReiNoHigeki2_Human script,ChrBall chrball,ParticleSystem parti)
    {
        // For example, a _scale of 1 gives s = 0.56 and a final arm scale of 0.448 on x and y.
        float s = 0.56f * _scale * 1.0f;

        // A 180° turn about y mirrors the arm when it is not facing left.
        G_ArmBase.localEulerAngles = new Vector3(0, _leftF ? 0 : 180, 0);
        G_ArmBase.localScale = new Vector3(s * 0.8f, s * 0.8f, 1.0f);
        human = script;
        targetBall = chrball;
        particle = parti;
    }

    /// <summary>
    /// 握りアニメーションを開始する
    /// </summary>
    public void StartGraspAnime()
    {
        // The flag is set before the coroutine starts, so a poll in the same frame already sees
        // the grasp as running.
        G_GraspAnimeFlag = true;
        StartCoroutine(_graspAnime());
    }

    /// <summary>
    /// 握り行動（握る→握り返す→震え→霊核ボールに触れて消失）
    /// </summary>
    /// <returns></returns>
    IEnumerator _graspAnime()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return this.WaitForFixedSeconds(0.05f);

        Vector3 myHandStart = Vector3.right * 50.0f;

        yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
        {
            // Our hand slides in from 50 units to the right over 0.1 s.
            G_MyHand.localPosition = NikuEase.Lerp(myHandStart, Vector3.zero, _t, NikuEase.EASING.Linear);
        }, 0.1f));

        G_EnemyHand.gameObject.SetActive(true);

        yield return this.WaitForFixedSeconds(0.05f);

        Vector3 enemyHandStart = Vector3.right * (-50.0f);

        yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
        {
            // The enemy hand comes in from 50 units to the left, the opposite side from our hand.
            G_EnemyHand.localPosition = NikuEase.Lerp(enemyHandStart, Vector3.zero, _t, NikuEase.EASING.Linear);
        }, 0.1f));

        Vector3 myFingerStart = Vector3.down * 10.0f;

        yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
        {
            // The upper finger turns from 20° back to 0° while the lower finger rises 10 units,
            // which closes the grip.
            G_MyFingerUP.localEulerAngles = Vector3.back * NikuEase.Lerp(20.0f, 0.0f, _t, NikuEase.EASING.Linear);
            G_MyFingerDW.localPosition = NikuEase.Lerp(myFingerStart, Vector3.zero, _t, NikuEase.EASING.Linear);
        }, 0.1f));

        StartCoroutine(human._showHuman());
        particle.Play();
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_145);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_188);

        // 28 tremble steps of 0.04 s each give about 1.12 s of shaking.
        for (int i = 0; i < 28; i++)
        {
            yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
            {
                // A new random target is drawn on every fade update, so the arm jitters instead of
                // following one smooth path.
                float x = (float)NikuMath.GetRandF(5, 0) - 2.5f;
                float y = (float)NikuMath.GetRandF(5, 0) - 2.5f;

                Vector3 rand = new Vector3(x, y, 1);

                G_ArmBase.localPosition = NikuEase.LerpWave(Vector3.zero, rand, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
            }, 0.04f));
        }

        // The loop sound started before the shake is stopped here, before the flag is cleared.
        Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();
        G_GraspAnimeFlag = false;
    }

}
