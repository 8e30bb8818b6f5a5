/*
 * Draws and animates the ropes around a ring. There are sixteen rope halves, four per side, each
 * pair anchored at opposite ends of one rope, plus four corner poles, all indexed by KUMO_PARTS.
 * SetupKumoRope has to run first: it assigns atlases and idle sprites, sizes and turns every half
 * from the static tables, and raises the draw priority of gimmick objects. ClearKumoRope, also run
 * on destroy, restores those priorities. PullKumoRope stretches one side's halves toward a point,
 * while BoundKumoRope and BoundOneKumoRope start coroutines that reset halves to rest, play a
 * frame-by-frame bounce and hand back to the idle animation, with _RopeBoundF raised meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

using Niku.Models;
using Niku.Models.Data;

public class KumoRope : MonoBehaviour
{
    /// <summary>
    /// Index into the serialized arrays. Sides run top, bottom, left, right with four entries each,
    /// so a half's side is index / 4, and even indices are the ...LT halves while odd ones are the
    /// ...RT halves. The poles follow the ropes, so CNT (20) is the sprite count.
    /// </summary>
    public enum KUMO_PARTS
    {
        TopRope1LT = 0,
        TopRope1RT,
        TopRope2LT,
        TopRope2RT,
        BottomRope1LT,
        BottomRope1RT,
        BottomRope2LT,
        BottomRope2RT,
        LeftRope1LT,
        LeftRope1RT,
        LeftRope2LT,
        LeftRope2RT,
        RightRope1LT,
        RightRope1RT,
        RightRope2LT,
        RightRope2RT,

        LeftTopPole,
        RightTopPole,
        LeftBottomPole,
        RightBottomPole,

        CNT
    };

    /// <summary>
    /// Value 16, the number of rope halves; tables sized by it leave out the four poles.
    /// </summary>
    protected const int ROPE_CNT = (int)KumoRope.KUMO_PARTS.LeftTopPole;
    /// <summary>
    /// The lengths equal the spans between paired anchors: 310 - (-310) = 620, left/right rope 1
    /// 443 - (-279) = 722, rope 2 434 - (-271) = 705. At rest each half therefore reaches all the
    /// way to the opposite anchor.
    /// </summary>
    private const float ROPE_UD_LEN1 = 620f;
    private const float ROPE_UD_LEN2 = 620f;
    private const float ROPE_LR_LEN1 = 722f;
    private const float ROPE_LR_LEN2 = 705f;
    private const float ROPE_UL_POSX1 = -310f;
    private const float ROPE_UL_POSY1 = 450f;
    private const float ROPE_UR_POSX1 = 310f;
    private const float ROPE_UR_POSY1 = 450f;
    private const float ROPE_UL_POSX2 = -310f;
    private const float ROPE_UL_POSY2 = 440f;
    private const float ROPE_UR_POSX2 = 310f;
    private const float ROPE_UR_POSY2 = 440f;
    private const float ROPE_DL_POSX1 = -310f;
    private const float ROPE_DL_POSY1 = -280f;
    private const float ROPE_DR_POSX1 = 310f;
    private const float ROPE_DR_POSY1 = -280f;
    private const float ROPE_DL_POSX2 = -310f;
    private const float ROPE_DL_POSY2 = -270f;
    private const float ROPE_DR_POSX2 = 310f;
    private const float ROPE_DR_POSY2 = -270f;
    private const float ROPE_LU_POSX1 = -315f;
    private const float ROPE_LU_POSY1 = 443f;
    private const float ROPE_LD_POSX1 = -315f;
    private const float ROPE_LD_POSY1 = -279f;
    private const float ROPE_LU_POSX2 = -305f;
    private const float ROPE_LU_POSY2 = 434f;
    private const float ROPE_LD_POSX2 = -305f;
    private const float ROPE_LD_POSY2 = -271f;
    private const float ROPE_RU_POSX1 = 315f;
    private const float ROPE_RU_POSY1 = 443f;
    private const float ROPE_RD_POSX1 = 315f;
    private const float ROPE_RD_POSY1 = -279f;
    private const float ROPE_RU_POSX2 = 305f;
    private const float ROPE_RU_POSY2 = 434f;
    private const float ROPE_RD_POSX2 = 305f;
    private const float ROPE_RD_POSY2 = -271f;
    /// <summary>
    /// Only used to build ROPE_INP_OFS1 = 10 + 5 = 15.
    /// </summary>
    private const float ROPE_CON_OFS1 = 10f;
    /// <summary>
    /// Pivot point of each rope half in KUMO_PARTS order. _PullKumoRopeSUB measures distance and
    /// angle from here to the pull point.
    /// </summary>
    public static Vector2[] KumoRopePos = new Vector2[ROPE_CNT]
    {
        new Vector2(KumoRope.ROPE_UL_POSX1, KumoRope.ROPE_UL_POSY1),
        new Vector2(KumoRope.ROPE_UR_POSX1, KumoRope.ROPE_UR_POSY1),
        new Vector2(KumoRope.ROPE_UL_POSX2, KumoRope.ROPE_UL_POSY2),
        new Vector2(KumoRope.ROPE_UR_POSX2, KumoRope.ROPE_UR_POSY2),
        new Vector2(KumoRope.ROPE_DL_POSX1, KumoRope.ROPE_DL_POSY1),
        new Vector2(KumoRope.ROPE_DR_POSX1, KumoRope.ROPE_DR_POSY1),
        new Vector2(KumoRope.ROPE_DL_POSX2, KumoRope.ROPE_DL_POSY2),
        new Vector2(KumoRope.ROPE_DR_POSX2, KumoRope.ROPE_DR_POSY2),
        new Vector2(KumoRope.ROPE_LU_POSX1, KumoRope.ROPE_LU_POSY1),
        new Vector2(KumoRope.ROPE_LD_POSX1, KumoRope.ROPE_LD_POSY1),
        new Vector2(KumoRope.ROPE_LU_POSX2, KumoRope.ROPE_LU_POSY2),
        new Vector2(KumoRope.ROPE_LD_POSX2, KumoRope.ROPE_LD_POSY2),
        new Vector2(KumoRope.ROPE_RU_POSX1, KumoRope.ROPE_RU_POSY1),
        new Vector2(KumoRope.ROPE_RD_POSX1, KumoRope.ROPE_RD_POSY1),
        new Vector2(KumoRope.ROPE_RU_POSX2, KumoRope.ROPE_RU_POSY2),
        new Vector2(KumoRope.ROPE_RD_POSX2, KumoRope.ROPE_RD_POSY2)
    };
    /// <summary>
    /// Offset added to the pull position per half, pointing outward for the side (top +y, bottom
    /// -y, left -x, right +x). Rope 1 gets 15 and rope 2 gets 5, so at the pull point rope 1 stays
    /// 10 units outside rope 2, matching the 10-unit gap between their anchors (450 vs 440, -315 vs
    /// -305).
    /// </summary>
    public static Vector2[] KumoRopInpOfs = new Vector2[ROPE_CNT]
    {
        /*Tu*/   new Vector2(0.0f, ROPE_INP_OFS1),
        /*Tu*/  new Vector2(0.0f, ROPE_INP_OFS1),
        /*Tu*/  new Vector2(0.0f, 5.0f),
        /*Tu*/  new Vector2(0.0f, 5.0f),
        /*Td*/  new Vector2(0.0f, -ROPE_INP_OFS1),
        /*Td*/  new Vector2(0.0f, -ROPE_INP_OFS1),
        /*Td*/  new Vector2(0.0f, -5.0f),
        /*Td*/  new Vector2(0.0f, -5.0f),
        /*Lu*/  new Vector2(-ROPE_INP_OFS1, 0.0f),
        /*Lu*/  new Vector2(-ROPE_INP_OFS1, 0.0f),
        /*Lu*/  new Vector2(-5.0f, 0.0f),
        /*Lu*/  new Vector2(-5.0f, 0.0f),
        /*Ru*/  new Vector2(ROPE_INP_OFS1, 0.0f),
        /*Ru*/  new Vector2(ROPE_INP_OFS1, 0.0f),
        /*Ru*/  new Vector2(5.0f, 0.0f),
        /*Ru*/  new Vector2(5.0f, 0.0f)
    };
    /// <summary>
    /// Rest height of each half, applied by SetupKumoRope and again when a bounce resets the shown
    /// halves.
    /// </summary>
    public static int[] KumoRopeLen = new int[ROPE_CNT]
    {
        (int)KumoRope.ROPE_UD_LEN1,
        (int)KumoRope.ROPE_UD_LEN1,
        (int)KumoRope.ROPE_UD_LEN2,
        (int)KumoRope.ROPE_UD_LEN2,
        (int)KumoRope.ROPE_UD_LEN2,
        (int)KumoRope.ROPE_UD_LEN2,
        (int)KumoRope.ROPE_UD_LEN2,
        (int)KumoRope.ROPE_UD_LEN2,
        (int)KumoRope.ROPE_LR_LEN1,
        (int)KumoRope.ROPE_LR_LEN1,
        (int)KumoRope.ROPE_LR_LEN2,
        (int)KumoRope.ROPE_LR_LEN2,
        (int)KumoRope.ROPE_LR_LEN1,
        (int)KumoRope.ROPE_LR_LEN1,
        (int)KumoRope.ROPE_LR_LEN2,
        (int)KumoRope.ROPE_LR_LEN2
    };
    /// <summary>
    /// Rest z rotation in degrees. Each LT/RT pair differs by 180 (90/-90, 0/-180), so the two
    /// halves of a rope point toward each other from opposite ends.
    /// </summary>
    public static float[] KumoRopeRot = new float[ROPE_CNT]
    {
        90f,
        -90f,
        90f,
        -90f,
        90f,
        -90f,
        90f,
        -90f,
        0.0f,
        -180f,
        0.0f,
        -180f,
        0.0f,
        -180f,
        0.0f,
        -180f
    };
    /// <summary>
    /// Prefix that makes UISpriteAnimation cycle the idle frames; ROPE_DEFAULT_NAME is the static
    /// sprite set before that starts.
    /// </summary>
    protected const string ROPE_PREFIX_NAME = "idle_";
    private const string ROPE_DEFAULT_NAME = "idle_1";
    /// <summary>
    /// Halves per side; the side loops step this many parts forward from a side's first part.
    /// </summary>
    protected const int ROPE_SIDE_CNT = 4;
    private const int ROPE_INP_OFS1 = (int)ROPE_CON_OFS1 + 5;
    private const int ROPE_INP_OFS2 = 5;
    /// <summary>
    /// Set when a bounce coroutine starts and cleared when it finishes.
    /// </summary>
    protected bool _RopeBoundF = false;

    /// <summary>
    /// These arrays must follow KUMO_PARTS order. SetupKumoRope indexes all 20 sprites and the
    /// first 16 animations and transforms without bounds checks.
    /// </summary>
    [SerializeField]
    protected UISprite[] G_RopeSpr;
    [SerializeField]
    protected UISpriteAnimation[] G_RopeAnm;
    [SerializeField]
    protected Transform[] G_RopeTrn;

    /// <summary>
    /// Gimmick objects whose priority SetupKumoRope raised, kept so ClearKumoRope can set them back
    /// and then empty the list.
    /// </summary>
    private List<RingExObj> ExObjList = new List<RingExObj>();

    void OnDestroy()
    {
        // Restores gimmick priorities and hides the sprites so nothing stays raised after this
        // object is gone.
        ClearKumoRope();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Must run before pulls or bounces, because it gives every half its atlas, rest length,
    /// rotation and running idle animation.
    /// </summary>
    public void SetupKumoRope()
    {
        // Each call covers four consecutive parts starting at the side's first half. It must come
        // before the sizing loop below, whose SetDimensions overrides the MakePixelPerfectHeight
        // result.
        RopeSideInit(KUMO_PARTS.TopRope1LT, NIKU_ENUMS.NIKUDIR.UP);
        RopeSideInit(KUMO_PARTS.BottomRope1LT, NIKU_ENUMS.NIKUDIR.DW);
        RopeSideInit(KUMO_PARTS.LeftRope1LT, NIKU_ENUMS.NIKUDIR.LT);
        RopeSideInit(KUMO_PARTS.RightRope1LT, NIKU_ENUMS.NIKUDIR.RT);

        // On a fence ring the pole sprites are renamed; otherwise they keep whatever name they
        // already had.
        if (RingRope.Instance.IsFenceRope())
        {
            G_RopeSpr[(int)KUMO_PARTS.LeftTopPole].spriteName = "fencering_poleFront_L";
            G_RopeSpr[(int)KUMO_PARTS.RightTopPole].spriteName = "fencering_poleFront_R";
            G_RopeSpr[(int)KUMO_PARTS.LeftBottomPole].spriteName = "fencering_poleBack_L";
            G_RopeSpr[(int)KUMO_PARTS.RightBottomPole].spriteName = "fencering_poleBack_R";
        }

        ExObjList = RingExObjManager.GetActieExObjList();
        if (ExObjList.Count > 0)
        {
            foreach (RingExObj exobj in ExObjList)
            {
                // Only PopEnemyGimmick objects get 3510/540; ClearKumoRope sets the same objects
                // back to 3110/20.
                if (exobj.G_ObjType == EnemyTrapData.Type.PopEnemyGimmick)
                {
                    //さわれる判定用オブジェクト
                    exobj.SetFixPriority(3510, 540);
                }
            }
        }

        // Enables all 20 sprites, but only the 16 rope halves get a length, rotation and
        // animation; poles are just shown.
        for (int i = 0; i < (int)KUMO_PARTS.CNT; i++)
        {
            G_RopeSpr[i].enabled = true;
            if (i < ROPE_CNT)
            {
                G_RopeSpr[i].SetDimensions(G_RopeSpr[i].width, KumoRopeLen[i]);
                G_RopeTrn[i].localRotation = Quaternion.Euler(0.0f, 0.0f, KumoRopeRot[i]);

                G_RopeAnm[i].namePrefix = ROPE_PREFIX_NAME;
                G_RopeAnm[i].enabled = true;
                // Restarts the idle cycle for the freshly reset half.
                G_RopeAnm[i].Reset();
            }
        }
    }

    /// <summary>
    /// Prepares the four halves of one side with that side's atlas. Only the first two, rope 1's
    /// pair, get particle setup.
    /// </summary>
    private void RopeSideInit(KUMO_PARTS startParts, NIKU_ENUMS.NIKUDIR ropeDir)
    {
        for (int i = 0; i < ROPE_SIDE_CNT; i++)
        {
            UISprite tmp = G_RopeSpr[(int)startParts + i];

            tmp.atlas = StageDataManager.Instance.GetRopeAtlas(ropeDir);
            tmp.spriteName = ROPE_DEFAULT_NAME;
            tmp.MakePixelPerfectHeight();
            tmp.enabled = true;

            if (i < 2)
            {
                RopeEffectHelper.SetupKumoParticle(tmp, ropeDir);
            }
        }
    }

    /// <summary>
    /// Safe to call twice: the list is emptied after the priority reset, so a second call skips it.
    /// </summary>
    public void ClearKumoRope()
    {
        if (ExObjList.Count > 0)
        {
            foreach (RingExObj exobj in ExObjList)
            {
                if (exobj.G_ObjType == EnemyTrapData.Type.PopEnemyGimmick)
                {
                    exobj.SetFixPriority(3110, 20);
                }
            }
        }
        ExObjList.Clear();

        for (int i = 0; i < (int)KUMO_PARTS.CNT; i++)
        {
            // The guard lets this run from OnDestroy even when the sprite array is unset or
            // shorter than CNT.
            if (G_RopeSpr != null && G_RopeSpr.Length > i)
            {
                G_RopeSpr[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Maps a direction to the first half of that side; directions other than the four listed do
    /// nothing.
    /// </summary>
    public void PullKumoRope(NIKU_ENUMS.NIKUDIR _dir, Vector2 _pos)
    {
        switch (_dir)
        {
            case NIKU_ENUMS.NIKUDIR.UP:
                _PullKumoRopeSUB(_pos, (int)KUMO_PARTS.TopRope1LT);
                break;
            case NIKU_ENUMS.NIKUDIR.DW:
                _PullKumoRopeSUB(_pos, (int)KUMO_PARTS.BottomRope1LT);
                break;
            case NIKU_ENUMS.NIKUDIR.LT:
                _PullKumoRopeSUB(_pos, (int)KUMO_PARTS.LeftRope1LT);
                break;
            case NIKU_ENUMS.NIKUDIR.RT:
                _PullKumoRopeSUB(_pos, (int)KUMO_PARTS.RightRope1LT);
                break;
        }
    }

    /// <summary>
    /// Points the four halves starting at _id at _pos plus each half's outward offset. For UP with
    /// _pos (0, 600), half 0 aims at (0, 615) from (-310, 450): the distance is sqrt(310² + 165²) ≈
    /// 351.2, so its height becomes 351. Half 1 gets the same length from (310, 450), so the rope
    /// bends into a V at the point.
    /// </summary>
    private void _PullKumoRopeSUB(Vector2 _pos, int _id)
    {
        double l = 0;
        double r = 0;
        Vector2 tmp;

        for (int i = 0; i < ROPE_SIDE_CNT; i++)
        {
            tmp = new Vector2(_pos.x + KumoRopInpOfs[_id].x, _pos.y + KumoRopInpOfs[_id].y);
            l = NikuMath.GetPoint2Dist(KumoRopePos[_id], tmp);
            // 90 is added to the angle from NikuMath.GetPoint2Ang before it is used as the z
            // rotation.
            r = NikuMath.GetPoint2Ang(KumoRopePos[_id], tmp) + 90.0;
            G_RopeTrn[_id].localRotation = Quaternion.Euler(0.0f, 0.0f, (float)r);

            G_RopeSpr[_id].SetDimensions(G_RopeSpr[_id].width, (int)l);
            // Advancing _id moves the offset, anchor, transform and sprite to the next half
            // together.
            ++_id;
        }
    }

    /// <summary>
    /// Bounces every side at once; the flag is raised before the coroutine's first frame runs.
    /// </summary>
    public void BoundKumoRope()
    {
        _RopeBoundF = true;
        StartCoroutine(_BoundKumoRopeSUB());
    }

    private IEnumerator _BoundKumoRopeSUB()
    {
        int ii;

        // Even halves are hidden and their children destroyed. Odd halves are shown at full rest
        // length and rotation, so one half draws each whole rope during the bounce.
        for (ii = 0; ii < ROPE_CNT; ii++)
        {
            if ((ii & 1) == 0)
            {
                G_RopeSpr[ii].enabled = false;
                G_RopeSpr[ii].transform.DestroyAllChildren();
            }
            else
            {
                G_RopeSpr[ii].enabled = true;
                // The idle animation is turned off so it cannot replace the bounce sprite names
                // set below.
                G_RopeAnm[ii].enabled = false;
                G_RopeSpr[ii].SetDimensions(G_RopeSpr[ii].width, KumoRopeLen[ii]);
                G_RopeTrn[ii].localRotation = Quaternion.Euler(0, 0, KumoRopeRot[ii]);
            }
        }

        // Per-half bounce state. Only odd entries ever run, and a wait of 0 makes the first frame
        // show on the first pass.
        bool[] anmexec = new bool[ROPE_CNT];
        int[] anmstep = new int[ROPE_CNT];
        float[] anmwait = new float[ROPE_CNT];
        int ropedir = 0;
        bool anmloop = true;

        for (ii = 0; ii < ROPE_CNT; ii++)
        {
            if ((ii & 1) == 0)
            {
                anmexec[ii] = false;
            }
            else
            {
                anmexec[ii] = true;
                anmstep[ii] = 0;
                anmwait[ii] = 0;
            }
        }

        while (anmloop == true)
        {
            for (ii = 0; ii < ROPE_CNT; ii++)
            {
                if (anmexec[ii] == false)
                {
                    continue;
                }
                if ((ii & 1) == 0)
                {
                    continue;
                }

                // Counts down by frame time. A half shows its next frame only once its wait is
                // used up, so a wait of 0.1 at 60 fps lasts about six frames.
                anmwait[ii] -= Time.deltaTime;
                if (anmwait[ii] > 0.0f)
                {
                    continue;
                }

                // The side comes from the index, for example ii = 5 gives 5 / 4 = 1, the bottom
                // side. Each side's own visual data supplies the frame names.
                ropedir = ii / ROPE_SIDE_CNT;
                if (ropedir == 0)
                {    // U
                    G_RopeSpr[ii].spriteName = RingRope.Instance.TopRope.VisualData.GetRopeName(anmstep[ii]);
                }
                else if (ropedir == 1)
                {    // D
                    G_RopeSpr[ii].spriteName = RingRope.Instance.BottomRope.VisualData.GetRopeName(anmstep[ii]);
                }
                else if (ropedir == 2)
                {    // L
                    G_RopeSpr[ii].spriteName = RingRope.Instance.LeftRope.VisualData.GetRopeName(anmstep[ii]);
                }
                else if (ropedir == 3)
                {    // R
                    G_RopeSpr[ii].spriteName = RingRope.Instance.RightRope.VisualData.GetRopeName(anmstep[ii]);
                }
                ++anmstep[ii];

                // Frame count and waits are read from LeftRope for every side. With a count of 3,
                // frames 0, 1 and 2 are shown; after frame 2 the step reaches 3, so the idle
                // animation resumes in the same frame and no wait is read for the last frame.
                if (anmstep[ii] >= RingRope.Instance.LeftRope.VisualData.RopeSpriteNum)
                {
                    anmexec[ii] = false;
                    anmwait[ii] = 0;
                    anmstep[ii] = 0;

                    G_RopeAnm[ii].namePrefix = ROPE_PREFIX_NAME;
                    G_RopeAnm[ii].enabled = true;
                }
                else
                {
                    anmwait[ii] = RingRope.Instance.LeftRope.VisualData.GetRopeWait(anmstep[ii]);
                }
            }
            // The loop runs again while any half is still bouncing, yielding one frame per pass,
            // including one last yield after the final half stops.
            anmloop = false;
            for (ii = 0; ii < ROPE_CNT; ii++)
            {
                if (anmexec[ii] == true)
                {
                    anmloop = true;
                }
            }
            yield return null;
        }

        _RopeBoundF = false;
        yield break;
    }

    /// <summary>
    /// The flag is raised before the switch, and directions other than the four listed start no
    /// coroutine.
    /// </summary>
    public void BoundOneKumoRope(NIKU_ENUMS.NIKUDIR _dir)
    {
        _RopeBoundF = true;
        switch (_dir)
        {
            case NIKU_ENUMS.NIKUDIR.UP:
                StartCoroutine(BoundOneKumoRopeSub((int)KUMO_PARTS.TopRope1LT));
                break;
            case NIKU_ENUMS.NIKUDIR.DW:
                StartCoroutine(BoundOneKumoRopeSub((int)KUMO_PARTS.BottomRope1LT));
                break;
            case NIKU_ENUMS.NIKUDIR.LT:
                StartCoroutine(BoundOneKumoRopeSub((int)KUMO_PARTS.LeftRope1LT));
                break;
            case NIKU_ENUMS.NIKUDIR.RT:
                StartCoroutine(BoundOneKumoRopeSub((int)KUMO_PARTS.RightRope1LT));
                break;
        }
    }

    /// <summary>
    /// Bounces one side. The local arrays are indexed 0..3 relative to _ropeID, and _ropeID is
    /// always 0, 4, 8 or 12, so ii and _ropeID + ii share parity and the running entries match the
    /// shown halves. Unlike the full bounce, the hidden halves keep their children.
    /// </summary>
    private IEnumerator BoundOneKumoRopeSub(int _ropeID)
    {
        int ii;

        for (ii = 0; ii < ROPE_SIDE_CNT; ii++)
        {
            if (((_ropeID + ii) & 1) == 0)
            {
                G_RopeSpr[_ropeID + ii].enabled = false;
            }
            else
            {
                G_RopeSpr[_ropeID + ii].enabled = true;
                G_RopeAnm[_ropeID + ii].enabled = false;
                G_RopeSpr[_ropeID + ii].SetDimensions(G_RopeSpr[_ropeID + ii].width, KumoRopeLen[_ropeID + ii]);
                G_RopeTrn[_ropeID + ii].localRotation = Quaternion.Euler(0, 0, KumoRopeRot[_ropeID + ii]);
            }
        }

        bool[] anmexec = new bool[ROPE_SIDE_CNT];
        int[] anmstep = new int[ROPE_SIDE_CNT];
        float[] anmwait = new float[ROPE_SIDE_CNT];
        bool anmloop = true;

        for (ii = 0; ii < ROPE_SIDE_CNT; ii++)
        {
            if ((ii & 1) == 0)
            {
                anmexec[ii] = false;
            }
            else
            {
                anmexec[ii] = true;
                anmstep[ii] = 0;
                anmwait[ii] = 0;
            }
        }

        while (anmloop == true)
        {
            for (ii = 0; ii < ROPE_SIDE_CNT; ii++)
            {
                if (anmexec[ii] == false)
                {
                    continue;
                }
                if ((ii & 1) == 0)
                {
                    continue;
                }

                anmwait[ii] -= Time.deltaTime;
                if (anmwait[ii] > 0.0f)
                {
                    continue;
                }

                // The side is chosen from its first half so the frame names come from that side's
                // visual data.
                switch ((KUMO_PARTS)_ropeID)
                {
                    case KUMO_PARTS.TopRope1LT:
                        G_RopeSpr[ii + _ropeID].spriteName = RingRope.Instance.TopRope.VisualData.GetRopeName(anmstep[ii]);
                        break;
                    case KUMO_PARTS.BottomRope1LT:
                        G_RopeSpr[ii + _ropeID].spriteName = RingRope.Instance.BottomRope.VisualData.GetRopeName(anmstep[ii]);
                        break;
                    case KUMO_PARTS.LeftRope1LT:
                        G_RopeSpr[ii + _ropeID].spriteName = RingRope.Instance.LeftRope.VisualData.GetRopeName(anmstep[ii]);
                        break;
                    case KUMO_PARTS.RightRope1LT:
                        G_RopeSpr[ii + _ropeID].spriteName = RingRope.Instance.RightRope.VisualData.GetRopeName(anmstep[ii]);
                        break;
                }

                ++anmstep[ii];

                // As in the full bounce, LeftRope supplies the frame count and waits for whichever
                // side is bouncing.
                if (anmstep[ii] >= RingRope.Instance.LeftRope.VisualData.RopeSpriteNum)
                {
                    anmexec[ii] = false;
                    anmwait[ii] = 0;
                    anmstep[ii] = 0;

                    G_RopeAnm[ii + _ropeID].namePrefix = ROPE_PREFIX_NAME;
                    G_RopeAnm[ii + _ropeID].enabled = true;
                }
                else
                {
                    anmwait[ii] = RingRope.Instance.LeftRope.VisualData.GetRopeWait(anmstep[ii]);
                }
            }
            anmloop = false;
            for (ii = 0; ii < ROPE_SIDE_CNT; ii++)
            {
                if (anmexec[ii] == true)
                {
                    anmloop = true;
                }
            }
            yield return null;
        }

        // Cleared once this side's halves have all returned to the idle animation.
        _RopeBoundF = false;

        yield break;
    }
}
