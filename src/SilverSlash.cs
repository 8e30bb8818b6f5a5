/*
 * Shows a sword swing and a slash mark whose angle comes from a fixed table. Awake hides both and
 * stops the slash animation. SwordAnimationStart sweeps the sword, and SlashAnimationStart places
 * and restarts the slash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

public class SilverSlash : MonoBehaviour
{
    //通常斬り／クリティカル斬り
    [SerializeField]
    GameObject SwordObject;
    [SerializeField]
    Transform SwordTrans;
    //すぐ消えるほう／裂ける方の斬撃
    [SerializeField]
    GameObject SlashObject;
    [SerializeField]
    Transform SlashTrans;
    //クリティカル斬りになる際の「裂ける」アニメ
    [SerializeField]
    UISpriteAnimation SlashAnim;

    static readonly Dictionary<int, float> SlashRotDic = new Dictionary<int, float>()
    {
        { 1, 90f },{ 2, 60f},{ 3, 0f },{ 4, -60f },{ 5, -90f }
    };

    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        SwordObject.SetActive(false);
        SlashObject.SetActive(false);
        SlashAnim.enabled = false;
        SlashAnim.Reset();
    }

    public IEnumerator SwordAnimationStart(float _animationTime, bool _leftFlg)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // With _leftFlg true the sword turns from -45° to 45°; otherwise it turns from 45° to
        // -45°, over _animationTime.
        float stAngle = _leftFlg ? -45f : 45f;
        float edAngle = stAngle * -1f;

        SwordTrans.localEulerAngles = Vector3.forward * stAngle;
        SwordObject.SetActive(true);
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            SwordTrans.localEulerAngles = Vector3.forward * NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.Linear);
        }, _animationTime));
    }

    public void SlashAnimationStart(int _slashNum)
    {
        // Numbers outside 1 to 5 leave everything untouched. For the rest, integer division gives
        // 1/2 = 0, so the sound plays for 2 to 5 but not for 1.
        if (!SlashRotDic.ContainsKey(_slashNum))
        {
            return;
        }

        

        // 強化版はSE
        if(_slashNum /2 != 0)
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1.0f);


        SlashTrans.localEulerAngles = Vector3.forward * SlashRotDic[_slashNum];
        SlashObject.SetActive(true);
        SlashAnim.enabled = true;
        // Calling Reset after enabling restarts the sprite animation from its first frame on every
        // call.
        SlashAnim.Reset();
    }
}
