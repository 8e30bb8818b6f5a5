/*
 * Controls a robot figure made of a body sprite, a two-part mask, chain arms with punch ends and
 * smoke particles, each part on its own panel. Init puts it into a fixed starting state. Callers
 * then swap the body sprite, open the mask by a 0 to 1 value, stretch each chain toward a target
 * and turn the punches. SetRenderQueueAroundEnemy sets all five panel queues at once so the parts
 * layer in front of or behind an enemy.
 */
using UnityEngine;

public class MechaKinnikuman : MonoBehaviour {
    /// <summary>
    /// Distance in local units that each mask half slides outward when the mask is fully open.
    /// </summary>
    [SerializeField]
    protected float MaximumOpenX = 78f;
    [SerializeField]
    protected ParticleSystemAdapter SmokeParticles;
    [SerializeField]
    protected string ArmoredBodyName = "stay_body_01";
    [SerializeField]
    protected string RealBodyName = "stay_body_02";
    [SerializeField]
    protected string NoGauntletName = "stay_body_03";
    [SerializeField]
    protected UISprite BodySprite;
    [SerializeField]
    protected UIPanel BodyPanel;

    [SerializeField]
    protected GameObject Mask;
    [SerializeField]
    protected Transform LeftMask;
    [SerializeField]
    protected Transform RightMask;

    [SerializeField]
    protected Transform LeftArmTransform;
    [SerializeField]
    protected UIPanel LeftArmPanel;
    [SerializeField]
    protected GameObject ArmsObject;
    [SerializeField]
    protected Transform RightArmTransform;
    [SerializeField]
    protected UIPanel RightArmPanel;
    /// <summary>
    /// Vertical offset of the arm anchor from startPos, in local units; it is divided by worldScale
    /// before being added to world-space positions.
    /// </summary>
    [SerializeField]
    protected float ArmHeight = -50;
    [SerializeField]
    protected UISprite LeftChainSprite;
    [SerializeField]
    protected UISprite RightChainSprite;

    [SerializeField]
    protected Transform LeftPunchTransform;
    [SerializeField]
    protected UIPanel LeftPunchPanel;
    [SerializeField]
    protected Transform RightPunchTransform;
    [SerializeField]
    protected UIPanel RightPunchPanel;

    public int BodyRenderQueue {
        get { return BodyPanel.startingRenderQueue; }
        set {
            // Each queue setter switches its panel to StartAt mode before assigning the starting
            // queue; the getter returns the stored value.
            BodyPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            BodyPanel.startingRenderQueue = value;
        }
    }
    public int LeftArmRenderQueue {
        get { return LeftArmPanel.startingRenderQueue; }
        set {
            LeftArmPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            LeftArmPanel.startingRenderQueue = value;
        }
    }
    public int RightArmRenderQueue {
        get { return RightArmPanel.startingRenderQueue; }
        set {
            RightArmPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            RightArmPanel.startingRenderQueue = value;
        }
    }
    public int LeftPunchRenderQueue {
        get { return LeftPunchPanel.startingRenderQueue; }
        set {
            LeftPunchPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            LeftPunchPanel.startingRenderQueue = value;
        }
    }
    public int RightPunchRenderQueue {
        get { return RightPunchPanel.startingRenderQueue; }
        set {
            RightPunchPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            RightPunchPanel.startingRenderQueue = value;
        }
    }

    public enum BodyType {
        Armored, Maskless, Gauntletless
    }

    /// <summary>
    /// ロボットくんの初期化
    /// </summary>
    public void Init() {
        // This order leaves the armored body shown, smoke stopped, arms and mask hidden, punch
        // angles at zero and the mask closed.
        SwapBodySprite();
        SmokeOff();
        ShowArms(false);
        ShowMask(false);
        ResetArmAngles();
        SetMaskOpenValue(0f);
    }

    /// <summary>
    /// 煙のActivate
    /// </summary>
    public void SmokeOn() {
        SmokeParticles.ForEach(smokePS => smokePS.Play());
    }

    /// <summary>
    /// 煙のInactivate
    /// </summary>
    public void SmokeOff() {
        SmokeParticles.ForEach(smokePS => smokePS.Stop());
    }

    /// <summary>
    /// 腕を表示
    /// </summary>
    public void ShowArms(bool show) {
        ArmsObject.SetActive(show);
    }

    /// <summary>
    /// マスクを表示
    /// </summary>
    public void ShowMask(bool show) {
        Mask.SetActive(show);
    }

    /// <summary>
    /// マスクの開き度を設定
    /// </summary>
    /// <param name="openValue">(0)閉まってる ～ (1)完全開いてる(MaximumOpenX)</param>
    public void SetMaskOpenValue(float openValue) {
        // Out-of-range values are clamped, so 1.5 behaves like 1. With MaximumOpenX 78 and
        // openValue 0.5, the left half moves to x 39 and the right half to x -39, and both shrink
        // to 0.75 horizontal scale.
        openValue = Mathf.Clamp(openValue, 0f, 1f);

        LeftMask.localPosition = Vector2.right * MaximumOpenX * openValue;
        LeftMask.localScale = new Vector2(1 - 0.5f * openValue, 1f);

        RightMask.localPosition = Vector2.left * MaximumOpenX * openValue;
        RightMask.localScale = new Vector2(1 - 0.5f * openValue, 1f);
    }

    /// <summary>
    /// ロボくんのボディを取り替える
    /// </summary>
    public void SwapBodySprite(BodyType bodyType = BodyType.Armored) {
        switch (bodyType) {
            case BodyType.Armored:
                BodySprite.spriteName = ArmoredBodyName;
                break;
            // Maskless uses RealBodyName; a value outside the three cases leaves the sprite
            // unchanged.
            case BodyType.Maskless:
                BodySprite.spriteName = RealBodyName;
                break;
            case BodyType.Gauntletless:
                BodySprite.spriteName = NoGauntletName;
                break;
        }
    }
    
    /// <summary>
    /// 左腕（チェーン）をのばす
    /// </summary>
    /// <param name="startPos">始点（ひとまずロボくんのrootPos）</param>
    /// <param name="targetPos">終点（プレイヤーの座標）</param>
    public void ExtendLeftArm(Vector2 startPos, Vector2 targetPos, float worldScale = 1f) {
        Vector2 armAnchor = startPos + Vector2.up * ArmHeight / worldScale;
        // The chain width is the world distance converted to local units by multiplying by
        // worldScale, minus cos(angle) times 90. A chain at 0 degrees loses 90, one at 90 degrees
        // loses nothing, and one at 180 degrees gains 90. Distance 300 at scale 1 and angle 0
        // gives a width of 210.
        float angle = (targetPos - armAnchor).GetAngleZ();
        
        // チェーンの長さ（各調整値はローカルスケール）
        float chainWidth = Vector2.Distance(armAnchor, targetPos) * worldScale - Mathf.Cos(Mathf.Abs(angle * Mathf.Deg2Rad)) * 90f;

        LeftArmTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
        LeftChainSprite.width = Mathf.RoundToInt(chainWidth);
    }
    
    /// <summary>
    /// 右腕（チェーン）をのばす
    /// </summary>
    /// <param name="startPos">始点（ひとまずロボくんのrootPos）</param>
    /// <param name="targetPos">終点（プレイヤーの座標）</param>
    public void ExtendRightArm(Vector2 startPos, Vector2 targetPos, float worldScale = 1f) {
        Vector2 armAnchor = startPos + Vector2.up * ArmHeight / worldScale;
        // Mirrors the left arm by using 180 minus the absolute angle, so here a chain at 180
        // degrees loses 90 and one at 0 degrees gains 90. At 90 degrees both arms keep the full
        // distance.
        float angle = (targetPos - armAnchor).GetAngleZ();

        // チェーンの長さ（各調整値はローカルスケール）
        float chainWidth = Vector2.Distance(armAnchor, targetPos) * worldScale - Mathf.Cos((180 - Mathf.Abs(angle)) * Mathf.Deg2Rad) * 90f;

        RightArmTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
        RightChainSprite.width = Mathf.RoundToInt(chainWidth);
    }

    /// <summary>
    /// 左パンチの角度を変える
    /// </summary>
    public void SetLeftPunchAngle(float angle) {
        LeftPunchTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
    }

    /// <summary>
    /// 右パンチの角度を変える
    /// </summary>
    public void SetRightPunchAngle(float angle) {
        RightPunchTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
    }

    /// <summary>
    /// 腕の角度をリセットする
    /// </summary>
    public void ResetArmAngles() {
        // Resets only the punch rotations; the arm rotations set by the Extend methods are left as
        // they are.
        LeftPunchTransform.localRotation = Quaternion.Euler(Vector3.zero);
        RightPunchTransform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// 敵キャラに合わせてRenderQueueをずらす
    /// </summary>
    public void SetRenderQueueAroundEnemy(int enemyRenderQueue, bool leftSideEnemy) {
        // With an enemy queue of 3000 and leftSideEnemy true, the queues are right punch 3015,
        // left punch 3010, left arm 3005, right arm 2995 and body 2990. The punches and the body
        // keep their offsets either way; only the two arms swap sides of the enemy.
        RightPunchRenderQueue = enemyRenderQueue + 15;
        LeftPunchRenderQueue = enemyRenderQueue + 10;

        RightArmRenderQueue = enemyRenderQueue + (leftSideEnemy ? -5 : 5);
        LeftArmRenderQueue = enemyRenderQueue + (leftSideEnemy ? 5 : -5);
        BodyRenderQueue = enemyRenderQueue - 10;
    }

}
