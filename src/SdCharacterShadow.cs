/*
 * Loads four character atlases into a name-keyed dictionary, then plays a short overlay showing
 * one of those characters. The panel fades in while the figure shrinks, holds, and then fades out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SdCharacterShadow : MonoBehaviour {

    [SerializeField]
    private GameObject contentObj;
    [SerializeField]
    private UISprite headSprite;
    [SerializeField]
    private UISprite bodySprite;

    /// <summary>
    /// Looks the UIPanel up on every access, including every frame of the fades.
    /// </summary>
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    public Dictionary<string, UIAtlas> sdChrAtlasDict = new Dictionary<string, UIAtlas>();

    public void Awake () {
    }

    /// <summary>
    /// SD観戦に使うアトラスのロード
    /// </summary>
    public IEnumerator loadAtlas() {

        // ニンジャ
        yield return StartCoroutine(Beltelio.Singleton<AssetBundleManager>.Instance.GetSdCharacterAtlasCo(15025, (UIAtlas atlas) => {
            // The atlases load one after another, each stored under its name key when its callback
            // runs. Show needs this coroutine to have finished for the requested name.
            sdChrAtlasDict["ニンジャ"] = atlas;
        }));

        // アシュラ
        yield return StartCoroutine(Beltelio.Singleton<AssetBundleManager>.Instance.GetSdCharacterAtlasCo(9055, (UIAtlas atlas) => {
            sdChrAtlasDict["アシュラ"] = atlas;
        }));

        // ブロッケン
        yield return StartCoroutine(Beltelio.Singleton<AssetBundleManager>.Instance.GetSdCharacterAtlasCo(6036, (UIAtlas atlas) => {
            sdChrAtlasDict["ブロッケン"] = atlas;
        }));

        // バッファロー
        yield return StartCoroutine(Beltelio.Singleton<AssetBundleManager>.Instance.GetSdCharacterAtlasCo(8065, (UIAtlas atlas) => {
            sdChrAtlasDict["バッファロー"] = atlas;
        }));
    }

    /// <summary>
    /// SD影武者観戦の表示
    /// </summary>
    public IEnumerator Show(ChrStatus chrStatus, string chrName) {

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1f); // 忍法：影武者の術SE

        // キャラ画像の差し替え
        headSprite.atlas = sdChrAtlasDict[chrName];
        headSprite.MakePixelPerfect();
        headSprite.spriteName = "stay_head";

        // chrName must be one of the four keys filled by loadAtlas, otherwise the dictionary
        // indexer throws KeyNotFoundException.
        bodySprite.atlas = sdChrAtlasDict[chrName];
        bodySprite.MakePixelPerfect();
        bodySprite.spriteName = "stay_body";

        // The figure is set to scale 3 here, then the fade scales it from 2.5 down to 0.9 over
        // 0.35 s while the panel fades in.
        contentObj.transform.localScale = Vector3.one * 3f;

        // 影武者前のアニメーション
        yield return StartCoroutine(
           NORVIRIX.Fade.FloatFade((_t) => {
               // フィルターフェードイン
               panel.alpha = NORVIRIX.Fade.Lerp(0, 1, _t, NORVIRIX.Easing.Linear);
               // キャラ拡張
               contentObj.transform.localScale = Vector3.one * NORVIRIX.Fade.Lerp(2.5f, 0.9f, _t, NORVIRIX.Easing.QuadOut);
           }, 0.350f, false));

        // キャラ表示
        yield return this.WaitForFixedSeconds(0.45f);

        // フィルターフェードアウトしてSD影武者観戦を非表示にする
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) => {
                // Ending at alpha 0 leaves the overlay invisible. The whole sequence takes about
                // 0.9 s: 0.35 s in, a 0.45 s hold and 0.1 s out.
                panel.alpha = NORVIRIX.Fade.Lerp(1, 0, _t, NORVIRIX.Easing.Linear);
            }, 0.1f, false));
    }


}
