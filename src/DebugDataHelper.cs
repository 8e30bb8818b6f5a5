/*
 * Loads development-only data from disk. DebugDataHelper deserializes a MasterData JSON file from
 * the DebugData folder and maps rank numbers to labels. FileHelper reads and writes whole files as
 * bytes or text, using UTF-8 when no encoding is passed. TestDataFileHelper resolves file names
 * against a TestData folder beside the data path and parses them with MiniJSON. Both readers go
 * through FileHelper.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Niku.Models.Data;

/// <summary>
/// デバッグ用データ。開発用ファイル読み込み
/// </summary>
public static class DebugDataHelper
{

	/// <summary>
	/// MasterData.json読み込み。
	/// </summary>
	public static MasterData GetDebugMasterData(string filename)
	{
		// Starts as an empty MasterData, so callers get this object back when the scene is not
		// playing or when the read or parse throws, because the empty catch swallows every
		// exception.
		MasterData masterData = new MasterData();
		if (BaseScene.isPlaying) {
			try {
				string jsonString = FileHelper.ReadAllText("DebugData/" + filename);
				masterData = Newtonsoft.Json.JsonConvert.DeserializeObject<MasterData>(jsonString);
			}
			catch {}
		}
		return masterData;
	}

	/// <summary>
	/// ランク文字を返す
	/// </summary>
	public static string GetRankString(int rank)
	{
		// Out-of-range ranks are pulled to the ends, so 0 gives "[弱]" and 9 gives "[特]". After
		// clamping, the empty default is never returned.
		rank = FWMath.Clamp (rank, 1, 4);
		string rankStr = string.Empty;
		if (rank == 1) {
			rankStr = "[弱]";
		} else if (rank == 2) {
			rankStr = "[中]";
		} else if (rank == 3) {
			rankStr = "[強]";
		} else if (rank == 4) {
			rankStr = "[特]";
		}
		return rankStr;
	}
}

/// <summary>
/// ファイル読み書き補助
/// </summary>
public static class FileHelper
{
	public static byte[] ReadAllBytes(string path)
	{
		FileStream fs = File.OpenRead(path);
		// The buffer is sized from the stream length, and the file is filled with a single Read
		// call.
		byte[] data = new byte[fs.Length];
		fs.Read(data, 0, data.Length);
		fs.Close();
		return data;
	}
	
	public static string ReadAllText(string path, System.Text.Encoding encoding = null)
	{
		// A null encoding means UTF-8. WriteAllText applies the same default, so text written and
		// read back without an encoding round-trips.
		if (encoding == null) {
			encoding = System.Text.Encoding.UTF8;
		}
		byte[] bytes = ReadAllBytes(path);
		return encoding.GetString(bytes);
	}
	
	public static void WriteAllText(string path, string text, System.Text.Encoding encoding = null)
	{
		if (encoding == null) {
			encoding = System.Text.Encoding.UTF8;
		}
		WriteAllBytes(path, encoding.GetBytes(text));
	}
	
	public static void WriteAllBytes(string path, byte[] data)
	{
		FileStream fs = File.Create(path);
		fs.Write(data, 0, data.Length);
		fs.Close();
	}
}

/// <summary>
/// ファイル読み込み拡張クラス (開発環境用ファイルのみ)
/// </summary>
public static class TestDataFileHelper
{
	
	static readonly string TestDataFolderName = "/TestData";
	/// <summary>
	/// This is computed once, when the class is first used. Adding "/.." steps up from the data
	/// path, giving "&lt;dataPath&gt;/../TestData".
	/// </summary>
	static readonly string TestDataFolderPath = Application.dataPath+"/.."+TestDataFolderName;

	public static Dictionary<string, object> ReadTestData(string filename, System.Text.Encoding encoding = null)
	{
		// The parsed value is cast to a dictionary, so the top-level JSON value must be an object.
		// An array or a scalar makes the cast throw.
		return (Dictionary<string, object>) MiniJSON.Json.Deserialize(ReadAllText(filename, encoding));
	}
	
	public static string ReadAllText(string filename, System.Text.Encoding encoding = null)
	{
		string path = TestDataFolderPath + "/" + filename;
		return FileHelper.ReadAllText(path, encoding);
	}
		
	public static void WriteAllText(string filename, string text, System.Text.Encoding encoding = null)
	{
		string path = TestDataFolderPath + "/" + filename;
		FileHelper.WriteAllText(path, text, encoding);
	}

}
