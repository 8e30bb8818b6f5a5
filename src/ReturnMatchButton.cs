/*
 * Sets the return-match button's look from the point count. With points it shows the count on a
 * "bg_count" background, nudged down. Without points it shows "btn_Add" when
 * ReturnMatchHelper.CanExchange allows an exchange, or "btn_off" otherwise.
 */
using UnityEngine;

public class ReturnMatchButton : MonoBehaviour
{
    [SerializeField]
    private UISprite buttonSprite;

    [SerializeField]
    private GameObject countLabels;

    [SerializeField]
    private UILabel returnMatchLabel;

    #region Method

    public void SetReturnMatchLabel(int returnMatchPoint)
    {
        if (returnMatchPoint > 0) {
            buttonSprite.transform.localPosition = new Vector2(0f, -6.23f);
            buttonSprite.spriteName = "bg_count";
        } else {
            if (ReturnMatchHelper.CanExchange) {
                buttonSprite.transform.localPosition = Vector2.zero;
                buttonSprite.spriteName = "btn_Add";
            } else {
                buttonSprite.transform.localPosition = Vector2.zero;
                buttonSprite.spriteName = "btn_off";
            }
        }

        countLabels.SetActive(returnMatchPoint > 0);

        // The label text is only written for a positive count; at zero the whole countLabels
        // object is hidden instead.
        if (returnMatchPoint > 0) {
            returnMatchLabel.text = returnMatchPoint.ToString();
        }
    }
    #endregion
}
