/*
 * Shows the stages of a shot on command, with Awake first hiding the bullet, crack and fire.
 * SetBulletAnime shows the bullet and SetFireAnime shows the fire and restarts its sprite
 * animation. SetCrackAnime swaps the bullet for the crack, and FinishCrackAnime fades the crack
 * out over 0.15 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using NORVIRIX;

public class RapidFire : MonoBehaviour
{
	[SerializeField]
	private GameObject Bullet;
    [SerializeField]
    private GameObject Crack;
    [SerializeField]
    private UISprite CrackSprite;
    [SerializeField]
    private GameObject Fire;
    [SerializeField]
    private UISpriteAnimation FireAnimation;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize ()
	{
		Bullet.SetActive (false);
        this.Crack.SetActive (false);
        this.Fire.SetActive (false);
        this.FireAnimation.enabled = false;
        this.FireAnimation.Reset ();
    }

    public void SetBulletAnime ()
    {
        Bullet.SetActive(true);
    }

    public void SetFireAnime()
    {
        this.Fire.SetActive (true);
        this.FireAnimation.enabled = true;
        this.FireAnimation.Reset ();
    }

    public void SetCrackAnime()
    {
        this.Bullet.SetActive (false);
        this.Crack.SetActive (true);
    }

    /// <summary>
    /// Returns an iterator, so the caller has to run it as a coroutine; it waits one frame before
    /// the fade starts.
    /// </summary>
    public IEnumerator FinishCrackAnime()
    {
        yield return null;

        yield return StartCoroutine(Fade.FloatFade(
            (_t) => {
                CrackSprite.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
            },
            0.15f
        ));
    }
}
