/*
 * Keeps the app's locally stored state in five plain data objects, reached through a static
 * singleton: auth identifiers, a sound setting, two user counters, battle play state and asset
 * version numbers. Each object is written and read by a Save/Load pair. The pair passes the field
 * by ref to the inherited SaveData/LoadData, together with that object's own prefs-name key. The
 * constructor must run before any static accessor is used, because every accessor goes through
 * _instance.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Security.Cryptography;

using Beltelio;
using Beltelio.Logic.Backend;

public class AuthModel : APIBase
{
	///////////////////////////////////////////////////////////////////////////////
	// local prefs name
	///////////////////////////////////////////////////////////////////////////////
	public const 	string 							AUTH_LOCAL_PREFS_NAME = "AuthLocalPrefs" ;
	public const 	string 							CONF_LOCAL_PREFS_NAME = "ConfLocalPrefs" ;
	public const 	string 							USER_LOCAL_PREFS_NAME = "UserLocalPrefs" ;
	public const 	string 							PLAY_LOCAL_PREFS_NAME = "PlayLocalPrefs" ;
	public const 	string 							VERSION_LOCAL_PREFS_NAME = "VersionLocalPrefs" ;
	
	
	
	
	//////////////////////////////////////////////////////////////////////////////
	// member
	//////////////////////////////////////////////////////////////////////////////
	private			_AuthData   					authData;
	/// <summary>
	/// Like authData above, these stay plain fields because SaveData and LoadData take them by ref,
	/// and a property cannot be passed by ref.
	/// </summary>
	private			_ConfData   					confData;
	private			_UserData   					userData;
	private			_PlayData   					playData;
	private			_VersionData   					versionData;
	
	
	///////////////////////////////////////////////////////////////////////////////
	// singleton
	///////////////////////////////////////////////////////////////////////////////
	private static AuthModel 						_instance = null;
	
	public static AuthModel Instance {
		get { return _instance ; }
	}
	
	
	
	
	//////////////////////////////////////////////////////////////////////////////
	// update param
	//////////////////////////////////////////////////////////////////////////////
	public static _AuthData    			AuthData    { get{return _instance.authData;}    set{_instance.authData = value;} }
	/// <summary>
	/// A set replaces the very object the Save and Load methods pass by ref, so the next Save
	/// writes the replacement.
	/// </summary>
	public static _ConfData    			ConfData    { get{return _instance.confData;}    set{_instance.confData = value;} }
	public static _UserData    			UserData    { get{return _instance.userData;}    set{_instance.userData = value;} }
	public static _PlayData    			PlayData    { get{return _instance.playData;}    set{_instance.playData = value;} }
	public static _VersionData    		VersionData    { get{return _instance.versionData;}    set{_instance.versionData = value;} }
	
	
	///////////////////////////////////////////////////////////////////////////////
	// construct/destruct
	///////////////////////////////////////////////////////////////////////////////
	public AuthModel()
	{
		///////////////////////////////////////////////////////////////////////
		// singleton
		///////////////////////////////////////////////////////////////////////
		_instance = this; 
		
		
		
		///////////////////////////////////////////////////////////////////////
		// parameter reset
		///////////////////////////////////////////////////////////////////////
		AuthData = new _AuthData(); 
		ConfData = new _ConfData(); 
		UserData = new _UserData(); 
		PlayData = new _PlayData();
		// versionData is created but not reset here; Initialize at the end of the constructor
		// resets it, and no Load call covers it during construction.
		versionData = new _VersionData();
		
		// Defaults go in before loading, so sound_F is true and both user counters are 5 before
		// the Load calls run.
		AuthData.Reset();
		ConfData.Reset();
		UserData.Reset();
		PlayData.Reset();
		
		this.LoadAuth(); 
		
		// A new GUID is made and saved only when guid is still empty after LoadAuth, so a
		// non-empty one is kept on start.
		if(AuthData.guid.Length==0){
			AuthData.CreateGUID();
			this.SaveAuth();
		}
		
		this.LoadConf();
		this.LoadUser();
		this.LoadPlay();
		// Initialize calls base.Initialize and then zeroes VersionData, so version numbers are
		// zero after construction until LoadVersion runs.
		this.Initialize();	
		
	}
	
	~AuthModel()
	{
		this.Release();
	}

	public override void Initialize()
	{
		base.Initialize();
		
		VersionData.Reset();
		
	}
	public override void Release()
	{
		base.Release();
		
	}
	
	
	//////////////////////////////////////////////////////////////////////////////
	// param send up
	//////////////////////////////////////////////////////////////////////////////
	public void ResetUser()
	{
		// Sets a new GUID and an empty token and saves at once, so IsSetAuth returns false
		// afterwards.
		AuthData.CreateGUID();
		AuthData.token = string.Empty ;
		this.SaveAuth();
	}
	
	public void SaveAuth()
	{
		base.SaveData<_AuthData>( AUTH_LOCAL_PREFS_NAME, ref this.authData );
	}
	
	public void LoadAuth()
	{
		base.LoadData<_AuthData>( AUTH_LOCAL_PREFS_NAME, ref this.authData );
		
	}
	
	public void SaveConf()
	{
		base.SaveData<_ConfData>( CONF_LOCAL_PREFS_NAME, ref this.confData );
		
	}
	
	public void LoadConf()
	{
		base.LoadData<_ConfData>( CONF_LOCAL_PREFS_NAME, ref this.confData );
		
	}
	
	
	public void SaveUser()
	{
		base.SaveData<_UserData>( USER_LOCAL_PREFS_NAME, ref this.userData );
		
	}
	
	public void LoadUser()
	{
		base.LoadData<_UserData>( USER_LOCAL_PREFS_NAME, ref this.userData );
		
	}
	
	public void SavePlay()
	{
		base.SaveData<_PlayData>( PLAY_LOCAL_PREFS_NAME, ref this.playData );
		
	}
	
	public void LoadPlay()
	{
		base.LoadData<_PlayData>( PLAY_LOCAL_PREFS_NAME, ref this.playData );
		
	}
	
	public void LoadVersion()
	{
		base.LoadData<_VersionData>( VERSION_LOCAL_PREFS_NAME, ref this.versionData );
		
	}
	public void SaveVersion()
	{
		base.SaveData<_VersionData>( VERSION_LOCAL_PREFS_NAME, ref this.versionData );
		
	}
}
