/*
 * Builds and plays a tree scene. Init lays out twelve standing trees on an ellipse, twelve falling
 * trees at random points and one double-size falling tree, giving each a render queue. The public
 * coroutines then fade the trees in, sweep the character panel around the ellipse, topple the
 * trees, drop the big one and fade the panel out. Init must run first, because every animation
 * reads the lists or the bigFallTree it fills. Draw order comes from startingRenderQueue values
 * offset from BaseDepth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using UnityEngine;


/// <summary>
/// TAMの演出：敵味方の木が倒れるエフェクト
/// </summary>
public class TAMTAMTreeFallingEffect : MonoBehaviour
{
    private const float RadiusX = 280;
    private const float RadiusY = 310;

    private const int TreeCount = 12;

    private const int BaseDepth = 3928;

    // Inspector参照
    [SerializeField]
    private UIPanel panel;
    [SerializeField]
    private GameObject baseObj;
    [SerializeField]
    private TAMTAMTreeEffect treePrefab;
    [SerializeField]
    private TAMTAMFallTreeEffect fallTreePrefab;
    [SerializeField]
    private SdCharacterPanel geronimoPanel;

    private List<TAMTAMTreeEffect> treeList = new List<TAMTAMTreeEffect>();
    private List<TAMTAMFallTreeEffect> fallTreeList = new List<TAMTAMFallTreeEffect>();
    private TAMTAMFallTreeEffect bigFallTree;

    public void Init()
    {
        InitTree();
        InitFallTree();
        InitBigFallTree();
    }

    private void InitTree()
    {
        // 配置
        for (int i = 0; i < TreeCount; i++)
        {
            // Twelve 30-degree steps starting at -90 degrees cover the full circle, and each step
            // gets a small random angle jitter.
            float angleBase = 30f * i - 90f;
            float angle = angleBase + (float)NikuMath.GetRandFLogic(-5.0f, 5.0f);
            Vector3 zRotateVec = Vector3.right.GetZRotated(angle);
            // The unit direction is stretched onto the 280 × 310 ellipse and then shifted down by
            // 10.
            Vector3 vec = new Vector3(zRotateVec.x * RadiusX, zRotateVec.y * RadiusY);

            vec += (Vector3.down * 10f);
            TAMTAMTreeEffect aTree = Instantiate(treePrefab) as TAMTAMTreeEffect;
            aTree.transform.parent = baseObj.transform;
            aTree.transform.Identify();
            // Trees higher on the ellipse are shrunk slightly: where the direction's y is 1, the
            // scale drops by 0.05.
            float scale = (float)NikuMath.GetRandFLogic(0.9f, 1.1f) - 0.05f * zRotateVec.y;
            // A random 0 or 180 degree Y rotation mirrors some of the trees.
            float rotateY = NikuMath.GetRandBoolLogic() ? 0 : 180;
            float rotateZ = (float)NikuMath.GetRandFLogic(-3.0f, 3.0f);
            aTree.transform.localPosition = vec;
            aTree.transform.localScale = Vector3.one * scale;
            aTree.transform.localRotation = Quaternion.Euler(0, rotateY, rotateZ);

            treeList.Add(aTree);
        }

        // Y座標に応じて描画優先順位を付与
        treeList.ForEach(aTree => {
            // Lower trees get larger queues and draw in front: y = -320 gives 3928 + 64 = 3992,
            // and y = 300 gives 3868.
            aTree.panel.startingRenderQueue = BaseDepth - (int)(aTree.transform.localPosition.y / 5f);
            aTree.Init();
        });
    }

    private void InitFallTree()
    {
        // 配置
        for (int i = 0; i < TreeCount; i++)
        {
            float x = (float)NikuMath.GetRandFLogic(200f, -200f);
            float y = (float)NikuMath.GetRandFLogic(230f, -230f);

            TAMTAMFallTreeEffect aFallTree = Instantiate(fallTreePrefab) as TAMTAMFallTreeEffect;
            aFallTree.transform.parent = baseObj.transform;
            aFallTree.transform.Identify();
            aFallTree.transform.localPosition = new Vector3(x, y);

            fallTreeList.Add(aFallTree);
        }

        // 描画優先順位を付与
        for (int i = 0; i < TreeCount; i++)
        {
            TAMTAMFallTreeEffect aFallTree = fallTreeList[i];

            // それぞれ違うように
            aFallTree.panel.startingRenderQueue = BaseDepth + 100 + i;
        }
    }

    private void InitBigFallTree()
    {
        bigFallTree = Instantiate(fallTreePrefab) as TAMTAMFallTreeEffect;
        bigFallTree.transform.parent = baseObj.transform;
        bigFallTree.transform.Identify();

        bigFallTree.transform.localScale = Vector3.one * 2f;
        // Queue 4128 puts the big tree above all the smaller falling trees.
        bigFallTree.panel.startingRenderQueue = 4128;
    }

    /// <summary>
    /// 敵味方の木のフェードインエフェクト
    /// </summary>
    public IEnumerator ShowAnimation()
    {
        var tmpTreeList = new List<TAMTAMTreeEffect>(treeList);
        // Picks trees in random order without repeats, starting one every 0.1 s without waiting
        // for the previous one to finish.
        while (tmpTreeList.Count > 0)
        {
            TAMTAMTreeEffect aTree = tmpTreeList[UnityEngine.Random.Range(0, tmpTreeList.Count)];
            tmpTreeList.Remove(aTree);

            StartCoroutine(aTree.ShowAnimation());

            yield return this.WaitForFixedSeconds(0.1f);
        }
    }

    /// <summary>
    /// 木を切るエフェクト
    /// </summary>
    public IEnumerator DoCutAnimation(ChrStatus atkStatus)
    {
        // ゲロニモが回転移動
        float intervalBase = atkStatus.chrSpeed / 10f;
        Coroutine c = StartCoroutine(atkStatus.DoMove(
            _t => {
                float x = NikuEase.Lerp(-500f, 0, _t, NikuEase.EASING.Linear);
                // Slides in from x = -500 at y = 30 - 310 = -280, which is the ellipse bottom
                // raised by 30.
                Vector3 pos = Vector3.right * x + Vector3.up * 30f + Vector3.down * RadiusY;
                geronimoPanel.transform.localPosition = pos;
                geronimoPanel.transform.localRotation = Quaternion.Euler(0, 0, 90);

                // The +20 keeps the character drawn just in front of standing trees at the same
                // height.
                geronimoPanel.panel.startingRenderQueue = (int)(BaseDepth - pos.y / 5f + 20f);
            }, 0.2f * intervalBase, false));

        yield return c;

        c = StartCoroutine(atkStatus.DoMove(
            _t => {
                float angle = NikuEase.Lerp(0, 360f, _t, NikuEase.EASING.Linear);
                // At angle 0 the loop starts at (0, -280), exactly where the slide-in ended.
                Vector3 zRotateVec = Vector3.down.GetZRotated(angle);
                Vector3 vec = new Vector3(zRotateVec.x * RadiusX, zRotateVec.y * RadiusY) + Vector3.up * 30f;
                geronimoPanel.transform.localPosition = vec;
                geronimoPanel.transform.localRotation = Quaternion.Euler(0, 0, angle + 90);

                geronimoPanel.panel.startingRenderQueue = (int)(BaseDepth - vec.y / 5f + 20f);
            }, 0.4f * intervalBase, false));

        yield return c;

        c = StartCoroutine(atkStatus.DoMove(
            _t => {
                float x = NikuEase.Lerp(0, 500f, _t, NikuEase.EASING.Linear);
                Vector3 pos = Vector3.right * x + Vector3.up * 30f + Vector3.down * RadiusY;
                geronimoPanel.transform.localPosition = pos;
                geronimoPanel.transform.localRotation = Quaternion.Euler(0, 0, 90);

                // This leg uses 3800 instead of BaseDepth, so at y = -280 the queue is 3876 rather
                // than 4004.
                geronimoPanel.panel.startingRenderQueue = (int)(3800f - pos.y / 5f + 20f);
            }, 0.2f * intervalBase, false));

        yield return c;
    }

    /// <summary>
    /// 木が倒れるエフェクト
    /// </summary>
    public IEnumerator DoFallAnimation()
    {
        // Uses the same random, no-repeat order as ShowAnimation, with trees started 0.05 s apart.
        var tmpFallTreeList = new List<TAMTAMFallTreeEffect>(fallTreeList);
        while (tmpFallTreeList.Count > 0)
        {
            TAMTAMFallTreeEffect aFallTree = tmpFallTreeList[UnityEngine.Random.Range(0, tmpFallTreeList.Count)];
            tmpFallTreeList.Remove(aFallTree);

            StartCoroutine(aFallTree.FallAnimation());

            yield return this.WaitForFixedSeconds(0.05f);
        }
    }

    /// <summary>
    /// 大きな木を落とすエフェクト
    /// </summary>
    public IEnumerator DoFallBigTreeAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(bigFallTree.FallLastAnimation());
    }

    /// <summary>
    /// 敵味方の木のフェードアウトエフェクト
    /// </summary>
    public IEnumerator HideAnimation()
    {
        // Fades the shared panel's alpha from 1 to 0 over 0.5 s.
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(_t => {
            float alpha = NikuEase.Lerp(1f, 0, _t, NikuEase.EASING.Linear);
            panel.alpha = alpha;
        }, 0.5f, false));
    }
}
