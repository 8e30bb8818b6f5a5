/*
 * Animates a reaper figure with a scythe that is tied to a character. Setting User scales the
 * object by the character's chrScale. While following is on, FixedUpdate copies the user's
 * position and ball rotation at each physics step. EquipScythe tosses and spins the scythe. The
 * swing is split into two calls: 0°→60° with QuadIn, then 60°→120° with QuadOut. Calling them in
 * that order gives one continuous swing that speeds up and then slows down.
 */
using System.Collections;
using UnityEngine;
using Beltelio.Scene;

public class SkullHarvesterReaper : BaseScript
{
    #region Constructors

    #endregion

    #region Unity Callbacks

    private void FixedUpdate()
    {
        if ( isFollowing )
        {
            // User must be set before Follow, because this line dereferences user at every step
            // while following is on.
            transform.localPosition = user.nowpos;
            transform.localRotation = Quaternion.AngleAxis( user.chrBall.GetOffsetRotZ(), Vector3.forward );
        }
    }

    #endregion

    #region Public Methods

    public void Follow()
    {
        isFollowing = true;
    }

    public void StopFollow()
    {
        isFollowing = false;
    }

    public Coroutine EquipScythe()
    {
        return StartCoroutine( EquipScythe_Inner() );
    }

    public void ChangeMiniCharaRenderQueue()
    {
        miniChara.renderQueue = UIPanel.RenderQueue.StartAt;
        // StartAt makes the panel draw from startingRenderQueue.
        miniChara.startingRenderQueue = 3601;
    }

    public void GetInAttackPosition()
    {
        // Mirrors the scythe by setting X scale to -1. Nothing in this class sets it back.
        scytheFlipBase.localScale = new Vector3( -1, 1 );
    }

    public Coroutine SwingScythePhase1( float time )
    {
        return StartCoroutine( SwingScythePhase1_Inner( time ) );
    }

    public Coroutine SwingScythePhase2( float time )
    {
        return StartCoroutine( SwingScythePhase2_Inner( time ) );
    }

    #endregion

    #region Protected, Internal Methods

    #endregion

    #region Private Methods

    private IEnumerator EquipScythe_Inner()
    {
        yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t =>
        {
            var _pos = NikuEase.LerpWave( Vector3.zero, Vector3.up * 200, _t, NikuEase.EASINGWAVE.CubicOutInWave );
            // The spin is two full turns plus 60°, 780° in all, over 0.5 s.
            var _rot = NikuEase.Lerp( 0, 720 + 60, _t, NikuEase.EASING.Linear );
            scytheBase.localPosition = _pos;
            scytheBase.localRotation = Quaternion.AngleAxis( _rot, Vector3.forward );
        }, 0.5f ) );
        // This snaps to the rest pose because 780° ends 60° away from identity.
        scytheBase.localPosition = Vector3.zero;
        scytheBase.localRotation = Quaternion.identity;
    }

    private IEnumerator SwingScythePhase1_Inner( float time )
    {
        yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t =>
        {
            var _rot = NikuEase.Lerp( 0, 60f, _t, NikuEase.EASING.QuadIn );
            scytheRotBase.localRotation = Quaternion.AngleAxis( _rot, Vector3.forward );
            // The hand gets the same angle so it turns with the scythe.
            miniCharaHandRotBase.localRotation = Quaternion.AngleAxis( _rot, Vector3.forward );
        }, time ) );
    }

    private IEnumerator SwingScythePhase2_Inner( float time )
    {
        yield return StartCoroutine( NORVIRIX.Fade.FloatFade( _t =>
        {
            // The swing starts at 60°, where phase 1 ends, so the two phases join without a jump.
            var _rot = NikuEase.Lerp( 60, 120f, _t, NikuEase.EASING.QuadOut );
            scytheRotBase.localRotation = Quaternion.AngleAxis( _rot, Vector3.forward );
            miniCharaHandRotBase.localRotation = Quaternion.AngleAxis( _rot, Vector3.forward );
        }, time ) );
    }

    #endregion

    #region Overrides

    public override void Init()
    {
        base.Init();
    }

    #endregion

    #region Protected, Internal Members

    #endregion

    #region Private Members

    [SerializeField]
    private Transform scytheBase;

    [SerializeField]
    private Transform scytheRotBase;

    [SerializeField]
    private Transform scytheFlipBase;

    [SerializeField]
    private UIPanel miniChara;

    [SerializeField]
    private Transform miniCharaHandRotBase;

    private ChrStatus user;

    private bool isFollowing;

    public ChrStatus User
    {
        set
        {
            user = value;
            // Only X and Y get chrScale. The two-argument Vector3 sets Z to 0.
            transform.localScale = new Vector3( user.chrScale, user.chrScale );
        }
    }

    #endregion
}
