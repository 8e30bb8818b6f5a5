/*
 * Mirrors a character's head and body sprites as a separate pair of sprites that can be
 * recoloured, faded and partly filled. Assigning OriginalBody, directly or through Initialize,
 * immediately copies the source sprites into headPart and bodyPart with a depth offset above or
 * below the source. The colour, alpha and fill methods then act on the UISprite components of
 * those two parts, looked up on every access.
 */
using Beltelio.Scene;
using UnityEngine;

public class CommonBodyDouble : BaseScript
{
    [SerializeField]
    private Shader usedShader;

    [SerializeField]
    private UISpriteChangeShader headPart;

    [SerializeField]
    private UISpriteChangeShader bodyPart;

    [SerializeField]
    private string duplicateName = string.Empty;

    /// <summary>
    /// Decides whether Copy places the double's depth above or below the source.
    /// </summary>
    [SerializeField]
    private bool isPutInFront = true;

    /// <summary>
    /// Setting this through OriginalBody re-runs Copy each time.
    /// </summary>
    private ChrStatus _originalBody;

    public Shader UsedShader
    {
        get
        {
            return usedShader;
        }
        set
        {
            usedShader = value;
        }
    }

    public ChrStatus OriginalBody
    {
        get
        {
            return _originalBody;
        }
        set
        {
            _originalBody = value;
            Copy();
        }
    }

    /// <summary>
    /// GetComponent runs on every read, so repeated calls repeat the lookup.
    /// </summary>
    protected UISprite HeadSprite
    {
        get
        {
            return headPart.gameObject.GetComponent<UISprite>();
        }
    }

    public int HeadDepth
    {
        get
        {
            return HeadSprite.depth;
        }
        set
        {
            HeadSprite.depth = value;
        }
    }

    protected UISprite BodySprite
    {
        get
        {
            return bodyPart.gameObject.GetComponent<UISprite>();
        }
    }

    public int BodyDepth
    {
        get
        {
            return BodySprite.depth;
        }
        set
        {
            BodySprite.depth = value;
        }
    }

    /// <summary>
    /// bodySpriteを複製します
    /// </summary>
    /// <param name="original">複製もととなるbody</param>
    public virtual void Initialize(ChrStatus original, bool isInFront = true)
    {
        // Must be set before OriginalBody, because that setter calls Copy, which reads
        // isPutInFront.
        isPutInFront = isInFront;
        OriginalBody = original;
    }

    /// <summary>
    /// originalをコピーします
    /// デフォルトのdepth値として、depthOffsetを使用します
    /// プレイヤー、今回のbodyのdepthより高いかどうかはisPutInFrontで決める。
    /// </summary>
    /// <param name="depthOffset">depthオフセット</param>
    public void Copy(int depthOffset = 2)
    {
        // With no source assigned, the parts are left unchanged.
        if (_originalBody == null)
        {
            return;
        }
        // Both parts, the head included, use the atlas name of the source body sprite.
        string atlasName = _originalBody.chrBall.bodySprite.atlas.name;
        // With the default argument the depth offset is +2 in front or -2 behind.
        headPart.Init(_originalBody.chrBall.headSprite, usedShader, atlasName, isPutInFront ? depthOffset : -1 * depthOffset);
        bodyPart.Init(_originalBody.chrBall.bodySprite, usedShader, atlasName, isPutInFront ? depthOffset : -1 * depthOffset);
    }
    /// <summary>
    /// 色の変更
    /// </summary>
    /// <param name="_color">色</param>
    public void ChangeColor(Color _color)
    {
        ChangeHeadColor(_color);
        ChangeBodyColor(_color);
    }

    /// <summary>
    /// 色の変更
    /// </summary>
    /// <param name="_color">色</param>
    public void ChangeHeadColor(Color _color)
    {
        HeadSprite.color = _color;
    }

    /// <summary>
    /// 色の変更
    /// </summary>
    /// <param name="_color">色</param>
    public void ChangeBodyColor(Color _color)
    {
        BodySprite.color = _color;
    }
    /// <summary>
    /// 透明度の変更
    /// </summary>
    /// <param name="_alpha">透明度</param>
    public void ChangeAlpha(float _alpha)
    {
        ChangeHeadAlpha(_alpha);
        ChangeBodyAlpha(_alpha);
    }

    /// <summary>
    /// 透明度の変更
    /// </summary>
    /// <param name="_alpha">透明度</param>
    public void ChangeHeadAlpha(float _alpha)
    {
        HeadSprite.alpha = _alpha;
    }

    /// <summary>
    /// 透明度の変更
    /// </summary>
    /// <param name="_alpha">透明度</param>
    public void ChangeBodyAlpha(float _alpha)
    {
        BodySprite.alpha = _alpha;
    }

    /// <summary>
    /// Head・Body部分のSpriteのfillAmountを0-1のレートから計算して代入する
    /// </summary>
    /// <param name="fillRate">FillAmount 0-1</param>
    /// <param name="isInverse">上から下に（True）、下から上に（False）</param>
    public void SetFill(float fillRate, bool isInverse = true)
    {
        // Rates of 1 or more and rates below 0 turn filling off and show both sprites whole.
        if (fillRate >= 1 || fillRate < 0)
        {
            HeadSprite.type = UIBasicSprite.Type.Simple;
            BodySprite.type = UIBasicSprite.Type.Simple;
        }
        else
        {
            HeadSprite.type = UIBasicSprite.Type.Filled;
            HeadSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
            HeadSprite.invert = isInverse;
            BodySprite.type = UIBasicSprite.Type.Filled;
            BodySprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
            BodySprite.invert = isInverse;
            // The head fills over the first half of the rate and the body over the last three
            // quarters. At rate 0.5 the head gets 0.5×2 = 1 and the body (0.5−0.25)×4/3 ≈ 0.33. At
            // 0.25 the head is 0.5 and the body 0. The non-inverse branch swaps which part gets
            // which formula.
            if (isInverse)
            {
                HeadSprite.fillAmount = Mathf.Clamp(fillRate * 2, 0, 1);
                BodySprite.fillAmount = Mathf.Clamp((fillRate - 1f / 4f) * 4f / 3f, 0, 1);
            }
            else
            {
                HeadSprite.fillAmount = Mathf.Clamp((fillRate - 1f / 4f) * 4f / 3f, 0, 1);
                BodySprite.fillAmount = Mathf.Clamp(fillRate * 2, 0, 1);
            }
        }
    }

    /// <summary>
    /// Head部分のSpriteのfillAmoutは0-1のレートから計算して代入する
    /// </summary>
    /// <param name="fillRate">FillAmount 0-1</param>
    /// <param name="isInverse">上から下に（True）、下から上に（False）</param>
    public void SetHeadFill(float fillRate, bool isInverse = true)
    {
        // Same limits as SetFill, but the rate is passed straight through with no split between
        // parts.
        if (fillRate >= 1 || fillRate < 0)
        {
            HeadSprite.type = UIBasicSprite.Type.Simple;
        }
        else
        {
            HeadSprite.type = UIBasicSprite.Type.Filled;
            HeadSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
            HeadSprite.invert = isInverse;
            HeadSprite.fillAmount = Mathf.Clamp(fillRate, 0, 1);
        }
    }

    /// <summary>
    /// Body部分のSpriteのfillAmoutは0-1のレートから計算して代入する
    /// </summary>
    /// <param name="fillRate">FillAmount 0-1</param>
    /// <param name="isInverse">上から下に（True）、下から上に（False）</param>
    public void SetBodyFill(float fillRate, bool isInverse = true)
    {
        // Body-only counterpart of SetHeadFill; the head sprite is left as it is.
        if (fillRate >= 1 || fillRate < 0)
        {
            BodySprite.type = UIBasicSprite.Type.Simple;
        }
        else
        {
            BodySprite.type = UIBasicSprite.Type.Filled;
            BodySprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
            BodySprite.invert = isInverse;
            BodySprite.fillAmount = Mathf.Clamp(fillRate, 0, 1);
        }
    }
}
