/*
 * Plays a burst of slash sprites scattered around the ring center. RandomSlash first gives every
 * slash a random position within 100 units of the center and a random rotation. A coroutine then
 * shows the slashes one by one, each with a sound effect, a restarted sprite animation and a hit
 * callback, at least 0.1 s apart. Init hides all of them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Beltelio.Scene;

public class SkullHarvesterRandomSlash : BaseScript
{
    #region Constructors

    #endregion

    #region Unity Callbacks

    #endregion

    #region Public Methods

    public override void Init()
    {
        base.Init();

        foreach ( var slash in spriteBase )
        {
            slash.gameObject.SetActive( false );
        }
    }

    public Coroutine RandomSlash( Action hit )
    {
        foreach ( var slash in spriteBase )
        {
            slash.localPosition = NIKU.RING_CENTER_POS3 + (Vector3)UnityEngine.Random.insideUnitCircle * 100f;
            slash.localRotation = Quaternion.AngleAxis( UnityEngine.Random.Range( 0f, 360f ), Vector3.forward );
        }
        return StartCoroutine( RandomSlash_Inner( hit ) );
    }

    #endregion

    #region Protected, Internal Methods

    #endregion

    #region Private Methods

    private System.Collections.IEnumerator RandomSlash_Inner( Action hit )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Entries are paired by index, and the loop stops at the end of the shorter list.
        int maxSlash = Mathf.Min( spriteBase.Count, spriteAnimation.Count );
        for ( int i = 0; i < maxSlash; ++i )
        {
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_33, 1f );
            spriteBase[i].gameObject.SetActive( true );
            spriteAnimation[i].Reset();
            // A null hit is skipped. Otherwise it fires once for each slash shown.
            if ( hit != null ) { hit(); }
            // Each gap is 0.1 s plus a random value from NikuMath.
            yield return this.WaitForFixedSeconds( 0.1f + (float)NikuMath.GetRandFloatLogic( 0, 0.05f ) );
        }
        // There is a final 0.2 s wait after the last slash before the coroutine completes.
        yield return this.WaitForFixedSeconds( 0.2f );
    }

    #endregion

    #region Overrides

    #endregion

    #region Protected, Internal Members

    #endregion

    #region Private Members

    [SerializeField]
    private List<Transform> spriteBase;

    [SerializeField]
    private List<UISpriteAnimation> spriteAnimation;

    #endregion
}
