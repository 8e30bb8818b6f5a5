/*
 * Places up to six demon swords in a ring around a user and launches each outward as a bullet.
 * SetBulletIds pairs bullet ids with swords and fixed directions, and it must run first because
 * both dictionaries are keyed by bullet id. Show fades the paired swords in. Attack turns each
 * sword to its direction and moves it every fixed step, pushing its position to BulletManager
 * until no paired bullet is active or the travel cap is reached. Hide shakes one sword, fades it
 * out and stops its bullet.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// ベクトルの生成
/// 射出系【相対位置を求めて、方向を求め、ベクトルを射出】
/// </summary>
public partial class SixDemonKnightManager : BaseScript
{
    #region Serialized.
    [SerializeField] private List<DemonKnight> demonKnights;
    [SerializeField] private float moveSpeed = 12f;
    #endregion

    #region Cache.
    /// <summary>
    /// Six directions built from Vector3.up with the listed z angles, 60 degrees apart and indexed
    /// in step with demonKnights.
    /// </summary>
    private List<Vector3> dirList = new List<Vector3>() {
        Vector3.up.GetZRotated(-30),
        Vector3.up.GetZRotated(-90),
        Vector3.up.GetZRotated(-150),
        Vector3.up.GetZRotated(150),
        Vector3.up.GetZRotated(90),
        Vector3.up.GetZRotated(30),
    };

    private Dictionary<int, DemonKnight> dkDict = new Dictionary<int, DemonKnight>();
    private Dictionary<int, Vector3> dkDirDict = new Dictionary<int, Vector3>();

    private bool IsAnyBulletActive
    {
        get
        {
            foreach (var dk in dkDict)
            {
                if (BulletManager.ChkActiveBullet(dk.Key))
                {
                    return true;
                }
            }
            return false;
        }
    }
    #endregion


    public void SetBulletIds(List<int> bulletIds, ChrStatus user)
    {
        dkDict.Clear();
        dkDirDict.Clear();
        // Only the shortest of the three lists is paired, so eight ids with six swords uses six. A
        // repeated bullet id makes Dictionary.Add throw.
        var count = Mathf.Min(bulletIds.Count, demonKnights.Count, dirList.Count);
        for (int i = 0; i < count; ++i)
        {
            dkDict.Add(bulletIds[i], demonKnights[i]);
            dkDirDict.Add(bulletIds[i], dirList[i]);

            // Each sword starts at the user's position, pushed out along its direction by sizeH
            // plus 24.696.
            demonKnights[i].transform.localPosition = user.nowpos + dirList[i] * (user.sizeH + 24.696f);
        }
    }

    public Coroutine Show(float _showTime = 0.3f)
    {
        return StartCoroutine(Show_Inner(_showTime));
    }

    IEnumerator Show_Inner(float _showTime)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Every paired sword fades in at once in its stay pose; this ends when the last has shown.
        var appearList = new List<Coroutine>();
        foreach (var _dk in dkDict)
        {
            _dk.Value.SwitchToStayPose();
            appearList.Add(_dk.Value.Appear(_showTime));
        }
        foreach (var _co in appearList)
        {
            yield return _co;
        }
    }

    public Coroutine Attack()
    {
        return StartCoroutine(Attack_Inner());
    }

    IEnumerator Attack_Inner()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        foreach (var _dk in dkDict)
        {
            _dk.Value.SwitchToAttackPose();
            _dk.Value.transform.localRotation = Quaternion.AngleAxis(dkDirDict[_dk.Key].GetAngleZ() + 90, Vector3.forward);
            _dk.Value.StartAfterImage();
        }

        float progress = 0;
        // progress grows by moveSpeed each step and the loop stops once it reaches 1000. With the
        // default 12, the loop runs at most 84 steps (12 * 84 = 1008).
        while (IsAnyBulletActive && progress < 1000)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;

            foreach (var _dk in dkDict)
            {
                //まだ弾が生きている場合のみ移動させる
                if (!BulletManager.ChkActiveBullet(_dk.Key))
                    continue;

                _dk.Value.transform.localPosition += dkDirDict[_dk.Key] * moveSpeed;
                // The sword moves first and the bullet is placed at its new spot, so the hit
                // position tracks the drawn sword.
                BulletManager.SetBulletPos(_dk.Key, _dk.Value.transform.localPosition);
            }

            progress += moveSpeed;
        }

        // Every paired bullet is stopped and every trail ended here, whether the loop ended
        // because no bullet was active or because of the cap.
        dkDict.ForEach((_dk) =>
        {
            BulletManager.StopBullet(_dk.Key);
            _dk.Value.StopAfterImage();
        });
    }

    public Coroutine Hide(int bulletId, float _time = 0.1f)
    {
        return StartCoroutine(Hide_Inner(bulletId, _time));
    }

    IEnumerator Hide_Inner(int bulletId, float _time)
    {
        DemonKnight dk;
        // Ids not paired by SetBulletIds do nothing. A missing direction falls back to
        // Vector3.right for the shake.
        if (dkDict.TryGetValue(bulletId, out dk))
        {
            var dkPos = dk.transform.localPosition;

            Vector3 vibeDir;
            if (!dkDirDict.TryGetValue(bulletId, out vibeDir))
                vibeDir = Vector3.right;

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                var _x = NikuEase.LerpWave(-4, 4f, _t, NikuEase.EASINGWAVE.CubicOutInWave, 3, 0.5f);
                dk.transform.localPosition = dkPos + vibeDir * _x;
            }, 0.3f));


            // Disappear is not yielded, so the bullet stops and the trail ends as the fade begins.
            // Hide's Coroutine finishes right after the 0.3 s shake.
            dk.Disappear(_time);
            BulletManager.StopBullet(bulletId);
            dk.StopAfterImage();
        }
    }

    IEnumerator WaitForNothing()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }
}
