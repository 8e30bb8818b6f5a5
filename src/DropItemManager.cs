/*
 * Keeps an inspector-filled pool of ring drop items and hands each new drop to the first inactive
 * one. SetDropItem looks up the drop type and amount for a slot in RingCashManager, and does
 * nothing when the pool is full or the slot has no drop set. ChkDropItem reports whether any drop
 * is still active. Both static methods go through Instance, which Awake sets, so neither may run
 * before Awake.
 */
using UnityEngine;

public class DropItemManager : MonoBehaviour
{
    //===========================================================
    //
    //		ドロップ管理
    //
    //===========================================================

    [SerializeField]
    private RingDropItem[] G_DropItemes;

    /// <summary>
    /// シングルトンインスタンス
    /// </summary>
    private static DropItemManager _instance = null;
    public static DropItemManager Instance
    {
        get
        {
            return _instance;
        }
    }

    ////
    //用途：初期化設定
    //注意：
    //		データ処理
    //引数：無し
    //戻値：無し
    ////	
    private void Awake()
    {
        // シングルトンインスタンスの設定
        _instance = this;
    }


    void Start()
    {
    }
    void Update()
    {
    }

    ////
    //用途：ドロップアイテム作成
    //注意：						
    //引数：表示座標,レアリティ,スロット番号
    //戻値：無し
    ////	
    public static void SetDropItem(Vector3 _pos, int _para, int _slotno)
    {
        // 使用できるインスタンスを検索
        int ic;
        // ic stops at the first inactive entry, or equals Length when every entry is active.
        for (ic = 0; ic < Instance.G_DropItemes.Length; ic++)
        {
            if (!Instance.G_DropItemes[ic].IsActive) break;
        }
        // 空きがない場合は以下の処理を動かさない
        if (ic >= Instance.G_DropItemes.Length) return;

        // ドロップテーブルでドロップアイテムが指定されていなければ動かさない
        // ドロップアイテムの設定がない場合は動かさない
        if (!RingCashManager.ChkDropItem(_slotno)) return;

        // ドロップ設定
        int _num = 1;
        NIKU_ENUMS.DROPTYPE _drptype = RingCashManager.GetEnemyDropItemType(_slotno);
        // The starting value of 1 is always replaced by the amount RingCashManager gives for the
        // slot.
        _num = RingCashManager.GetEnemyDropItemNum(_slotno);
        ////
        ////ドロップ落下
        ////
        Instance.G_DropItemes[ic].SetDropItem(_drptype, _pos, _num, _slotno);
    }
    ////
    //用途：出現状況チェック
    //注意：						
    //引数：無し
    //戻値：true 出現中のドロップアイテムあり
    ////	
    public static bool ChkDropItem()
    {
        bool _res = false;
        // Stops at the first active entry; an empty pool gives false.
        for (int ic = 0; ic < Instance.G_DropItemes.Length; ic++)
        {
            if (Instance.G_DropItemes[ic].IsActive)
            {
                _res = true;
                break;
            }
        }
        return _res;
    }
}
