/*
 * Icon for one required material that shows the needed amount and, in brackets, the player's
 * current stock, with the stock coloured red when it falls short. SetMaterialData stores the id
 * and amount and redraws straight away.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;


/// <summary>
/// 必要な素材アイコン
/// </summary>
public class RequierdMaterialIcon : BaseScript
{
    [SerializeField]
    private MaterialIcon materialIcon;
    [SerializeField]
    private UILabel amountLabel;
    [SerializeField]
    private UILabel amountHaveLabel;

    private int materialId;
    private int requiredAmount;

    private static PlayerDataManager playerDataManager {
        get {
            return PlayerDataManager.instance;
        }
    }

    /// <summary>
    /// 素材のデータを設定
    /// </summary>
    public void SetMaterialData(int materialId, int amount)
    {
        this.materialId = materialId;
        this.requiredAmount = amount;
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        var data = PlayerMaterialData.GetDataByMaterialId(materialId);
        materialIcon.SetMaterialData(data.materialData);
        var amount = data.amount;
        // [ff0000]…[-] is label colour markup. An equal stock counts as enough, which matches the
        // panel's own check.
        var colorStr = (this.requiredAmount <= amount) ? "({0})" : "([ff0000]{0}[-])";
        this.amountLabel.text = this.requiredAmount.ToString();
        this.amountHaveLabel.text = string.Format(colorStr, amount);
        // The offset is the required-amount label's width minus half the two labels' combined
        // width; for example, widths 40 and 60 give 40 - 50 = -10. Integer division drops any half
        // pixel.
        int offset = this.amountLabel.width - (this.amountLabel.width + this.amountHaveLabel.width) / 2;
        this.amountLabel.cachedTransform.localPosition = new Vector3(offset, -50, 0);
        this.amountHaveLabel.cachedTransform.localPosition = new Vector3(offset, -50, 0);
    }
}
