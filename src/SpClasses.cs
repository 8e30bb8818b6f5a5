/*
 * Maps SpecialData.Type and TagSpecialData.Type values to their setting objects through two
 * dictionaries, each built lazily from ReflectionHelper's instance list on first use. A type
 * without an entry resolves to the matching None setting rather than null. The typed getters cast
 * the result of GetSpSetting.
 */
using Niku.Models.Data;
using System.Collections.Generic;


public static class SpClasses
{
    static Dictionary<TagSpecialData.Type,TagSpSetting> _tagTypeSpSettingDict;

    static Dictionary<SpecialData.Type,SingleSpSetting> _singleTypeSpSettingDict = null;

	/// <summary>
	/// タイプを与えて設定クラスを取得（共通メソッド）
	/// </summary>
	/// <param name="_type">タイプ</param>
	public static SpSetting GetSpSetting( this SpecialData.Type _type )
	{
        SpSetting result = SingleSpSetting.None;
		
		if ( singleTypeSpSettingDict.ContainsKey(_type) )
		{
			result = singleTypeSpSettingDict[_type];
		}
		
		return result;
	}

    public static SingleSpSetting GetSingleSpSetting(this SpecialData.Type _type)
    {
        // The cast holds because GetSpSetting only returns SingleSpSetting.None or a dictionary
        // value typed SingleSpSetting.
        return (SingleSpSetting)_type.GetSpSetting();
    }

    /// <summary>
    /// タイプを与えて設定クラスを取得（共通メソッド）
    /// </summary>
    /// <param name="_type">タイプ</param>
    public static SpSetting GetSpSetting(this TagSpecialData.Type _type)
    {
        SpSetting result = TagSpSetting.None;

        if (tagTypeSpSettingDict.ContainsKey(_type))
        {
            result = tagTypeSpSettingDict[_type];
        }

        return result;
    }

    public static TagSpSetting GetTagSpSetting(this TagSpecialData.Type _type)
    {
        // The cast holds for the same reason: the result is TagSpSetting.None or a TagSpSetting
        // from the dictionary.
        return (TagSpSetting)_type.GetSpSetting();
    }

    /// <summary>
    /// SpecialData.Type 設定辞書
    /// </summary>
    static Dictionary<SpecialData.Type, SingleSpSetting> singleTypeSpSettingDict
    {
        get
        {
            if (_singleTypeSpSettingDict == null)
            {   
                _singleTypeSpSettingDict = new Dictionary<SpecialData.Type, SingleSpSetting>();
                var settings = ReflectionHelper.GetConcreteClassInstanceList<SingleSpSetting>();
                settings.ForEach(aSingleSpSetting => 
                    {
                        // Entries are assigned by indexer, so a later setting with the same type
                        // replaces an earlier one.
                        _singleTypeSpSettingDict[aSingleSpSetting.type] = aSingleSpSetting;
                    });
            }
            return _singleTypeSpSettingDict;
        }
    }

    /// <summary>
    /// TagSpecialData.Type 設定辞書
    /// </summary>
    static Dictionary<TagSpecialData.Type, TagSpSetting> tagTypeSpSettingDict
    {
        get
        {
            if (_tagTypeSpSettingDict == null)
            {
                _tagTypeSpSettingDict = new Dictionary<TagSpecialData.Type, TagSpSetting>();
                var settings = ReflectionHelper.GetConcreteClassInstanceList<TagSpSetting>();
                settings.ForEach(aTagSpSetting =>
                    {
                        // Each tag setting is registered under both mainType and subType. With the
                        // default subType, a mainType whose int value is 10 also claims 11. A
                        // later setting whose key collides with either of these overwrites it.
                        _tagTypeSpSettingDict[aTagSpSetting.mainType] = aTagSpSetting;
                        _tagTypeSpSettingDict[aTagSpSetting.subType] = aTagSpSetting;
                    });
            }
            return _tagTypeSpSettingDict;
        }
    }
}
