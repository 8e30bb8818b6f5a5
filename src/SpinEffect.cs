/*
 * Holds references to a spin sprite and its sprite animation for other code to use.
 */
using UnityEngine;

public class SpinEffect : MonoBehaviour
{
    public UISprite SpinSprite;
    public UISpriteAnimation SpinAnimation;
}
