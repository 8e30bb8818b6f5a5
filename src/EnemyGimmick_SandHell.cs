/*
 * Shows and animates an enemy's sand gimmick: a Sand MotionObject shown at full alpha plus a body
 * sprite whose fill and position are animated. Each public AnimationPlay method activates Sand and
 * sets a start state. The timed ones then hand off to a private coroutine that drives the body
 * sprite through Fade.FloatFade callbacks over _frame. IN raises the sprite from y -100 while
 * filling it, OUT lowers it while emptying it, and HIT shakes Sand and re-activates the particle
 * object.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;

public class EnemyGimmick_SandHell : MonoBehaviour, IExobjEventMessage
{
    [SerializeField]
    private MotionObject Sand;

    [SerializeField]
    private GameObject particleSand;

    [SerializeField]
    private UISprite G_BodySprite;

    [SerializeField] 
    float value = 10.0f;
    [SerializeField] 
    float duration = 0.1f;

    private void Awake()
    {
        Sand.gameObject.SetActive(false);
        Sand.alpha = 1.0f;
        G_BodySprite.fillAmount = 1.0f;
    }

    // 敵の砂を表示 位置変更なし 時間なし
    public void AnimationPlayON()
    {
        Sand.gameObject.SetActive(true);
        Sand.alpha = 1.0f;
        G_BodySprite.fillAmount = 1.0f;
    }

    // 敵の砂を表示 ploto体力位置→敵の場所へ移動
    public void AnimationPlayIN(float _frame)
    {
        Sand.gameObject.SetActive(true);
        Sand.alpha = 1.0f;
        G_BodySprite.fillAmount = 0.0f;
        // These start values match the coroutine's values at _t = 0, so the sprite does not jump
        // on the first callback.
        G_BodySprite.transform.localPosition = new Vector3(0,-100,0);

        StartCoroutine(this._AnimationPlayIN(_frame));
    }

    IEnumerator _AnimationPlayIN(float _frame)
    {
        // turnF flips on every callback, so x changes sign each step, giving a horizontal jitter
        // that shrinks from 8 at _t = 0 to 0 at _t = 1 and ends centred. The flag is local to each
        // run, so overlapping calls keep separate flags.
        bool turnF = false;

        yield return StartCoroutine(Fade.FloatFade(
        (float _t) =>
        {
            float x = Fade.Lerp(8  ,0  ,_t,Easing.SinOut);
            if (turnF)
            {
                x = x * -1;
            }
            turnF = !turnF;
            float y = Fade.Lerp(-100,0  ,_t,Easing.Linear);
            G_BodySprite.transform.localPosition =  new Vector3(x,y,1);
            
            G_BodySprite.fillAmount = Fade.Lerp(0,1 ,_t,Easing.Linear);
        }, _frame));
    }

    //敵の砂を表示 位置変更なし　ploto体力位置→敵の場所から移動
    public void AnimationPlayOUT(float _frame)
    {
        Sand.gameObject.SetActive(true);
        Sand.alpha = 1.0f;

        StartCoroutine(this._AnimationPlayOUT(_frame));
    }

    IEnumerator _AnimationPlayOUT(float _frame)
    {
        bool turnF = false;

        yield return StartCoroutine(Fade.FloatFade(
        (float _t) =>
        {
            // Same jitter as the IN path but with SinIn easing, while y drops from 0 to -100 and
            // fill empties from 1 to 0. No start fill is set before this, so the first callback
            // sets it.
            float x = Fade.Lerp(8   ,0   ,_t,Easing.SinIn);
            if (turnF)
            {
                x = x * -1;
            }
            turnF = !turnF;
            float y = Fade.Lerp(0,-100 ,_t,Easing.Linear);
            G_BodySprite.transform.localPosition = new Vector3(x,y,1);
            
            G_BodySprite.fillAmount = Fade.Lerp(1,0,_t,Easing.Linear);
        }, _frame));
    }
    
    // 敵の砂を表示 揺らしてパーティクルを再生
    public void AnimationPlayHIT()
    {
        Sand.gameObject.SetActive(true);
        // The particle object is turned off here and back on one frame later in _AnimationPlayHIT.
        // Each hit therefore moves particleSand from inactive to active, even if it was already
        // showing.
        particleSand.SetActive(false);
        Sand.alpha = 1.0f;

        StartCoroutine(this._AnimationPlayHIT());
    }

    IEnumerator _AnimationPlayHIT()
    {
        yield return null;
        Sand.Shake(value,null,duration);

        particleSand.SetActive(true);
    }
}
