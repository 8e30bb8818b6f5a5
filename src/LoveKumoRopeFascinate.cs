/*
 * Plays the first boss eye-catch, where pairs of heart sprites fly outward from the centre. Init
 * hides every heart at the origin, and enabling the component starts AnimationPlay. AnimationPlay
 * launches a right and a left heart at each index together, staggered by NextWaitTime. It waits
 * for the whole wave to finish, pauses NextLoopWaitTime, and repeats LoopNum times. Each heart is
 * tilted, moved to its side's end position and then faded out.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Beltelio.Scene;

/// <summary>
/// BOSSアイキャッチ ① 縄で掴まれる
/// </summary>
public class LoveKumoRopeFascinate : BaseScript
{
	/// <summary>
	/// 右側SpriteList
	/// </summary>
    [SerializeField]
    List<UISprite> RightHeartSpriteList = null;

	/// <summary>
	/// 左側SpriteList
	/// </summary>
    [SerializeField]
    List<UISprite> LeftHeartSpriteList = null;

	/// <summary>
	/// 終了位置_右
	/// </summary>
    [SerializeField]
    Vector3 RightEndPos = Vector3.zero;

	/// <summary>
	/// 終了位置_左
	/// </summary>
    [SerializeField]
    Vector3 LeftEndPos = Vector3.zero;

	/// <summary>
	/// ループ回数
	/// </summary>
    [SerializeField]
    int LoopNum;

	/// <summary>
	/// 次ループまで待機時間
	/// </summary>
    [SerializeField]
    float NextLoopWaitTime;

	/// <summary>
	/// 次アニメまで待機時間
	/// </summary>
    [SerializeField]
    float NextWaitTime;

	/// <summary>
	/// 移動時間
	/// </summary>
    [SerializeField]
    float MoveTakeTime;

	/// <summary>
	/// 回転角度
	/// </summary>
    [SerializeField]
    float RotAngle;

	/// <summary>
	/// Init
	/// </summary>
    public override void Init()
    {
        // Hearts are reset to alpha 0 at the origin so none shows before its own FascinateAnime
        // sets alpha to 1.
        base.Init();
        if (RightHeartSpriteList != null)
        {
            RightHeartSpriteList.ForEach((sprite) => 
            {
                sprite.alpha = 0f;
                sprite.transform.localPosition = Vector3.zero;
            });
        }

        if (LeftHeartSpriteList != null)
        {
            LeftHeartSpriteList.ForEach((sprite) =>
            {
                sprite.alpha = 0f;
                sprite.transform.localPosition = Vector3.zero;
            });
        }
    }

	/// <summary>
	/// OnEnable
	/// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        // Started on every enable, so disabling and re-enabling the object plays the whole
        // sequence again.
        StartCoroutine(AnimationPlay());
    }

	/// <summary>
	/// アニメ再生
	/// </summary>
	/// <returns></returns>
    public IEnumerator AnimationPlay()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Right and left hearts are consumed in pairs by index, so lists of different lengths
        // abort the whole animation rather than leave one side unmatched.
        if (RightHeartSpriteList.Count != LeftHeartSpriteList.Count)
        {
            yield break;
        }
        int loop = LoopNum;

        // LoopNum of zero or less plays nothing. With 3 pairs and NextWaitTime 0.1, the pairs
        // start at 0, 0.1 and 0.2 seconds into each loop.
        for (int i = 0; i < loop; i++)
        {
            // A fresh list each loop, so the wait below covers only this wave's hearts.
            var coList = new List<Coroutine>();
            for (int index = 0; index < RightHeartSpriteList.Count; index++)
            {
                //Move
                coList.Add(StartCoroutine(FascinateAnime(RightHeartSpriteList[index])));
                coList.Add(StartCoroutine(FascinateAnime(LeftHeartSpriteList[index], true)));

                yield return this.WaitForFixedSeconds(NextWaitTime);
            }

            // Waits for every heart of this wave to finish before the loop pause, so waves never
            // overlap.
            yield return this.WaitForCoroutineGroup(coList);

            yield return this.WaitForFixedSeconds(NextLoopWaitTime);
        }
    }

	/// <summary>
	/// FascinateAnime
	/// </summary>
	/// <returns></returns>
	IEnumerator FascinateAnime(UISprite _target, bool _isLeft = false)
    {
        var endPos = _isLeft ? LeftEndPos : RightEndPos;
        _target.transform.localPosition = Vector3.zero;
        // Left hearts tilt by +RotAngle and right hearts by -RotAngle, mirroring the two sides.
        _target.transform.localEulerAngles = Vector3.forward * (_isLeft ? RotAngle : -RotAngle);
        _target.alpha = 1f;
        //Move
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _target.transform.localPosition = NikuEase.Lerp(Vector3.zero, endPos, _t);
        }, MoveTakeTime - 0.1f));

        // The move takes MoveTakeTime minus 0.1 and this fade takes 0.1, so each heart lasts
        // MoveTakeTime overall. A MoveTakeTime below 0.1 gives the move a negative duration.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _target.alpha = NikuEase.Lerp(1f, 0f, _t);
        }, 0.1f));
    }
}
