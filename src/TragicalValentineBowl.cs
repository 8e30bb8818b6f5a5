/*
 * Holds a bowl sprite with its shadow and smoke, and exposes the bowl's points in the parent's
 * space. Each position adds this object's local position to the bowl base's. Each anchor point
 * also adds its child offset, scaled by the base's x scale on all three axes. The setters move
 * only the bowl base, so the named point lands on the given value. Init hides the bowl by zeroing
 * its scale and alpha and deactivating the smoke.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class TragicalValentineBowl : BaseScript
{
    [SerializeField] private Transform     bowlBase;
    [SerializeField] private UISprite      bowlSprite;
    [SerializeField] private GameObject    smokeParticle;

    [SerializeField] private Transform     bowlShadow;
    [SerializeField] private ColorObject   bowlShadowColor;

    [SerializeField] private Transform     bowlBottom;
    [SerializeField] private Transform     bowlTop;
    [SerializeField] private Transform     bowlTopRight;
    [SerializeField] private Transform     bowlTopLeft;

    public Vector3 BowlPos
    {
        get { return transform.localPosition + bowlBase.localPosition; }
        set { bowlBase.localPosition = value - transform.localPosition; }
    }

    public Vector3 BowlBottom
    {
        // Example: with this object at (0,0), the base at (10,0), bowlBottom at (0,-20) and a base
        // scale of 2, the bottom is at (10,-40).
        get { return transform.localPosition + bowlBase.localPosition + bowlBottom.localPosition * bowlBase.localScale.x; }
        // Inverts the getter. With the same numbers, setting (10,-40) puts the base back at
        // (10,0).
        set { bowlBase.localPosition = value - transform.localPosition - bowlBottom.localPosition * bowlBase.localScale.x ; }
    }


    public Vector3 BowlTop
    {
        get { return transform.localPosition + bowlBase.localPosition + bowlTop.localPosition * bowlBase.localScale.x; }
        set { bowlBase.localPosition = value - transform.localPosition - bowlTop.localPosition * bowlBase.localScale.x; }
    }


    public Vector3 BowlTopRight
    {
        get { return transform.localPosition + bowlBase.localPosition + bowlTopRight.localPosition * bowlBase.localScale.x; }
    }

    public Vector3 BowlTopLeft
    {
        get { return transform.localPosition + bowlBase.localPosition + bowlTopLeft.localPosition * bowlBase.localScale.x; }
    }

    public float BowlAlpha
    {
        set
        {
            bowlSprite.alpha = value;
            bowlShadowColor.alpha = value;
        }
    }

    public Vector3 BowlScale
    {
        set
        {
            bowlBase.localScale = value;
            bowlShadow.localScale = value;
        }
    }

    public override void Init()
    {
        smokeParticle.SetActive(false);
        BowlScale = Vector3.zero;
        BowlAlpha = 0;
    }

    public void PlaySmoke()
    {
        smokeParticle.SetActive(true);
    }
}
