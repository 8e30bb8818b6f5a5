/*
 * Sets the alpha and colour of every UIWidget under its GameObject as one unit, and tweens them
 * with HOTween. UpdateWidgets collects the widgets and records each one's own alpha the first time
 * it is seen; the alpha property then scales those recorded values rather than replacing them.
 * ChangeAlpha and ChangeColor share one tweener and one callback, so starting either cancels
 * whichever tween was running. Static helpers delay a fade or attach the component to a GameObject
 * on demand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Holoville.HOTween;
using Beltelio.Util;

/// <summary>
/// 配下にあるすべてのUIWidgetのアルファ、カラーを変更クラスする
/// </summary>
public class ColorObject : MonoBehaviour
{
    /// <summary>
    /// Includes inactive children, since UpdateWidgets passes true to GetComponentsInChildren.
    /// </summary>
    private UIWidget[] _widgets;
    private float _alpha = 1f;
    private Color _color = new Color(1f, 1f, 1f);
    private System.Action callback;
    /// <summary>
    /// Keyed by widget instance ID; an entry is never overwritten, so it keeps the alpha the widget
    /// had when first collected.
    /// </summary>
    private Dictionary<int, float> _alphas;
    private string _hex;
    private Tweener _tweener;

    public float alpha
    {
        get
        {
            return _alpha;
        }
        set
        {
            if (_widgets == null)
            {
                UpdateWidgets();
            }
            for (var i = 0; i < _widgets.Length; i++)
            {
                var w = _widgets[i];
                // The result is relative: a widget recorded at 0.6 with alpha set to 0.5 gets 0.3,
                // and setting alpha back to 1 restores 0.6.
                var a = _alphas[w.GetInstanceID()] * value;
                w.color = new Color(w.color.r, w.color.g, w.color.b, a);
            }
            _alpha = value;
        }
    }

    public Color color
    {
        get
        {
            // Reads the colour of a widget on this GameObject when there is one; otherwise returns
            // the value last set.
            if (GetComponent<UIWidget>() != null)
            {
                _color = GetComponent<UIWidget>().color;
            }

            return _color;
        }
        set
        {
            if (_widgets == null)
            {
                UpdateWidgets();
            }

            foreach (var w in _widgets)
            {
                // The whole colour, alpha included, is written, and the recorded alphas in _alphas
                // are not applied.
                w.color = value;
            }

            _color = value;
        }
    }

    public string hex
    {
        get
        {
            return _hex;
        }
        set
        {
            _hex = value;
            // An empty string is stored but leaves the colour as it was.
            if (_hex == string.Empty)
            {
                return;
            }
            color = ColorUtil.HexToColor(_hex);
        }
    }

    void Start()
    {
        UpdateWidgets();
        // Writes the stored alpha back through the setter so it is applied to the widgets just
        // collected.
        alpha = alpha; // 抜かると透明対応のなしの対応や変更が反映できない
    }

    public void UpdateWidgets()
    {
        // Runs again on every ChangeAlpha and ChangeColor, so children added later are picked up
        // before a tween starts.
        _widgets = GetComponentsInChildren<UIWidget>(true);
        // 抜かるとエディタでの変更値が反映できない
        if (_alphas == null)
        {
            _alphas = new Dictionary<int, float>();
        }
        foreach (var w in _widgets)
        {
            var id = w.GetInstanceID();
            if (!_alphas.ContainsKey(id))
            {
                _alphas[id] = w.color.a;
            }
        }
    }

    public void ChangeAlpha(float toValue, float duration = 0.3f, System.Action cal = null, EaseType type = EaseType.Linear)
    {
        // Replaces any callback from an earlier call, so only the most recently requested tween's
        // callback is kept.
        this.callback = cal;
        UpdateWidgets();
        if (this._tweener != null)
        {
            this._tweener.Kill();
        }
        // HOTween drives the alpha property of this object, so each tween step goes through the
        // setter and rescales every widget.
        this._tweener = HOTween.To(this,
                                   duration,
                                   new TweenParms()
                                   .Prop("alpha", toValue)
                                   .OnComplete(Complete)
                                   .Ease(type));
    }

    public void ChangeColor(Color c, float time = 0.3f, System.Action cal = null, EaseType type = EaseType.Linear)
    {
        this.callback = cal;
        UpdateWidgets();
        if (this._tweener != null)
        {
            this._tweener.Kill();
        }
        this._tweener = HOTween.To(this, time,
                                   new TweenParms()
                                   .Prop("color", c)
                                   .OnComplete(Complete)
                                   .Ease(type));
    }

    void AlphaUpdate(float val)
    {
        alpha = val;
    }

    void ColorUpdate(Color val)
    {
        color = val;
    }

    void Complete()
    {
        if (callback != null)
        {
            callback();
        }
    }

    //指定時間のdelayをかけてからスタートする.
    public static IEnumerator ChangeDelayAlpha( ColorObject obj, float a, float delayTime, float time = 0.3f, 
                                                System.Action cal = null, EaseType type = EaseType.Linear )
    {
        yield return new WaitForSeconds(delayTime);

        obj.ChangeAlpha (a, time, cal, type);
    }

    public static void ChangeAlpha(GameObject go, float alpha, float time = 0.3f, System.Action onComplete = null)
    {
        var c = GetOrAddColorObject(go);
        c.ChangeAlpha(alpha, time, onComplete);
    }

    /// <summary>
    /// Adds a ColorObject only when the GameObject has none, so repeated calls reuse the same
    /// component.
    /// </summary>
    public static ColorObject GetOrAddColorObject(GameObject go)
    {
        var c = go.GetComponent<ColorObject>();
        if (c == null)
        {
            c = go.AddComponent<ColorObject>();
        }
        return c;
    }

    //HOTweenの停止.
    public void Stop()
    {
        if (this._tweener != null)
        {
            this._tweener.Kill();
        }
    }

    /// <summary>
    /// Jumps the current tween to its end value rather than stopping it where it is.
    /// </summary>
    public void CompleteAnimation()
    {
        if (_tweener != null)
        {
            this._tweener.Complete();
        }
    }
}
