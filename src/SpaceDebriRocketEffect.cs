/*
 * Switches on the rocket's fire object when ShowFire is called.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class SpaceDebriRocketEffect : Beltelio.Scene.BaseScript
{
    [SerializeField] GameObject fireObj;

    public void ShowFire()
    {
        fireObj.SetActive(true);
    }
}
