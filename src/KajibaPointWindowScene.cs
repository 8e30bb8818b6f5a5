/*
 * Window summarising the K points gained, split into three rows. InitWithParam sorts the detail
 * list by rarity from high to low and picks the detail records for rarities 6, 5, 4 and 3.
 * Rarities 6 and 5 are merged into row 0, rarity 4 fills row 1 and rarity 3 fills row 2. It then
 * writes the per-row amounts and points, the total, and the cap notice. Open and the OK button use
 * the same stored close-callback pattern as the other windows.
 */
using System;
using UnityEngine;
using Niku.Models.Data;

public class KajibaPointWindowScene : WindowSceneRoot 
{
    [SerializeField]
    private UILabel[] amountLabels;

    [SerializeField]
    private UILabel[] pointLabels;

    [SerializeField]
    private UILabel totalPointLabel;

    [SerializeField]
    private UILabel maximumPointLabel; // 上限Kポイント

    #region Properties
    private SceneParams sceneParams
    { 
        get{ return (SceneParams)_sceneParamsBase; } 
        set{ _sceneParamsBase = value; } 
    }
    #endregion Properties

    // 初期化
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;

        GotKajibaPointData gotKajibaPointData = this.sceneParams.gotKajibaPointData;

        if (gotKajibaPointData.detail != null)
        {
            // Negating the comparison sorts from high to low, so rarity 6 comes before 3. A null
            // list is left alone.
            gotKajibaPointData.detail.Sort((a, b) => a.rarity.CompareTo(b.rarity) * -1);
        }

        GotKajibaPointDetailData ssrData = gotKajibaPointData.GetDetailData(6);
        GotKajibaPointDetailData srData  = gotKajibaPointData.GetDetailData(5);
        GotKajibaPointDetailData rData   = gotKajibaPointData.GetDetailData(4);
        GotKajibaPointDetailData uData   = gotKajibaPointData.GetDetailData(3);

        // Three slots, one per row, so amountLabels and pointLabels need at least three entries
        // each.
        var amounts = new int[3];
        var points  = new int[3];

        // Row 0 sums both top rarities. For example, 2 items and 20pt plus 1 item and 50pt show ×3
        // and 70pt. If neither exists the row stays at zero.
        if (ssrData != null || srData != null)
        {
            int amount        = (srData == null) ? 0 : srData.amount;
            amount           += (ssrData == null) ? 0 : ssrData.amount;

            int subtotalPoint = (srData == null) ? 0 : srData.subtotalKajibaPoint;
            subtotalPoint    += (ssrData == null) ? 0 : ssrData.subtotalKajibaPoint;

            amounts[0] = amount;
            points[0]  = subtotalPoint;
        }
        
        // A missing rarity shows zero rather than hiding the row.
        amounts[1] = (rData == null) ? 0 : rData.amount;
        points[1]  = (rData == null) ? 0 : rData.subtotalKajibaPoint;
        
        amounts[2] = (uData == null) ? 0 : uData.amount;
        points[2]  = (uData == null) ? 0 : uData.subtotalKajibaPoint;
        

        for (int i = 0; i < 3; ++i)
        {
            amountLabels[i].text = string.Format("×{0}", amounts[i]);
            pointLabels[i].text  = string.Format("{0}pt", points[i]);
        }
        
        // The total comes from the data itself, not from adding up the three rows.
        totalPointLabel.text = string.Format("{0}pt", gotKajibaPointData.totalKajibaPoint);

        // The cap notice is shown only when the data reports the maximum was reached.
        maximumPointLabel.gameObject.SetActive(gotKajibaPointData.isMax);
    }

    public static void Open(GotKajibaPointData gotKajibaPointData, Action onOKButtonClick)
    {
        SceneParams sc = new SceneParams();
        sc.gotKajibaPointData = gotKajibaPointData;
        sc.onOKButtonClick = onOKButtonClick;
        sc.onCloseComplete = null;
        sc.isDelayButtonEvent = true;

        SceneRoot.sceneManager.AddScene<KajibaPointWindowScene>(null, sc);
    }
    #region EventHandlers

    public void OnOKButtonClick()
    {
        onCloseAction = this.sceneParams.onOKButtonClick;
        Close();
    }

    #endregion EventHandlers

    #region Nested Classes
    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public GotKajibaPointData gotKajibaPointData;
        public Action onOKButtonClick;
    }
    #endregion Nested Classes
}
