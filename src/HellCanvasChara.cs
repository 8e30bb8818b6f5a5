/*
 * Brings in two character layers. On enable both are hidden at alpha 0, Front 30 units below rest
 * and Back 30 above. After a frame a sound plays and both fade in over 0.25 s, then 0.5 s later
 * slide to rest over 1.5 s. AnimationFlg stays true until the slide ends, about 2 s after
 * enabling.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class HellCanvasChara : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private ColorObject Front;
    [SerializeField]
    private ColorObject Back;

    public bool AnimationFlg { get; set; }

    public override void OnEnable()
    {
        AnimationFlg = true;
        AnimationPlay();
    }

    private void AnimationPlay()
    {
        Front.gameObject.SetActive(false);
        Front.gameObject.transform.localPosition = new Vector3(0, -30, 0);
        Front.alpha = 0;

        Back.gameObject.SetActive(false);
        Back.gameObject.transform.localPosition = new Vector3(0, 30, 0);
        Back.alpha = 0;

        StartCoroutine(_AnimationPlay());
    }

    private IEnumerator _AnimationPlay()
    {
        yield return null;

        SoundManagerUI.Instance.PlaySE(SeId.SE_131, 1);

        Front.gameObject.SetActive(true);
        Back.gameObject.SetActive(true);

        Front.ChangeAlpha(1, 0.25f);
        Back.ChangeAlpha(1, 0.25f);

        yield return new WaitForSeconds(0.5f);

        HOTween.To(Front.transform,
            1.5f,
            new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuint));

        HOTween.To(Back.transform,
        1.5f,
        new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuint));

        yield return new WaitForSeconds(1.5f);

        AnimationFlg = false;
    }

    /// <summary>
    /// Fades both layers out over 0.25 s and yields for the same time. It leaves them active and
    /// does not change AnimationFlg.
    /// </summary>
    public IEnumerator ChrDeleteAnime()
    {
        yield return null;

        Front.ChangeAlpha(0, 0.25f);
        Back.ChangeAlpha(0, 0.25f);

        yield return new WaitForSeconds(0.25f);
    }

}
