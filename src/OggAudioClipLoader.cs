/*
 * Deletes the local sound cache folder, whose place depends on the platform. On iOS it is a
 * Documents/SoundCache folder in the app's container, on Android it is under persistentDataPath,
 * and elsewhere it is under dataPath. Each path ends in a slash.
 */
using System;
using System.IO;

public class OggAudioClipLoader
{
	public static void ClearSoundCacheFolder()
	{
		string soundCachePath = GetSoundCacheFolderPath();
		if (Directory.Exists(soundCachePath))
		{
			// The Exists check skips the call when there is nothing cached; recursive removes the
			// folder's files and subfolders too.
			Directory.Delete(soundCachePath, recursive: true);
		}
	}

	private static string GetSoundCacheFolderPath()
	{
		string soundCachePath = string.Empty;

		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			// For dataPath "/x/y.app/Data", this gives "/x/y.app", and the next line strips that
			// to "/x" and yields "/x/Documents/SoundCache/".
			string tmpUnityDataDir = UnityEngine.Application.dataPath.Substring(0, UnityEngine.Application.dataPath.LastIndexOf('/'));   // ~/appData.app

			string savePath = tmpUnityDataDir.Substring(0, tmpUnityDataDir.LastIndexOf('/')) + "/Documents/SoundCache/";
			soundCachePath = savePath;
		}
		else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
		{
			soundCachePath = UnityEngine.Application.persistentDataPath + "/SoundCache/";
		}
		else
		{
			soundCachePath = UnityEngine.Application.dataPath + "/SoundCache/";
		}

		return soundCachePath;
	}
}
