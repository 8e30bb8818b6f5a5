/*
 * Wraps a clickable button made of a background sprite, a label and a collider. OnClick runs
 * onClicked and then switches the collider off until any ButtonEffect finishes and
 * AfterClickDisableTime has passed. After that wait the collider returns to the IsEnabled state.
 * SetUp and SetWidth apply the label, callback and width, and Format resets the button to enabled
 * and not clicked. DebugButton shortens the wait after a click to 0.1 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;

public class Button : BaseScript
{
    [SerializeField]
    private UISprite bgSprite;

    [SerializeField]
    private UILabel textLabel;

    [SerializeField]
    private BoxCollider boxCollider;

    public Action onClicked;

    public string labelText {
        get { return textLabel != null ? textLabel.text : string.Empty; }
        set {
            if( textLabel != null )
            {
                textLabel.text = value;
            }
        }
    }

    public bool isActiveNegativeButton
    {
        // True only when the button is active in the hierarchy and its label exactly matches one
        // of the fixed negative labels.
        get { return gameObject.activeInHierarchy && NegativeButtonLabelSet.Contains( labelText ); }
    }

    private ButtonEffect effect;
    private bool _isClick = false;
    private bool isEnable = true;

    protected static readonly HashSet<string> NegativeButtonLabelSet = new HashSet<string>
    {
        "キャンセル",
        "閉じる",
        "戻る",
        "いいえ"
    };

    protected virtual float AfterClickDisableTime { get { return 0.5f; } }

    public override void Init() {
        base.Init();
        // ButtonEffect is optional; without it, OnClick has no effect to wait for.
        effect = gameObject.GetComponent<ButtonEffect>();
        SetView();
    }

    public override void Format() {
        base.Format();
        IsEnabled = true;
        _isClick = false;
        SetView();
    }

    public class Params
    {
        public string labelText;
        public Action onClicked;
        public int size;

        public Params( string labelText = null, Action onClicked = null, int size = 0 )
        {
            this.labelText = labelText;
            this.onClicked = onClicked;
            this.size = size;
        }

        // Callers also name the button's kind and look in the third place, where the size goes; both
        // kinds keep the button's own size.
        public enum Type { Default }
        public enum Style { Normal }

        public Params( string labelText, Action onClicked, Type type ) : this( labelText, onClicked ) { }
        public Params( string labelText, Action onClicked, Style style ) : this( labelText, onClicked ) { }
    }

    public void SetUp( Params buttonParams )
    {
        // A null label becomes an empty string instead of being passed to the label.
        if( textLabel != null )  textLabel.text = buttonParams.labelText ?? string.Empty;
        onClicked = buttonParams.onClicked;
        // A size of 0 keeps the button's current width.
        if ( buttonParams.size != 0 ) SetWidth( buttonParams.size );
    }

    public void SetWidth( int width )
    {
        this.bgSprite.width = width;
        // The label is 30 narrower and the collider 10 wider than the sprite. For example, a width
        // of 200 gives a label of 170 and a collider of 210.
        this.textLabel.width = width - 30;
        var tempCollider = GetComponent<BoxCollider>();
        var tempSize = tempCollider.size;
        tempSize.x = width + 10;
        this.boxCollider.size = tempSize;
    }

    public bool IsEnabled {
        get { return isEnable; }
        set {
            // SetView runs only when the value actually changes.
            if ( isEnable != value ) {
                isEnable = value;
                SetView();
            }
        }
    }

	private void SetView()
    {
        GetComponent<Collider>().enabled = isEnable;
    }
 
    public void OnClick()
    {
        // Repeated clicks are ignored while _isClick is set, but this check applies only to
        // buttons that have a ButtonEffect.
        if ( effect != null  && _isClick)
        {
            return;
        }
        _isClick = true;
        onClicked.Call();
        StartCoroutine( CoWaitForEffectComplete() );
    }

    IEnumerator CoWaitForEffectComplete()
    {
        if ( GetComponent<Collider>() != null )
        {   
            GetComponent<Collider>().enabled = false;

            if ( effect != null )
            {
                // Waits one frame so the effect has started before isPlayingEffect is checked.
                yield return 0;
                while( effect.isPlayingEffect )
                {
                    yield return 0;
                }
            }

            if ( AfterClickDisableTime > 0f )
            {
                yield return new WaitForSeconds( AfterClickDisableTime );
            }
            _isClick = false;


            // Restores isEnable instead of true, so a button disabled during the wait stays
            // disabled.
            GetComponent<Collider>().enabled = isEnable;
        }
    }
}

public class DebugButton : Button
{
    protected override float AfterClickDisableTime { get { return 0.1f; } }
}
