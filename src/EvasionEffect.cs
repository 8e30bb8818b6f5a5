/*
 * Base for evasion effects that attach a flag effect to the character who evaded. Setup stores the
 * ChrStatus and resets to the start state. FixedUpdate then keeps the flag on the head or body
 * each physics step according to flagFollowType. The Toggle and Animate methods pass through to
 * flagObject. chrStatus is the shared state: members that reach chrBall check IsChrStatusSetUp
 * first, because chrBall reads through it.
 */
using UnityEngine;
using NORVIRIX;

/// <summary>
/// 回避成功時に流れる演出の抽象クラス
/// プレイヤーがアクティブスキルを回避して、キャラにバリアが発生している間流れる演出。
/// </summary>
public abstract class EvasionEffect : AbstractAnimatedObject
{
    /// <summary>
    /// 発射されるまでの間流れるエフェクト用のオブジェクト
    /// </summary>
    [SerializeField]
    protected EvasionFlagEffect flagObject;

    /// <summary>
    /// 旗のオブジェクトが回避しているキャラクターにどのように追従するか
    /// </summary>
    [SerializeField]
    protected FlagFollowType flagFollowType = FlagFollowType.None;

    protected ChrStatus chrStatus;  // 回避したキャラクターのステータス　内部にキャラクタースプライトへの参照がある
    protected bool IsChrStatusSetUp { get { return chrStatus != null; } }
    /// <summary>
    /// Reading this before Setup has stored a ChrStatus dereferences null, so callers guard it with
    /// IsChrStatusSetUp.
    /// </summary>
    protected ChrBall chrBall { get { return chrStatus.chrBall; } }
    
    /// <summary>
    /// 攻撃発射前の旗エフェクトのアニメ中かを判定できるフラグ
    /// </summary>
    public bool IsFlagAnimatingBeforeAttack { get { return flagObject.IsBeforeAttackAnimation; } }

    public enum FlagFollowType
    {
        None,
        Head,
        Body
    }

    /// <summary>
    /// 初期化処理。
    /// </summary>
    /// <param name="_chrStatus"></param>
    public void Setup(ChrStatus _chrStatus)
    {
        chrStatus = _chrStatus;
        // chrStatus is assigned first so that ResetForward, and anything it calls, already sees
        // the new character.
        ResetForward();

        // 攻撃関係の旗オブジェクトの向きに強制上書き指定があれば、
        // 上書いた状態で初期化
        if(flagObject != null)
        {
            // When ForceAnimationDirection(true) returns true, Reset runs so the flag starts over
            // in that forced direction. When it returns false, the flag is left as it is.
            if(flagObject.ForceAnimationDirection(true))
            {
                flagObject.Reset();
            }
        }
    }

    /// <summary>
    /// 追従タイプに従って、旗オブジェクトを回避しているキャラクターに追従させます
    /// </summary>
    public void FixedUpdate()
    {
        switch (flagFollowType)
        {
            case FlagFollowType.Head:
                if (IsChrStatusSetUp)
                {
                    // Copies the localPosition of the sprite's parent, not of the sprite itself,
                    // on every fixed step, so the flag tracks that part as it moves. Before Setup
                    // nothing is moved.
                    Transform headTransform = chrBall.headSprite.gameObject.GetParent().transform;
                    flagObject.transform.localPosition = headTransform.localPosition;
                }
                break;
            case FlagFollowType.Body:
                if (IsChrStatusSetUp)
                {
                    Transform bodyTransform = chrBall.bodySprite.gameObject.GetParent().transform;
                    flagObject.transform.localPosition = bodyTransform.localPosition;
                }
                break;
            case FlagFollowType.None:
            default:
                // do nothing
                break;
        }
    }

    /// <summary>
    /// 回避系エフェクトを発動させる
    /// </summary>
    public void ToggleON()
    {
        // The null check lets effects without a flag object still be toggled.
        if(flagObject != null)
        {
            flagObject.AnimateForward();
        }
    }
	
    /// <summary>
    /// 回避系エフェクトをオフにする
    /// </summary>
    public void ToggleOFF()
    {
        if(flagObject != null)
        {
            flagObject.AnimateReverse();
        }
    }

    /// <summary>
    /// 内部に保持している旗エフェクトのオブジェクトの表示を切り替えます
    /// </summary>
    /// <param name="_isShown"></param>
    public void SetFlagObjectDisplay(bool _isShown)
    {
        // Unlike ToggleON and ToggleOFF, this method and the other flag pass-throughs below need
        // flagObject to be assigned.
        flagObject.SetDisplay(_isShown);
    }

    // 指定したアルファ値で、内部に保持している旗エフェクトのオブジェクトを半透明表示にします
    protected void FlagObjectDisplay(float _alpha)
    {
        flagObject.SetAlpha(_alpha);
    }
    /// <summary>
    /// The caller can yield the returned Coroutine to wait for the flag's pre-attack animation to
    /// finish.
    /// </summary>
    public Coroutine AnimateFlagBeforeAttack()
    {
        return flagObject.AnimateBeforeAttack();
    }
    public Coroutine AnimateFlagAfterAttack()
    {
        return flagObject.AnimateAfterAttack();
    }
    /// <summary>
	/// 旗エフェクトのオブジェクトの攻撃に関わる演出が終了するまで待機する。
	/// 実際に攻撃が来るまで旗の表示を残したい際に便利。攻撃演出のコルーチンの最初に呼ぶと良い。
	/// </summary>
	public Coroutine WaitForAttackRelatedFlagAnimation()
	{
            return flagObject.WaitForAttackRelatedAnimation();
	}

    /// <summary>
    /// ミニキャライラストの表示・非表示切り替え
    /// </summary>
    /// <param name="_isShown"></param>
    protected void SetMiniCharacterDisplay(bool _isShown)
    {
        // Maps the bool to fully opaque or fully transparent; MiniCharacterDisplay also accepts
        // any alpha in between.
        float alpha = _isShown ? 1.0f : 0.0f;
        MiniCharacterDisplay(alpha);
    }
    protected void MiniCharacterDisplay(float _alpha)
    {
        // Before Setup there is no character, so the call does nothing.
        if (IsChrStatusSetUp)
        {
            chrBall.headSprite.alpha = _alpha;
            chrBall.bodySprite.alpha = _alpha;
        }
    }
}
