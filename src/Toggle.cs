/*
 * Wraps an NGUI UIToggle with a separate text label, exposing its on state as value and the label
 * as text. The label colour tracks the state: Color(1, 0.8, 0) when on and white when off.
 * OnValueChanged refreshes that colour and then passes the toggle to the onValueChanged delegate,
 * which a page such as EventSchedulePageScene assigns.
 */
using System;
using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// UIToggle のトグルボタンの文字を2行表示したときに上手く表示できないので、本文字用のラベルを使用するように改変
/// </summary>
public class Toggle : BaseScript
{
    #region SerializeFields

    [SerializeField]
    protected UIToggle uiToggle;

    [SerializeField]
    protected UILabel textLabel;

    #endregion

    #region Property

    public UIToggle toggle { get { return uiToggle; } }
    public SortParameter sortParam { get; private set; }

    public string text
    {
        get { return textLabel.text; }
        set { textLabel.text = value; }
    }

    public bool value
    {
        get { return uiToggle.value; }
        set { uiToggle.value = value; }
    }

    public object objectValue { get; set; }

    #endregion

    #region Field

    /// <summary>
    /// A single delegate, so assigning it replaces any earlier listener.
    /// </summary>
    public Action<Toggle> onValueChanged;

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Recolours on enable so a state change made while disabled shows once the toggle is active
    /// again.
    /// </summary>
    public override void OnEnable()
    {
        UpdateLabel();
        base.OnEnable();
    }

    #endregion

    public void SetParameter(string text, object objectValue = null)
    {
        this.text = text;
        this.objectValue = objectValue;

        UpdateLabel();
        // Calls the base enable logic again after setting the text and value.
        base.OnEnable();
    }

    public void UpdateLabel()
    {
        textLabel.color = uiToggle.value ? new Color(1.0f, 0.8f, 0.0f) : Color.white;
    }

    public void SetTextColor(Color color)
    {
        textLabel.color = color;
    }

    public void OnValueChanged()
    {
        UpdateLabel();
        // The colour is updated before the listener runs, so the listener sees the label already
        // matching the new state.
        onValueChanged.Call(this);
    }
}
