/*
 * Switches a room panel between a locked look and an open look. When a room tag is used, it shows
 * the tag text and a flashing closed lock. It also starts the sprite shader preparation and the
 * pulsing scale tween. Otherwise it hides the tag, shows an open lock and stops the tween.
 */
using UnityEngine;
using Beltelio.Scene;

public class RoomPasswordPanel : BaseScript
{
    [SerializeField]
    UILabel passwordLabel;

    [SerializeField]
    TweenScale lockIconGroupScaleTween;

    [SerializeField]
    UISprite lockIconSprite;

    [SerializeField]
    UISprite lockIconFlashingSprite;

    [SerializeField]
    UISpriteChangeShader spriteChangeShader;

    public void UpdateDisplay( bool useRoomTagId, string roomTagId )
    {
        if ( useRoomTagId )
        {
            passwordLabel.gameObject.SetActive( true );
            passwordLabel.text = roomTagId;
            lockIconFlashingSprite.enabled = true;
            lockIconSprite.spriteName = "icn_lock";

            StartCoroutine( spriteChangeShader.PrepareSprite() );
            lockIconGroupScaleTween.enabled = true;
        }
        else
        {
            passwordLabel.gameObject.SetActive( false );
            lockIconFlashingSprite.enabled = false;
            lockIconSprite.spriteName = "icn_lockOpen";
            lockIconGroupScaleTween.enabled = false;
            // Stopping the tween leaves the scale wherever it was, so it is set back to 1.
            lockIconGroupScaleTween.gameObject.transform.localScale = Vector3.one;
        }

        // The sprite name may have changed, so both sprites are resized to their new images.
        lockIconSprite.MakePixelPerfect();
        lockIconFlashingSprite.MakePixelPerfect();
    }
}
