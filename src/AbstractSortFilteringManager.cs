/*
 * Base for per-page sort and filter state. Each subclass supplies storage keys and the selectable
 * sort options. This class reads and writes the chosen sort parameter through PlayerPrefsX and
 * stores per-attribute on/off flags through VolatileSettings. Static helpers map a
 * SortFilteringMode to its manager singleton and look up the mode of the scene currently shown, so
 * callers can reach the active page's manager without knowing its type.
 */
using System.Collections.Generic;

public abstract class AbstractSortFilteringManager
{
    #region インスタンス

    /// <summary>
    /// インスタンスの取得
    /// </summary>
    public static AbstractSortFilteringManager GetInstance(SortFilteringMode sortFilteringMode)
    {
        // Stays null when the mode matches none of the three branches, so any other
        // SortFilteringMode yields null.
        AbstractSortFilteringManager instance = null;

        if (sortFilteringMode == SortFilteringMode.HeroList)
        {
            instance = HeroListSortFilteringManager.instance;
        }
        else if (sortFilteringMode == SortFilteringMode.HeroCollection)
        {
            instance = HeroCollectionSortFilteringManager.instance;
        }
        else if (sortFilteringMode == SortFilteringMode.FriendList)
        {
            instance = FriendListSortFilteringManager.instance;
        }

        return instance;
    }

    /// <summary>
    /// SortFilteringMode が対応づいているシーンのインスタンスを取得
    /// たまたままかりとおっている. 疎結合じゃない. SortFilteringMode - ASortFilteringManager - AScene の関係整理したほうがキレイだが、
    /// 現状の実装だと稼働に支障をきたしそうなので、暫定.
    /// 別のシーンで同じ Manager 使われたら爆散する.
    /// </summary>
    public static AbstractSortFilteringManager currentPageSortFilteringManager
    {
        get{
            return GetInstance(currentPageSortFilteringMode);
        }
    }

    /// <summary>
    /// 現在使われているシーンのモードを取得する.
    /// 
    /// 疎結合じゃない。　SortFilteringMode -- AScene の関係整理したほうがキレイだが、
    /// 現状の実装だと稼働に支障をきたしそうなので、暫定.
    /// </summary>
    public static SortFilteringMode currentPageSortFilteringMode
    {
        get{
            // Reads the mode from the scene manager on every call, so the result follows whichever
            // page scene is current at that moment.
            var currentPageScene = Beltelio.Singleton<SceneManager>.Instance.currentPageScene;
            return currentPageScene.sortFilteringMode;
        }
    }

    #endregion

    #region フィールド

    /// <summary>
    /// Filled on the first read of selectableSortParameterList and reused afterwards, so
    /// GetSelectableSortParameterList runs at most once per instance.
    /// </summary>
    List<SortParameter> _selectableSortParameterList;

    #endregion

    #region プロパティ

    /// <summary>
    /// sortParameter を保存する playerPrefs の key
    /// </summary>
    /// <value>The sort parameter key.</value>
    protected abstract string sortParameterKey { get; }

    /// <summary>
    /// sortParameter の default の値
    /// </summary>
    /// <value>The default sort parameter.</value>
    protected virtual SortParameter defaultSortParameter{
        get{
            return SortParameter.GetAt;
        }
    }

    /// <summary>
    /// SortAttribute を選択してるかを保存する playerPrefs の key (format)
    /// </summary>
    /// <value>The sort attribute key format.</value>
    protected abstract string sortAttributeKeyFormat { get; }

    /// <summary>
    /// 選択可能なSortParameterのリスト
    /// </summary>
    public List<SortParameter> selectableSortParameterList{
        get{
            return _selectableSortParameterList ?? (_selectableSortParameterList = GetSelectableSortParameterList ());
        }
    }

    /// <summary>
    /// 選択可能なSortParameterのリストを取得
    /// </summary>
    protected virtual List<SortParameter> GetSelectableSortParameterList()
    {
        // The base returns an empty list, and subclasses override this with their own options.
        List<SortParameter> result = new List<SortParameter> ();

        return result;
    }

    /// <summary>
    /// 選択中のソートパラメータ
    /// </summary>
    public SortParameter sortParameter {
        set { PlayerPrefsX.SetIntAndSave (sortParameterKey, (int)value); }
        // Stored as the enum's int value under the subclass key. When nothing has been saved, the
        // subclass's defaultSortParameter is returned, which is GetAt unless overridden.
        get { return (SortParameter)PlayerPrefsX.GetInt (sortParameterKey, (int)defaultSortParameter); }
    }

    /// <summary>
    /// 選択中のHeroAttribute
    /// </summary>
    public HashSet<HeroAttribute> attributeSet {
        get {
            // Built fresh on each read by checking every HeroAttribute except None against its
            // stored flag, so the set reflects setting changes at once.
            var _attributeSet = new HashSet<HeroAttribute>();
            var attributeList = new List<HeroAttribute>();
            attributeList.AddRange((HeroAttribute[]) System.Enum.GetValues(typeof(HeroAttribute)));
            attributeList.Remove (HeroAttribute.None);
            foreach(HeroAttribute attr in attributeList)
            {
                if (IsAttributeSelected(attr))
                {
                    _attributeSet.Add (attr);
                }
            }
            return _attributeSet;
        }
    }

    /// <summary>
    /// 属性がすべて選択されているかどうか
    /// </summary>
    public bool isAllAttributeIsSet {
        get {
            // none 分差し引く.
            int length = System.Enum.GetValues (typeof(HeroAttribute)).Length - 1;
            return attributeSet.Count == length;
        }
    }

    #endregion

    #region パブリックメソッド

    public bool IsAttributeSelected(HeroAttribute heroAttribute)
    {
        string key = GetAttributeSelectedKey (heroAttribute);
        // A flag with no stored value counts as selected, so every attribute is on until
        // SetAttributeSelected stores 0 for it.
        return VolatileSettings.GetInt (key, 1) == 1;
    }

    public void SetAttributeSelected(HeroAttribute heroAttribute, bool isSelected)
    {
        string key = GetAttributeSelectedKey (heroAttribute);

        VolatileSettings.SetInt (key, (isSelected ? 1 : 0));
    }

    protected string GetAttributeSelectedKey(HeroAttribute heroAttribute)
    {
        // string.Format writes the enum value's name into the subclass format at {0}, giving one
        // storage key per attribute.
        var key = string.Format (sortAttributeKeyFormat, heroAttribute);
        return key;
    }

    #endregion
}
