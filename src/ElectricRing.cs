using UnityEngine;
using NORVIRIX;

// バリア/兵器使用時に表れるリングの制御
public class ElectricRing : MonoBehaviour
{
    /// <summary>
    /// 指定したUIWidget
    /// </summary>
    [SerializeField]
    protected UIWidget BaseWidget;
    
    /// <summary>
    /// 後ろ
    /// </summary>
    [SerializeField]
    protected UIPanel BackPanel;
    /// <summary>
    /// A larger value moves both panels earlier in the draw order by the same amount.
    /// </summary>
    public int PriorityModifier;

    /// <summary>
    /// 前
    /// </summary>
    [SerializeField]
    protected UIPanel FrontPanel;

    /// <summary>
    /// ターゲットに追従するフラグ
    /// </summary>
    private bool _isFollow;

    /// <summary>
    /// 追従するボール
    /// </summary>
    private ChrBall _target;

    /// <summary>
    /// Alphaの数値設定用
    /// Alphaの数値取得用
    /// </summary>
    public float Alpha
    {
        get { return BaseWidget.alpha; }
        set { BaseWidget.alpha = value; }
    }

    /// <summary>
    /// 後の番手設定用
    /// 後の番手取得用
    /// </summary>
    public int BackRenderQueue
    {
        set 
        {
            // Switching the panel to StartAt is what makes startingRenderQueue take effect, so it
            // must be set along with the value.
            BackPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            BackPanel.startingRenderQueue = value; 
        }
        get { return BackPanel.startingRenderQueue; }
    }


    /// <summary>
    /// 前の番手設定用
    /// 前の番手取得用
    /// </summary>
    public int FrontRenderQueue
    {
        set 
        {
            FrontPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            FrontPanel.startingRenderQueue = value; 
        }
        get { return FrontPanel.startingRenderQueue; }
    }

    /// <summary>
    /// フラグに応じてtargetの番手を取得しキュー指定してる
    /// </summary>
    public void FixedUpdate()
    {
        // FollowBall must have been called first; _isFollow is never reset, so following continues
        // until the object is destroyed.
        if(_isFollow)
        {
            SetRenderQueue(_target.GetPriority());
        }
    }

    /// <summary>
    /// ターゲットの番手を基準に前後の番手を設定してる
    /// </summary>
    /// <param name="targetRQ"></param>
    public void SetRenderQueue(int targetRQ)
    {
        // For example, a target queue of 3000 with modifier 0 gives a back queue of 2999, drawn
        // behind the ball, and a front queue of 3010, drawn in front of it.
        BackRenderQueue = targetRQ - 1 - PriorityModifier;
        FrontRenderQueue = targetRQ + 10 - PriorityModifier;
    }

    /// <summary>
    /// ボールの取得と、フラグをオンにしている(Awake以降で呼ばれる)
    /// </summary>
    /// <param name="targetBall">渡すボール情報</param>
    public void FollowBall(ChrBall targetBall)
    {
        _isFollow = true;
        _target = targetBall;
    }
}
