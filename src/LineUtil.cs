using UnityEngine;

public class LineUtil 
{
	public static LineUtil instance
	{
		get
		{
			return SingletonContainer.GetInstance<LineUtil>();
		}
	}

	/// <summary>
	/// メッセージをラインに投稿
	/// </summary>
	/// <param name="message">投稿するメッセージ</param>
	public void Post( string message  )
	{
		string e = WWW.EscapeURL( message  );
		string url= string.Format( "https://line.naver.jp/R/msg/text/?{0}", e	  );
		
		var escapedUrl = url;
		
		#if UNITY_EDITOR
		Debug.Log( "URL:" + escapedUrl );
		#else
		Application.OpenURL( escapedUrl );
		#endif
	}
}
