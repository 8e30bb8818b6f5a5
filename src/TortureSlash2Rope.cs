/*
 * Lays out sixteen ring-rope sprites, four per side, and bends them toward a point. Init collects
 * each animation's sprite and transform, then gives each side its atlas and idle sprite. It swaps
 * the pole sprites for a fence ring, then sets every rope's length, rotation and idle animation.
 * PullIndividualRope and PullRope stretch and rotate ropes from their own local positions toward a
 * target. Init must run first because it builds the lists those methods index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 拷問スラッシュ2のロープ
/// </summary>
public class TortureSlash2Rope : MonoBehaviour {

    private const string ROPE_DEFAULT_NAME = "idle_1";
    protected const string ROPE_PREFIX_NAME = "idle_";

    private const float ROPE_UD_LEN1 = 620;
    private const float ROPE_UD_LEN2 = 620;
    private const float ROPE_LR_LEN1 = 722;
    private const float ROPE_LR_LEN2 = 705;

    protected const int ROPE_ALL_WIDTH = 40;

    private const float ROPE_UL_POSX1 = -310;
    private const float ROPE_UL_POSY1 = 450;
    private const float ROPE_UR_POSX1 = 310;
    private const float ROPE_UR_POSY1 = 450;
    private const float ROPE_UL_POSX2 = -310;
    private const float ROPE_UL_POSY2 = 440;
    private const float ROPE_UR_POSX2 = 310;
    private const float ROPE_UR_POSY2 = 440;

    private const float ROPE_DL_POSX1 = -310;
    private const float ROPE_DL_POSY1 = -280;
    private const float ROPE_DR_POSX1 = 310;
    private const float ROPE_DR_POSY1 = -280;
    private const float ROPE_DL_POSX2 = -310;
    private const float ROPE_DL_POSY2 = -270;
    private const float ROPE_DR_POSX2 = 310;
    private const float ROPE_DR_POSY2 = -270;

    private const float ROPE_LU_POSX1 = -315;
    private const float ROPE_LU_POSY1 = 443;
    private const float ROPE_LD_POSX1 = -315;
    private const float ROPE_LD_POSY1 = -279;
    private const float ROPE_LU_POSX2 = -305;
    private const float ROPE_LU_POSY2 = 434;
    private const float ROPE_LD_POSX2 = -305;
    private const float ROPE_LD_POSY2 = -271;

    private const float ROPE_RU_POSX1 = 315;
    private const float ROPE_RU_POSY1 = 443;
    private const float ROPE_RD_POSX1 = 315;
    private const float ROPE_RD_POSY1 = -279;
    private const float ROPE_RU_POSX2 = 305;
    private const float ROPE_RU_POSY2 = 434;
    private const float ROPE_RD_POSX2 = 305;
    private const float ROPE_RD_POSY2 = -271;

    private const float ROPE_CON_OFS1 = 10;

    protected const int ROPE_SIDE_CNT = 4;

    private const int ROPE_INP_OFS1 = 15;
    private const int ROPE_INP_OFS2 = 5;

    /// <summary>
    /// Values are grouped by side as side * ROPE_SIDE_CNT + slot: Top is 0-3, Bottom 4-7, Left
    /// 8-11, Right 12-15 and Cnt is 16, matching RopeSide order. ropeAnimation must list at least
    /// 16 ropes in this order.
    /// </summary>
    public enum RopeType {
        TopRope1LT = 0,
        TopRope1RT,
        TopRope2LT,
        TopRope2RT,

        BottomRope1LT = ROPE_SIDE_CNT * 1,
        BottomRope1RT,
        BottomRope2LT,
        BottomRope2RT,

        LeftRope1UP = ROPE_SIDE_CNT * 2,
        LeftRope1DW,
        LeftRope2UP,
        LeftRope2DW,

        RightRope1UP = ROPE_SIDE_CNT * 3,
        RightRope1DW,
        RightRope2UP,
        RightRope2DW,

        Cnt,
    }

    public enum RopeSide {
        Top,
        Bottom,
        Left,
        Right,
    }

    // アニメーションスクリプト群
    [SerializeField]
    protected List<UISpriteAnimation> ropeAnimation;

    [SerializeField]
    protected UISprite PoleLT;
    [SerializeField]
    protected UISprite PoleRT;
    [SerializeField]
    protected UISprite PoleLB;
    [SerializeField]
    protected UISprite PoleRB;

    // スプライトスクリプト群
    protected List<UISprite> ropeSpriteList;

    // トランスフォーム郡
    protected List<Transform> ropeTransform;

    // ロープの長さ
    private static float RopeLength(RopeType type) {
        // Indices under 8 (top and bottom) use the UD lengths, the rest the LR lengths; slots 0-1
        // of a side get length 1 and slots 2-3 length 2, e.g. LeftRope2UP is 10, 10 % 4 = 2, 2 / 2
        // = 1, giving 705.
        if ((int)type < ROPE_SIDE_CNT * 2) {
            if ((int)(type) % ROPE_SIDE_CNT / 2 < 1 ) {
                return ROPE_UD_LEN1;
            } else {
                return ROPE_UD_LEN2;
            }
        } else {
            if ((int)(type) % ROPE_SIDE_CNT / 2 < 1) {
                return ROPE_LR_LEN1;
            } else {
                return ROPE_LR_LEN2;
            }
        }
    }

    private static float RopeRotation( RopeType type ) {
        if ( (int)type < ROPE_SIDE_CNT * 2 ) {
            // Top and bottom ropes turn 90 degrees for even indices and -90 for odd; left and
            // right ropes use 0 and -180, e.g. TopRope1RT is 1, odd, so -90.
            if( (int)( type ) % 2 == 0 ) {
                return 90f;
            } else {
                return -90f;
            }
        } else {
            if( (int)( type ) % 2 == 0 ) {
                return 0f;
            } else {
                return -180f;
            }
        }
    }

    public void Init() {
        this.ropeSpriteList = new List<UISprite>();
        this.ropeTransform = new List<Transform>();

        // Both lists get one entry per animation in the same order, so an enum value indexes all
        // three lists alike.
        this.ropeAnimation.ForEach(obj => {
            this.ropeSpriteList.Add(obj.GetComponent<UISprite>());
            this.ropeTransform.Add(obj.transform);
        });

        // Each call styles the four consecutive sprites starting at that side's first enum value,
        // using the atlas for the given direction.
        this.RopeSideInit( RopeType.TopRope1LT, NIKU_ENUMS.NIKUDIR.UP);
        this.RopeSideInit(RopeType.BottomRope1LT, NIKU_ENUMS.NIKUDIR.DW);
        this.RopeSideInit(RopeType.LeftRope1UP, NIKU_ENUMS.NIKUDIR.LT);
        this.RopeSideInit(RopeType.RightRope1UP, NIKU_ENUMS.NIKUDIR.RT);

        // フェンスロープだったら入れ替える
        if ( RingRope.Instance.IsFenceRope() ) {
            PoleLT.spriteName = "fencering_poleFront_L";
            PoleRT.spriteName = "fencering_poleFront_R";
            PoleLB.spriteName = "fencering_poleBack_L";
            PoleRB.spriteName = "fencering_poleBack_R";
        }

        for ( int i = 0; i < (int)RopeType.Cnt; i++ ) {
            this.ropeSpriteList[i].enabled = true;
            if (i < (int)RopeType.Cnt) {
                // The rope's height is its table length rounded to whole pixels, and its width is
                // kept as it already is.
                this.ropeSpriteList[i].SetDimensions(this.ropeSpriteList[i].width,Mathf.RoundToInt(TortureSlash2Rope.RopeLength((RopeType)i)));
                this.ropeTransform[i].localRotation = Quaternion.Euler(0, 0, TortureSlash2Rope.RopeRotation((RopeType)i));
                // Every rope animation uses the idle_ prefix and is re-enabled and reset.
                this.ropeAnimation[i].namePrefix = TortureSlash2Rope.ROPE_PREFIX_NAME;
                this.ropeAnimation[i].enabled = true;
                this.ropeAnimation[i].Reset();
            }
        }
    }

    private void RopeSideInit( RopeType startParts, NIKU_ENUMS.NIKUDIR ropeDir) {
        for ( int i = 0; i < ROPE_SIDE_CNT; i++ ) {
            UISprite sprite = this.ropeSpriteList[(int)startParts + i];

            sprite.atlas = StageDataManager.Instance.GetRopeAtlas(ropeDir);
            sprite.spriteName = ROPE_DEFAULT_NAME;
            sprite.MakePixelPerfectHeight();
            sprite.enabled = true;

            // 先の方にだけ煙エフェクトつける
            if ( i < 2 ) {
                RopeEffectHelper.SetupKumoParticle(sprite, ropeDir);
            }
        }
    }

    /// <summary>
    /// 一本ずつをIndividual引っ張る
    /// </summary>
    public void PullIndividualRope(RopeType rope, Vector2 targetPos) {
        // The sprite height becomes the distance from the rope's local position to targetPos, so
        // targetPos must be in the same parent space; e.g. from (0,0) to (30,40) the height
        // becomes 50.
        float distance = Vector2.Distance(this.ropeTransform[(int)rope].localPosition, targetPos);
        this.ropeSpriteList[(int)rope].SetDimensions(this.ropeSpriteList[(int)rope].width, Mathf.RoundToInt(distance));

        // ベクトルとる
        Vector2 vec = targetPos - (Vector2)this.ropeTransform[(int)rope].localPosition;
        float angleZ = vec.GetAngle() + 90f;

        this.ropeTransform[(int)rope].localRotation = Quaternion.Euler(0, 0, angleZ);
    }

    /// <summary>
    /// 指定した側を引っ張る
    /// </summary>
    public void PullRope(RopeSide side, Vector2 targetPos) {
        for (int i = 0; i < ROPE_SIDE_CNT; i++) {
            // side * 4 + i visits the four ropes of that side, e.g. Left gives 8 through 11.
            int rope = (int)( side ) * ROPE_SIDE_CNT + i;
            this.PullIndividualRope( (RopeType)( rope ), targetPos);
        }
    }
}
