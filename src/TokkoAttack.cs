/*
 * Plays a two-ring burst with fire whose size follows a combo rank. BombAnimetionPlay clamps the
 * rank, resets the rings and fire, and sets the base scale from the rank. It then starts a
 * coroutine that grows and fades the rings in staggered order and finally disables the object.
 * Because the object ends disabled, the next enable runs _init through OnEnable, which restores
 * rank 1 and unit scale.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class TokkoAttack : Beltelio.Scene.BaseScript
{
    private const float _Base_Scale = 0.75f;
    private const float _Add_Value = 0.25f;

    #region Insoector
    [SerializeField] ColorObject bomb1;
    [SerializeField] ColorObject bomb2;
    [SerializeField] ParticleSystem Fire;

    [Space(10)]
    [SerializeField]
    Transform BombBaseTrans;
    #endregion

    int ComboRank = 1;
    public override void OnEnable()
    {
        base.OnEnable();
        _init();
    }
    //-----------------------------------
    //
    // @brief　初期化
    //
    //-----------------------------------
    void _init()
    {
        bomb1.gameObject.SetActive(false);
        bomb2.gameObject.SetActive(false);
        Fire.gameObject.SetActive(false);
        // The rank is reset on every enable, so a set rank lasts only until the object is next
        // disabled.
        ComboRank = 1;

        BombBaseTrans.localScale = Vector3.one;
    }

    public void BombAnimetionPlay(int _rank)
    {
        // Ranks outside 1 to 4 are clamped, which keeps base scales between 1.0 and 1.75.
        ComboRank = Mathf.Clamp(_rank, 1, 4);
        AnimationPlay();
    }

    private void AnimationPlay()
    {
        bomb1.gameObject.SetActive(false);
        bomb1.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
        bomb1.alpha = 0f;
        bomb2.gameObject.SetActive(false);
        bomb2.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
        bomb2.alpha = 0f;
        Fire.gameObject.SetActive(false);
        Fire.Clear();
        _bombBaseScale();

        StartCoroutine(_AnimationPlay());
    }

    void _bombBaseScale()
    {
        // For example, rank 3 gives 0.75 + 0.25 × 3 = 1.5 on x and y, while z stays 1.
        float data = _Base_Scale + (_Add_Value * (float)ComboRank);
        Vector3 Scale = new Vector3(data, data, 1f);
        BombBaseTrans.localScale = Scale;
    }

    IEnumerator _AnimationPlay()
    {
        // One frame passes between the reset and the rings reappearing.
        yield return null;
        Fire.gameObject.SetActive(true);

        bomb1.gameObject.SetActive(true);
        bomb1.alpha = 1f;
        HOTween.To(bomb1.transform, 0.40f,
            new TweenParms().Prop("localScale", new Vector3(2.6f, 2.6f, 1f)).Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.1f);
        bomb2.gameObject.SetActive(true);
        bomb2.alpha = 1f;
        HOTween.To(bomb2.transform, 0.40f,
            new TweenParms().Prop("localScale", new Vector3(2.6f, 2.6f, 1f)).Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.1f);

        bomb1.ChangeAlpha(0f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        bomb2.ChangeAlpha(0f, 0.2f);
        yield return new WaitForSeconds(0.2f);

        gameObject.SetActive(false);
    }
}
