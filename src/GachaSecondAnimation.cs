/*
 * Plays the second stage of the gacha draw animation. A character flies toward one of three target
 * spots on the machine, the machine shakes, and one capsule launches for each drawn hero, after
 * which onFinishAnimation runs. SetData reads isFriendGacha, which InitAnimation sets, so the
 * expected order is InitAnimation, then SetData, then PlayAnimation. PlayAnimationExec follows one
 * of two branches chosen by isCutinAnimation. The cut-in branch shows a cut-in, smoke, a hero
 * inside the machine and a falling hero; the plain branch shows a hit effect and the character
 * leaving. When no scene is loaded, Awake plays the whole animation toward Center on its own.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio.Scene;
using Niku.Models.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガチャ演出クラス（仮）
/// </summary>
public class GachaSecondAnimation : BaseScript
{

    /// <summary>
    /// 演出挙動
    /// </summary>
    public static int DebugRankUpAnimation = 0;
    public static int DebugCutInAnimation = 0;

    [SerializeField] private GameObject charaFly;
    [SerializeField] private GameObject gacha;
    /// <summary>
    /// One launcher per drawn hero, matched by index. The list needs at least drawCount entries.
    /// </summary>
    [SerializeField] private List<CapsuleLaunchAnimation> capsuleLaunchList;
    [SerializeField] private MotionObject gachaSecondAll;
    [SerializeField] private GameObject chara;
    [SerializeField] private ColorObject flash;
    [SerializeField] private GameObject hitEffect;
    /// <summary>
    /// Indexed Left, Center, Right. In the plain branch, the button at the target is hidden.
    /// </summary>
    [SerializeField] private List<GameObject> btnList;
    [SerializeField] private GameObject bg;
    [SerializeField] private GameObject lineEffect;
    /// <summary>
    /// For friend gacha, entries 0 and 2 are hidden and entry 1 gets different sprites.
    /// </summary>
    [SerializeField] private GameObject[] buttons;
    [SerializeField] private SpriteAnimationObject handle;

    [SerializeField] private GameObject paidGachaCapsuleShaker;
    [SerializeField] private CapsuleChanger paidGachaCapsuleChanger;

    [SerializeField] private GameObject friendGachaCapsuleShaker;
    [SerializeField] private CapsuleChanger friendGachaCapsuleChanger;

    [SerializeField] private GameObject heroInsideGachaGameObject;

    [SerializeField] private GameObject cutinGameObject;
    [SerializeField] private AnimationParameters animationParameters;

    /// <summary>
    /// Indexed Left, Center, Right, matching the target used in the cut-in branch.
    /// </summary>
    [SerializeField] private List<Animator> smokeAnimators;

    [SerializeField] private Animator fallingCharaAnimator;
    [SerializeField] private Animator cutinAnimator;

    public System.Action onFinishAnimation;
    private GachaAnimation.ShotTarget shotTarget = GachaAnimation.ShotTarget.Center;

    private Sequence cutinBeforeFlyingSeq;
    /// <summary>
    /// Stays at 1 until SetData is called, as in the standalone run from Awake.
    /// </summary>
    private int drawCount = 1;

    private bool isFriendGacha;
    private bool isCutinAnimation;
    /// <summary>
    /// キャラ飛ぶ位置
    /// </summary>
    private Vector3 shotTargetPosition
    {
        get
        {
            // The background moves to this position during the flight. Left gives (220, -280) and
            // Right gives (-220, -280), mirrored in x. Center, or any other value, gives (0,
            // -450).
            float x = 0;
            float y = -450;
            if (shotTarget == GachaAnimation.ShotTarget.Center)
            {
                x = 0;
                y = -450f;
            }
            else if (shotTarget == GachaAnimation.ShotTarget.Left)
            {
                x = 220f;
                y = -280f;
            }
            else if (shotTarget == GachaAnimation.ShotTarget.Right)
            {
                x = -220f;
                y = -280f;
            }
            return new Vector3(x, y);
        }
    }

    public override void Awake()
    {
        base.Awake();
        // Runs without SetData, so one capsule launches and the plain branch plays.
        if (!BaseScene.isLoaded)
        {
            InitAnimation();
            PlayAnimation(GachaAnimation.ShotTarget.Center);
        }
    }

    public void SetData(GachaData gachaData, Niku.Models.Data.Response.GachaDrawResponse gachaDrawResponse)
    {
        // Sets how many capsules PlayAnimationExec launches. Capsule i is loaded with hero i and
        // its rank-up state.
        drawCount = gachaDrawResponse.heros.Count;

        for (int i = 0; i < gachaDrawResponse.heros.Count; i++)
        {

            CapsuleLaunchAnimation capsuleLaunchAnimation = capsuleLaunchList[i];
            PlayerHeroData playerHeroData = gachaDrawResponse.heros[i];
            bool isRankup = SectionDataManager.instance.gachaSectionData.IsRankup(playerHeroData);
            capsuleLaunchAnimation.SetHeroData(playerHeroData.heroData, isRankup);
        }
        // Depends on isFriendGacha, so InitAnimation must have run first for these buttons to
        // match the gacha type.
        buttons[0].SetActive(isFriendGacha == false);
        buttons[1].transform.FindChild("Off").GetChild(0).GetComponent<UISprite>().spriteName = isFriendGacha ? "img_gacha_button_01" : "img_gacha_button_center_01";
        buttons[1].transform.FindChild("On").GetChild(0).GetComponent<UISprite>().spriteName = isFriendGacha ? "img_gacha_button_02" : "img_gacha_button_center_02";
        buttons[2].SetActive(isFriendGacha == false);

        // API の値で切り替えれるようになった
        isCutinAnimation = gachaDrawResponse.decisionEffect == Niku.Models.Data.Response.GachaDrawResponse.DecisionEffect.Cutin;
    }


    /// <summary>
    /// 演出の初期化
    /// </summary>
    public void InitAnimation()
    {
        // Start values for the flight: scale 0.8 at (0, -350). PlayAnimationExec tweens these to
        // 0.7 and (0, -110).
        charaFly.SetActive(false);
        charaFly.transform.localScale = Vector3.one * 0.8f;
        charaFly.transform.localPosition = new Vector3(0, -350, 0);

        capsuleLaunchList.ForEach((CapsuleLaunchAnimation aCapsule) =>
        {
            aCapsule.gameObject.SetActive(false);
        });

        gachaSecondAll.transform.localScale = Vector3.one;
        gachaSecondAll.transform.localPosition = Vector3.zero;

        chara.SetActive(false);
        chara.transform.GetChild(0).Identify();
        // Setting a positive scale here also removes the x mirror applied by an earlier Right run.
        // Without it, the next Right run would negate the scale back to unmirrored.
        chara.transform.localScale = Vector3.one * 0.7f;

        fallingCharaAnimator.gameObject.SetActive(false);
        cutinGameObject.SetActive(false);

        chara.transform.localPosition = new Vector3(0, -85, 0);

        flash.gameObject.SetActive(false);
        flash.alpha = 1f;
        hitEffect.SetActive(false);
        hitEffect.transform.localScale = Vector3.one * 0.2f;

        // All three target buttons are shown again after a previous run hid one.
        btnList.ForEach((GameObject aButton) =>
        {
            aButton.SetActive(true);
        });

        bg.transform.localScale = Vector3.one;
        bg.transform.localPosition = new Vector3(0f, 0f, 0f);
        lineEffect.SetActive(false);

        for (int i = 0; i < smokeAnimators.Count; i++)
        {
            smokeAnimators[i].gameObject.SetActive(false);
        }

        // The cut-in sequence is rebuilt on every initialization, so each run gets a new sequence.
        cutinBeforeFlyingSeq = GetCutInSequence();
        // The gacha type decides which capsule changer is shown here and which shaker CapsuleShake
        // plays.
        isFriendGacha = SectionDataManager.instance.gachaSectionData.gachaData.gachaTypeEnum == GachaData.Type.Friend;
        GachaData gachaData = SectionDataManager.instance.gachaSectionData.gachaData;
        if (isFriendGacha)
        {
            friendGachaCapsuleChanger.gameObject.SetActive(true);
            friendGachaCapsuleChanger.SetGachaType(gachaData);

            paidGachaCapsuleChanger.gameObject.SetActive(false);
        }
        else
        {
            paidGachaCapsuleChanger.gameObject.SetActive(true);
            paidGachaCapsuleChanger.SetGachaType(gachaData);

            friendGachaCapsuleChanger.gameObject.SetActive(false);
        }
    }

    #region MAIN METHOD

    /// <summary>
    /// 演出を実行
    /// </summary>
    /// <param name="shotTarget">ターゲット位置</param>
    /// <param name="onFinishAnimation">演出終了時のコールバック</param>
    public void PlayAnimation(GachaAnimation.ShotTarget shotTarget, System.Action onFinishAnimation = null)
    {
        this.shotTarget = shotTarget;
        this.onFinishAnimation = onFinishAnimation;

        StartCoroutine(PlayAnimationExec());
    }

    /// <summary>
    /// 演出処理の実行
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayAnimationExec()
    {
        // 飛んでいくキャラと演出側のキャラの初期状態を合わせる
        yield return null;

        // The cut-in branch runs only when SetData found the Cutin effect.
        AnimationParameters.CutInType cutinType = isCutinAnimation ? AnimationParameters.CutInType.BeforeHeroFly : AnimationParameters.CutInType.None;

        float flyingTime = animationParameters.flyingTime;
        // Both branches use the fast curve for the flight position.
        AnimationCurve flyingCurve = animationParameters.flyPositionCurveFast;

        // キャラが散る演出のときは表示
        if (cutinType == AnimationParameters.CutInType.BeforeHeroFly)
        {
            // The cut-in branch flashes and plays the cut-in with SE_148, then waits for the
            // sequence to finish before the shared flight below.
            flash.gameObject.SetActive(true);
            flash.ChangeAlpha(0, 0.2f, null);

            flyingCurve = animationParameters.flyPositionCurveFast;

            cutinBeforeFlyingSeq.Play();
            lineEffect.SetActive(false);
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_148, 1f);

            // カットインが終わるのを待つ
            yield return StartCoroutine(cutinBeforeFlyingSeq.WaitForCompletion());
            lineEffect.SetActive(true);
            charaFly.SetActive(true);
        }

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_106, 1f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_107, 1f);

        flash.gameObject.SetActive(true);
        flash.ChangeAlpha(0, 0.2f, null);
        lineEffect.SetActive(true);
        charaFly.SetActive(true);

        // For the Right target, both characters are mirrored by negating the current x scale.
        bool flipCharaFly = shotTarget == GachaAnimation.ShotTarget.Right;
        if (flipCharaFly)
        {
            var charaFlyLocalScale = charaFly.transform.localScale;
            charaFlyLocalScale.x = -charaFlyLocalScale.x;
            charaFly.transform.localScale = charaFlyLocalScale;

            var charaLocalScale = chara.transform.localScale;
            charaLocalScale.x = -charaLocalScale.x;
            chara.transform.localScale = charaLocalScale;
        }

        // Keeps the mirror through the tween. Right gives (-0.7, 0.7, 0.7); other targets give
        // (0.7, 0.7, 0.7).
        Vector3 flyingScale = (flipCharaFly ? new Vector3(-1, 1, 1) : Vector3.one) * 0.7f;
        // These four tweens run in parallel for flyingTime. The character shrinks and rises to (0,
        // -110), while the background doubles in size and moves to shotTargetPosition. The wait
        // below uses the same duration.
        HOTween.To(charaFly.gameObject.transform, flyingTime, new TweenParms().Prop("localScale", flyingScale).Ease(animationParameters.flyScaleCurve));
        HOTween.To(charaFly.gameObject.transform, flyingTime, new TweenParms().Prop("localPosition", new Vector3(0, -110, 0)).Ease(flyingCurve));
        HOTween.To(bg.transform, flyingTime, new TweenParms().Prop("localScale", Vector3.one * 2f).Ease(animationParameters.backgroundScaleCurve));
        HOTween.To(bg.transform, flyingTime, new TweenParms().Prop("localPosition", shotTargetPosition).Ease(animationParameters.backgroundPositionCurve));

        yield return new WaitForSeconds(flyingTime);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_86, 1f);

        flash.gameObject.SetActive(false);
        charaFly.SetActive(false);
        lineEffect.SetActive(false);
        heroInsideGachaGameObject.SetActive(false);

        // キャラが散る演出
        if (cutinType == AnimationParameters.CutInType.BeforeHeroFly)
        {
            // In the cut-in branch, the machine shakes and the smoke matching the target is shown.
            gachaSecondAll.Shake(20f, null);

            // 煙出す
            switch (shotTarget)
            {
                case GachaAnimation.ShotTarget.Left:
                    smokeAnimators[0].gameObject.SetActive(true);
                    break;
                case GachaAnimation.ShotTarget.Center:
                    smokeAnimators[1].gameObject.SetActive(true);
                    break;
                case GachaAnimation.ShotTarget.Right:
                    smokeAnimators[2].gameObject.SetActive(true);
                    break;
            }

            // 演出を止める時間
            yield return new WaitForSeconds(0.5f);

            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_87, 1f);

            // 表示
            heroInsideGachaGameObject.SetActive(true);

            // ガチャの中心とガチャの入り口(横)の差分計算
            switch (shotTarget)
            {
                case GachaAnimation.ShotTarget.Left:
                    // The hero-inside offset is mirrored per side. With the default (200, 0, 0),
                    // Left gives (-200, 0, 0).
                    heroInsideGachaGameObject.transform.localPosition = animationParameters.heroInsideGachaSidePosition * -1f;
                    break;
                case GachaAnimation.ShotTarget.Center:
                    heroInsideGachaGameObject.transform.localPosition = Vector3.zero;
                    break;
                case GachaAnimation.ShotTarget.Right:
                    heroInsideGachaGameObject.transform.localPosition = animationParameters.heroInsideGachaSidePosition;
                    break;
            }

            // The background pans to (0, 150) over heroInsideGachaTime. SE_88 fires at 65% of that
            // time, about 0.975 s with the default 1.5 s.
            HOTween.To(bg.transform, animationParameters.heroInsideGachaTime, new TweenParms().Prop("localPosition", new Vector3(0f, 150f, 0f)).Ease(animationParameters.smokeCameraCurve));

            StartCoroutine(WaitAndCall(animationParameters.heroInsideGachaTime * 0.65f, () =>
            {
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_88, 1f);
            }));

            yield return new WaitForSeconds(animationParameters.heroInsideGachaTime);

            heroInsideGachaGameObject.SetActive(false);
        }
        else
        {
            // The plain branch shows the character and the hit effect, and hides the button at the
            // target.
            chara.SetActive(true);
            hitEffect.SetActive(true);

            if (shotTarget == GachaAnimation.ShotTarget.Left)
            {
                btnList[0].SetActive(false);
            }
            else if (shotTarget == GachaAnimation.ShotTarget.Center)
            {
                btnList[1].SetActive(false);
            }
            else if (shotTarget == GachaAnimation.ShotTarget.Right)
            {
                btnList[2].SetActive(false);
            }

            // The hit effect grows from the 0.2 set in InitAnimation to 1 over 0.2 s.
            HOTween.To(hitEffect.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(Holoville.HOTween.EaseType.EaseOutBack));
            gachaSecondAll.Shake(20f, null);
            yield return new WaitForSeconds(0.8f);
            hitEffect.SetActive(false);

            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_87, 1f);
            HOTween.To(bg.transform, 0.6f, new TweenParms().Prop("localPosition", new Vector3(0f, 150f, 0f)).Ease(Holoville.HOTween.EaseType.Linear));
            // Every target uses the same out animation. The loop waits one frame at a time until
            // it stops.
            string outAnimation = "GachaCharaOutAnimationLeft";
            chara.GetComponent<Animation>().Play(outAnimation);
            while (chara.GetComponent<Animation>().isPlaying)
            {
                yield return YieldInstructionCache.WaitForEndOfFrame;
            }
            chara.SetActive(false);
            yield return new WaitForSeconds(0.3f);
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_88, 1f);
        }
        // Both branches then shake the machine and wait for it to settle.
        yield return StartCoroutine(CapsuleShake());

        yield return new WaitForSeconds(0.15f);

        // Random horizontal speed is used only when more than one capsule launches.
        bool isRandomSpeedX = drawCount != 1 ? true : false;

        if (cutinType == AnimationParameters.CutInType.BeforeHeroFly)
        {
            PlayHeroLaunch();
        }

        // Capsules launch 0.15 s apart. With 10 heroes, the last starts 1.35 s after the first,
        // then 1.5 s pass before the callback runs.
        for (int i = 0; i < drawCount; i++)
        {
            capsuleLaunchList[i].gameObject.SetActive(true);
            capsuleLaunchList[i].PlayAnimation(isRandomSpeedX);
            yield return new WaitForSeconds(0.15f);
        }

        yield return new WaitForSeconds(1.5f);
        ActionExtensions.Call(onFinishAnimation);
    }

    private IEnumerator CapsuleShake()
    {
        // Starts the machine animation and a looping shake, and plays only the shaker for the
        // current gacha type.
        gacha.GetComponent<Animation>().Play();
        gachaSecondAll.ShakeLoop(5f, 0.01f);
        if (isFriendGacha)
        {
            friendGachaCapsuleShaker.GetComponent<Animation>().Play();
        }
        else
        {
            paidGachaCapsuleShaker.GetComponent<Animation>().Play();
        }

        // Waits until neither shaker is playing. It then stops the shake, re-centers the root and
        // plays the handle.
        while (friendGachaCapsuleShaker.GetComponent<Animation>().isPlaying || paidGachaCapsuleShaker.GetComponent<Animation>().isPlaying)
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
        gachaSecondAll.ShakeStop();
        gachaSecondAll.gameObject.transform.localPosition = Vector3.zero;
        handle.Play();
    }
    #endregion

    #region SEQUENCE
    private Sequence GetCutInSequence()
    {
        // The sequence shows the cut-in and plays its text animation, waits cutInTime (1 s by
        // default), then hides it again.
        Sequence sequence = new Sequence();

        sequence.AppendCallback(() =>
        {
            cutinGameObject.SetActive(true);
            cutinAnimator.Play("GachaCutinText");
        });

        sequence.AppendInterval(animationParameters.cutInTime);

        sequence.AppendCallback(() =>
        {
            cutinGameObject.SetActive(false);
        });

        return sequence;
    }
    #endregion

    private void PlayHeroLaunch()
    {
        // Used only in the cut-in branch, at the same time as the capsule launches.
        fallingCharaAnimator.gameObject.SetActive(true);

        fallingCharaAnimator.Play("GachaCharaFalling");
    }


    [System.Serializable]
    private class AnimationParameters
    {
        public enum CutInType
        {
            None = 0,
            BeforeHeroFly,
        }

        public float flyingTime = 0.6f;

        public AnimationCurve flyPositionCurve;
        public AnimationCurve flyPositionCurveFast;
        public AnimationCurve flyScaleCurve;
        public AnimationCurve backgroundScaleCurve;
        public AnimationCurve backgroundPositionCurve;
        public AnimationCurve smokeCameraCurve;

        public float cutInTime = 1f;
        public float heroInsideGachaTime = 1.5f;
        public Vector3 heroInsideGachaSidePosition = new Vector3(200f, 0f, 0f);
    }
}
