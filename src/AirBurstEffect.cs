/*
 * Plays an air burst effect. Play resets the container to _initScale, then tweens it to _maxScale
 * over _duration with EaseOutCubic while the circle animation and the particles play. Update keeps
 * the effect on the target's position.
 */
using Beltelio.Scene;
using Holoville.HOTween;
using UnityEngine;

public class AirBurstEffect : BaseScript
{
    [SerializeField]
    private Animation _circle;
    [SerializeField]
    private ParticleSystem _particle;
    [SerializeField]
    private GameObject _container;


    /// <summary>
    /// True from Play until the scale tween completes. Awake skips its reset while it is set.
    /// </summary>
    private bool _isPlaying;


    [SerializeField]
    private RenderQueueAdjuster _renderQueueAdjuster;


    [SerializeField]
    private float _initScale = 0.5f;
    [SerializeField]
    private float _maxScale = 3.0f;
    [SerializeField]
    private float _duration = 0.5f;


    private Transform _cachedTransform;
    public RenderQueueAdjuster renderQueueAdjuster { get { return _renderQueueAdjuster; } }
    private Transform _target;
    public Transform target { get { return _target; } set { _target = value; } }


    public override void Awake()
    {
        base.Awake();
        if (!_isPlaying)
        {
            ResetObject();
        }
    }

    protected virtual void ResetObject()
    {
        // Update depends on _cachedTransform, which is only assigned here. ResetObject must
        // therefore run, from Awake or Play, before a target is followed.
        _cachedTransform = this.transform;
        _circle.gameObject.SetActive(false);
        _container.transform.localScale = Vector3.one * _initScale;
    }

    public void Play()
    {
        // グローバルタイマー非対応対策
        ResetObject();

        _isPlaying = true;
        this.gameObject.SetActive(true);
        StartCoroutine(CoPlayAnimatioin());
    }

    private System.Collections.IEnumerator CoPlayAnimatioin()
    {
        _container.gameObject.SetActive(true);
        _circle.gameObject.SetActive(true);

        // Clearing first drops any particles left over from a previous burst.
        _particle.Clear();
        _particle.Play();

        var tw = HOTween.To(_container.transform, _duration, new TweenParms()
            .Prop("localScale", Vector3.one * _maxScale)
            .Ease(EaseType.EaseOutCubic));
        _circle.Play();

        // Polls once per frame at end of frame. Nothing here deactivates the object after the
        // tween finishes.
        while (!tw.isComplete)
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }

        _isPlaying = false;
    }

    public void Update()
    {
        if (_target != null)
        {
            // Only the position is copied, once per Update, instead of parenting to the target.
            _cachedTransform.position = _target.transform.position;
        }
    }
}
