/*
 * Persists one master-data table as an encrypted binary file, keeps its version string in a second
 * encrypted file, and fills a shared list reference from the data. File names come from hashing
 * the table name. The data file's key joins the current version with a fixed suffix, so the
 * version must be set before the data is written. UpdateAndSave therefore stores the server
 * version first and then writes the list, while Load reads the file through WarmUpCache and
 * deserializes it in LoadCache.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Niku.Models.Data;

public class MasterDataCache<T> : IMasterDataCache where T : IBinaryStream, new()
{
	private const string CacheFileFormat = "mcache_bin_{0}";

	private const string CacheVersionFileFormat = "mcache_bin_{0}";

	private string _version;

	private VariableRef<List<T>> dataRererence;

	private System.Action<List<T>> staticSetDataList;

	private string cacheFilename;

	private string cacheVersionFilename;

	private byte[] binaryCache;

	public string tableName { get; private set; }

	/// <summary>
	/// Loaded lazily from the version file; an empty value counts as not loaded and is re-read on
	/// the next access. The setter writes the file immediately.
	/// </summary>
	public string version
	{
		get
		{
			if (string.IsNullOrEmpty(_version))
			{
				_version = LoadCacheVersion();
			}
			return _version;
		}
		private set
		{
			_version = value;
			SaveCacheVersion(_version);
		}
	}

	public string versionOnServer
	{
		get
		{
			string result = "-1";
			if (ApplicationLogic.instance.versionInfo != null)
			{
				result = ApplicationLogic.instance.versionInfo.GetMasterDataTableVersion(tableName);
			}
			return result;
		}
	}

	public bool isAvailableLocally
	{
		get
		{
			return CryptFileUtil.HasDataFile(cacheFilename) && CryptFileUtil.HasDataFile(cacheVersionFilename);
		}
	}

	public bool isUpToDate
	{
		get
		{
			// Plain string comparison: on a fresh install the local version reads "0", so any
			// other server version reports out of date.
			return version == versionOnServer;
		}
	}

	public bool isAvailableOnServer
	{
		get
		{
			return versionOnServer != "-1";
		}
	}

	public bool isDeferredLoad
	{
		get
		{
			return MasterData.deferredLoadTables.Contains(tableName);
		}
	}

	public System.Type tableType { get; private set; }

	private string cryptKey
	{
		get
		{
			return version + "CRYPT_KEY_PLACEHOLDER";
		}
	}

	/// <summary>
	/// A null list is replaced by an empty one, so the list is non-null right after construction.
	/// </summary>
	public MasterDataCache(string tableName, VariableRef<List<T>> dataRererence, System.Action<List<T>> staticSetDataList)
	{
		tableType = typeof(T);
		this.dataRererence = dataRererence;
		this.tableName = tableName;
		this.staticSetDataList = staticSetDataList;
		if (dataRererence.Value == null)
		{
			dataRererence.Value = new List<T>();
		}
		SetupCacheFilename();
	}

	public void SetDataList()
	{
		staticSetDataList.Call(dataRererence.Value);
	}

	public void LoadObjectFrom(IMasterDataCache otherCache)
	{
		// Shares the other cache's list reference instead of copying it; the cast throws
		// InvalidCastException if the other cache has a different element type.
		dataRererence.Value = ((MasterDataCache<T>)otherCache).dataRererence.Value;
	}

	public void Load()
	{
		// LoadCache returns null when no data file exists, and that null is stored as the list.
		List<T> value = LoadCache();
		dataRererence.Value = value;
	}

	public void UpdateAndSave()
	{
		// Setting version saves the version file and changes cryptKey, which WriteCache then uses
		// for the data file.
		version = versionOnServer;
		WriteCache();
	}

	private List<T> LoadCache()
	{
		if (binaryCache == null)
		{
			WarmUpCache();
		}
		if (binaryCache == null)
		{
			return null;
		}
		// Layout is an Int32 item count followed by each item's own stream data, as WriteCache
		// writes it.
		List<T> list = new List<T>();
		using (MemoryStream input = new MemoryStream(binaryCache))
		{
			using (BinaryReader binaryReader = new BinaryReader(input))
			{
				int count = binaryReader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					T item = new T();
					item.ReadFromStream(binaryReader);
					list.Add(item);
				}
			}
		}
		return list;
	}

	private void WriteCache()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				try
				{
					System.DateTime now = System.DateTime.Now;
					List<T> value = dataRererence.Value;
					binaryWriter.Write(value.Count);
					for (int i = 0; i < value.Count; i++)
					{
						value[i].WriteToStream(binaryWriter);
					}
					CryptFileUtil.WriteDataFile(memoryStream.GetBuffer(), cacheFilename, cryptKey);
					DebugScreen.Log("-" + tableName + " done in " + (System.DateTime.Now - now).TotalMilliseconds + "ms");
				}
				catch (System.Exception ex)
				{
					DebugScreen.LogError(ex.ToString());
					CryptFileUtil.DeleteDataFile(cacheFilename);
				}
			}
		}
	}

	private void SetupCacheFilename()
	{
		// The name and "meta__" plus the name are hashed separately, giving each table its own
		// data file and version file names.
		string text = tableName;
		string aString = "meta__" + tableName;
		text = GetHashOf(text);
		aString = GetHashOf(aString);
		cacheFilename = string.Format("mcache_bin_{0}", text);
		cacheVersionFilename = string.Format("mcache_bin_{0}", aString);
	}

	private string GetHashOf(string aString)
	{
		MD5 md5 = MD5.Create();
		// MD5 of the name plus a fixed salt; the first 8 of 16 bytes become lowercase hex without
		// dashes, a 16-character suffix.
		byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(aString + "SALT_PLACEHOLDER"));
		return System.BitConverter.ToString(hash, 0, 8).Replace("-", string.Empty).ToLower();
	}

	public void WarmUpCache()
	{
		if (!CryptFileUtil.HasDataFile(cacheFilename))
		{
			binaryCache = null;
			return;
		}
		binaryCache = CryptFileUtil.ReadDataFile(cacheFilename, cryptKey);
	}

	private string LoadCacheVersion()
	{
		string result = string.Empty;
		// A missing version file is created holding "0", so a table never cached before reads as
		// version "0".
		if (!CryptFileUtil.HasDataFile(cacheVersionFilename))
		{
			result = "0";
			SaveCacheVersion(result);
			return result;
		}
		byte[] data = CryptFileUtil.ReadDataFile(cacheVersionFilename, "CRYPT_KEY_PLACEHOLDER");
		ByteStream byteStream = new ByteStream(data);
		byteStream.Read(0);
		byteStream.Read(ref result);
		return result;
	}

	private void SaveCacheVersion(string version)
	{
		ByteStream byteStream = new ByteStream();
		// A random integer is written ahead of the version string; LoadCacheVersion reads past it
		// before reading the string.
		byteStream.Write(new System.Random().Next());
		byteStream.Write(ref version);
		CryptFileUtil.WriteDataFile(byteStream.Flush(), cacheVersionFilename, "CRYPT_KEY_PLACEHOLDER");
	}

	public void Clear()
	{
		// Setting version to empty writes a version file with an empty string, which is deleted
		// below; the next read of version finds no file and recreates it as "0".
		_version = string.Empty;
		version = string.Empty;
		if (CryptFileUtil.HasDataFile(cacheFilename))
		{
			CryptFileUtil.DeleteDataFile(cacheFilename);
		}
		if (CryptFileUtil.HasDataFile(cacheVersionFilename))
		{
			CryptFileUtil.DeleteDataFile(cacheVersionFilename);
		}
	}
}
