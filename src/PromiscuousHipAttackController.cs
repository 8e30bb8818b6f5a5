/*
 * Drives a hip-attack character effect through setters: Init stops all particles, zeroes head and
 * body rotation, hides the anger mark and empties the red head fill, and later calls adjust each
 * piece separately.
 */
using UnityEngine;

public class PromiscuousHipAttackController : MonoBehaviour {
    
    [SerializeField]
    protected Transform BaseTransform;

    [SerializeField]
    protected Transform HeadTransform;

    [SerializeField]
    protected UISprite RedHeadSprite;

    [SerializeField]
    protected Transform BodyTransform;

    [SerializeField]
    protected ParticleSystemAdapter particleEfx;

    [SerializeField]
    protected GameObject AngerMark;

    public void Init() {
        particleEfx.ForEach(fx => { fx.Stop(); });
        HeadTransform.localRotation = Quaternion.Euler(Vector3.zero);
        BodyTransform.localRotation = Quaternion.Euler(Vector3.zero);
        AngerMark.SetActive(false);
        RedHeadSprite.fillAmount = 0f;
    }

    public void PlayParticle() {
        // A system that is already playing is stopped first, so the following Play starts it over.
        particleEfx.ForEach(fx => {
            if (fx.isPlaying) {
                fx.Stop();
            }
            fx.Play();
        });
    }

    public void SetActiveAngerMark(bool isActive) {
        AngerMark.SetActive(isActive);  
    }

    public void SetRedHeadFill(float fillRate) {
        RedHeadSprite.fillAmount = fillRate;
    }

    /// <summary>
    /// The angle is in degrees around the Z axis and replaces any earlier rotation instead of
    /// adding to it.
    /// </summary>
    public void SetHeadAngle(float angle) {
        HeadTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
    }

    public void SetBodyAngle(float angle) {
        BodyTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
    }
}
