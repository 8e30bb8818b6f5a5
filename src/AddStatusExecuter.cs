/*
 * Defines the abstract status executor and a registry that maps each AddStatusType to one executor
 * instance. The registry is built on first access from the list returned by
 * ReflectionHelper.GetConcreteClassInstanceList, keyed by each instance's type.
 * GetAddStatusExecuter never returns null: a type with no entry gets the shared AddStatusNone,
 * whose Execute does nothing.
 */
using System.Collections.Generic;


public abstract class AddStatusExecuter
{
    public abstract AddStatusType type { get; }

    /// <summary>
    /// ステータスを付与する
    /// </summary>
    /// <param name="rcvId">付与相手のor被ダメージキャラのチャラ位置</param>
    /// <param name="atkId">付与元のキャラの位置。必ずしも存在するわけではないのでチェックが必要</param>
    /// <param name="turn">継続ターン数</param>
    /// <param name="value">各ステータス付与時の数値</param>
    /// <param name="isCombo">コンボ攻撃による付与かどうか</param>
    public abstract void Execute(int rcvId, int atkId, int turn, int value, bool isCombo);

    /// <summary>
    /// true：敵が死んでもこのステータスは実行されます
    /// false：敵が生きているときのみステータスを付与
    /// </summary>
    public virtual bool isEnemyDeadAddStatus { get { return false; } }

    /// <summary>
    /// This fallback is created when the type is initialised and is held apart from the registry.
    /// </summary>
    private static AddStatusExecuter _None = new AddStatusNone();
    /// <summary>
    /// This stays null until addStatusSettingDict is first read; after that the same dictionary is
    /// reused.
    /// </summary>
    private static Dictionary<AddStatusType, AddStatusExecuter> _addStatusExecuterDict = null;

    // type が None のインスタンスを取得
    public static AddStatusExecuter None
    {
        get { return _None; }
    }

    public static AddStatusExecuter GetAddStatusExecuter(AddStatusType thisVal)
    {
        AddStatusExecuter result = None;
        // A type with no registered executor keeps the None result.
        if (addStatusSettingDict.ContainsKey(thisVal))
        {
            result = addStatusSettingDict[thisVal];
        }
        return result;
    }

    /// <summary>
    /// AddStatus 設定辞書
    /// </summary>
    static Dictionary<AddStatusType, AddStatusExecuter> addStatusSettingDict
    {
        get
        {
            if (_addStatusExecuterDict == null)
            {
                _addStatusExecuterDict = new Dictionary<AddStatusType, AddStatusExecuter>();
                var settings = ReflectionHelper.GetConcreteClassInstanceList<AddStatusExecuter>();
                settings.ForEach(aAddStatusSetting =>
                    {
                        // Registration assigns by indexer, so if two instances report the same
                        // type, the later one in the list silently replaces the earlier.
                        _addStatusExecuterDict[aAddStatusSetting.type] = aAddStatusSetting;
                    });
            }
            return _addStatusExecuterDict;
        }
    }
}
