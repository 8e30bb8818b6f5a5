/*
 * A persistent Unity component acting as the single app-wide host. It holds build and server
 * constants and keeps the first instance alive across scene loads while destroying later ones. It
 * also sets frame rate and screen sleep, records the detected platform, and caches two cameras
 * found under its UIManager child. Static helpers run and stop coroutines on that instance, so
 * Awake must have run on it first.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections;
using System.Threading;

public class MainSystem : MonoBehaviour
{
	/// <summary>
	/// Aborted in OnApplicationQuit if some code has set it; nothing in this class assigns it.
	/// </summary>
	public static Thread						g_cThread = null ;
    public const string CLIENT_VERSION = "2014-02-01 00:00:00";
    public const int ASSET_VERSION = 0;
	public const string API_VERSION = "1.0.0";
	public const int ALL_AS_VERSION = 66 ; // webserverにあるassetバージョン
	
	public const long 						NEED_STORAGE_SIZE = 327155712;
	
	public  const  int 						FRAME_RATE 	= 60;
	public  const  int 						WIDTH		= 720;
	public  const  int 						HEIGHT		= 1280;
	public const string 					PRIVATE_KEY = "YOUR_PRIVATE_KEY";
	public const int NETWORK_PORT = 80;
	public const string SERVER_IP = "test.example";
	public const string SERVER_URL = "http://" + SERVER_IP + "/";
	public const string SERVER_API_URL = SERVER_URL + "appi/";
    public static bool IS_PROFESSIONAL = true;
	
	//////////////////////////////////////////////////////////////////////////////
	// member
	//////////////////////////////////////////////////////////////////////////////
	private			static 	Platform 						 	_platform;
	
	
	
	//////////////////////////////////////////////////////////////////////////////
	// static
	//////////////////////////////////////////////////////////////////////////////
	
	public static Platform Platform{
		get { return _platform ; }
	}
	
	private static Camera	 g_mainCamera ;
	
	private static Camera	 g_ringCamera ;
	
	public	static Camera		G_MainCamera {
		get { return g_mainCamera ; }
	}
	
	public	static Camera		G_RingCamera {
		get { return g_ringCamera ; }
	}

	

	//////////////////////////////////////////////////////////////////////////////
	// singleton
	//////////////////////////////////////////////////////////////////////////////
	private static MainSystem	_instance = null;
	
	public static MainSystem Instance {
		get { return _instance ; }
	}
	
	void OnApplicationQuit()
	{
		if( g_cThread != null )
			g_cThread.Abort();
		
		_instance = null ;
	}
	
	void OnApplicationPause(bool paused)
	{
    }

	void OnApplicationFocus()
	{
	}
	
	////////////////////////////////////////////////////////////////////////
	// instance
	////////////////////////////////////////////////////////////////////////
	void Awake()
	{
		// A second MainSystem, for example from loading a scene that contains one, destroys its
		// own GameObject, children included, and returns before touching any statics.
		if( _instance != null ){
			GameObject.Destroy(this.gameObject);
            return;            
		}
		
		_instance = this ;
		
		// destroy protect
		GameObject.DontDestroyOnLoad (this.gameObject);
		
		// FPS change 30FPS -> 60FPS
		// タイムアウト無しに設定
		Application.targetFrameRate = FRAME_RATE;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		
		_platform = this.GetCurrentPlatform();
		
		Transform		parent_trans = null;
		
		// Paths are relative to this transform. A missing camera leaves its static null and only
		// logs, and that Debug.Log resolves to the global Debug class, whose methods do nothing.
		parent_trans = this.transform.FindChild("UIManager/CameraMain");
		if(parent_trans==null){
			Debug.Log("<><><> MainSystem Camera Get Err:"+Time.frameCount);
		}else{
			g_mainCamera = parent_trans.GetComponent<Camera>();
		}
		
		parent_trans = this.transform.FindChild("UIManager/CameraRing");
		if(parent_trans==null){
			Debug.Log("<><><> RingSystem Camera Get Err:"+Time.frameCount);
		}else{
			g_ringCamera = parent_trans.GetComponent<Camera>();
		}

	}
	
	// Use this for initialization
	IEnumerator Start () {
		
		yield break ;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void LateUpdate()
	{
		
	}
	
	void OnEnable()
	{
		
	}
	
	void OnDisable()
	{
		
	}
	
	void OnDestroy()
	{
		
	}
	
	public static  bool IsUnityPro()
	{
		return true;
	}
	
	private Platform GetCurrentPlatform()
	{
		string os = SystemInfo.operatingSystem;
		
		// Substring tests run in this order, so a string containing both "iPhone" and "Mac" yields
		// iPhone; anything unmatched falls back to Windows.
		if(os.Contains("Windows"))
			return Platform.Windows;
		if(os.Contains("iPhone"))
			return Platform.iPhone;
		if(os.Contains("Mac"))
			return Platform.Mac;
		if(os.Contains("Android"))
			return Platform.Android;
		
		return Platform.Windows;
	}
	
	/// <summary>
	/// Needs a live instance: before Awake, or after OnApplicationQuit clears _instance, this
	/// throws NullReferenceException.
	/// </summary>
	public static Coroutine SetCoroutine( IEnumerator _routine)
	{
		return _instance.StartCoroutine( _routine ) ;
	}
	
	public static void StopCoroutineWithName(string _name)
	{
		_instance.StopCoroutine( _name ) ;
	}
	
	public static void StopCoroutineAll()
	{
		_instance.StopAllCoroutines();
	}
}
