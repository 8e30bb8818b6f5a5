/*
 * Drives punch effects built from arm and punch sprite objects, in two routines. The straight
 * volley makes punch images pop in and fade. The around volley slides each arm in and reports its
 * direction. Public methods start the virtual inner coroutines and return the Coroutine so callers
 * can wait on them. Init hides everything first, and all sprite access goes through a per-object
 * cache.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using Beltelio.Scene;
using NORVIRIX;

/// <summary>
/// 修羅モード専用エフェクト制御
/// </summary>
public class RengeUchiExAshura : BaseScript
{

    #region メンバ変数
    [SerializeField] List<GameObject> leftArms;
    [SerializeField] List<GameObject> rightArms;
    /// <summary>
    /// Directions pair by index with leftArms and rightArms. AroundPunch reads indices 0 to 2 from
    /// both lists, so each arm list needs at least three entries in the same order as its
    /// directions.
    /// </summary>
    List<Vector2> leftArmsDir = new List<Vector2>() { Vector2.right.GetRotated(135), Vector2.right.GetRotated(180), Vector2.right.GetRotated(-135) };
    List<Vector2> rightArmsDir = new List<Vector2>() { Vector2.right.GetRotated(45), Vector2.right, Vector2.right.GetRotated(-45) };
    [SerializeField] List<GameObject> leftPunches;
    [SerializeField] List<GameObject> rightPunches;
    /// <summary>
    /// Filled lazily by GetSprite, one entry per object asked about.
    /// </summary>
    Dictionary<GameObject, UISprite> _spriteDict = new Dictionary<GameObject, UISprite>();
    #endregion
    #region 初期化
    public override void Init()
    {
        base.Init();

        leftArms.ForEach(_go => GetSprite(_go).alpha = 0);
        rightArms.ForEach(_go => GetSprite(_go).alpha = 0);
        leftPunches.ForEach(_go =>
        {
            GetSprite(_go).alpha = 0;
            _go.transform.localScale = Vector3.zero;
        });
        rightPunches.ForEach(_go =>
        {
            GetSprite(_go).alpha = 0;
            _go.transform.localScale = Vector3.zero;
        });
    }

    UISprite GetSprite(GameObject _go)
    {
        if (_spriteDict.ContainsKey(_go) == false)
        {
            // Inactive children are searched too. The result is stored and reused even when it is
            // null, so later changes to the hierarchy are not picked up.
            _spriteDict[_go] = _go.GetComponentInChildren<UISprite>(true);
        }
        return _spriteDict[_go];
    }

    #endregion


    #region 正面からパンチ
    public Coroutine StraightPunch(Action _hitAction)
    {
        return StartCoroutine(StraightPunch_Inner(_hitAction));
    }

    protected virtual IEnumerator StraightPunch_Inner(Action _hitAction)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The random side decides which hand leads in every pair. Each index i fires both sides
        // 0.025 s apart, so with three punches starting left the order is L0 R0 L1 R1 L2 R2.
        // rightPunches must have at least as many entries as leftPunches.
        bool startFromLeft = NikuMath.GetRandBoolLogic();
        List<Coroutine> coList = new List<Coroutine>();
        for (int i = 0; i < leftPunches.Count; i++)
        {
            bool curPunchSide = startFromLeft;

            for (int j = 0; j < 2; j++)
            {
                List<GameObject> usedObjects = curPunchSide ? leftPunches : rightPunches;
                coList.Add(StartCoroutine(SingleStraightPunch(usedObjects[i])));
                curPunchSide = !curPunchSide;
                yield return this.WaitForFixedSeconds(0.025f);
            }
        }
        // The hit callback runs once, after the last punch is launched but before the punches
        // finish. The method then waits for all of them.
        _hitAction.Call();
        yield return this.WaitForCoroutineGroup(coList);
    }

    IEnumerator SingleStraightPunch(GameObject _go)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The punch pops from zero to full size with an overshooting ease in 0.1 s, then shrinks
        // to half size while fading out over 0.3 s.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            var scale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.BackOut);
            var fade = NikuEase.Lerp(0, 1.0f, _t, NikuEase.EASING.ExpoOut);
            _go.transform.localScale = scale;
            GetSprite(_go).alpha = fade;
        }, 0.1f));
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            var scale = NikuEase.Lerp(Vector3.one, Vector3.one * 0.5f, _t, NikuEase.EASING.Linear);
            var fade = NikuEase.Lerp(1.0f, 0, _t, NikuEase.EASING.QuadOut);
            _go.transform.localScale = scale;
            GetSprite(_go).alpha = fade;
        }, 0.3f));
    }
    #endregion

    #region 正面から周囲パンチ
    public Coroutine AroundPunch(Action<Vector2> _hitAction)
    {
        return StartCoroutine(AroundPunch_Inner(_hitAction));
    }

    protected virtual IEnumerator AroundPunch_Inner(Action<Vector2> _hitAction)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        bool startFromLeft = NikuMath.GetRandBoolLogic();

        // Separate shuffles give each side its own random order. Every arm still fires exactly
        // once, giving six launches 0.1 s apart.
        List<int> leftShuffle = new List<int>() { 0, 1, 2 };
        List<int> rightShuffle = new List<int>() { 0, 1, 2 };
        leftShuffle.Shuffle();
        rightShuffle.Shuffle();

        List<Coroutine> coList = new List<Coroutine>();
        for (int i = 0; i < leftShuffle.Count; i++)
        {
            bool curPunchSide = startFromLeft;

            for (int j = 0; j < 2; j++)
            {
                List<int> usedIndices = curPunchSide ? leftShuffle : rightShuffle;
                List<GameObject> usedObjects = curPunchSide ? leftArms : rightArms;
                List<Vector2> usedDirs = curPunchSide ? leftArmsDir : rightArmsDir;

                GameObject _curGO = usedObjects[usedIndices[i]];
                Vector2 _curDir = usedDirs[usedIndices[i]];

                coList.Add(StartCoroutine(SingleAroundPunch(_hitAction, _curGO, _curDir)));
                curPunchSide = !curPunchSide;
                yield return this.WaitForFixedSeconds(0.1f);
            }
        }
        yield return this.WaitForCoroutineGroup(coList);
    }

    IEnumerator SingleAroundPunch(Action<Vector2> _hitAction, GameObject _go, Vector2 _dir)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            // The arm slides in from 100 units left of its origin over 0.15 s.
            var pos = NikuEase.Lerp(Vector3.left * 100, Vector3.zero, _t, NikuEase.EASING.BackOut);
            var fade = NikuEase.Lerp(0, 1.0f, _t, NikuEase.EASING.ExpoOut);
            _go.transform.localPosition = pos;
            GetSprite(_go).alpha = fade;
        }, 0.15f));

        // The hit fires for each arm the moment it lands, carrying that arm's direction, so one
        // AroundPunch calls _hitAction six times.
        _hitAction.Call(_dir);

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            var pos = NikuEase.Lerp(Vector3.zero, Vector3.left * 100, _t, NikuEase.EASING.Linear);
            var fade = NikuEase.Lerp(1.0f, 0, _t, NikuEase.EASING.QuadOut);
            _go.transform.localPosition = pos;
            GetSprite(_go).alpha = fade;
        }, 0.05f));
    }

    #endregion
}
