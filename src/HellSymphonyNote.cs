/*
 * Plays bursts of music-note sprites from a center. Init builds two target tables of six entries
 * each and picks a random starting icon, so neighbouring sprites cycle through icons 1 to 3.
 * LoopNoteAnimationPlay runs the wave burst LoopNum times. Each burst launches the sprites one at
 * a time, NextWaitTime apart: a sprite slides to its end point while its parent base moves along a
 * wave offset, and it fades out near the end. AllDirectionsNoteAnimationPlay sends each sprite
 * once in a straight line to its own direction. Both bursts do nothing unless the sprite, base and
 * target lists are the same size.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio.Scene;
using UnityEngine;

public class HellSymphonyNote : BaseScript
{
    /// <summary>
    /// Pairs a note's straight-line end point with the axis along which its base sways.
    /// </summary>
    class NoteWaveInfo
    {
        public Vector3 EndPos;
        public Vector3 Directivity;

        public NoteWaveInfo(Vector3 _endPos, Vector3 _directivity)
        {
            EndPos = _endPos;
            Directivity = _directivity;
        }
    }

    /// <summary>
    /// The number filled in is the note type from GetNoteTypeNo, from 1 to 3.
    /// </summary>
    const string SpriteNamePrefix = "SoundIcon{0}";

    [SerializeField] private List<UISprite> SpriteList;
    [SerializeField] private List<Transform> NoteBaseList;

    [SerializeField] private Vector3 EndPosUpperRight = Vector3.zero;
    [SerializeField] private Vector3 EndPosUpperLeft = Vector3.zero;
    [SerializeField] private Vector3 EndPosDirectlyBelow = Vector3.zero;

    [SerializeField] private float NextWaitTime;
    [SerializeField] private float MoveTakeTime;
    [SerializeField] private float SinWaveValue;
    [SerializeField] private int LoopNum;

    [SerializeField] private float AllDirectionsHighValue;
    [SerializeField] private float AllDirectionsMidValue;
    [SerializeField] private float AllDirectionsLowValue;
    [SerializeField] private float AllDirectionsNextWaitTime;
    [SerializeField] private float AllDirectionsMoveTakeTime;

    private List<NoteWaveInfo> EndPosList = new List<NoteWaveInfo>();
    private List<Vector3> AllDirectionsEndPosList = new List<Vector3>();

    private int NoteTypeStartNo;
    private int NoteTypeNo;
    public int GetNoteTypeNo
    {
        get
        {
            // Maps the running counter into 1 to 3, with 0 shown as 3. With a start of 2 and a
            // counter of 1, 3 % 3 = 0 is returned as 3; a counter of 2 then gives 1.
            int type = (NoteTypeNo + NoteTypeStartNo) % 3;
            if (type == 0) { type = 3; }
            return type;
        }
    }

    public override void Init()
    {
        this.EndPosList = new List<NoteWaveInfo>()
        {
            new NoteWaveInfo(EndPosUpperRight, Vector3.up),
            new NoteWaveInfo(EndPosDirectlyBelow, Vector3.right),
            new NoteWaveInfo(EndPosUpperLeft, Vector3.up),

            new NoteWaveInfo(EndPosUpperRight, Vector3.up),
            new NoteWaveInfo(EndPosDirectlyBelow, Vector3.right),
            new NoteWaveInfo(EndPosUpperLeft, Vector3.up)
        };

        // The counter goes up once per sprite below, so neighbouring sprites get successive icons
        // from the random start.
        this.NoteTypeNo = 1;
        this.NoteTypeStartNo = Random.Range(0, 3);
        
        foreach (var sprite in SpriteList)
        {
            ChangeSprite(sprite);
            // Sprites start invisible; each animation sets alpha to 1 when it launches that
            // sprite.
            sprite.alpha = 0;

            this.NoteTypeNo++;
        }

        // One end point per sprite by index, spread around the center using three magnitudes. The
        // last two entries point right and slightly up, and up and slightly right.
        this.AllDirectionsEndPosList = new List<Vector3>()
        {
            new Vector3(-AllDirectionsMidValue, AllDirectionsMidValue, 0),//左上[mid,mid]

            new Vector3(AllDirectionsLowValue,-AllDirectionsHighValue, 0),//↓少し右[low,high]

            new Vector3(AllDirectionsMidValue, AllDirectionsMidValue, 0),//右上[mid,mid]

            new Vector3(-AllDirectionsHighValue, -AllDirectionsLowValue, 0),//←少し下[high,low]

            new Vector3(AllDirectionsMidValue, AllDirectionsLowValue, 0),

            new Vector3(AllDirectionsLowValue,AllDirectionsHighValue, 0),
        };
    }

    public void ChangeSprite(UISprite _sprite)
    {
        int type = GetNoteTypeNo;
        _sprite.spriteName = string.Format(SpriteNamePrefix, type);
        _sprite.MakePixelPerfect();
    }

    public IEnumerator LoopNoteAnimationPlay()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        for(int i = 0; i < LoopNum; ++i)
        {
            yield return StartCoroutine(SinWaveMove());
        }
    }

    IEnumerator SinWaveMove()
    {
        int spriteCount = this.SpriteList.Count;
        // The three lists share the index i, so a size mismatch ends the burst quietly instead of
        // indexing out of range.
        if (spriteCount != this.EndPosList.Count || spriteCount != this.NoteBaseList.Count) yield break;

        var coList = new List<Coroutine>();
        for (int i = 0; i < spriteCount; ++i)
        {
            coList.Add(StartCoroutine(SinWaveMoveAnime(i)));
            // Sprite i starts i times NextWaitTime after the first, so 6 sprites at 0.1 s take 0.5
            // s to launch.
            yield return this.WaitForFixedSeconds(NextWaitTime);
        }

        // Every launched sprite must finish before the caller's next loop pass starts.
        yield return this.WaitForCoroutineGroup(coList);
    }

    IEnumerator SinWaveMoveAnime(int _i)
    {
        // 演出用のSpriteの値の初期化
        this.SpriteList[_i].alpha = 1f;
        this.SpriteList[_i].transform.localPosition = Vector3.zero;
        // Wave notes start at 70% size; the all-directions notes use full size.
        this.SpriteList[_i].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        this.NoteBaseList[_i].transform.localPosition = Vector3.zero;

        // move
        var move = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            this.SpriteList[_i].transform.localPosition = NikuEase.Lerp(Vector3.zero, this.EndPosList[_i].EndPos, _t, NikuEase.EASING.Linear);
        }, MoveTakeTime));

        // wave
        Vector3 endWavePos = this.EndPosList[_i].Directivity * this.SinWaveValue;
        var sin = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector3 pos = NikuEase.LerpWave(Vector3.zero, endWavePos, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, 2);
            this.NoteBaseList[_i].transform.localPosition = pos;
        }, MoveTakeTime));

        // 演出上まぁこの辺でいいかというところで折り返し地点にフェードアウトを仕込んでます
        yield return this.WaitForFixedSeconds(MoveTakeTime - 0.1f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            this.SpriteList[_i].alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
        }, 0.1f));

        //　最後本体が伸び切るまで消したくないので念の為 move で待ちを発生させます
        yield return move;
        // Awaiting both tweens means the caller's group wait covers the sway as well as the move.
        yield return sin;
    }

    public IEnumerator AllDirectionsNoteAnimationPlay()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        int spriteCount = this.SpriteList.Count;
        if (spriteCount != this.AllDirectionsEndPosList.Count || spriteCount != this.NoteBaseList.Count) yield break;

        yield return StartCoroutine(AllDirectionsMove());
    }

    IEnumerator AllDirectionsMove()
    {
        var coList = new List<Coroutine>();
        // The caller's size check is what keeps index i valid in AllDirectionsEndPosList.
        int count = this.SpriteList.Count;

        for (int i = 0; i < count; ++i)
        {
            coList.Add(StartCoroutine(AllDirectionsMoveAnime(i)));
            yield return this.WaitForFixedSeconds(NextWaitTime);
        }

        yield return this.WaitForCoroutineGroup(coList);
    }

    IEnumerator AllDirectionsMoveAnime(int _i)
    {
        // 演出用のSpriteの値の初期化
        this.SpriteList[_i].alpha = 1f;
        this.SpriteList[_i].transform.localPosition = Vector3.zero;
        this.SpriteList[_i].transform.localScale = Vector3.one;
        this.NoteBaseList[_i].transform.localPosition = Vector3.zero;

        // move
        var move = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            this.SpriteList[_i].transform.localPosition = NikuEase.Lerp(Vector3.zero, this.AllDirectionsEndPosList[_i], _t, NikuEase.EASING.Linear);
        }, AllDirectionsMoveTakeTime));

        // 演出上ﾌｪｰﾄﾞｱｳﾄを仕込む
        yield return this.WaitForFixedSeconds(AllDirectionsMoveTakeTime - 0.1f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            this.SpriteList[_i].alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
        }, 0.1f));

        //　最後本体が伸び切るまで消したくないので念の為 move で待ちを発生させます
        yield return move;
    }
}
