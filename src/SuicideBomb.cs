/*
 * Draws a countdown bomb: a number of up to two digits over a bomb sprite that turns red and
 * bounces as the count nears zero. SetCountDispNum is the main entry: it shows the object, clamps
 * the count to 0–99, picks digit sprites, starts a short number pop (driven from Update) when the
 * value changes, and sets the red overlay's alpha. Turning display on from off starts a bounce
 * coroutine that loops while BombDisp is true and idles while the count is above 3 or the bomb is
 * grayed out. Gray-out stops the number tween and resets the scales.
 */
using UnityEngine;
using System.Collections;
using Niku.Models.Data;

public class SuicideBomb : MonoBehaviour {
    /// <summary>
    /// Each table has four entries indexed by the count clamped to 0–3, so index 0 is count zero;
    /// as the count drops the wait shortens, the pulse grows and the bounces repeat more.
    /// </summary>
    public class SuicideBombConst {
        public static readonly float[] BoundWait = {
            0.14f, 0.16f, 0.18f, 0.2f
        };
        public static readonly float[] BoundScale = {
            0.3f, 0.2f, 0.15f, 0.1f
        };
        public static readonly float[] BoundFrame = {
            0.06f, 0.08f, 0.1f, 0.1f
        };
        public static readonly int[] BoundCount = {
            3, 2, 2, 1
        };
        public static readonly float[] BombScale = {
            1f, 1.4f, 1.7f, 1.9f
        };

        public static readonly Vector3 HandOffset = new Vector3(36.0f, -24.0f, 0.0f);
    }


    #region Inspactorから設定するパラメータ
    [SerializeField] private Transform MyTransform;
    [SerializeField] private GameObject MyGameObject;

    [SerializeField] private Transform BombTrans;
    [SerializeField] private UISprite BombSpriteBlack;
    [SerializeField] private UISprite BombSpriteRed;

    [SerializeField] private Transform NumTrans;
    [SerializeField] private UISprite NumSprite01;
    [SerializeField] private UISprite NumSprite10;

    [SerializeField] private Transform HandTrans;

    [SerializeField] private UITweener NumTween;
    #endregion

    //現在の状態
    private bool _BombDisp = false;
    public bool BombDisp {
        get {
            return _BombDisp;
        }
        set {
            _BombDisp = value;
        }
    }
    private bool _GrayOut = false;
    public bool GrayOut {
        get {
            return _GrayOut;
        }
        set {
            _GrayOut = value;
        }
    }
    private int _BombNumber = 0;
    public int BombNumber {
        get { return _BombNumber; }
        set { _BombNumber = value; }
    }

    private void Awake() {
    }

    // Update is called once per frame
    void Update() {
        if (CountupAnimeFlag) {
            UpdateCountAnime();
        }
    }


    /// <summary>
    /// Only an off-to-on change starts the bounce coroutine, so repeated calls with true do not
    /// stack coroutines.
    /// </summary>
    public void SetCountDispONOFF(bool _status) {
        bool tmpFirst = false;
        if (!BombDisp && _status) {
            tmpFirst = true;
        }

        BombDisp = _status;
        MyGameObject.SetActive(_status);
        if (tmpFirst) {
            StartCoroutine(_SuicideBombBounce());
        }
    }

    /// <summary>
    /// Gray-out freezes the number at normal size by disabling the tween and resetting both scales;
    /// the bounce loop also idles while GrayOut is set.
    /// </summary>
    public void SetGrayOutONOFF(bool _status) {
        if (_status) {
            NumTween.enabled = false;
            NumSprite01.color = Color.gray;
            NumSprite10.color = Color.gray;
            NumTrans.localScale = Vector3.one;
            BombTrans.localScale = Vector3.one;

        }
        else {
            NumTween.enabled = true;
            NumSprite01.color = Color.white;
            NumSprite10.color = Color.white;
        }
        GrayOut = _status;
    }

    /// <summary>
    /// Every call makes the bomb visible. E.g. 42 shows parts_count4 at x -24 and parts_count2 at x
    /// +24, the ones digit at 0.8 scale; 7 shows one centred digit at full scale; -5 shows 0 and
    /// 150 shows 99.
    /// </summary>
    public void SetCountDispNum(int _count, bool _firstF = false) {
        SetCountDispONOFF(true);

        _count = Mathf.Clamp(_count, 0, 99);
        if (_count > 9) {
            NumSprite01.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            NumSprite10.enabled = true;
            NumSprite10.spriteName = "parts_count" + (int)(_count / 10);
            NumSprite10.transform.localPosition = Vector3.right * -24.0f;
            NumSprite01.enabled = true;
            NumSprite01.spriteName = "parts_count" + (int)(_count % 10);
            NumSprite01.transform.localPosition = Vector3.right * 24.0f;
        }
        else {
            NumSprite01.transform.localScale = Vector3.one;
            NumSprite10.enabled = false;
            NumSprite01.enabled = true;
            NumSprite01.spriteName = "parts_count" + _count;
            NumSprite01.transform.localPosition = Vector3.zero;
        }

        // The pop plays only when this is not the first call and the clamped value differs from
        // the stored one.
        if (!_firstF && BombNumber != _count) {
            StartCountAnime();
        }

        BombNumber = _count;
        _UpdateCountAnime(BombNumber);
    }

    /// <summary>
    /// Red alpha rises by 0.25 per step below 4: count 3 gives 0.25, count 0 gives 1.0; the bomb
    /// scale is reset to 1 as well.
    /// </summary>
    private void _UpdateCountAnime(int _count) {
        if (_count < 4) {
            BombSpriteRed.enabled = true;
            BombSpriteRed.alpha = 0.25f * (4 - _count);
        }
        else {
            BombSpriteRed.enabled = false;
        }

        BombTrans.localScale = Vector3.one;
    }

    /// <summary>
    /// While idle it waits a fixed update per pass. Otherwise, after the wait it plays BoundCount
    /// pulses, halving the size and shrinking the duration by 0.6 each time; at count 0: wait 0.14,
    /// then pulses of 0.3 over 0.06, 0.15 over 0.036 and 0.075 over 0.0216. BombDisp is checked
    /// only between passes, so a started pulse sequence finishes.
    /// </summary>
    IEnumerator _SuicideBombBounce() {
        float tmpScale = 0.0f;
        while (BombDisp) {
            if (BombNumber > 3) {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            else if (GrayOut) {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            else {
                int anmIx = Mathf.Clamp(BombNumber, 0, 3);
                float tmpWait = SuicideBombConst.BoundWait[anmIx];
                tmpScale = SuicideBombConst.BoundScale[anmIx];
                float tmpFrame = SuicideBombConst.BoundFrame[anmIx];
                int tmpCount = SuicideBombConst.BoundCount[anmIx];

                yield return this.WaitForFixedSeconds(tmpWait);

                for (int ii = 0; ii < tmpCount; ++ii) {
                    yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
                        float tmpScl = NikuMath.LerpWave(1.0f, 1.0f + tmpScale, _t, NikuMath.EASINGWAVE.QuadWave);
                        BombTrans.localScale = new Vector3(tmpScl, tmpScl, 1.0f);
                    }, tmpFrame));

                    tmpScale *= 0.5f;
                    tmpFrame *= 0.6f;
                }
            }
        }
    }

    /// <summary>
    /// Seconds elapsed in the number pop, kept within 0–0.1.
    /// </summary>
    private float CountupAnimeFrame = 1.0f;
    private bool CountupAnimeFlag = false;
    public void StartCountAnime() {
        NumTween.enabled = false;
        NumTrans.localScale = Vector3.one;
        CountupAnimeFrame = 0.0f;
        CountupAnimeFlag = true;
    }

    /// <summary>
    /// Runs from Update each frame while the flag is set; once 0.1 seconds have passed it clamps,
    /// clears the flag and restarts the tween, so the last frame is drawn at ratio 1. The scale
    /// follows a quad wave between 1 and 1.75.
    /// </summary>
    public void UpdateCountAnime() {
        CountupAnimeFrame += Time.deltaTime;
        if (CountupAnimeFrame >= 0.1f) {
            CountupAnimeFrame = 0.1f;
            CountupAnimeFlag = false;
            NumTween.ResetToBeginning();
            NumTween.enabled = true;
        }

        float tmpRatio = CountupAnimeFrame / 0.1f;
        float tmpScl = NikuMath.LerpWave(1.0f, 1.75f, tmpRatio, NikuMath.EASINGWAVE.QuadWave);
        NumTrans.localScale = new Vector3(tmpScl, tmpScl, 1.0f);
    }


    /// <summary>
    /// Scales the whole object and the hand separately.
    /// </summary>
    public void ResizeBomb(float _bombScale, float _handScale) {
        MyTransform.localScale = new Vector3(_bombScale, _bombScale, 1.0f);
        HandTrans.localScale = new Vector3(_handScale, _handScale, 1.0f);
    }

}
