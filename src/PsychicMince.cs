/*
 * Toggles between open and closed eye sprites and controls two particle systems. Opening the eyes
 * also starts the aura, and Init hides both sprites and stops both effects.
 */
using Beltelio.Scene;
using UnityEngine;

public class PsychicMince : BaseScript {
    [SerializeField]
    private UISprite openEyes;
    [SerializeField]
    private UISprite closedEyes;
    [SerializeField]
    private ParticleSystem powerUp;
    [SerializeField]
    private ParticleSystem aura;

    public override void Init() {
        base.Init();
        openEyes.enabled = false;
        closedEyes.enabled = false;
        StopPowerUp();
        StopAura();
    }

    /// <summary>
    /// Closing the eyes does not stop the aura; StopAura does that.
    /// </summary>
    public void CloseEyes() {
        openEyes.enabled = false;
        closedEyes.enabled = true;
    }

    public void OpenEyes() {
        openEyes.enabled = true;
        closedEyes.enabled = false;
        aura.Play();
    }

    public void PlayPowerUp() {
        powerUp.Play();
    }

    public void StopPowerUp() {
        powerUp.StopAndClear();
    }

    public void ScaleAura(float _scale) {
        aura.transform.localScale = Vector3.one * _scale;
    }

    public void StopAura() {
        aura.StopAndClear();
    }

}
