/*
 * Holds a sprite, its animation and a cross sprite name, all set in the inspector.
 */
using UnityEngine;

public class KabochaChokuretsuController : MonoBehaviour
{
    public UISprite MainSprite;
    public UISpriteAnimation MainAnimation;
    public string GrandCrossSpriteName = "KabochaCross";
}
