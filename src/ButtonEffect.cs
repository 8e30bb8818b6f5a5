using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ButtonEffect : MonoBehaviour
{
    #region Member
    private float _maxScale;
    private float _minimumScale;

    [SerializeField]
    GameObject buttonFilter;

    private Vector3 originalScale = Vector3.zero;
    private Tweener _tweener;
    #endregion Member
    
    #region Property
    public GameObject fileterObject { get { return buttonFilter; } }

    public Tweener tweener { get { return _tweener; } }

    public bool isPlayingEffect { get; protected set; }
    #endregion Property
    
    #region Lifecycle
    public void Awake()
    {
        //hide filter until pressed
        if (buttonFilter != null)
            buttonFilter.SetActive(false);

        //save original scale for return
        originalScale = this.gameObject.transform.localScale;

        //for scale by each filter, find each biggest image size
        var widgets = this.GetWidgets();
        var maxWidth = 0;
        foreach (var widget in widgets)
        {
            // Uses the widest widget on or under this object; with none, maxWidth stays 0 and the
            // scales divide by zero.
            if (maxWidth < widget.width)
            {
                maxWidth = widget.width;
            }
        }

        //scale equation by width
        this._maxScale = 1.0f + 20.0f / maxWidth;
        this._minimumScale = 1.0f - 10.0f / maxWidth;
    }

    void OnDisable()
    {
        isPlayingEffect = false;
        // A tap animation cut off by hiding would leave the scale where its phase ends.
        if (_tweener != null && !_tweener.isComplete)
        {
            _tweener.Kill();
            this.transform.localScale = originalScale;
        }
    }
    #endregion Lifecycle
    
    #region Method
    public void OnPress(bool isDown)
    {
        if (isDown) {
            isPlayingEffect = true;
            if (buttonFilter != null)
                buttonFilter.SetActive(true);
            
            // Each press stops the previous coroutine and tween before starting a new one.
            StopAllCoroutines();
            if (_tweener != null)
                _tweener.Kill();
            StartCoroutine(CoTapAnimation());
        } else if (buttonFilter != null) {
            buttonFilter.SetActive(false);
        }
    }
    
    /// <summary>
    /// Co tap animation.
    /// Use When button pressed.
    /// </summary>
    IEnumerator CoTapAnimation()
    {
        //Scale up Phase
        _tweener = HOTween.To (this.transform, 0.1f, new TweenParms().Prop ("localScale", 
				new Vector3(this.originalScale.x * this._maxScale, 
					this.originalScale.y * this._maxScale, this.originalScale.z))
			.Ease(EaseType.EaseInOutSine));
        while (!_tweener.isComplete)
            yield return null;
        
        //Scale Down Phase
        _tweener = HOTween.To (this.transform, 0.2f, new TweenParms().Prop ("localScale", 
				new Vector3(this.originalScale.x * this._minimumScale, 
					this.originalScale.y * this._minimumScale, this.originalScale.z))
			.Ease(EaseType.EaseInOutSine));
        while (!_tweener.isComplete)
            yield return null;
        
        //Back to original scale
        _tweener = HOTween.To (this.transform, 0.2f, new TweenParms().Prop ("localScale", 
				this.originalScale).Ease(EaseType.EaseInOutSine));
        while (!_tweener.isComplete)
            yield return null;
        
        isPlayingEffect = false;
    }
    
    /// <summary>
    /// Gets all of the Widgets of the Gameobject.
    /// </summary>
    /// <returns>Target GameObject's Widget</returns>
    List<UIWidget> GetWidgets()
    {
        var widgets = new List<UIWidget>();
        
        if(this.gameObject.GetComponent<UIWidget>() != null)
            widgets.Add(this.gameObject.GetComponent<UIWidget>());
        
        SearchWidgets(this.gameObject, widgets);
        return widgets;
    }
    
    void SearchWidgets(GameObject go, List<UIWidget> list)
    {
        foreach (Transform child in go.transform)
        {
            var uiWidget = child.GetComponent<UIWidget>();
            if(uiWidget != null)
                list.Add (uiWidget);
            
            SearchWidgets(child.gameObject, list);
        }
    }
    #endregion Method
}
