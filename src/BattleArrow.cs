/*
 * Draws a strip of sprite parts as an arrow whose bright band sweeps along it and whose size
 * follows AnimePower. DispON activates it for a team and redraws at once. While IsActive, Update
 * moves AnimeCenterIX down one part whenever the AnimeWaitOne timer runs out, then UpdateArrowDisp
 * recolours every part and rescales the transform. Arrow type and team together pick one
 * two-colour pair from G_ArrowColor. Start fixes how many parts are used; if DispON comes before
 * Start, arrowPartsCnt is still 0 so nothing is coloured, and Start then sets IsActive back to
 * false.
 */
using UnityEngine;

public class BattleArrow : MonoBehaviour {

    public enum ARROWCOLOR : int {
        REFLEC_PC = 0,
        REFLEC_EN,
        PIERCE_PC,
        PIERCE_EN,
        CNT,
    }

    public enum ARROWTEAM : int {
        TEAM_PC = 0,
        TEAM_EN,
        CNT, 
    }

    public enum ARROWTYPE : int {
        TYPE_REFLEC = 0,
        TYPE_PIERCE,
        CNT,
    }

    public enum REFLECT_ARROWPARTS : int
    {
        IDTOP = 0,

        ID00 = 0,
        ID01,
        ID02,
        ID03,
        ID04,
        ID05,
        ID06,
        ID07,
        ID08,
        ID09,
        ID10,
        ID11,

        IDEND = 11,
        CNT,
    };

    public enum PIERCE_ARROWPARTS : int
    {
        IDTOP = 0,

        ID00 = 0,
        ID01,
        ID02,
        ID03,
        ID04,
        ID05,
        ID06,
        ID07,
        ID08,
        ID09,
        ID10,
        ID11,
        ID12,
        ID13,
        ID14,

        IDEND   = 14,
        CNT,
    };

    public const float ARROW_MIN_X = 0.5f; // 1.0 = 32, 0.25 = 8
    public const float ARROW_MIN_Y = 0.25f; // 1.0 = 32, 0.25 = 8
    public const float ARROW_MAX_X = 1.0f;
    public const float ARROW_MAX_Y = 1.2f;
    public const float ARROW_WAIT_WIDTH = 0.2f; // 1.0秒 = 32
    public const float ARROW_WAIT_MAX = 0.001f; // 最低速度
    /// <summary>
    /// Used twice: as the part count of a pierce arrow, and as the shift UpdateArrowDisp applies
    /// when a part lies that far from the centre index.
    /// </summary>
    public const int ARROW_MARGINE = 15;
    
    [SerializeField]
    private Transform       G_MyTransform;          // 自身のトランスフォーム
    [SerializeField]
    private GameObject		G_MyGameobject;         // 自身のゲームオブジェクト
    /// <summary>
    /// The sprite array must hold at least arrowPartsCnt sprites (12 for reflect, 15 for pierce),
    /// since UpdateArrowDisp indexes parts 0 to arrowPartsCnt-1.
    /// </summary>
    [SerializeField]
    private UISprite[]      G_ArrowParts;           // 矢印の部品(最大で20に設定すること!!)
    [SerializeField]
    private ARROWTYPE       G_ArrowType;            // 矢印のタイプ

	// アロー操作フェードテーブル
	private Color[][]       G_ArrowColor = new Color[(int)ARROWCOLOR.CNT][] 
                            {
                                new Color[2] { new Color(  0f/255f,  89f/255f,210f/255f, 1f), new Color(144f/255f,255f/255f,  0f/255f, 1f) }, // REFLEC_PC
                                new Color[2] { new Color( 80f/255f,   0f/255f,  0f/255f, 1f), new Color(255f/255f,  0f/255f,  0f/255f, 1f) }, // REFLEC_EN
                                new Color[2] { new Color(255f/255f,   0f/255f,  0f/255f, 1f), new Color(126f/255f,  0f/255f,255f/255f, 1f) }, // PIERCE_PC
                                new Color[2] { new Color( 87f/255f,   0f/255f,147f/255f, 1f), new Color(254f/255f,  0f/255f,240f/255f, 1f) }, // PIERCE_EN
                            };

    // 矢印陣の数：矢印間の見えないマージン（調整のこと）
    private int             arrowPartsCnt = 0;

    // 矢印の有無
    public bool IsActive { get; set; }

    // 矢印のチーム and 色
    public ARROWTEAM ArrowTeam { get; set; }
    /// <summary>
    /// Row index is type × 2 + team, matching the ARROWCOLOR order; e.g. TYPE_PIERCE (1) with
    /// TEAM_EN (1) gives 3, PIERCE_EN. Each row holds a base colour at [0] and a highlight at [1].
    /// </summary>
    public ARROWCOLOR ColorType { get { return (ARROWCOLOR)(((int)G_ArrowType * 2) + (int)ArrowTeam); } }

    // 矢印のパワー幅(X:0.5, Y:0.25)～(X:設定値, Y:設定値)
    public float AnimePower { get; set; }
    // 矢印の中心部分にあるindex
    public int AnimeCenterIX { get; set; }
    // １つ目の矢印パーツアニメーション間隔
    public float AnimeWaitOne { get; set; }
    // 矢印の手前からのアニメーション間隔
    public float AnimeWaitGroup { get; set; }    

    // Use this for initialization
	void Start()
    {
        IsActive = false;
        // A zero timer makes the first active Update advance the centre at once.
        AnimeWaitOne = 0;
        AnimeWaitGroup = 0;
        ArrowTeam = ARROWTEAM.TEAM_PC;

        // Pierce arrows use 15 parts (ARROW_MARGINE, equal to PIERCE_ARROWPARTS.CNT), reflect
        // arrows 12.
        if (G_ArrowType == ARROWTYPE.TYPE_PIERCE)
        {
            arrowPartsCnt = ARROW_MARGINE;
        } else
        {
            arrowPartsCnt = (int)REFLECT_ARROWPARTS.CNT;
        }
	}

	// Update is called once per frame
	void Update()
    {
        if (!IsActive)
        {
            return;
        }

        // アニメーション更新
        if ((AnimeWaitOne -= Time.deltaTime)  < 0)
        {
            // The step interval shrinks linearly with power: AnimePower 0.6 gives 0.001 + 0.2 −
            // 0.1 = 0.101 s, and 1.2 gives the 0.001 s floor.
            AnimeWaitOne = ARROW_WAIT_MAX + (ARROW_WAIT_WIDTH - (ARROW_WAIT_WIDTH * (AnimePower / ARROW_MAX_Y)));
            // The centre wraps from below −half to +half; with 12 parts it runs 6, 5 … −6 and then
            // back to 6.
            if (--AnimeCenterIX < -(arrowPartsCnt / 2))
            {
                AnimeCenterIX = arrowPartsCnt / 2;
            }
        }

        // ディスプレイ更新
        UpdateArrowDisp();
	}

    // ディスプレイ更新
    private void UpdateArrowDisp()
    {
        // 色変更
        Color tmpcolor = G_ArrowColor[(int)ColorType][(int)ARROWTEAM.TEAM_PC];
        for (int i = 0; i < arrowPartsCnt; i++)
        {
            int calcAnimeIX; // 計算用
            // Shift the centre by ARROW_MARGINE when the part is farther than that from it, so the
            // band shows at the other end; e.g. 15 parts, centre −7, part 14: 14 − 15 = −1 > −7,
            // so the centre used is 8.
            if (i - ARROW_MARGINE > AnimeCenterIX)
            {
                // 正規化
                calcAnimeIX = AnimeCenterIX + ARROW_MARGINE;
            } else
            {
                if (i + ARROW_MARGINE < AnimeCenterIX)
                {
                    // 正規化
                    calcAnimeIX = AnimeCenterIX - ARROW_MARGINE;
                } else
                {
                    calcAnimeIX = AnimeCenterIX;
                }
            }

            // Parts more than half the count from the centre keep the base colour.
            if (i < calcAnimeIX - (arrowPartsCnt / 2)) // 矢印の後方
            {
                tmpcolor = G_ArrowColor[(int)ColorType][(int)ARROWTEAM.TEAM_PC];
            } else if (i > calcAnimeIX + (arrowPartsCnt / 2))
            {
                tmpcolor = G_ArrowColor[(int)ColorType][(int)ARROWTEAM.TEAM_PC];
            } else
            {
                // 矢印の中心から切り裂く
                int step = (arrowPartsCnt / 2);
                // step = half − distance to the centre, so fadeper is 1 at the centre and 0 at the
                // band edge; with 12 parts and centre 0, part 3 gets 3/6 = 0.5.
                if (calcAnimeIX > i)
                {
                    step -= (calcAnimeIX - i);
                } else if (calcAnimeIX < i)
                {
                    step -= (i - calcAnimeIX);
                }
                float fadeper = (float)step / (float)(arrowPartsCnt / 2);
                // Per-channel linear blend from column 0 to column 1 of the row; the ARROWTEAM
                // values only select those two columns here. Alpha stays 1.
                tmpcolor = new Color(G_ArrowColor[(int)ColorType][(int)ARROWTEAM.TEAM_PC].r + ((G_ArrowColor[(int)ColorType][(int)ARROWTEAM.TEAM_EN].r - G_ArrowColor[(int)ColorType][(int)ARROWTEAM.TEAM_PC].r) * fadeper),
                                     G_ArrowColor[(int)ColorType][(int)ARROWTEAM.TEAM_PC].g + ((G_ArrowColor[(int)ColorType][(int)ARROWTEAM.TEAM_EN].g - G_ArrowColor[(int)ColorType][(int)ARROWTEAM.TEAM_PC].g) * fadeper),
                                     G_ArrowColor[(int)ColorType][(int)ARROWTEAM.TEAM_PC].b + ((G_ArrowColor[(int)ColorType][(int)ARROWTEAM.TEAM_EN].b - G_ArrowColor[(int)ColorType][(int)ARROWTEAM.TEAM_PC].b) * fadeper), 
                                     1.0f);
            }

            G_ArrowParts[i].color = tmpcolor;
        }

        // 比率を出しておく
        float scalelate = (AnimePower - ARROW_MIN_Y) / (ARROW_MAX_X - ARROW_MIN_Y);

        // フォーカスがある場合、矢印全体のスケールを変更
        float scale_x = ARROW_MIN_X + ((ARROW_MAX_X - ARROW_MIN_X) * scalelate);
        // scalelate = (AnimePower − 0.25) / 0.75; power 0.625 gives 0.5, so x = 0.75 and y = 0.25
        // + 0.95 × 0.5 = 0.725. Only the maxima are clamped, so power below 0.25 scales under the
        // minimums.
        if (scale_x > ARROW_MAX_X)
        {
            scale_x = ARROW_MAX_X;
        }

        // フォーカスがある場合、矢印全体のスケールを変更
        float scale_y = ARROW_MIN_Y + ((ARROW_MAX_Y - ARROW_MIN_Y) * scalelate);
        // Y reaches its 1.2 cap at power 1.0, the same point where X reaches 1.0.
        if (scale_y > ARROW_MAX_Y)
        {
            scale_y = ARROW_MAX_Y;
        }

        // スケール更新
        G_MyTransform.localScale = new Vector3(scale_x, scale_y, G_MyTransform.localScale.z);
    }

    // オン
    public void DispON(int _team) {
        // Team 0 selects TEAM_PC and any other value TEAM_EN; the immediate redraw sets colour and
        // scale before the next Update.
        IsActive = true;
        G_MyGameobject.SetActive(true);
        if (_team == 0) {
            ArrowTeam = ARROWTEAM.TEAM_PC;
        }
        else {
            ArrowTeam = ARROWTEAM.TEAM_EN;
        }
        UpdateArrowDisp();
    }

    // オフ
    public void DispOFF() {
        // Deactivating the GameObject also stops Unity calling Update; IsActive keeps Update idle
        // if the object is re-enabled without DispON.
        IsActive = false;
        G_MyGameobject.SetActive(false);
    }
}
