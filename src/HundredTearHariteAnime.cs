/*
 * Plays a wave-flash effect. Each wave in RushList is shown in turn, springs from a flat shape to
 * full scale and then fades out. The whole list repeats LoopNum times while a repeating sound
 * plays alongside it. AnimationPlay hides and flattens every wave before the sequence runs. It
 * finishes when the last wave's scale-up ends, while that wave's fade is still running.
 */
using UnityEngine;
using NORVIRIX;
using System.Collections.Generic;
using System.Collections;

public class HundredTearHariteAnime : MonoBehaviour {

    // フラッシュの波
    [SerializeField]
    List<ColorObject> RushList;

    // 波の表示回数
    [SerializeField]
    int LoopNum = 6;

    // 波のアニメーション時間
    [SerializeField]
    float AnimeTime = 0.03f;

    // SEの再生回数
    [SerializeField]
    int SePlayNum = 6;

    // 1SE毎のディレィ時間
    [SerializeField]
    float SePlayDely = 0.25f;


    // 波表示前のスケール
    static readonly Vector3 StartScale = new Vector3(1 ,0, 1);

    /// <summary>
    /// アニメーション開始
    /// </summary>
    /// <returns></returns>
    public IEnumerator AnimationPlay()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        Initialization();

        yield return StartCoroutine(coRouteAnimation());
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Initialization()
    {
        // 波を非表示
        foreach(var rush in RushList)
        {
            rush.gameObject.SetActive(false);
            // StartScale has a y of 0, so each wave starts flattened to a line and grows only
            // vertically.
            rush.gameObject.transform.localScale = StartScale;
            rush.alpha = 0f;
        }
    }

    /// <summary>
    /// アニメーション制御
    /// </summary>
    /// <returns></returns>
    private IEnumerator coRouteAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The sound is not awaited, so its timing comes only from SePlayNum and SePlayDely, not
        // from the wave loop.
        StartCoroutine(Beltelio.Singleton<SoundManagerUI>.Instance.ContinuousPlaySE(SeId.SE_27, SePlayNum, SePlayDely));

        for (int i = 0; i < LoopNum; i++)
        {
            foreach (var rush in RushList)
            {
                // Each wave's scale-up must finish before the next wave begins, while its fade-out
                // continues in the background.
                yield return StartCoroutine(RusnAnimetion(rush));
            }
            
            foreach(var rush in RushList)
            {
                // Only the scale is reset between passes; alpha goes back to 1 when each wave
                // plays again.
                rush.gameObject.transform.localScale = StartScale;
            }
        }
    }

    /// <summary>
    /// 波単体のアニメーション管理
    /// </summary>
    /// <param name="_obj"></param>
    /// <returns></returns>
    private IEnumerator RusnAnimetion(ColorObject _obj)
    {
        _obj.gameObject.SetActive(true);
        _obj.alpha = 1f;

        
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _obj.gameObject.transform.localScale = NikuEase.Lerp(StartScale, Vector3.one, _t, NikuEase.EASING.BackOut);
        }, AnimeTime, false));


        // This fade is not awaited, so the wave fades out while the next wave is already growing.
        StartCoroutine(Fade.FloatFade((_t) =>
        {
            _obj.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
        }, AnimeTime, false));

    }

}
