/*
 * Shows a count or a short text on a badge, hiding both the label and its background when there is
 * nothing to show.
 */
using UnityEngine;
using Beltelio.Scene;

public class Badge : BaseScript
{
    [SerializeField]
    protected UISprite bgSprite;

    [SerializeField]
    protected UILabel numberLabel;

    public virtual void SetNumber( int number )
    {
        numberLabel.text = number.ToString();
        // Zero and negative counts hide the badge, though the label text is still updated.
        bool isEnable = (number > 0);
        numberLabel.gameObject.SetActive( isEnable );
        bgSprite.gameObject.SetActive( isEnable );
    }

    public virtual void SetText( string text )
    {
        numberLabel.text = text;
        // Both null and empty text hide the badge.
        bool isEnable = !string.IsNullOrEmpty( text );
        numberLabel.gameObject.SetActive( isEnable );
        bgSprite.gameObject.SetActive( isEnable );
    }
}
