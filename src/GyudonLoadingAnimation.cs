/*
 * Loops a loading animation of two sprite rows. init sets each group's start sprite and puts both
 * rows at the origin. After 0.65 s every sprite switches to the same name, and over 0.3 s the
 * upper row slides 150 units right while the lower slides 150 left. After another 0.35 s the
 * coroutine starts a fresh copy of itself, which calls init again, so each cycle lasts 1 s and
 * snaps the rows back.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class GyudonLoadingAnimation : MonoBehaviour
{
    [SerializeField]
    private UISprite[] upperOddGyudon;
    [SerializeField]
    private UISprite[] upperEvenGyudon;
    [SerializeField]
    private UISprite[] bottomOddGyudon;
    [SerializeField]
    private UISprite[] bottomEvenGyudon;

    [SerializeField]
    private GameObject upperAnim;
    [SerializeField]
    private GameObject bottomAnim;


    private void OnEnable()
    {
        init();
        StartCoroutine(PlayAnimation());
    }

    /// <summary>
    /// The upper odd and bottom even groups start on one sprite name, and the other two groups
    /// start on the other.
    /// </summary>
    private void init()
    {
        for (int i = 0; i < upperOddGyudon.Length; i++)
        {
            upperOddGyudon[i].gameObject.SetActive(true);
            upperOddGyudon[i].spriteName = "gyudon_loading_03";
        }

        for (int i = 0; i < upperEvenGyudon.Length; i++)
        {
            upperEvenGyudon[i].gameObject.SetActive(true);
            upperEvenGyudon[i].spriteName = "gyudon_loading_01";
        }

        for (int i = 0; i < bottomOddGyudon.Length; i++)
        {
            bottomOddGyudon[i].gameObject.SetActive(true);
            bottomOddGyudon[i].spriteName = "gyudon_loading_01";
        }
        for (int i = 0; i < bottomEvenGyudon.Length; i++)
        {
            bottomEvenGyudon[i].gameObject.SetActive(true);
            bottomEvenGyudon[i].spriteName = "gyudon_loading_03";
        }

        upperAnim.transform.localPosition = Vector3.zero;
        bottomAnim.transform.localPosition = Vector3.zero;

    }


    public IEnumerator PlayAnimation()
    {
        init();
        yield return new WaitForSeconds(0.65f);

        for (int i = 0; i < upperOddGyudon.Length; i++)
        {
            upperOddGyudon[i].spriteName = "gyudon_loading_02";
        }

        for (int i = 0; i < upperEvenGyudon.Length; i++)
        {
            upperEvenGyudon[i].spriteName = "gyudon_loading_02";
        }

        for (int i = 0; i < bottomOddGyudon.Length; i++)
        {
            bottomOddGyudon[i].spriteName = "gyudon_loading_02";
        }
        for (int i = 0; i < bottomEvenGyudon.Length; i++)
        {
            bottomEvenGyudon[i].spriteName = "gyudon_loading_02";
        }


        {
            HOTween.To(upperAnim.transform,
            0.3f,
            new TweenParms().Prop("localPosition", new Vector3(150f, 0, 0)).Ease(EaseType.Linear));
            HOTween.To(bottomAnim.transform,
            0.3f,
            new TweenParms().Prop("localPosition", new Vector3(-150f, 0, 0)).Ease(EaseType.Linear));
        }

       yield return new WaitForSeconds(0.35f);

       // Each cycle starts a new coroutine instead of looping. The chain runs until the component
       // is disabled, which stops its coroutines, and OnEnable then starts a new chain.
       StartCoroutine(PlayAnimation());
    }


}
