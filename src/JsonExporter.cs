/*
 * Saves and loads IExportable objects as encrypted JSON text in files named "<key>.dat" in the
 * document directory. ExportJsonFile and ImportJsonFile work on one file. The rotate variants keep
 * up to three generations in slots key0 (newest) to key2, use key3 only during a save, and read
 * back the newest slot that loads. Every path goes through GetFilePath, so a key names the same
 * file for all methods here.
 */
using System.IO;
using System;
using UnityEngine;
using Newtonsoft.Json;
using Beltelio.Util;
/// <summary>
/// JsonExporter
/// IExportableを実装したクラスを<>で渡して使う。
/// </summary>
public static class JsonExporter
{
	/// <summary>
	/// Number of kept generations; the slot with this index is only a transient holding place
	/// during a save.
	/// </summary>
	const int _rotateCount = 3;

	public static string GetFilePath(string fileName )
	{
        return TextFileUtil.DocumentPath() + "/" + fileName + ".dat";
	}

    private static string GetRotateFileName(string key, int index)
    {
        // Appends the index to the key, e.g. "save" and 2 give "save2", which GetFilePath turns
        // into ".../save2.dat".
        return key + index.ToString();
    }

    private static string GetRotateFilePath(string key, int index)
	{
        return GetFilePath(GetRotateFileName(key, index));
	}

    /// <summary>
    /// 空のファイルを作成する。
    /// </summary>
    /// <param name="key">ファイル名</param>
    /// <returns>成功されたらtrue</returns>
    public static bool CreateNewJsonFile(string key)
    {
        string path = GetFilePath(key);
        return TextFileUtil.CreateNewFile(path);
    }

	/// <summary>
	/// JSONファイルを書き出す。
	/// </summary>
	/// <param name="key">ファイル名</param>
	/// <param name="export">渡したいクラス、ただし、IExportableの実装クラスであること</param>
	public static void ExportJsonFile( string key, IExportable export )
	{
		string path = GetFilePath(key);

        // Serialize, then encrypt; ImportJsonFile undoes these in reverse order, so the two must
        // change together.
        string jsonString = JsonConvert.SerializeObject(export);
        jsonString = EncryptUtil.EncryptString(jsonString, string.Empty);
        
		TextFileUtil.WriteAllToFile(path, jsonString);
	}

	public static bool ExportJsonFileWithRotate( string key, IExportable export )
	{
        // Empties slot 3 so the shift below can move slot 2 into it.
        File.Delete(GetRotateFilePath(key, _rotateCount));

        // Shifts from the oldest down (2 to 3, 1 to 2, 0 to 1), so each target is already empty
        // when a file moves into it; a failed move is logged and the shift goes on.
        for (int i = _rotateCount - 1; i >= 0; --i)
        {
            if (File.Exists(GetRotateFilePath(key, i)))
            {
                try
                {
                    File.Move(GetRotateFilePath(key, i), GetRotateFilePath(key, i + 1));
                }
                catch (Exception e)
                {
                    Debug.LogError("failed to move file" + "\n" + e.ToString());
                }
            }
        }

        // save
        bool isSuccess = false; // ファイルテキストのみ保存成功かの判断
        try
        {
            // isSuccess becomes true only when this write returns without an exception.
            ExportJsonFile(GetRotateFileName(key, 0), export);
            isSuccess = true;
        }
        catch (Exception e)
        {
            Debug.LogError("failed to save state" + "\n" + e.ToString());
        }

        // On success, the former slot 2, now in slot 3, is dropped, leaving at most three
        // generations.
        if (isSuccess)
        {
            // 保存成功したら最後のファイル削除
            File.Delete(GetRotateFilePath(key, _rotateCount));
        }
        else
        {
            // 保存失敗だったら移動してたファイルもとに戻す
            for (int i = 1; i <= _rotateCount; ++i)
            {
                // Runs upward (1 to 0, 2 to 1, 3 to 2), so each target was freed by the previous
                // move and the generations end up where they were before the save.
                if (File.Exists(GetRotateFilePath(key, i)))
                {
                    try
                    {
                        File.Move(GetRotateFilePath(key, i), GetRotateFilePath(key, i - 1));
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("failed to move file" + "\n" + e.ToString());
                    }
                }
            }

        }

        return isSuccess;
	}

	/// <summary>
	/// JSONファイルを読み込む。
	/// </summary>
	/// <returns>読み込んだデータ</returns>
	/// <param name="key">ファイル名</param>
	public static T ImportJsonFile<T>( string key ) where T : IExportable
	{
		// Any exception from reading, decrypting or parsing reaches the caller;
		// ImportJsonFileWithRotate catches it to try the next slot.
		string path = GetFilePath(key);

		string jsonString = TextFileUtil.ReadAllFromFile(path);

        jsonString = EncryptUtil.DecryptString(jsonString, string.Empty);

        T t = JsonConvert.DeserializeObject<T>(jsonString);

        return t;
	}

	public static T ImportJsonFileWithRotate<T>( string key ) where T : IExportable
	{
        // Tries slots 0 to 2, newest first; a slot that throws while loading is logged and
        // skipped, and default(T) comes back if none loads.
        T ret = default(T);
        for (int i = 0; i < _rotateCount; i++)
        {
            if (File.Exists(GetRotateFilePath(key, i)))
            {
                try
                {
                    ret = ImportJsonFile<T>(GetRotateFileName(key, i));
                    break;
                }
                catch
                {
                    Debug.LogError("fail to read data");
                }
            }
        }
        return ret;

	}

	public static bool ExistsJsonFile(string key){
		string path = GetFilePath(key);
		return File.Exists(path);
	}

    public static bool ExistsRotateJsonFile(string key)
    {
        // Checks only the kept slots 0 to 2, not the transient slot 3.
        for (int i = 0; i < _rotateCount; i++)
        {
            if (File.Exists(GetRotateFilePath(key, i)))
            {
                return true;
            }
        }
        return false;
    }

	public static void DeleteJsonFile(string key){
		string path = GetFilePath(key);
		File.Delete(path);
	}

    public static void DeleteRotateJsonFile(string key)
    {
        // Runs to _rotateCount inclusive so the transient slot is removed too; File.Delete ignores
        // a missing file.
        for (int i = 0; i <= _rotateCount; i++)
        {
            File.Delete(GetRotateFilePath(key, i));
        }
    }
}
