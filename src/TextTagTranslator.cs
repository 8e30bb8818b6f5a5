/*
 * Singleton that replaces tags in text with live values; the only tag handled is replaced with the
 * collected hero count.
 */
using Niku.Models.Data;

public class TextTagTranslator
{
    public static TextTagTranslator instance
    {
        get
        {
            return SingletonContainer.GetInstance<TextTagTranslator>();
        }
    }


    PlayerDataManager playerDataManager
    {
        get { return PlayerDataManager.instance; }
    }


    public string Translate(string text)
    {
        var result = text;
        result = result.Replace("<player_hero_collection.count>",
                                PlayerHeroCollectionData.collectedCount.ToString()
                            );

        return result;
    }
}
