/*
 * Still-image banner for the battle menu that loops its animation. The tween's finish callback
 * restarts it from factor 0, and each start also resets the coliseum animation and replays the
 * event icon effect.
 */
using UnityEngine;

public class BattleMenuBanner : AbstractStillImageBanner
{
    [SerializeField]
    UISprite eventIcon;
    [SerializeField]
    BattleMenuColiseumOpenAnimation coliseumOpenAnimation;

    UITweener bounceTween;
    EventIconEffect eventIconEffect;

    public override void Awake()
    {
        base.Awake();
        bounceTween = GetComponent<UITweener>();
        bounceTween.SetOnFinished(StartAnimation);
        eventIconEffect = eventIcon.GetComponent<EventIconEffect>();
    }

    public override void Init()
    {
        base.Init();
        StartAnimation();
    }

    void StartAnimation()
    {
        bounceTween.tweenFactor = 0f;
        bounceTween.PlayForward();
        coliseumOpenAnimation.ResetAnimation();
        eventIconEffect.PlayEffect();
    }
}
