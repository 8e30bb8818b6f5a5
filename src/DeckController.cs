/*
 * Marks one deck sprite as current. The chosen sprite is raised by 10 units and its color tweens
 * toward gray in an endless loop, while the previous sprite has its tweens killed, is lowered by
 * the same 10 units and is set to black.
 */
using Holoville.HOTween;
using UnityEngine;

public class DeckController : MonoBehaviour
{
    public UISprite[] deckSprites;

    private int _highLightedDeck = -1;

    public void Highlight(int deckNumber)
    {
        // Numbers outside the sprite array are ignored and leave the current highlight in place.
        if (deckNumber >= 0 && deckNumber < deckSprites.Length)
        {
            if (_highLightedDeck >= 0)
            {
                var sprite = deckSprites[_highLightedDeck];
                HOTween.Kill(sprite);
                sprite.transform.localPosition -= Vector3.up * 10;
                sprite.color = Color.black;
            }

            _highLightedDeck = deckNumber;

            var nextSprite = deckSprites[deckNumber];
            HOTween.To(nextSprite, 0.5f, new TweenParms()
                .Prop("color", Color.gray)
                .Loops(-1));

            nextSprite.transform.localPosition += Vector3.up * 10;
        }
    }
}
