/*
 * Switches a character's drive effect between a horn object and a tornado object, and animates the
 * horn. SetEffect picks the object and, for the horn, sets a scale that is the inverse of the
 * character's chrScale. HornEffectAnim then grows the horn vertically from zero in 0.1 s, holds it
 * for 0.5 s, and shrinks it back in 0.05 s. Start zeroes the horn's scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HornHell : MonoBehaviour {
    [SerializeField]
    private GameObject HornObject;      // ツノオブジェクト
    [SerializeField]
    private GameObject TornadoObject;   // 竜巻オブジェクト

    private float HornMaxScale = 1.0f;

    // Use this for initialization
    private void Start () {
        // ツノのスケールを無しに設定
        HornObject.transform.localScale = Vector3.zero;
    }

    // Hornドライブ、竜巻ドライブの切り替え設定
    public void SetEffect( bool _hornFlg, ChrStatus _chrStatus )
    {
        if(_hornFlg == true)
        {
            HornObject.SetActive(true);
            TornadoObject.SetActive(false);
            // Inverse of chrScale; for example, chrScale 2 gives 0.5. The coroutine reuses this
            // value.
            HornMaxScale = 1.0f / _chrStatus.chrScale;
            HornObject.transform.localScale = new Vector3( HornMaxScale, HornMaxScale, 1.0f );
        }
        else
        {
            HornObject.SetActive(false);
            TornadoObject.SetActive(true);
        }
    }

    // アニメーション一回目
    public IEnumerator HornEffectAnim()
    {
        yield return null;

        Transform hornTrans = HornObject.transform;
        // Only Y is animated; X stays at HornMaxScale, so the horn opens and closes vertically.
        // HornMaxScale is 1 unless SetEffect has changed it.
        Vector3 stScale = new Vector3(HornMaxScale, 0.0f, 1.0f);
        Vector3 edScale = new Vector3(HornMaxScale, HornMaxScale, 1.0f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            hornTrans.localScale = NikuEase.Lerp(stScale, edScale, _t, NikuEase.EASING.QuadOut);
        }, 0.1f));

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            hornTrans.localScale = NikuEase.Lerp(edScale, stScale, _t, NikuEase.EASING.QuadOut);
        }, 0.05f));
    }
}
