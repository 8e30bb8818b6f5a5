/*
 * Shows a menu item as locked by greying its widgets and showing a lock object. For the Release
 * state it also plays an unlock sequence and then calls back. The release path runs Co_ShowShield,
 * which wraps Co_ReleaseAnimation between showing and hiding shields, then restores the saved
 * parent and invokes onReleased. During the sequence the item is reparented under the animation
 * layer, and its old parent is kept in the parent field.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class IconMenuListItemLock : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// Carries the target state and, for Release, the animation layer and completion callback. The
    /// Release path reads the layer without a null check, so it must be given one.
    /// </summary>
    public class LockParameter
    {
        public State state { get; private set; }

        public System.Action onReleased { get; private set; }

        public HeroMenuPageAnimation heroMenuPageAnimation { get; private set; }

        public LockParameter(
            State state,
            HeroMenuPageAnimation animationLayer = null,
            System.Action onReleased = null
        )
        {
            this.state = state;
            this.onReleased = onReleased;
            this.heroMenuPageAnimation = animationLayer;
        }
    }

    public enum State
    {
        Locked,
        Release,
        Unlocked,
    }

    [SerializeField]
    private GameObject lockObject;

    [SerializeField]
    private UIPanel panel;

    private Transform parent;


    public void Show(LockParameter lockParam)
    {
        switch (lockParam.state)
        {
            case State.Locked:
                UpdateLockedDisplay(true);
                break;

            case State.Release:
                // The item starts greyed so the sequence can reveal the unlocked look when
                // UpdateLockedDisplay(false) runs midway.
                UpdateLockedDisplay(true);
                ReleaseAnimation(lockParam.heroMenuPageAnimation, lockParam.onReleased);
                break;

            // Unlocked leaves the current colors and the lock object as they are.
            case State.Unlocked:
                break;
        }
    }

    private void UpdateLockedDisplay(bool isLocked)
    {
        // Locked widgets are drawn at half brightness; unlocked ones are white.
        Color color = isLocked ?
                        new Color(.5f, .5f, .5f) :
                        Color.white          ;

        var widgets = GetComponentsInChildren<UIWidget>();
        foreach (var widget in widgets)
        {
            widget.color = color;
        }

        lockObject.SetActive(isLocked);
    }

    private void ReleaseAnimation(HeroMenuPageAnimation param, System.Action onReleased)
    {
        StartCoroutine(Co_ShowShield(param,
        () =>
        {
            // Undoes the reparenting done in Co_ReleaseAnimation once the whole sequence has
            // finished.
            transform.parent = parent;
            onReleased.Call();
        }));
    }

    IEnumerator Co_ShowShield(HeroMenuPageAnimation param, System.Action onFinish = null)
    {
        ShieldManager.Instance.ShowClearSuperShield();
        yield return StartCoroutine(Co_ReleaseAnimation(param));
        ShieldManager.Instance.HideWindowBackShield(null);
        ShieldManager.Instance.HideClearSuperShield();
        onFinish.Call();
    }

    IEnumerator Co_ReleaseAnimation(HeroMenuPageAnimation param)
    {
        param.lightPanel.alpha = 0f;
        param.lightTransform.localScale = new Vector3(0.25f, 0.25f, 1f);

        yield return YieldInstructionCache.WaitForEndOfFrame;
        yield return new WaitForSeconds(0.5f);

        // The old parent is saved here and restored by ReleaseAnimation's callback. Moving under
        // the layer lets the item draw together with the light panel placed on it.
        parent = transform.parent;
        transform.parent = param.transform;
        param.lightPanel.transform.position = transform.position;

        Sequence seq = new Sequence();

        seq.AppendCallback(() =>
        {
            // The raised depth keeps the item above the back shield during the flash; the last
            // callback resets it to 0.
            panel.depth = 300;
            ShieldManager.Instance.ShowWindowBackShield(null);
        });

        seq.AppendInterval(0.2f);

        //白く光る
        seq.Append(
                HOTween.To(
                    param.lightPanel,
                    0.5f,
                    new TweenParms().
                        Prop("alpha", 1).
                        Ease(EaseType.Linear)
                    )
                );

        //SE
        seq.AppendCallback(() =>
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_85, 1);
        });

        // These tweens start inside a callback, so they run alongside the next Append instead of
        // adding time to the sequence.
        seq.AppendCallback(() =>
        {
            HOTween.To(
                param.lightTransform,
                0.5f,
                new TweenParms().
                    Prop("localScale", new Vector3(5f, 5f, 1f))
                );


            //ロックを解除したことを示すロックマークと白点滅
            HOTween.To(
                param.whiteScreen,
                0.5f,
                new TweenParms().
                    Prop("alpha", 1)
                );
        });


        //白くなる
        seq.Append(
                HOTween.To(
                    param.buttonLightPanel,
                    0.5f,
                    new TweenParms().
                        Prop("alpha", 1).
                        Ease(EaseType.Linear)
                )
            );

        // Switches to the unlocked look while the screen is white, and moves the particle system
        // under the item before playing it.
        seq.AppendCallback(() =>
        {
            UpdateLockedDisplay(false);
            param.particleSystem.transform.parent = transform;
            param.particleSystem.playOnAwake = true;
            param.particleSystem.Play();
        });

        seq.AppendCallback(() =>
        {
            HOTween.To(
            param.whiteScreen,
            0.3f,
            new TweenParms().
                Prop("alpha", 0)
            );
        });


        //光が消えていく
        seq.Append(
                HOTween.To(
                    param.lightPanel,
                    0.3f,
                    new TweenParms().
                        Prop("alpha", 0).
                        Ease(EaseType.Linear)
                    
                    )
                );

        seq.AppendInterval(1f);

        seq.AppendCallback(() =>
        {
            param.lightPanel.transform.parent = param.transform;
            panel.depth = 0;
            ShieldManager.Instance.HideWindowBackShield(null);
        });


        //Animation Start
        seq.Play();
        // Co_ShowShield hides the shields only after this wait, that is, after the whole sequence
        // completes.
        yield return seq.WaitForCompletion();
    }
}
