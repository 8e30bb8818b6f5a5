/*
 * Adds separator objects to the list. Each separator is instantiated from separatorPrefab,
 * parented to the item table, set up with a caller's parameter, recorded in separatorList and laid
 * out by a table reposition. Clear removes the items through the base class, then destroys and
 * forgets the separators.
 */
using UnityEngine;
using System.Collections.Generic;


public class ListContainerWithSeparator : ListContainer
{
    /// <summary>
    /// セパレータ管理リスト
    /// </summary>
    public List<ListItemSeparator> separatorList { get; private set; }

    [SerializeField]
    protected ListItemSeparator separatorPrefab;

    public override void Awake ()
    {
        // separatorList is created only here, so AddSeparator and Clear rely on Awake having run.
        separatorList = new List<ListItemSeparator>();
    }
    
    /// <summary>
    /// セパレータ追加処理
    /// </summary>
    /// <typeparam name="T">ListItemSeparatorの継承</typeparam>
    /// <param name="parameter">セパレータに渡すパラメータ</param>
    /// <returns>生成したセパレータのGameObject</returns>
    public GameObject AddSeparator<T>(object parameter) where T : ListItemSeparator
    {
        var listSeparator = GameObject.Instantiate(separatorPrefab.gameObject) as GameObject;
        var sep = listSeparator.GetComponent<T>();

        // 名前が被らないようにする
        if (listItems.Count > 0)
        {
            // The separator is named after the last item, for example Row0003_Separator, or
            // 0_Separator when no item exists yet.
            sep.name = listItems[listItems.Count - 1].name + "_Separator";
        }
        else
        {
            sep.name = "0_Separator";
        }

        sep.transform.parent = itemTable.transform;
        sep.transform.Identify();

        sep.Setup(parameter);

        separatorList.Add(sep);

        // The reposition places the new separator among the items in the table.
        TableReposition();

        return listSeparator;
    }

    /// <summary>
    /// セパレータ含め全リストを削除する
    /// </summary>
    public override void Clear()
    {
        // 基底クラスのリフレッシュ処理を呼ぶ
        base.Clear();

        foreach (var separator in separatorList)
        {
            if (separator.gameObject != null)
            {
                Destroy(separator.gameObject);
            }
        }
        separatorList.Clear();
    }
}
