/*
 * Animates a spinning swirl sprite, which is reset each time the object is enabled. UzuAnimationIN
 * starts a rotation loop alongside a 0.4 s grow and fade-in of the base transform. UzuAnimationOUT
 * enlarges and fades the sprite, then sets the flag that ends the rotation loop and hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;
public class PowerfulSwingEffect : BaseScript
{
    [SerializeField] private UISprite sprite;
    [SerializeField] private Transform _BaseTrans;

    /// <summary>
    /// Checked by _UzuAnimationRolling before each step; the OUT animation sets it.
    /// </summary>
    private bool UzuStopF;
    public override void OnEnable()
    {
        base.OnEnable();
        UzuInitialize();
    }

    private void UzuInitialize()
    {
        sprite.gameObject.SetActive(true);
        sprite.gameObject.transform.localScale = new Vector3(2.5f, 2.5f, 1);
        sprite.alpha = 0;
    }

    public void UzuAnimationIN(float _scale)
    {
        StartCoroutine(_UzuAnimationRolling());
        StartCoroutine(_UzuAnimationIN(_scale));
    }
    //_scale…初期スケールではなく、あくまでスケール値
    private IEnumerator _UzuAnimationIN(float _scale)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate; //おしゃみんアニメ待ち

        // Vector3.forward is (0, 0, 1), so the base grows from zero X/Y to (_scale, _scale, 1)
        // over 0.4 s.
        Vector3 startScale = Vector3.forward;
        Vector3 endScale   = new Vector3(_scale ,_scale, 1);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                _BaseTrans.localScale = NORVIRIX.Fade.Lerp(startScale, endScale, _t, NORVIRIX.Easing.Linear);
                sprite.alpha          = NORVIRIX.Fade.Lerp(0, 1, _t, NORVIRIX.Easing.Linear);
            }
            , 0.4f)
        );
    }


    public void UzuAnimationOUT()
    {
        StartCoroutine(_UzuAnimationOUT());
    }
    //消え
    private IEnumerator _UzuAnimationOUT()
    {
        Vector3 StartScale = sprite.transform.localScale;
        // Enlarges X and Y by 1.6 from wherever the sprite is, e.g. 2.5 after OnEnable becomes
        // 4.0, while alpha drops from 1 to 0.2.
        Vector3 EndScale = new Vector3(StartScale.x * 1.6f, StartScale.y * 1.6f , 1);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                sprite.transform.localScale = NORVIRIX.Fade.Lerp(StartScale, EndScale, _t, NORVIRIX.Easing.QuadOut);
                sprite.alpha                = NORVIRIX.Fade.Lerp(1.0f,0.2f, _t, NORVIRIX.Easing.QuadOut);
            }
            , 0.4f)
        );

        UzuStopF = true;
        sprite.gameObject.SetActive(false);
    }

    //UZU草群の回転
    private IEnumerator _UzuAnimationRolling()
    {
        float rotZ = 0.0f;

        while (!UzuStopF)
        {
            // Subtracts 720 degrees per second of elapsed time, which is two turns a second in the
            // negative Z direction.
            rotZ -= 360 * Time.deltaTime * 2.0f;
            //回転の速さを変えたい時は、↑を変数化しといて好きに変更を。
            sprite.transform.localEulerAngles = Vector3.forward * rotZ;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
}
