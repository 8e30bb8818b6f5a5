/*
 * Pairs a serialized UI toggle with a hero attribute and forwards each value change to the
 * onValueChanged subscriber, passing this component.
 */
using Beltelio.Scene;
using System;
using UnityEngine;

public class AttributeToggle : BaseScript
{
    public Action<AttributeToggle> onValueChanged;

    [SerializeField]
    private UIToggle uiToggle;
    [SerializeField]
    private HeroAttribute heroAttribute;

    public UIToggle toggle
    {
        get { return uiToggle; }
    }

    public HeroAttribute attribute
    {
        get { return heroAttribute; }
    }

    public void OnValueChanged()
    {
        onValueChanged.Call(this);
    }
}
