/*
 * Keeps a sprite animation disabled from Init until PlayAnimation waits one fixed update, enables
 * and resets it, and then waits until it no longer reports playing; alpha forwards to the main
 * color object.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;
using System.Collections;

public class StealthGeneFighter : BaseScript
{
    [SerializeField]
    ColorObject      mainColor;
    [SerializeField]
    UISpriteAnimation spriteAnimation;
    
    public float alpha
    {
        set
        {
            mainColor.alpha = value;
        }
    }
    
    public override void Init()
    {
        base.Init();
        spriteAnimation.enabled = false;
    }
    
    
    public IEnumerator PlayAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        spriteAnimation.enabled = true;
        spriteAnimation.Reset();
        yield return this.WaitWhileFixedUpdate(() => spriteAnimation.isPlaying);
    }
}
