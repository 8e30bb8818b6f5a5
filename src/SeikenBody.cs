/*
 * Switches the head sprite between a stay pose and another pose, and starts, stops and recolours
 * an aura particle system; Init also stops and clears the aura.
 */
using NORVIRIX;
using Beltelio.Scene;
using System;
using UnityEngine;

public class SeikenBody : BaseScript
{
    private const String StaySpriteName = "head_stay";
    private const String KuwaSpriteName = "head_kuwa";

    [SerializeField]
    private UISprite headSprite;
    [SerializeField]
    private ParticleSystem aura;

    public override void Init()
    {
        base.Init();

        aura.StopAndClear();
    }

    public void SetStayPose()
    {
        headSprite.spriteName = StaySpriteName;
        // Resizes the widget to the new sprite's own dimensions.
        headSprite.MakePixelPerfect();
    }

    public void SetKuwaPose()
    {
        headSprite.spriteName = KuwaSpriteName;
        headSprite.MakePixelPerfect();
    }

    public void PlayAura()
    {
        aura.Play();
    }

    public void StopAura()
    {
        aura.Stop();
    }

    public void SetAuraColor(Color _color)
    {
        // startColor applies only to particles emitted after this call; particles already alive
        // keep their colour.
        aura.startColor = _color;
    }
}
