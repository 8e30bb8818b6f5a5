// --------------------------------
// Class  : ColosseumButtonController
// 概　 要  : コロシアムへの遷移ボタンを制御するクラス
// --------------------------------
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class ColosseumButtonController : BaseScript
{


    private const string MESSAGE_FORMAT = "プレイヤーランクを{0}まで上げると、\nコロシアムに参加できます。";//ランク規制のあるメッセージ本文
    private const string MESSAGE_WINDOW_TITLE = "ランク制限";
    private const string MESSAGE_WINDOW_OK_BUTTON = "OK";

    private const string COLOSSEUM_CLOSURE_TITLE = "現在閉鎖中";
    private const string COLOSSEUM_CLOSURE_MESSAGE = "コロシアムは現在閉鎖しております。\n詳細は[ニュース]をご確認下さい。";

    #region フィールド



    [SerializeField] private GameObject noOpenBanner;
    [SerializeField] private GameObject noOpenTextSprite;
    [SerializeField] private GameObject colosseumTextSprite;
    [SerializeField] private TweenScale openBannerTweenScale;
    #endregion

    #region プロパティ
    // --------------------------------------------------
    // ランクが有効かどうか
    // true   : 全てのコロシアムに参加できるランク以上
    // false  : 全てのコロシアムに参加できるランク未満
    // --------------------------------------------------
    private bool isRankValid
    {
        get
        {
            // A rank equal to releaseRank counts as valid.
            return PlayerDataManager.instance.playerData.rank >= ColiseumValueData.releaseRank;
        }
    }
    private bool isColosseumEnabled
    {
        get
        {
            return Config.colisseumEnable;
        }
    }
    private bool isCurrentColiseumOpen
    {
        get
        {
            // The colosseum counts as open only when GetCurrentOpenColiseumData returns non-null.
            ColiseumData data = ColiseumData.GetCurrentOpenColiseumData();
            return data != null;
        }
    }
    #endregion

    #region 生成・初期化
    /// <summary>
    /// 初期化　プロトコルから取得できている情報の受けとり
    /// </summary>
    public override void Init()
    {
        base.Init();
        SetButton();

    }
    private void SetButton()
    {
        // Everything is switched on and the banner tween is stopped at scale 1 first, so each
        // branch below only turns things off and repeated calls start from the same state.
        noOpenBanner.SetActive(true);
        noOpenTextSprite.SetActive(true);
        colosseumTextSprite.SetActive(true);
        openBannerTweenScale.enabled = false;
        openBannerTweenScale.transform.localScale = new Vector3(1f, 1f, 1f);
        //ランクが解放数より低い場合は全てのコロシアムに参加できないボタンを表示
            if (!isRankValid || !isColosseumEnabled)
            {
                colosseumTextSprite.SetActive(false);
            }
            else if (!isCurrentColiseumOpen && isColosseumEnabled)//コロシアムにデータがない場合は通常のボタン画像
            {
                colosseumTextSprite.SetActive(false);
                noOpenBanner.SetActive(false);
            }
            else//上記以外はコロシアム画像
            {
                noOpenBanner.SetActive(false);
                noOpenTextSprite.SetActive(false);
                openBannerTweenScale.enabled = true;
            }
    }

    #endregion

    #region イベントハンドラ
    public void OnClickColoseumButton()
    {
            // Rank is checked before closure. Whether a colosseum is currently open is not checked
            // here, so an enabled colosseum with no open data still goes on to the deck check.
            if (!isRankValid)
            {
                // For example, a releaseRank of 20 fills {0} with 20 in the rank message.
                string message = string.Format(MESSAGE_FORMAT, ColiseumValueData.releaseRank);
                MessageWindowScene.Open(MESSAGE_WINDOW_TITLE, message, new Button.Params(MESSAGE_WINDOW_OK_BUTTON), null, null, null, false);
            }
            else if (!isColosseumEnabled)
            {
                MessageWindowScene.Open(COLOSSEUM_CLOSURE_TITLE, COLOSSEUM_CLOSURE_MESSAGE, new Button.Params(MESSAGE_WINDOW_OK_BUTTON), null, null, null, false);
            }
            else
            {
                // The page change happens only inside the callback given to CheckColiseumDeck.
                PlayerDeckData.CheckColiseumDeck(() =>
                {
                    SceneManager.Instance.currentPageScene.ChangePageSceneWithPageBlackOut<PVPMenuPageScene>();
                });
            }
        }
    #endregion
}
