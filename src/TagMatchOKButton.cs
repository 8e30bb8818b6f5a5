/*
 * Switches the tag-match OK button between an enabled and a disabled look. Awake caches the
 * button, its tween, its animation switch and all child widgets, so SetButton must not run before
 * Awake. SetButton sets whether the button can be pressed, tints every child widget white or gray,
 * and runs the tween and switch only while the button is enabled.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Niku;

public class TagMatchOKButton : BaseScript
{
    private UIButton okButton;
    private UITweener okButtonAnimation;
    private ButtonAnimationSwitch okButtonAnimationSwitch;
    private UIWidget[] okButtonWidgets;

    public override void Awake()
    {
        okButton = GetComponent<UIButton>();
        okButtonAnimation = GetComponent<UITweener>();
        okButtonAnimationSwitch = GetComponent<ButtonAnimationSwitch>();
        okButtonWidgets = gameObject.GetComponentsInChildren<UIWidget>();
    }

    public void SetButton(bool isEnabled)
    {
        okButton.isEnabled = isEnabled;
        okButtonWidgets.ForEach(aWidget => aWidget.color = (isEnabled ? Color.white : Color.gray));
        okButtonAnimation.enabled = okButton.isEnabled;
        okButtonAnimationSwitch.enabled = okButton.isEnabled;
        // Rewinding the tween leaves a disabled button in its starting pose instead of frozen
        // mid-animation.
        okButtonAnimation.ResetToBeginning();
    }
}
