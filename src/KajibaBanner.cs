/*
 * Banner that shows an exchange period as a colored time label, and lets callers show or hide its
 * parent object and turn its banner texture on or off.
 */
using UnityEngine;
using Niku.Models.Data;

public class KajibaBanner : AbstractStillImageBanner {
    [SerializeField] private GameObject parent;
    [SerializeField] private UIWidget widget;

    [SerializeField] private UILabel timeLabel;

    public void ShowBanner(KajibaPointExchangeTermData termData)
    {
        string format = "M/d HH:mm";
        // Both ends use month/day and 24-hour time, e.g. 3/5 09:00 ～ 3/12 23:59, wrapped in NGUI
        // color markup so the whole line shares one color.
        timeLabel.text = "[FFCC00]交換期間：" + termData.startAt.ToString(format) + " ～ " + termData.endAt.ToString(format) + "[-]";
    }

    public void SetActive(bool isActive)
    {
        parent.SetActive(isActive);
    }

    /// <summary>
    /// テクスチャ切り替えトランジションのための表示設定です。
    /// </summary>
    public void SetTextureEnable(bool isActive)
    {
        bannerTexture.enabled = isActive;
    }

}
