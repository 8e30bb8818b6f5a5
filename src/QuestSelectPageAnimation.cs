/*
 * Holds inspector references to the flashing background panel, white panel and white sprite.
 */
using Beltelio.Scene;
using UnityEngine;

public class QuestSelectPageAnimation : BaseScript {

    [SerializeField]
    public UIPanel flashingBgPanel;

    [SerializeField]
    public UIPanel flashingWhitePanel;

    [SerializeField]
    public UIWidget flashingWhiteSprite;
}
