/*
 * Lets the player pick one of three age ranges. Each button handler passes a range code and its
 * label's text to ShowConfirmChangeWindow. Picking the range already stored in
 * PlayerShopPresentAgeData.ageRange only shows a notice. Any other pick opens a confirmation
 * dialog whose OK sends the code to ShopHelper.UpdateAge and leaves the page in that call's
 * completion callback.
 */
using Beltelio;
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class AgeVerificationPageScene : PageSceneRoot
{
    public override string pageTitle
    {
        get
        {
            return "年齢制限の変更";
        }
    }

    public const string AgeRangeTextUnder15 = "under15";
    public const string AgeRangeText16until19 = "16-19";
    public const string AgeRangeTextOver20 = "over20";
    public const string TextBack = "back";

    [SerializeField]
    protected UILabel Under15Label;
    [SerializeField]
    protected UILabel Age16_19Label;
    [SerializeField]
    protected UILabel Over20Label;

    private void ShowConfirmChangeWindow(string selectedAgeText, string buttonName)
    {
        if (selectedAgeText == PlayerShopPresentAgeData.ageRange)
        {
            MessageWindowScene.Open("注意", "現在の年齢設定と同じです。",
                new Button.Params("OK"), null, null, null, false, false);
        }
        else
        {
            // Runs only when OK is pressed; the cancel button carries no callback, so nothing is
            // sent from it.
            System.Action callback = () =>
            {
                ShopHelper.Instance.UpdateAge(selectedAgeText, 1,
                     () => { BackPageScene(); },
                     null);
            };
            MessageWindowScene.Open("確認", buttonName + "に設定します。",
               new Button.Params("キャンセル"),
               new Button.Params("OK", callback), null, null, false, false);
        }
    }

    public void OnClickU15Button()
    {
        this.ShowConfirmChangeWindow(AgeRangeTextUnder15, this.Under15Label.text);
    }


    public void OnClick16until19Button()
    {
        ShowConfirmChangeWindow(AgeRangeText16until19, this.Age16_19Label.text);
    }


    public void OnClickO20Button()
    {
        ShowConfirmChangeWindow(AgeRangeTextOver20, this.Over20Label.text);
    }
}
