/*
 * Loops two flashing effects once Init runs. Every panel in both lists starts transparent. One
 * coroutine lights the line panels one at a time, and another fades the first three dot panels in
 * fixed patterns. Each coroutine starts a new copy of itself at its end, so both keep cycling
 * while the object's coroutines run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;

public class WarsTowerAnimation : BaseScript {

    [SerializeField]
    List<UIPanel> lineAnimationPanelList;

    [SerializeField]
    List<UIPanel> dotAnimationPanelList;

    public override void Init()
    {
        base.Init();

        //初回非アクティブ
        //線アニメーション
        for (int i = 0; i < lineAnimationPanelList.Count; i++)
        {
            var item = lineAnimationPanelList[i];
            item.alpha = 0;
        }

        //ドットアニメーション
        for (int i = 0; i < dotAnimationPanelList.Count; i++)
        {
            var item = dotAnimationPanelList[i];
            item.alpha = 0;
        }

        StartCoroutine(LineAnimation());
        StartCoroutine(DotAnimation());
    }

    IEnumerator LineAnimation()
    {
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // Each line panel is lit for 0.05s and hidden before the next one, followed by a 0.75s
        // pause. With 4 panels, one sweep takes about 0.95s.
        for (int i = 0; i < lineAnimationPanelList.Count; i++)
        {
            lineAnimationPanelList[i].alpha = 1;
            yield return new WaitForSeconds(0.05f);
            lineAnimationPanelList[i].alpha = 0;
        }
        yield return new WaitForSeconds(0.75f);
        StartCoroutine(LineAnimation());
    }

    IEnumerator DotAnimation()
    {
        // Only indexes 0–2 are used, so the list needs at least three panels.
        dotAnimationPanelList[0].alpha = 0;
        dotAnimationPanelList[1].alpha = 0;
        dotAnimationPanelList[2].alpha = 0;
        // Two rounds in which panels 0, 1 and 2 each fade from 1 to 0 over 0.14s, one after
        // another. After 0.07s a panel is at alpha 0.5.
        for (int j = 0; j < 2; j++)
        {
            float lerpTime = 0.14f;
            float timer = 0;
            dotAnimationPanelList[0].alpha = 1;

             while (timer < 0.14f)
            {
                dotAnimationPanelList[0].alpha = Mathf.Lerp(1, 0, timer / lerpTime);
                timer += Time.deltaTime;
                yield return YieldInstructionCache.WaitForEndOfFrame;
            }

            float secondTimer = 0;
            dotAnimationPanelList[1].alpha = 1;

            while (secondTimer < 0.14f)
            {
                dotAnimationPanelList[1].alpha = Mathf.Lerp(1, 0, secondTimer / lerpTime);
                secondTimer += Time.deltaTime;
                yield return YieldInstructionCache.WaitForEndOfFrame;
            }

            float thirdTimer = 0;
            dotAnimationPanelList[2].alpha = 1;

            while (thirdTimer < 0.14f)
            {
                dotAnimationPanelList[2].alpha = Mathf.Lerp(1, 0, thirdTimer / lerpTime);
                thirdTimer += Time.deltaTime;
                yield return YieldInstructionCache.WaitForEndOfFrame;
            }
        }

        // Then two rounds in which all three panels fade together over 0.14s, followed by a 0.09s
        // pause before the cycle restarts.
        for (int j = 0; j < 2; j++)
        {
            dotAnimationPanelList[0].alpha = 1;
            dotAnimationPanelList[1].alpha = 1;
            dotAnimationPanelList[2].alpha = 1;
            float t = 0;
            while (t < 0.14f)
            {
                float lerpTime = 0.14f;
                dotAnimationPanelList[0].alpha = Mathf.Lerp(1, 0, t / lerpTime);
                dotAnimationPanelList[1].alpha = Mathf.Lerp(1, 0, t / lerpTime);
                dotAnimationPanelList[2].alpha = Mathf.Lerp(1, 0, t / lerpTime);
                t += Time.deltaTime;
                yield return YieldInstructionCache.WaitForEndOfFrame;
            }
        }
        yield return new WaitForSeconds(0.09f);

        StartCoroutine(DotAnimation());
    }
}
