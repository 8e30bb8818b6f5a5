/*
 * Plays a four-frame spin animation for two characters by switching the head, body and attack
 * sprites of each one on and off. Awake collects the six sprites, hides them and resets their
 * transforms. SetChrStatus then gives each sprite its atlas and pose name from the two ChrStatus
 * values, and scales the two characters against each other. StartSpinAnimation steps through the
 * frames: for each frame index, the spin sprite name and a row from each static table set every
 * sprite's visibility, offset, scale and draw depth.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class MakkinriOroshiKaiEffect : MonoBehaviour
{
    [SerializeField] private GameObject         chr1ScaleBase;
    [SerializeField] private GameObject         chr2ScaleBase;

    [SerializeField] private UISprite           spinSprite;
    [SerializeField] private UISprite           chr1HeadSprite;
    [SerializeField] private UISprite           chr1BodySprite;
    [SerializeField] private UISprite           chr1AttackSprite;
    [SerializeField] private UISprite           chr2HeadSprite;
    [SerializeField] private UISprite           chr2BodySprite;
    [SerializeField] private UISprite           chr2AttackSprite;

    /// <summary>
    /// Used only by Initialize, to hide and reset all six sprites in one pass.
    /// </summary>
    private List<UISprite>                      chrSpriteList = new List<UISprite>();

    /// <summary>
    /// The state one sprite takes in one animation frame.
    /// </summary>
    private struct ChrPatternData{
        public bool isActive;
        public Vector3 position;
        public Vector3 scale;
        public int depth;
        public ChrPatternData(bool _isActive, Vector3 _position, Vector3 _scale, int _depth){
            this.isActive = _isActive;
            this.position = _position;
            this.scale = _scale;
            this.depth = _depth;
        }
    }

    /// <summary>
    /// Every table needs four entries, because SetFrame indexes them with values 0 to 3. A higher
    /// depth draws in front, so 104 is in front of 100.
    /// </summary>
    private static List<ChrPatternData> AnimationDataChr1Head = new List<ChrPatternData>(){
        new ChrPatternData(true, Vector3.zero, Vector3.one, 104),
        new ChrPatternData(false, Vector3.zero, Vector3.one, 100),
        new ChrPatternData(false, Vector3.zero, Vector3.one, 100),
        new ChrPatternData(true, Vector3.zero, Vector3.one, 104),
    };
    private static List<ChrPatternData> AnimationDataChr1Body = new List<ChrPatternData>(){
        new ChrPatternData(true, Vector3.zero, Vector3.one, 102),
        new ChrPatternData(false, Vector3.zero, Vector3.one, 100),
        new ChrPatternData(false, Vector3.zero, Vector3.one, 100),
        new ChrPatternData(true, Vector3.up * 2, Vector3.one, 102),
    };
    /// <summary>
    /// The first character shows its standing pose in frames 0 and 3 and its attack pose in frames
    /// 1 and 2, nudged up and enlarged.
    /// </summary>
    private static List<ChrPatternData> AnimationDataChr1Attack = new List<ChrPatternData>(){
        new ChrPatternData(false, Vector3.zero, Vector3.one, 100),
        new ChrPatternData(true, Vector3.up * 12, Vector3.one * 1.1f, 104),
        new ChrPatternData(true, Vector3.up * 6, Vector3.one * 1.05f, 103),
        new ChrPatternData(false, Vector3.zero, Vector3.one, 100),
    };
    private static List<ChrPatternData> AnimationDataChr2Head = new List<ChrPatternData>(){
        new ChrPatternData(false, Vector3.zero, Vector3.one, 100),
        new ChrPatternData(true, Vector3.zero, Vector3.one, 103),
        new ChrPatternData(true, Vector3.up * 6, Vector3.one, 104),
        new ChrPatternData(false, Vector3.zero, Vector3.one, 104),
    };
    private static List<ChrPatternData> AnimationDataChr2Body = new List<ChrPatternData>(){
        new ChrPatternData(false, Vector3.zero, Vector3.one, 100),
        new ChrPatternData(true, Vector3.zero, Vector3.one, 102),
        new ChrPatternData(true, Vector3.up * 6, Vector3.one, 102),
        new ChrPatternData(false, Vector3.zero, Vector3.one, 100),
    };
    /// <summary>
    /// The second character's attack sprite shows its damage pose in frames 0 and 3, the frames
    /// where the first character is standing, and is hidden in frames 1 and 2.
    /// </summary>
    private static List<ChrPatternData> AnimationDataChr2Attack = new List<ChrPatternData>(){
        new ChrPatternData(true, Vector3.zero, Vector3.one * 1.05f, 103),
        new ChrPatternData(false, Vector3.zero, Vector3.one, 100),
        new ChrPatternData(false, Vector3.zero, Vector3.one, 100),
        new ChrPatternData(true, Vector3.up * 10, Vector3.one * 1.1f, 104),
    };

    private void Awake(){
        Initialize();
    }

    private void Initialize(){
        chrSpriteList.Add(chr1HeadSprite);
        chrSpriteList.Add(chr1BodySprite);
        chrSpriteList.Add(chr1AttackSprite);
        chrSpriteList.Add(chr2HeadSprite);
        chrSpriteList.Add(chr2BodySprite);
        chrSpriteList.Add(chr2AttackSprite);
        // Every sprite stays hidden until the first SetFrame call.
        chrSpriteList.ForEach(delegate(UISprite aSprite) {
            aSprite.gameObject.SetActive(false);
            aSprite.gameObject.transform.Identify();
        });
    }

    public void SetChrStatus(ChrStatus myStatus, ChrStatus enStatus){
        // The larger of the two characters is shown at its own scale and the smaller one is shrunk
        // to match. For scales 1.0 and 1.5, the root becomes 1.5, the first base becomes 1/1.5 and
        // the second becomes 1, so the first character's net scale stays 1.0.
        float maxScale = Mathf.Max(myStatus.chrScale, enStatus.chrScale);
        transform.localScale = Vector3.one * (maxScale / myStatus.chrScale);
        this.chr1ScaleBase.transform.localScale = Vector3.one * (myStatus.chrScale / maxScale);
        // All three sprites of each character draw from the atlas of that character's head sprite;
        // only the sprite name chooses the pose.
        this.chr1HeadSprite.atlas = myStatus.chrBall.headSprite.atlas;
        this.chr1HeadSprite.spriteName = "stay_head";
        this.chr1BodySprite.atlas = myStatus.chrBall.headSprite.atlas;
        this.chr1BodySprite.spriteName = "stay_body";
        this.chr1AttackSprite.atlas = myStatus.chrBall.headSprite.atlas;
        this.chr1AttackSprite.spriteName = "attack_head";
        this.chr2ScaleBase.transform.localScale = Vector3.one * (enStatus.chrScale / maxScale);
        this.chr2HeadSprite.atlas = enStatus.chrBall.headSprite.atlas;
        this.chr2HeadSprite.spriteName = "stay_head";
        this.chr2BodySprite.atlas = enStatus.chrBall.headSprite.atlas;
        this.chr2BodySprite.spriteName = "stay_body";
        this.chr2AttackSprite.atlas = enStatus.chrBall.headSprite.atlas;
        this.chr2AttackSprite.spriteName = "damage_head";
    }

    public IEnumerator StartSpinAnimation(float _animationTime){
        // Waits one fixed update before the first frame is set.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        int animationFrame = 0;
        int animationCount = 0;
        // The remaining time shrinks by the frame time on each step, and the loop ends once it
        // reaches zero.
        while ((_animationTime -= Time.deltaTime) > 0){
            // The frame advances only on every second step, cycling 0, 1, 2, 3, 0 through the
            // modulo, which keeps the index inside the tables.
            if ((animationFrame++ % 2) == 0){
                this.SetFrame((int)(animationCount++ % 4));
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // The sprites keep whatever the last frame set.
        yield break;
    }

    private void SetFrame(int _animationCount){
        // The D3 format pads to three digits, so frame 2 selects "spin_002".
        this.spinSprite.spriteName = string.Format("spin_{0:D3}", _animationCount);
        this.SetAnimation(this.chr1HeadSprite, AnimationDataChr1Head[_animationCount]);
        this.SetAnimation(this.chr1BodySprite, AnimationDataChr1Body[_animationCount]);
        this.SetAnimation(this.chr1AttackSprite, AnimationDataChr1Attack[_animationCount]);
        this.SetAnimation(this.chr2HeadSprite, AnimationDataChr2Head[_animationCount]);
        this.SetAnimation(this.chr2BodySprite, AnimationDataChr2Body[_animationCount]);
        this.SetAnimation(this.chr2AttackSprite, AnimationDataChr2Attack[_animationCount]);
    }

    private void SetAnimation(UISprite _setSprite, ChrPatternData _setAnimData){
        // Position, scale and depth are applied even when the sprite is being hidden.
        _setSprite.gameObject.SetActive(_setAnimData.isActive);
        _setSprite.gameObject.transform.localPosition = _setAnimData.position;
        _setSprite.gameObject.transform.localScale = _setAnimData.scale;
        _setSprite.depth = _setAnimData.depth;
    }
}
