/*
 * Toggles between two visual roots so that exactly one of the mini-character base and the
 * shuttlecock base is active.
 */
using UnityEngine;
using Beltelio.Scene;

public class ShuttlecockExplosion : BaseScript
{
    [SerializeField] GameObject minicharaBase;
    [SerializeField] GameObject shuttlecockBase;

    public void UseAsMiniCharacter()
    {
        minicharaBase.SetActive(true);
        shuttlecockBase.SetActive(false);
    }

    public void UseAsShuttlecock()
    {
        minicharaBase.SetActive(false);
        shuttlecockBase.SetActive(true);
    }
}
