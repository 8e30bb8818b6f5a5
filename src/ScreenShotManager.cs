/*
 * In device debug builds, watches for a tap in a small strip at the top centre of the screen while
 * a prefs authentication flag is set. It then captures a screenshot, shrinks it to half the screen
 * size and posts it with Basic credentials to an upload endpoint. On success the response and
 * build and device details go to NPHelper.Send. On failure the flag is cleared, so taps stop
 * triggering uploads.
 */
using Beltelio;
using Beltelio.Scene;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class ScreenShotManager : BaseScript {

	public const string	OPEN_GYAZO_BODY	 = "スクリーンショット自動アップ機能を使う\nためにUserとPassを入力してね！";
	public const string OPEN_GYAZO_TITLE = "Gyazo認証";

	private const string TMP_FILE_PATH = "tmp.png";

	private const string UPLOAD_URL = "https://screenshots.example/gyazo/";

	/// <summary>
	/// Half the screen size, cached in Start; it becomes the target size of the uploaded image.
	/// </summary>
	private int halfHeight;
	private int halfWidth;

	private string gyazoUser{
		get {	return PlayerPrefsX.GetString("niku_gyazo_user", string.Empty);	}
		set {
			PlayerPrefsX.SetStringAndSave("niku_gyazo_user", value );
		}
	}
	private string gyazoPass{
		get {	return PlayerPrefsX.GetString("niku_gyazo_pass", string.Empty);	}
		set {
			PlayerPrefsX.SetStringAndSave("niku_gyazo_pass", value );
		}
	}
	private static bool gyazoAuthentication {
		get { return PlayerPrefsX.GetBool("niku_gyazo_authentication", false); }
		set {
			PlayerPrefsX.SetBoolAndSave("niku_gyazo_authentication", value );
		}
	}

	private string screenShotPath {
		get {
			if( Application.isEditor ){
				return TMP_FILE_PATH;
			}else{
				return Application.persistentDataPath + "/" + TMP_FILE_PATH;
			}
		}
	}

	private bool isAuthentication{
		get{
			if( gyazoAuthentication){
				return true;
			}else{
				return false;
			}
		}
	}

	/// <summary>
	/// Unity's mouse y runs up from the bottom, so the height test selects the top 120 pixels. On a
	/// 1080-pixel-wide screen the x test accepts positions strictly between 515 and 565.
	/// </summary>
	private bool isTapArea{
		get{
			// 画面中心から上に高さ120pxで幅50px
			int halfWidth = Screen.width / 2;
			float columnWidth = 50;
			float areaHeight = 120;
			bool isMatchHeight =  Input.mousePosition.y > Screen.height - areaHeight;
			bool isMatchWidth  =  (Input.mousePosition.x < (halfWidth + columnWidth / 2 )) && (Input.mousePosition.x > (halfWidth - columnWidth / 2 ));
			
			return isMatchWidth && isMatchHeight;
		}
	}
	
	private void Start(){
		if( Config.isDebug == false || Application.isEditor ){
			GameObject.Destroy( this.gameObject );
		}
		halfHeight = Screen.height / 2;
		halfWidth = Screen.width / 2;
	}
	
	void Update () {
		if ( Input.GetMouseButtonDown(0) == true && isTapArea == true && isAuthentication == true ){
			Capture ();
		}
	}
	
	/// <summary>
	/// On devices Unity places a relative screenshot path under persistentDataPath, which is why
	/// screenShotPath adds that prefix when the file is read back.
	/// </summary>
	public void Capture(){
		Application.CaptureScreenshot( TMP_FILE_PATH );

		StartCoroutine( UploadFile(screenShotPath) );
	}
	
	private IEnumerator UploadFile(string localFileName) {
		// CaptureScreenshot writes its file only after the frame renders, so the half-second wait
		// lets it reach disk before ReadAllBytes.
		yield return new WaitForSeconds(0.5f);

		DebugToastManager.Show( "SSをSlackに投稿中" );

		Dictionary<string, string> headers = new Dictionary<string, string>();
		string basic = gyazoUser + ":" + gyazoPass;
		headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(basic)));

		byte[] imageBytes = File.ReadAllBytes(screenShotPath);
		byte[] resizeBytes = Resize( imageBytes, halfWidth, halfHeight );

		WWWForm postForm = new WWWForm();
		postForm.AddBinaryData("imagedata", resizeBytes, localFileName, "image/png");

		// Copies the form's own headers, such as its multipart content type, over the request
		// headers so the declared boundary matches the body.
		foreach( KeyValuePair<string,string> pair in postForm.headers  ){
			headers[Convert.ToString(pair.Key)] = Convert.ToString(pair.Value);
		}

		// POST to gyazo
		using ( WWW upload = new WWW(UPLOAD_URL, postForm.data, headers)) {
			while (!upload.isDone) {
				yield return null;
			}
			
			if (upload.error == null) {
				DebugScreen.Log("upload.text = " + upload.text, false);
				string postBody = upload.text + "\n Git Commit hash : " + BuildInfo.gitCommitHash
												+ "\n Server URL : " + Config.GameServerUrl
												+ "\n ビルド日時 : " + Config.buildDataTime
												+ "\n Player Code : " + ApplicationLogic.instance.playerCode
												+ "\n DeviceName : " + SystemInfo.deviceName
												+ "\n スクリーンショット生成日時 : " + DateTime.Now;

				yield return StartCoroutine (NPHelper.Send (upload.text, postBody));

				yield return new WaitForSeconds(1f);
				DebugToastManager.Show( "SS URLをSlackに投稿したよ！" );
			} else {
				DebugScreen.Log("upload.error = " + upload.error, false);
				// Clearing the flag makes isAuthentication false, so taps stop uploading until it
				// is set again.
				gyazoAuthentication = false;
			}
		}
	}

	/// <summary>
	/// LoadImage grows the 1×1 placeholder to the decoded PNG's size before it is scaled and
	/// re-encoded.
	/// </summary>
	private byte[] Resize( byte[] texBytes, int width, int height ){
		Texture2D texture = new Texture2D (1, 1, TextureFormat.RGB24, false);
		texture.LoadImage (texBytes);

		Texture2D scaleTexture = UpdateScaleTexture( texture, width, height );
		return scaleTexture.EncodeToPNG();
	}
	
	// 良くわからないリサイズ用関数
	public Texture2D UpdateScaleTexture(Texture2D oldTexture, int width, int height)
	{
		Color[] oldC = oldTexture.GetPixels();
		Color[] picked = new Color[width * height];
		
		// Source pixels per target pixel, measured between the first and last source pixel:
		// shrinking 1080 wide to 540 gives 1079/540 ≈ 1.998.
		float _1pxRatioX = 1.0f / ((float)width / (oldTexture.width - 1));
		float _1pxRatioY = 1.0f / ((float)height / (oldTexture.height - 1));
		
		int w = oldTexture.width;
		int w2 = width;
		
		for (int j = 0; j < height; j++) {
			
			int TmpY = Mathf.FloorToInt(((float)j) * _1pxRatioY);
			var oi = TmpY * w;
			var oio = (TmpY + 1) * w;
			var toi = j * w2;
			
			for (int k = 0; k < width; k++) {
				var TempX = Mathf.FloorToInt(((float)k) * _1pxRatioX);
				var d = (((float)k) * _1pxRatioX) - TempX;
				// Bilinear sampling blends horizontal neighbours on rows TmpY and TmpY+1 by d,
				// then blends the two rows by the vertical fraction. For k=1 above, x ≈ 1.998, so
				// TempX is 1 and d ≈ 0.998.
				picked[toi + k] = ColorLerpUnclamped(ColorLerpUnclamped(oldC[oi + TempX], oldC[oi + TempX + 1], d), ColorLerpUnclamped(oldC[oio + TempX], oldC[oio + TempX + 1], d), ((float)j) * _1pxRatioY - TmpY);
			}
		}
		
		Texture2D newTexture = new Texture2D(width, height);
		newTexture.SetPixels(picked);
		newTexture.Apply();
		return newTexture;
	}
	
	/// <summary>
	/// Linear interpolation of all four channels, with no clamp on v.
	/// </summary>
	private static Color ColorLerpUnclamped(Color color1, Color color2, float v) {
		return new Color(color1.r + (color2.r - color1.r) * v, color1.g + (color2.g - color1.g) * v, color1.b + (color2.b - color1.b) * v, color1.a + (color2.a - color1.a) * v);
	}
}
