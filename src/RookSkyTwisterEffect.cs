/*
 * Draws a body sprite with two trailing shadows that follow its past positions. Each
 * UpdatePosition pushes the new position onto a five-entry history, moves this object there and
 * offsets the two shadow transforms toward the positions from two and four updates earlier. Setup
 * must run before use: it picks the up or down sprite and depth, tints the shadows, seeds the
 * history so the shadows start on the body, and hides them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RookSkyTwisterEffect : MonoBehaviour
{
    private const int TopDepth = 105;
    private const int BotDepth = 102;

    [SerializeField]
    private UISprite[]    rookImage; // [0]本体, [1]影TOP, [2]影BTM
    [SerializeField]
    private Transform[]   rookTrans;
    private const int     ShadowPosCnt = 5;

    public float imgScale
    {
        set
        {
            Vector3 _vector = new Vector3(value, value, 1.0f);
            for (int i = 0; i < rookImage.Length; ++i)
                rookImage[i].transform.localScale = _vector;
        }
    }

    public float imgRotationZ
    {
        set
        {
            Quaternion _quaternion = Quaternion.Euler(0.0f, 0.0f, value);
            for (int i = 0; i < rookImage.Length; ++i)
                rookImage[i].transform.localRotation = _quaternion;
        }
    }

    public bool isShadowDisp = true;
    public Vector2[] _positionList = new Vector2[ShadowPosCnt];
    public Vector2 positionList
    {
        get { return _positionList[0]; }
        set
        {
            // Copies from the end so no entry is overwritten before it has been moved, and the
            // oldest entry drops off.
            for(int i = _positionList.Length - 1; i > 0; i--)
            {
                _positionList[i] = _positionList[i - 1];
            }
            _positionList[0] = value;
        }
    }

    public void Setup(Vector2 _pos, float _scale, bool _topUseF)
    {
        int _depth = (_topUseF != false) ? TopDepth : BotDepth;
        string _spriteName = (_topUseF != false) ? "Parts_UP" : "Parts_DOWN";
        foreach (var _image in rookImage)
        {
            _image.spriteName = _spriteName;
            _image.MakePixelPerfect();
            // Depth counts down per image, so with the top set the first three images get 105, 104
            // and 103, and with the bottom set 102, 101 and 100.
            _image.depth = _depth--;
        }
        rookImage[1].color = new Color(0.3f, 0.77f, 1.0f, 0.5f);
        rookImage[2].color = new Color(0.3f, 0.77f, 1.0f, 0.25f);


        imgScale = _scale;
        ResetPosition(_pos);
        UpdatePosition(_pos);
        ChangeShadowDisp(false);
    }

    public void ResetPosition(Vector2 _pos)
    {
        for (int i = 0; i < _positionList.Length; i++)
            _positionList[i] = _pos;
    }

    public void ChangeShadowDisp(bool _status)
    {
        isShadowDisp = _status;
        rookImage[1].enabled = _status;
        rookImage[2].enabled = _status;
    }

    public void UpdatePosition(Vector2 _pos)
    {
        positionList = _pos;
        transform.localPosition = _pos;
        // Example: after updates A, B and C the history starts C, B, A, so the first shadow is
        // offset by A − C, where the body was two updates earlier.
        rookTrans[1].localPosition = (_positionList[2] - _positionList[0]);
        rookTrans[2].localPosition = (_positionList[4] - _positionList[0]);
    }

    public System.Collections.IEnumerator MeatShadow()
    {
        // Pushes the current position once per fixed update, once for each history slot, so after
        // five steps every entry equals it and both shadows sit on the body.
        for (int i = 0; i < _positionList.Length; i++)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
            UpdatePosition(positionList);
        }
    }
}
