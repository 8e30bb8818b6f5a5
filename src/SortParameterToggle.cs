/*
 * Binds one SortParameter to a UI toggle row. SetSortParameter stores it and shows its button
 * label. Enabling the row or changing its value recolours the label, amber when on and white when
 * off, and a value change then notifies the subscriber with this component.
 */
using UnityEngine;
using Beltelio.Scene;
using System;

public class SortParameterToggle : BaseScript
{
    public Action<SortParameterToggle> onValueChanged;

    [SerializeField]
    private UIToggle uiToggle;
    [SerializeField] private UILabel sortModeLabel;

    public UIToggle toggle
    {
        get { return uiToggle; }
    }

    public SortParameter sortParam { get; private set; }

    public override void OnEnable()
    {
        UpdateLabel();
        base.OnEnable();
    }

    private void UpdateLabel()
    {
        sortModeLabel.color = uiToggle.value ? new Color(1.0f, 0.8f, 0.0f) : Color.white;
    }

    public void SetSortParameter(SortParameter sortParameter)
    {
        sortParam = sortParameter;
        sortModeLabel.text = sortParameter.GetButtonLabel();
    }

    public void OnValueChanged()
    {
        UpdateLabel();
        onValueChanged.Call(this);
    }
}
