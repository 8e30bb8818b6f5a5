using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class moves all contained widgets to make their collective bounds be centered on this game object.
/// Use this in conjunction with Table and a Panel widget clip window.
/// </summary>
[ExecuteInEditMode]
public class UICenterAlign : MonoBehaviour
{
	#region Fields
    public Mode centerMode = Mode.Horizontal;
    
    #endregion Fields

    #region Methods
    #region MonoBehaviour
    private void LateUpdate()
    {
        // Recentres at most once per frame however many widgets change.
        if (_isDirty)
        {
            _isDirty = false;
            AlignCenter();
        }
    }

    void Start()
    {
        RepopulateWidgets();
    }
    #endregion MonoBehaviour

    /// <summary>
    /// Repopulate the widgets by finding all of the kids again. This also reattaches widget change OnDimensionChange events.
    /// </summary>
    public void RepopulateWidgets()
    {
        // Drops old handlers first so repeated calls never subscribe one widget twice.
        foreach (var widget in _widgets)
        {
            if (widget != null)
            {
                widget.onChange -= OnWidgetChanged;
            }
        }

        _widgets = new List<UIWidget>();
        // Includes inactive children, so they are centred as well when they show up.
        this.GetComponentsInChildren<UIWidget>(true, _widgets);

        foreach (var widget in _widgets)
        {
            widget.onChange += OnWidgetChanged;
        }
    }

    /// <summary>
    /// Center the contained widgets such that their collective bounding box is centered around the parent GO.
    /// </summary>
    void AlignCenter()
    {
        var relativeBounds = NGUIMath.CalculateRelativeWidgetBounds(this.transform);

        if (this.centerMode == Mode.Horizontal || this.centerMode == Mode.Both)
        {
            // Negating the centre of the bounds moves the group so its middle lands on the origin.
            this.transform.SetLocalPositionX( -relativeBounds.center.x );
        }
        if (this.centerMode == Mode.Vertical || this.centerMode == Mode.Both)
        {
            this.transform.SetLocalPositionY( -relativeBounds.center.y );
        }
    }

    void OnWidgetChanged()
    {
        _isDirty = true;
    }
    #endregion Methods

    public enum Mode
    {
        Horizontal,
        Vertical,
        Both
    }

    bool _isDirty = true;
    private List<UIWidget> _widgets = new List<UIWidget>();
}
