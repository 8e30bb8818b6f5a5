/*
 * Slides the toggle button sprite between its rest position and 100 units up using HOTween, and
 * switches its sprite and notification badges. inHideAnimation stops HideSwitchButton from
 * restarting while a slide runs. ShowSwitchButton sets the flag itself and kills any running
 * tween, so a show takes over from a hide in progress.
 */
using UnityEngine;
using Holoville.HOTween;

public class ChousenkenToggleButton : MonoBehaviour 
{
	[SerializeField] private UISprite toggleButtonSprite = null;
	[SerializeField] private GameObject toggleButtonNotification = null;
	[SerializeField] private GameObject flashingButtonNotification = null;
    [SerializeField] public UIPanel panel = null;

    private bool inHideAnimation = false;

    public void HideSwitchButton()
    {
        if (!inHideAnimation)
        {
            inHideAnimation = true;

            this.flashingButtonNotification.SetActive(false);

            // タップの邪魔にならないように下げる
            HOTween.Kill(this.toggleButtonSprite.transform);
            HOTween.To(this.toggleButtonSprite.transform, 0.2f, new TweenParms()
                .Prop("localPosition", Vector3.up * 100f)
                .OnComplete(() =>
                {
                    this.inHideAnimation = false;
                }));
        }
    }

    public void ShowSwitchButton()
    {
        // Set even when it is already true, so a HideSwitchButton call during the return slide is
        // ignored until the slide finishes.
        this.inHideAnimation = true;

        // もとに戻す
        HOTween.Kill(this.toggleButtonSprite.transform);
        HOTween.To(this.toggleButtonSprite.transform, 0.2f, new TweenParms()
            .Prop("localPosition", Vector3.zero)
            .OnComplete(() =>
            {
                this.inHideAnimation = false;
            }));
    }

    public void SetNotification(bool isShowNotification)
	{
		toggleButtonNotification.SetActive(isShowNotification);
		// The flashing badge is also switched off by HideSwitchButton, independent of this
		// setting.
		flashingButtonNotification.SetActive(isShowNotification);
	}

	public void SetButtonSprite(bool isChousenkenBattle)
	{
		if(isChousenkenBattle)
		{
			toggleButtonSprite.spriteName = "btn_eventBtl";
		}
		else
		{
			toggleButtonSprite.spriteName = "btn_challengeBtl";
		}
	}
}
