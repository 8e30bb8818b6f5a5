/*
 * Exchange-shop page. InitAsync fetches the exchange list and the point balance, builds one row
 * per entry and completes page setup. Selecting a row checks the exchange limit and the balance,
 * then opens a confirm window. Only after confirmation is the exchange request sent. On success
 * the page raises that row's count, refreshes the balance label from the response and opens the
 * result window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using Valtetec.Service;

public class KajibaExchangePageScene : PageSceneRoot
{
    [SerializeField]
    private ListContainer listContainer;

    [SerializeField]
    private UILabel pointlabel; // かじ馬ポイント残高

    /// <summary>
    /// Set only by the list request. Later balance checks read its kajibaPoint, which the exchange
    /// response does not update.
    /// </summary>
    private KajibaPointExchangeListResponse kajibaPointExchangeListResponse; // かじ馬ポイント残高、交換レイヤー一覧

    // かじ馬アイコン群
    private List<KajibaExchangeListItem> kajibaListItem; // かじ馬アイコン群
    
    #region Override Methods
    public override string pageCode
    {
        get { return "kjb-a001"; }
    }
    
    public override Type defaultGroupScene
    {
        get { return typeof(GachaGroupScene); }
    }
    
    public override Type defaultTransitionSource
    {
        get { return typeof(GachaMenuPageScene); }
    }
    
    public override string pageTitle
    {
        get { return "Kポイント交換所"; }
    }

    public override void InitAsync(Action onComplete)
    {
        KajibaPointServiceGenerated.New().KajibaPointExchangeList(
            (KajibaPointExchangeListResponse response) =>
            {
                kajibaPointExchangeListResponse = response;

                UpdateDisplay();
                
                // Finishes base setup only after the rows exist.
                base.InitAsync(onComplete);
            },
            (ErrorData error) => {
                // The error path also completes setup so the page is not left waiting. The
                // response stays unset and no rows are built.
                base.InitAsync(onComplete);
            }
        );
    }

    #endregion Override Methods

    // 表示を更新
    private void UpdateDisplay()
    {
        // Removes old rows before rebuilding, and the tracking list is replaced to match.
        listContainer.Clear();
        kajibaListItem = new List<KajibaExchangeListItem> { };

        foreach (var data in kajibaPointExchangeListResponse.kajibaPointExchangeList)
        {
            // OnSelectItem is registered as the first-button callback, which the row's OnClickBuy
            // invokes after its own limit check.
            ListItemParam listItemParam = new ListItemParam(data, OnSelectItem);
            listItemParam.onClickButton1 = OnSelectItem;

            KajibaExchangeListItem kajibaListItem = listContainer.Add<KajibaExchangeListItem>(listItemParam);
            this.kajibaListItem.Add(kajibaListItem);
        }

        // Shows balance over cap, for example 120/500.
        pointlabel.text = kajibaPointExchangeListResponse.kajibaPoint + "/" + BattleValueData.maxKpoint;

        listContainer.PlayTextSlideAnimation();
    }
    
    // 残り交換回数の更新
    private void UpdateExchangeRemainingCount(KajibaPointExchangeListData kajibaPointExchangeListData)
    {
        // Finds the row by its data object. If no row matches, nothing is updated.
        var item = listContainer.GetItemWithItemValue(kajibaPointExchangeListData) as KajibaExchangeListItem;

        if (item != null)
        {
            item.UpdateExchangeCount();
        }
    }

    // かじ馬交換所の一覧（交換レイヤー1）のアイテムを押したときのイベント 
    private void OnSelectItem(ListItemParam listItemParam)
    {
        var item = listContainer.GetItemWithParam(listItemParam) as KajibaExchangeListItem;
        var kajibaPointExchangeListData = listItemParam.itemValue as KajibaPointExchangeListData;
        var kajibaPointExchangeItemData = kajibaPointExchangeListData.kajibaPointExchangeItem;

        // Repeats the limit check, so the dialog still shows even if the row's own check was
        // bypassed.
        if (item.isExchangeCountMax) { 
            SystemMessageManager.OpenDialog(
                "エラー",
                "交換上限に到達しています。\n次の更新までお待ちください。",
                new Button.Params("OK", null, 0)
            );
            return; 
        }

        // Compares the balance from the initial fetch with the item cost; for example, 80 against
        // a cost of 100 opens the shortage message.
        if (kajibaPointExchangeListResponse.kajibaPoint < kajibaPointExchangeItemData.kajibaPoint)
        {
            MessageWindowScene.Open("確認", "Kポイントが足りない為\n交換できません。", new Button.Params("OK"));
            return;
        }

        // The exchange request is sent only from the confirm window's accept action.
        KajibaConfirmWindowScene.Open(kajibaPointExchangeItemData, () => 
        {
            KajibaPointServiceGenerated.New().KajibaPointExchange(
                kajibaPointExchangeListData.exchangeItemMapId, 
                (KajibaPointExchangeResponse response) => 
                {
                    // Row count first, then balance, then the result window.
                    UpdateExchangeRemainingCount(kajibaPointExchangeListData);

                    pointlabel.text = response.kajibaPoint + "/" + BattleValueData.maxKpoint;
                    
                    KajibaExchangeNotifWindowScene.Open(kajibaPointExchangeItemData);
                },
                (ErrorData error) => 
                {
                    // On failure the row count and balance label stay unchanged.
                    return;
                }
            );
        });
    }

    // 期間が有効か確認。無効なら「ガチャトップ画面に戻る」を表示。／戻るボタンを押したら、ガチャトップ画面に戻る
    private bool ConfirmExchangePeriodIsActive()
    {
        // Reads the exchange term from the gacha section data. When the term is closed it shows a
        // dialog whose OK jumps to the gacha menu with a blackout, and it returns false.
        if (!sectionDataManager.gachaSectionData.gachaMultiListData.kajibaPointExchangeTerm.IsOpen())
        {
            SystemMessageManager.OpenDialog(
                "エラー",
                "交換期限を過ぎています。\nガチャトップ画面に戻ります。",
                new Button.Params("OK", () => 
                {
                    Beltelio.Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<GachaMenuPageScene>();
                })
            );
            return false;
        }

        return true;
    }

    // WIKIボタンをクリック
    public void OnClickWikiButton()
    {
        LinkHelper.OpenWiki(null, false, true, "https://kpoint-exchange-wiki.example/");
    }
}
