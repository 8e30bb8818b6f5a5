/*
 * Pretty-prints JSON text through Newtonsoft.Json, using tabs for indentation. Dictionaries are
 * first serialized with MiniJSON and then formatted the same way.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public static class JsonFormatter
{
    public static string GetFormattedJson( Dictionary<string, object> dictionary )
    {
        string json = MiniJSON.Json.Serialize( dictionary );
        return FormatJson( json );
    }

    public static string FormatJson( string json )
    {
        string result = string.Empty;
        try
        {
            var deserializeObject = JsonConvert.DeserializeObject( json );
            result = JsonConvert.SerializeObject( deserializeObject, Formatting.Indented );
            // Indented output uses two spaces per level, so replacing each pair with a tab makes
            // each level one tab.
            result = result.Replace( "  ", "\t" );
        }
        catch
        {
            // Text that fails to parse, such as plain HTML, is returned as it was given.
            result = json;
        }
        return result;
    }
}
