using UnityEngine;

public class LobiHelper
{
	#region constant
	/// <summary>
	/// スキーム
	/// </summary>
	private const string LobiUrlScheme = "lobi://";
	
	/// <summary>
	/// LOBI AppパッケージNames
	/// </summary>
	private const string LobiPackageName = "com.beltelio.nakamap";

	/// <summary>
	/// LOBIカテゴリID
	/// </summary>
	private const string LobiCategoryId = "YOUR_LOBI_CATEGORY_ID";

	/// <summary>
	/// クリップボードへセットするブツFormat
	/// </summary>
	private const string PasteboardContentFormat = "{{ \"co.lobi.pasteboard.urlscheme\" : \"lobi://public_groups_tree?category={0}\" }}";

	/// <summary>
	/// LOBIAppCommunity へのUrlFormat
	/// </summary>
	private const string LobiCommunityAppUrlFormat = "lobi://public_groups_tree?category={0}";
	
	/// <summary>
	/// LOBI WebPageCommunity へのUrlFormat
	/// </summary>
	private const string LobiCommunityPageUrlFormat = "https://web.lobi.co/category/{0}";
	#endregion
	
	#region property
	/// <summary>
	/// LOBIAppCommunity へのUrl
	/// </summary>
	private static string lobiCommunityAppUrl
	{
		// Each read formats the URL anew from the category constant.
		get	{ return string.Format(LobiCommunityAppUrlFormat, LobiCategoryId); }
	}
	
	/// <summary>
	/// LOBIWebPageCommunity へのUrl
	/// </summary>
	private static string lobiCommunityPageUrl
	{
		get	{ return string.Format(LobiCommunityPageUrlFormat, LobiCategoryId); }
	}
	
	/// <summary>
	/// クリップボードへセットするブツを結合して提供する
	/// </summary>
	private static string pasteboardContent
	{
		get { return string.Format(PasteboardContentFormat, LobiCategoryId); }
	}
	#endregion
	
	#region method
	/// <summary>
	/// Lobi のコミュニティ画面を開く
	/// </summary>
	public static void OpenPublicCommunity()
	{
		bool communityAvailable = LobiCommunityAvailable();
		
		if (communityAvailable)
		{
			// iOS方式
			if (Config.isIOS)
			{
				// copy to clipboard
				UniPasteBoard.setClipBoardString(pasteboardContent);
					
				Application.OpenURL(lobiCommunityAppUrl);
			}
			// Android方式
			else
			{
				OpenAndroid();
			}
		}
		else
		{
			// This also covers any platform other than iOS and Android, because
			// LobiCommunityAvailable returns false there.
			Application.OpenURL(lobiCommunityPageUrl);
		}
	}

	/// <summary>
	/// LobiのCommunity App導入済みか否か
	/// </summary>
	public static bool LobiCommunityAvailable()
	{
		// Stays false on platforms that are neither iOS nor Android.
		bool communityAvailable = false;

		if (Config.isIOS)
		{
			communityAvailable = UrlOpenHelper.applicationCanOpenUrl(LobiUrlScheme);
		}
		else if (Config.isAndroid)
		{
			communityAvailable = AndroidFunctionWrapper.applicationInstalled(LobiPackageName);
		}

		return communityAvailable;
	}
	
	/// <summary>
	/// Uses the current Unity activity's package manager to check that Lobi has a launch intent
	/// before starting a view intent for the app URL.
	/// </summary>
	private static void OpenAndroid()
	{
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{	
			// android activity
			using (AndroidJavaObject objActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaObject packageManager = objActivity.Call<AndroidJavaObject>("getPackageManager"))
				{
					// 直接パッケージネームを指定して起動URIを取得
					AndroidJavaObject launchIntent = null;
					
					try
					{
						// Any exception is swallowed, leaving launchIntent null so that the web
						// page opens instead.
						launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage" ,LobiPackageName);
					}
					catch { }
					
					// launchIntentには起動用URLが取得できれば渡ってくる、失敗すればnullが帰ってくる。
					if (launchIntent == null)
					{
						// fallback
						Application.OpenURL(lobiCommunityPageUrl);
					}
					// アプリできとる
					else
					{
						// The launch intent only proves the app is installed; the app is opened
						// through a separate view intent.
						launchIntent.Dispose();
						
						using (var intent = new AndroidJavaObject("android.content.Intent"))
						{
							using (var cls_Uri = new AndroidJavaClass("android.net.Uri"))
							{
								// Intent setters return the intent itself, which is why they are
								// called through Call<AndroidJavaObject>.
								intent.Call<AndroidJavaObject>("setAction", "android.intent.action.VIEW");
								intent.Call<AndroidJavaObject>("setData", cls_Uri.CallStatic<AndroidJavaObject>("parse", lobiCommunityAppUrl));
								objActivity.Call("startActivity", intent);
							}
						}
					}
				}
			}
		}
	}
	#endregion
}
