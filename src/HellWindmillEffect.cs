/*
 * Animates a looping spin in which two characters trade attack poses. Update advances a counter,
 * and SetFrame shows one of four poses by hiding all six character sprites and then enabling three
 * of them with set depths, offsets and scales. SetChrStatus supplies both characters' atlases and
 * relative scales. ShowLaunchEffect spawns a separate launch effect under this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class HellWindmillEffect : MonoBehaviour
{
    [SerializeField]
    private GameObject chr1ScaleBase;

    [SerializeField]
    private GameObject chr2ScaleBase;

    [SerializeField]
    private UISprite spinSprite;

    [SerializeField]
    private UISprite chr1HeadSprite;

    [SerializeField]
    private UISprite chr1BodySprite;

    [SerializeField]
    private UISprite chr1AttackSprite;

    [SerializeField]
    private UISprite chr2HeadSprite;

    [SerializeField]
    private UISprite chr2BodySprite;

    [SerializeField]
    private UISprite chr2AttackSprite;
    
    [SerializeField]
    public GameObject chrChargeEffectObj;

    /// <summary>
    /// Built on first use and then reused; it holds the six character sprites that HideAll hides
    /// every frame.
    /// </summary>
    private List<UISprite> _spriteList;

    private List<UISprite> spriteList
    {
        get
        {
            if (_spriteList == null)
            {
                _spriteList = new List<UISprite>
                {
                    chr1HeadSprite,
                    chr1BodySprite,
                    chr1AttackSprite,
                    chr2HeadSprite,
                    chr2BodySprite,
                    chr2AttackSprite
                };
            }
            return _spriteList;
        }
    }
    
    /// <summary>
    /// Counts Update calls; it only grows, and SetFrame wraps it into the four poses.
    /// </summary>
    private int count;

    void Update()
    {
        count++;
        // Halving makes each pose last two Update calls: counts 1 to 8 give poses 0, 1, 1, 2, 2,
        // 3, 3, 0 after the modulo in SetFrame.
        int skipFrame = count / 2;
        SetFrame(skipFrame);
    }

    public void SetChrStatus(ChrStatus myStatus, ChrStatus enStatus)
    {
        // Scales are normalised to the larger character. With chrScale 0.8 against 1.0, the base
        // is 1.0, so this object gets 1.25, the first character's base 0.8 and the second's 1.0.
        float baseScale = Mathf.Max(myStatus.chrScale, enStatus.chrScale);
        transform.localScale = Vector3.one * (baseScale / myStatus.chrScale);
        chr1ScaleBase.transform.localScale = Vector3.one * (myStatus.chrScale / baseScale);

        // Every sprite takes the head sprite's atlas and picks its pose by name; the second
        // character's attack slot shows its damage pose.
        chr1HeadSprite.atlas = myStatus.chrBall.headSprite.atlas;
        chr1HeadSprite.spriteName = "stay_head";
        chr1BodySprite.atlas = myStatus.chrBall.headSprite.atlas;
        chr1BodySprite.spriteName = "stay_body";
        chr1AttackSprite.atlas = myStatus.chrBall.headSprite.atlas;
        chr1AttackSprite.spriteName = "attack_head";

        chr2ScaleBase.transform.localScale = Vector3.one * (enStatus.chrScale / baseScale);
        chr2HeadSprite.atlas = enStatus.chrBall.headSprite.atlas;
        chr2HeadSprite.spriteName = "stay_head";
        chr2BodySprite.atlas = enStatus.chrBall.headSprite.atlas;
        chr2BodySprite.spriteName = "stay_body";
        chr2AttackSprite.atlas = enStatus.chrBall.headSprite.atlas;
        chr2AttackSprite.spriteName = "damage_head";
    }

    void HideAll()
    {
        spriteList.ForEach((aSprite) =>
        {
            aSprite.gameObject.SetActive(false);
            aSprite.gameObject.transform.Identify();
        });
    }

    void SetFrame(int frame)
    {
        // Each frame starts with all six sprites hidden, so only the three enabled below appear.
        HideAll();
        frame %= 4;

        // Frames 0 to 3 select spin_000 to spin_003.
        spinSprite.spriteName = "spin_00" + frame;

        // Each pose uses depths 102 to 104 to stack its three sprites; in pose 0 the second
        // character's sprite sits between the first character's body and head.
        if (frame == 0)
        {
            chr1BodySprite.gameObject.SetActive(true);
            chr1BodySprite.depth = 102;
            chr2AttackSprite.gameObject.SetActive(true);
            chr2AttackSprite.depth = 103;
            chr2AttackSprite.gameObject.transform.localScale = Vector3.one * 1.05f;
            chr1HeadSprite.gameObject.SetActive(true);
            chr1HeadSprite.depth = 104;
        }
        else if (frame == 1)
        {
            chr2BodySprite.gameObject.SetActive(true);
            chr2BodySprite.depth = 102;
            chr2HeadSprite.gameObject.SetActive(true);
            chr2HeadSprite.depth = 103;
            chr1AttackSprite.gameObject.SetActive(true);
            chr1AttackSprite.depth = 104;
            chr1AttackSprite.gameObject.transform.localPosition = Vector3.up * 12f;
            chr1AttackSprite.gameObject.transform.localScale = Vector3.one * 1.1f;
        }
        else if (frame == 2)
        {
            chr2BodySprite.gameObject.SetActive(true);
            chr2BodySprite.gameObject.transform.localPosition = Vector3.up * 6f;
            chr2BodySprite.depth = 102;
            chr1AttackSprite.gameObject.SetActive(true);
            chr1AttackSprite.gameObject.transform.localPosition = Vector3.up * 6f;
            chr1AttackSprite.gameObject.transform.localScale = Vector3.one * 1.05f;
            chr1AttackSprite.depth = 103;
            chr2HeadSprite.gameObject.SetActive(true);
            chr2HeadSprite.gameObject.transform.localPosition = Vector3.up * 6f;
            chr2HeadSprite.depth = 104;
        }
        else if (frame == 3)
        {
            chr1BodySprite.gameObject.SetActive(true);
            chr1BodySprite.gameObject.transform.localPosition = Vector3.up * 2f;
            chr1BodySprite.depth = 102;
            chr1HeadSprite.gameObject.SetActive(true);
            chr1HeadSprite.gameObject.transform.localPosition = Vector3.up * 2f;
            chr1HeadSprite.depth = 103;
            chr2AttackSprite.gameObject.SetActive(true);
            chr2AttackSprite.depth = 104;
            chr2AttackSprite.gameObject.transform.localPosition = Vector3.up * 10f;
            chr2AttackSprite.gameObject.transform.localScale = Vector3.one * 1.1f;
        }
    }

    /// <summary>
    /// 必殺エフェクト発動演出
    /// </summary>
    public void ShowLaunchEffect()
    {
        GameObject obj = GameObject.Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.LAUNCHEFFECT), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        // Sets the spawned effect and its children to this object's layer, so it renders in the
        // same layer as this effect.
        NGUITools.SetLayer(obj, this.gameObject.layer);
        obj.transform.parent = this.transform;

        // The factor is 1500 / 280 / 2, about 2.68, applied to X and Y only.
        float magni = 1500f / 280f / 2f;

        obj.transform.localScale = new Vector3(magni, magni, 1f);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
    }
}
