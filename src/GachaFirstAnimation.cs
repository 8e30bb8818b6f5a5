/*
 * Runs the slingshot stage, where the player drags a capsule downward and releases it to shoot.
 * OnPress and OnDrag record the press state and add drag deltas into pullVector, and Update
 * redraws every frame from that vector, or from zero when not pressed. SetArrowDisplay picks the
 * aimed capsule from the drag angle, and SetRopeCharaDisplay picks one of five rope stages from
 * the downward distance. Releasing beyond PullLengthCanShoot calls onShot with the last aimed
 * target. SetData must run first to choose between the one-capsule friend layout and the
 * three-capsule paid layout.
 */
using UnityEngine;

using System;

using Niku.Models.Data.Response;
using Niku.Models.Data;
using Beltelio;
using Beltelio.Scene;

/// <summary>
/// ガチャ第一アニメーション＋ガチャイニシャル演出
/// </summary>
public class GachaFirstAnimation : BaseScript
{
    #region 定数

    //ゴムパッチン前後の絵の名前
    const string RopeSpriteNameFormat = "GachaRopeAnimation_{0}";

    //発射できる引っ張り距離
    const float PullLengthCanShoot = 100f;

    //引っ張ったときに拡大する
    const float PullMaxSize = 1.2f;

    /// <summary>
    /// Number of pull stages beyond rest: GetPullPower splits PullLengthCanShoot into 25, 50, 75
    /// and 100, and the fully pulled rope uses sprite index 5.
    /// </summary>
    const float MaxStep = 4f;

    /// <summary>
    /// Degrees either side of straight down that still aim at the centre capsule; the same value is
    /// reused as the third stage's character tilt.
    /// </summary>
    const float AngleThreshold = 20f;

    #endregion

    #region View
    /// <summary>
    /// ゴムひも
    /// </summary>
    [SerializeField] UISprite ropeSprite;
    [SerializeField] GameObject characterObj;
    [SerializeField] GameObject characterSprite;
    /// <summary>
    /// 引っ張られているとき
    /// </summary>
    [SerializeField] GameObject characterPullObj;

    /// <summary>
    /// スケーリング伸び縮み基点
    /// </summary>
    [SerializeField] GameObject characterPullObjBase;

    /// <summary>
    /// 引っ張り方向の矢印
    /// </summary>
    [SerializeField] GameObject arrowObj;

    [SerializeField] UISprite[] buttons;
    [SerializeField] GameObject glowButtons;
    /// <summary>
    /// パッチンカプセルを引っ張って飛ばそう
    /// </summary>
    [SerializeField] UISprite hintTextSprite;
    [SerializeField] GameObject hintTextCutinGameObject;
    /// <summary>
    /// ゴムひもを引っ張ろう
    /// </summary>
    [SerializeField] UISprite hintHandSprite;

    /// <summary>
    /// 引っ張られているガチャカプセル
    /// </summary>
    [SerializeField] GameObject friendGachaCapsuleContainer;
    [SerializeField] GameObject paidGachaCapsuleContainer;
    /// <summary>
    /// カットイン演出のヒントアニメーション
    /// </summary>
    [SerializeField] Animator hintText2Animator;
    #endregion

    /// <summary>
    /// 発射したら呼ばれる
    /// </summary>
    public Action<GachaAnimation.ShotTarget> onShot;

    /// <summary>
    /// 友情ガチャ
    /// </summary>
    bool isFriendGacha;
    /// <summary>
    /// ボタンが押されているか
    /// </summary>
    bool isPressed = false;

    bool isPlayingSE = false;

    /// <summary>
    /// 引っ張り量
    /// </summary>
    Vector2 pullVector = Vector2.zero;

    /// <summary>
    /// どのカプセルを狙っているか
    /// </summary>
    GachaAnimation.ShotTarget shotTarget = GachaAnimation.ShotTarget.Center;

    /// <summary>
    /// 引っ張られている割合
    /// </summary>
    float pullPercentage;

    #region MonoBehaviour

    public void Update()
    {
        if (isPressed)
        {
            SetDisplay(pullVector);
        }
        else
        {
            SetDisplay(Vector2.zero);
        }
    }

    #endregion

    #region 公開メソッド

    public void SetData(GachaData gachaData, GachaDrawResponse gachaDrawResponse)
    {
        isFriendGacha = gachaData.gachaTypeEnum == GachaData.Type.Friend;

        // Friend gacha hides the side buttons and uses the single-button art; buttons needs at
        // least three entries.
        buttons[0].cachedGameObject.SetActive(!isFriendGacha);
        buttons[1].spriteName = isFriendGacha ? "img_gacha_button_01" : "img_gacha_button_center_01";
        buttons[2].cachedGameObject.SetActive(!isFriendGacha);
        glowButtons.SetActive(!isFriendGacha);

        //カットイン演出ヒントUIに切替
        var isCutin = (gachaDrawResponse.decisionEffect == GachaDrawResponse.DecisionEffect.Cutin);
        // The cut-in branch leaves hintHandSprite as it was; only the plain branch turns it on.
        if(isCutin == true) {
            hintTextCutinGameObject.SetActive(true);
            hintText2Animator.Play("GachaHintTextAnimation");
            hintTextSprite.gameObject.SetActive(false);
        } else {
            //カットイン演出ではない場合、従来のヒントUIを表示
            hintTextCutinGameObject.SetActive(false);
            hintTextSprite.gameObject.SetActive(true);
            hintTextSprite.spriteName = isFriendGacha ? "txt_shoot02" : "txt_shoot01";
            hintTextSprite.MakePixelPerfect();
            hintHandSprite.enabled = true;
        }

        friendGachaCapsuleContainer.SetActive(isFriendGacha);
        paidGachaCapsuleContainer.SetActive(!isFriendGacha);
    }

    #endregion

    #region プライベートメソッド

    /// <summary>
    /// ひっばっている状態に応じてゴムひもと人にアニメーションさせる。
    /// </summary>
    /// <param name="pullVector"></param>
    void SetDisplay(Vector2 pullVector)
    {
        SetArrowDisplay(pullVector);
        SetRopeCharaDisplay(pullVector);
    }

    void SetArrowDisplay(Vector2 pullVector)
    {
        arrowObj.SetActive(isPressed);
        if(isPressed)
        {
            var arrowScale = 1f;
            //狙いの角度 (度単位)
            var angle = (Mathf.Atan2(
                pullVector.y,
                pullVector.x) + 1.5707964f) * 57.29578f;
            // The angle is measured from straight down: a pull of (50, -100) gives atan2 of about
            // -63.4 degrees plus 90, so 26.6, which exceeds AngleThreshold and aims Left; (-50,
            // -100) gives -26.6 and aims Right.
            var yRotation = 0f;

            
            // Friend gacha aims at the centre whatever the angle.
            if (isFriendGacha)
            {
                arrowScale = 1.05f;
                yRotation = 0f;
                this.shotTarget = GachaAnimation.ShotTarget.Center;
            }
            else if(angle > AngleThreshold)
            {
                arrowScale = 0.95f;
                yRotation = 4.75f;
                this.shotTarget = GachaAnimation.ShotTarget.Left;
            }
            else if (angle < -AngleThreshold)
            {
                arrowScale = 0.95f;
                yRotation = -4.75f;
                this.shotTarget = GachaAnimation.ShotTarget.Right;
            }
            else 
            {
                arrowScale = 1.05f;
                yRotation = 0f;
                this.shotTarget = GachaAnimation.ShotTarget.Center;
            }

            // Only downward pull grows the arrow: y = -50 at the centre gives 0.2 + 1.05 × 0.5 =
            // 0.725, and upward drags stay at 0.2.
            var pullAmount = Mathf.Clamp(-pullVector.y, 0, PullLengthCanShoot);
            var ySize = 0.2f + arrowScale * (pullAmount / PullLengthCanShoot);

            this.arrowObj.transform.localScale
                = new Vector3(1, ySize, 1);
            this.arrowObj.transform.localRotation
                = Quaternion.Euler(0, 0, yRotation);
        }
    }

    float GetPullPower(int step)
    {
        // Steps 1 to 4 give 25, 50, 75 and 100 units of pull.
        var power = PullLengthCanShoot * step / MaxStep;
        return power;
    }

    void SetRopeCharaDisplay(Vector2 pullVector)
    {
        var chaSpriteIndex = 1;
        var chaSpriteAngle = 0f;

        // Stages are checked from the deepest down, so the first match wins: y = -60 passes -50
        // but not -75 and lands in stage 3 with pullPercentage 0.5.
        if (pullVector.y < -GetPullPower(4))
        {
            //最大まで引っ張った
            chaSpriteIndex = (int)MaxStep + 1;
            //キャラの傾斜
            chaSpriteAngle = 30;
            pullPercentage = 1f;
        }
        else if (pullVector.y < -GetPullPower(3))
        {
            chaSpriteIndex = 4;
            chaSpriteAngle = 25;
            pullPercentage = 0.75f;
        }
        else if (pullVector.y < -GetPullPower(2))
        {
            chaSpriteIndex = 3;
            chaSpriteAngle = AngleThreshold;
            pullPercentage = 0.5f;
        }
        else if (pullVector.y < -GetPullPower(1))
        {
            chaSpriteIndex = 2;
            chaSpriteAngle = 15f;
            pullPercentage = 0.25f;
        }
        else
        {
            //プルアップしていない状態
            chaSpriteIndex = 1;
            chaSpriteAngle = 0f;
            pullPercentage = 0;
        }


        ropeSprite.spriteName
            = string.Format(RopeSpriteNameFormat, chaSpriteIndex);
        characterSprite.transform.localRotation = Quaternion.Euler(chaSpriteAngle, 0, 0);

        //キャラを引っ張る量
        var characterPullScaleAmount = PullLengthCanShoot * pullPercentage;
        //引っ張りに応じた拡大率
        var scaleValue = 1f + (PullMaxSize - 1.0f) * pullPercentage;
        // For stage 3 the pull offset is 100 × 0.5 = 50 and the scale is 1 + 0.2 × 0.5 = 1.1; at
        // rest they are zero and 1, and the plain character is shown instead.
        var isPullUp = characterPullScaleAmount > 0;

        characterPullObj.SetActive(isPullUp);
        characterObj.SetActive(!isPullUp);
        if (isPullUp)
        {
            // Called on each frame the rope is pulled, and StopLoopSE on each frame it rests.
            Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_108);
            characterPullObj.transform.localPosition
                = Vector3.down * characterPullScaleAmount;
            this.characterPullObjBase.transform.localScale
                = Vector3.one * scaleValue;
        }
        else
        {
            Singleton<SoundManagerUI>.Instance.StopLoopSE();

            this.characterObj.transform.localPosition = Vector3.down * characterPullScaleAmount;
            this.characterPullObjBase.transform.localScale = Vector3.one;
        }
    }

    public void OnPress(bool isPressed)
    {
        this.isPressed = isPressed;
        isPlayingSE = false;
        if (isPressed)
        {
            this.hintHandSprite.enabled = false;
        }
        else
        {
            this.hintHandSprite.enabled = true;
            // Uses the same strict limit as the deepest rope stage, and the target is the one
            // SetArrowDisplay last chose while pressed.
            if (this.pullVector.y < -PullLengthCanShoot)
            {
                Singleton<SoundManagerUI>.Instance.StopLoopSE();

                this.onShot.Call(this.shotTarget);
            }
        }
        // Cleared on both press and release, so each drag starts from zero and Update draws the
        // rest pose after release.
        this.pullVector = Vector2.zero;
    }

    public void OnDrag(Vector2 delta)
    {
        if (!isPlayingSE)
        {
            isPlayingSE = true;
        }
        // Deltas accumulate, so only the net movement since the press counts.
        this.pullVector += delta;
    }

    #endregion
}
