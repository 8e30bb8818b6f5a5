/*
 * Shows one ability category as a toggle row. SetRefineParameter stores the category and writes
 * its name to the label, and each value change recolours the label before notifying the subscriber
 * with this component.
 */
using System;
using Niku.Models.Data;
using UnityEngine;
using Beltelio.Scene;

public class RefineParameterToggle : BaseScript
{
    public Action<RefineParameterToggle> onValueChanged;

    [SerializeField]
    private UIToggle uiToggle;
    [SerializeField]
    private UILabel sortModeLabel;

    public UIToggle toggle
    {
        get { return uiToggle; }
    }

    public AbilityCategoryData refineParam { get; private set; }

    public override void OnEnable()
    {
        UpdateLabel();
        base.OnEnable();
    }

    private void UpdateLabel()
    {
        // A selected row gets an amber label (RGB 1, 0.8, 0) and an unselected row a white one;
        // OnEnable runs this too, so the colour matches the toggle whenever the row becomes
        // active.
        sortModeLabel.color = uiToggle.value ? new Color(1.0f, 0.8f, 0.0f) : Color.white;
    }

    public void SetRefineParameter(AbilityCategoryData refineParameter)
    {
        refineParam = refineParameter;
        sortModeLabel.text = refineParam.name;
    }

    public void OnValueChanged()
    {
        UpdateLabel();
        onValueChanged.Call(this);
    }
}
