/*
 * Moves one piece of debris down and explodes it where it lands. FallAnimation places the piece at
 * the landing point plus an offset, turns its tail, and starts a coroutine. That coroutine waits
 * the delay, moves the piece linearly to the landing point, runs a two-ring burst, and deactivates
 * the object. Sounds play at launch and impact only when playSound is set. Because the object ends
 * disabled, re-enabling it runs _init again through OnEnable.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class SpaceDebriDebri : Beltelio.Scene.BaseScript {
	[SerializeField] ColorObject bomb1;
	[SerializeField] ColorObject bomb2;
    [SerializeField] ParticleSystem Fire;
    [SerializeField] Transform BombBaseTrans;
    [SerializeField] GameObject tailObj;
    private const float _Base_Scale = 0.75f;
    private const float _Add_Value = 0.25f;
    /// <summary>
    /// Nothing here changes this value, so the burst base scale is 0.75 + 0.25 × 1 = 1.0.
    /// </summary>
    private int ComboRank = 1;
    public override void OnEnable() {
		base.OnEnable();
		_init();
	}
	//-----------------------------------
	//
	// @brief　初期化
	//
	//-----------------------------------
	private void _init() {
		bomb1.gameObject.SetActive(false);
		bomb2.gameObject.SetActive(false);
        Fire.gameObject.SetActive(false);
        BombBaseTrans.localScale = Vector3.one;
    }

    public void FallAnimation(Vector3 endPos , Vector3 startOffsetPos , float duration , float delay , bool playSound)
    {
        this.gameObject.transform.localPosition = endPos + startOffsetPos;
        // The tail's Z rotation comes from GetAngleZ of the vector pointing from the start point
        // back toward endPos.
        Vector3 rotateVec = -startOffsetPos;
        tailObj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rotateVec.GetAngleZ());
        StartCoroutine(FallAnimationExec(endPos, duration, delay, playSound));
    }

    IEnumerator FallAnimationExec(Vector3 endPos , float duration, float delay, bool playSound)
    {
        yield return this.WaitForFixedSeconds(delay);
        if (playSound)
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_152);
        }
        Tweener tweener = HOTween.To(this.transform, duration, new TweenParms()
            .Prop("localPosition", endPos)
            .Ease(EaseType.Linear));
        // Waiting on the tween keeps the impact sound and burst from starting before the piece
        // reaches endPos.
        yield return StartCoroutine(tweener.WaitForCompletion());
        if (playSound)
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        }

        BombAnimationPlay();
    }

    public void BombAnimationPlay()
    {
        // Both rings are reset to zero size, hidden and transparent, and the fire is cleared,
        // before the coroutine shows them one frame later.
        bomb1.gameObject.SetActive(false);
        bomb1.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
        bomb1.alpha = 0f;
        bomb2.gameObject.SetActive(false);
        bomb2.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
        bomb2.alpha = 0f;
        Fire.gameObject.SetActive(false);
        Fire.Clear();
        _bombBaseScale();

        StartCoroutine(BombAnimationPlayExec());
    }

    void _bombBaseScale()
    {
        float data = _Base_Scale + (_Add_Value * (float)ComboRank);
        Vector3 Scale = new Vector3(data, data, 1f);
        BombBaseTrans.localScale = Scale;
    }

    IEnumerator BombAnimationPlayExec()
    {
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

        // Bomb1 fades over 0.2 seconds, then Bomb2, and the object is disabled about 0.6 seconds
        // after the burst begins.
        bomb1.ChangeAlpha(0f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        bomb2.ChangeAlpha(0f, 0.2f);
        yield return new WaitForSeconds(0.2f);

        gameObject.SetActive(false);
    }
}
