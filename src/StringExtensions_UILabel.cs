/// <summary>
/// Surrounds every [url=...][/url] span with the given start and end tags by inserting them at each
/// occurrence.
/// </summary>
public static class StringExtensions_UILabel
{
    /// <summary>
    /// 主にUILabelで、URLを正確に表示するための処理
    /// </summary>
    public static string GetUILabelURLTagReplacedText(this string thiz, string startTag, string endTag)
    {
        return thiz
            .Replace("[url=", startTag + "[url=")
            .Replace("[/url]", "[/url]" + endTag);
    }
}
