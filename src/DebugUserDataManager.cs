/*
 * Saves and restores snapshots of the local player's identity and tutorial state, which live in
 * PlayerPrefsX, so one install can switch between accounts. Snapshots are grouped by the game
 * server URL stored in prefs and looked up within a group by player code. SaveCurrentUserData and
 * LoadUserData copy values between prefs and the in-memory map. SaveToJSON writes the whole map to
 * disk, so LoadFromJSON must run first or a save overwrites entries already in the file.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.IO;

// ローカルにユーザーデータ保存・復元する機能。
// 複数アプリを使い回して開発するエンジニア向け
public class DebugUserDataManager
{
	private string storingFileName = "DebugUserData";
	/// <summary>
	/// Maps each game server URL to the snapshots taken against it; LoadFromJSON replaces this map
	/// wholesale.
	/// </summary>
	private Dictionary<string,List<DebugUserData>> debugServerDataList = new Dictionary<string,List<DebugUserData>>();
	
	public static DebugUserDataManager instance{
		get { return SingletonContainer.GetInstance<DebugUserDataManager>(); }
	}

	/// <summary>
	/// In the editor the file goes in a Log folder beside the Assets folder; on devices it goes in
	/// persistent data storage.
	/// </summary>
	private string filePath{
	get{
			if( Application.isEditor ){
				return Application.dataPath + "/../Log/" + storingFileName + ".json";
			}else{
				return Application.persistentDataPath + "/" + storingFileName + ".json";
			}
		}	
	}

	/// <summary>
	/// Returns null, not an empty list, when the current server URL has no entry yet, so every
	/// caller checks before using it.
	/// </summary>
	private List<DebugUserData> currentDebugUserDataList{
		get{
			string gameServerUrl = PlayerPrefsX.GetString("niku_game_server_url", string.Empty);
			if( debugServerDataList.ContainsKey( gameServerUrl ) ){
				return debugServerDataList[ gameServerUrl ];
			}
			return null;
		}
	}

	public class DebugUserData
	{
		public string PlayerCode;
		public string PlayerId;
		public string GameToken;
		public int IsAfterTutorialDLComplete;
		public int IsTutorialCompleted;
		public int AgreementVersion;
		
		public DebugUserData(){
			
		}
		
		/// <summary>
		/// Copies the current prefs values into this snapshot, using an empty string or 0 for
		/// missing keys.
		/// </summary>
		public void ReadOrUpdateCurrentData(){
			PlayerCode = PlayerPrefsX.GetString("niku_player_code", string.Empty);
			PlayerId = PlayerPrefsX.GetString("niku_player_id", string.Empty);
			GameToken = PlayerPrefsX.GetString("niku_game_token", string.Empty);
			IsAfterTutorialDLComplete = PlayerPrefsX.GetInt("niku_is_after_tutorial_dl_completed", 0);
			IsTutorialCompleted = PlayerPrefsX.GetInt("niku_is_tutorial_completed", 0);
			AgreementVersion = PlayerPrefsX.GetInt("agreement_version", 0);
		}
	}

	public void LoadFromJSON(){
		string jsonData = string.Empty ;

		if (File.Exists(filePath))
		{
			using (StreamReader sr = File.OpenText(filePath))
			{
				jsonData = sr.ReadToEnd();
			}
		}

		// An absent or empty file leaves the existing map untouched.
		if (!string.IsNullOrEmpty (jsonData)) {
			debugServerDataList = JsonConvert.DeserializeObject<Dictionary<string,List<DebugUserData>>> (jsonData);
		}
	}
	
	public void SaveToJSON(){
		string jsonData = JsonConvert.SerializeObject (debugServerDataList);
		
		File.WriteAllText( filePath, jsonData);
	}

	// 現在のユーザーデータを保存
	public void SaveCurrentUserData(){
		string gameServerUrl = PlayerPrefsX.GetString("niku_game_server_url", string.Empty);
		string playerCode = PlayerPrefsX.GetString("niku_player_code", string.Empty);
		// Without a server URL or player code there is nothing to key the snapshot on, so nothing
		// is saved.
		if( string.IsNullOrEmpty( gameServerUrl ) || string.IsNullOrEmpty( playerCode )){
			return;
		}
		if( currentDebugUserDataList != null ){
			// Find returns the first snapshot with this player code, so an existing entry is
			// refreshed in place rather than duplicated.
			DebugUserData userData = currentDebugUserDataList.Find( user => user.PlayerCode == playerCode );
			if( userData == null ){
				userData = new DebugUserData();
				userData.ReadOrUpdateCurrentData();
				currentDebugUserDataList.Add( userData);
			}else{
				userData.ReadOrUpdateCurrentData();
			}
		}else{
			List<DebugUserData> userDataList = new List<DebugUserData>();
			DebugUserData userData = new DebugUserData();
			userData.ReadOrUpdateCurrentData();
			userDataList.Add( userData );
			// Reached only when the URL has no entry, so Add never meets a duplicate key.
			debugServerDataList.Add( gameServerUrl, userDataList );
		}		
		SaveToJSON();
	}
		
	/// <summary>
	/// Writes the stored snapshot for this player code back into prefs and saves them. Returns
	/// false when no server URL is set or no snapshot matches.
	/// </summary>
	public bool LoadUserData( string playerCode ){
		string gameServerUrl = PlayerPrefsX.GetString("niku_game_server_url", string.Empty);
		if( string.IsNullOrEmpty( gameServerUrl )){
			return false;
		}
		bool loadResult = false;
		if( currentDebugUserDataList != null ){
			DebugUserData userData = currentDebugUserDataList.Find( user => user.PlayerCode == playerCode );
			if( userData != null ){
				loadResult = true ;
				PlayerPrefsX.SetString("niku_player_code", userData.PlayerCode);
				PlayerPrefsX.SetString("niku_player_id", userData.PlayerId);
				PlayerPrefsX.SetString("niku_game_token", userData.GameToken);
				PlayerPrefsX.SetInt("niku_is_after_tutorial_dl_completed", userData.IsAfterTutorialDLComplete);
				PlayerPrefsX.SetInt("niku_is_tutorial_completed", userData.IsTutorialCompleted);
				PlayerPrefsX.SetInt("agreement_version", userData.AgreementVersion);
				PlayerPrefsX.Save();
			}
		}
		return loadResult;
	}

	/// <summary>
	/// Takes the URL explicitly instead of reading prefs, and returns an empty list for an unknown
	/// URL.
	/// </summary>
	public List<string> GetPlayerCodeList( string gameServerUrl ){
		List<DebugUserData> userList = null;
		if( debugServerDataList.ContainsKey( gameServerUrl ) ){
			userList = debugServerDataList[ gameServerUrl ];
		}
		List<string> playerCodeList = new List<string>();
		if( userList != null ){
			foreach( DebugUserData user in userList ){
				playerCodeList.Add( user.PlayerCode );
			}
		}
		return playerCodeList;
	}

	public void DeletePlayerCode( string playerCode ){
		if( currentDebugUserDataList != null ){
			DebugUserData userData = currentDebugUserDataList.Find( data => data.PlayerCode == playerCode );
			if( userData != null ){
				currentDebugUserDataList.Remove( userData );
			}
		}
		// The file is rewritten even when nothing was removed.
		SaveToJSON();
	}
}
