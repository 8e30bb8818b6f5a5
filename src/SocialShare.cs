/*
 * Static share helpers. Facebook goes through the native share interface along with the callback
 * object's name, while Twitter and LINE open web intent URLs built from URL-escaped text.
 */
using UnityEngine;

public static class SocialShare  
{
	private const string URL_TWITTER = 
		"https://twitter.com/intent/tweet?text={0}";
	private const string URL_LINE = 
		"https://line.naver.jp/R/msg/{0}/?{1}";

	public static void ShareFacebook( string text, string url, GameObject callbackTarget = null, string callbackMessage = null  )
	{
        TALNEVEXUnityShareInterface.ShareFacebook(text, url, null, callbackTarget != null ? callbackTarget.name : null, callbackMessage);
    }

	public static void ShareTwitter( string text )
	{
		string e = WWW.EscapeURL( text );
		string url = string.Format( URL_TWITTER, e );

		Application.OpenURL( url );
	}

	public static void ShareLine( string text )
	{
		// Unlike ShareTwitter, this escapes the text with an explicit UTF-8 encoding.
		string e = WWW.EscapeURL ( text, System.Text.Encoding.UTF8  );
		string url = string.Format ( URL_LINE , "text", e);
		
		Application.OpenURL( url );
	}
}
