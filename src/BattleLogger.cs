/*
 * Records a battle into a per-session log file and checks that random-number use stays in step
 * with a host. InitLogger opens a timestamped file through BattleLogWriter, and the static write
 * methods append to it only while that writer exists, so calls before InitLogger or after
 * FinishLog write nothing. The MonoBehaviour callbacks count Update and FixedUpdate calls between
 * turn resets, and EndTurn logs those counts. LogLogicSeed fills seedValuePairHistory, which
 * SaveSeedValuePairHistory serialises and AssertSeedValuePairHistory compares against received
 * data. SendLogFiles packs recent files, compresses, masks and Base64-encodes them, uploads the
 * result and deletes what was sent.
 */
using Beltelio.Logic.Backend;
using LZ4s;
using Niku.Models.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

using File = System.IO.File;
using FileInfo = System.IO.FileInfo;
using Path = System.IO.Path;
using Directory = System.IO.Directory;
using DirectoryInfo = System.IO.DirectoryInfo;
using StreamWriter = System.IO.StreamWriter;
using StreamReader = System.IO.StreamReader;
using MemoryStream = System.IO.MemoryStream;
using System.Threading;
using MiniJSON;

public class BattleLogger : MonoBehaviour
{
   	public	static	long			updateCount									{ get; private set; }
	public	static	long			fixedUpdateCount							{ get; private set; }
	/// <summary>
	/// Counts FixedUpdate calls that ran in the same rendered frame as the previous one.
	/// </summary>
	public	static	long			consecutiveFixedUpdateCount					{ get; private set; }
	/// <summary>
	/// Expected fixed steps for the elapsed Update time minus those that ran, floored at zero and
	/// truncated to int. For example, with 1.0 s of summed deltaTime, a fixedDeltaTime of 0.02 and
	/// 45 FixedUpdate calls, it is 50 - 45 = 5.
	/// </summary>
	public	static	int				skippedFixedUpdateCount						{ get { return (int)Mathf.Max( (_totalDeltaTime / Time.fixedDeltaTime) - fixedUpdateCount, 0.0f ); } }
	public	static	float			maxDeltaTime								{ get; private set; }
	/// <summary>
	/// Set at the start of each Unity callback, so it names the phase most recently entered.
	/// CoroutineUpdate is set when the coroutine resumes after Update.
	/// </summary>
	public	static	CurrentUpdateType currentUpdateType							{ get; private set; }


	/// <summary>
	/// Type tags written after each seed by SaveSeedValuePairHistory and read back in
	/// AssertSeedValuePairHistory.
	/// </summary>
	private class SeedValueType
	{
		public const byte NONE = 0;
		public const byte INT = 1;
		public const byte FLOAT = 2;
	}

	private enum LogStream
	{
		BattleLog,
		StackHash,
	}

	public enum	CurrentUpdateType
	{
		FixedUpdate,
		Update,
		CoroutineUpdate,
		LateUpdate,
	}

	/// <summary>
	/// Limit in bytes (1 MiB) on the summed on-disk sizes of the files packed into one upload.
	/// </summary>
	private const long LOG_PACKAGE_SIZE_LIMIT = 1024 * 1024;
	/// <summary>
	/// Files kept by CleanUpOldLogs. The deletion loop actually leaves one more than this.
	/// </summary>
	private const int MAX_LOG_FILES = 15;

	/// <summary>
	/// Written into the package header and compared with each log file's first line in
	/// RewriteStream.
	/// </summary>
	public const string Version = "v3";


	//--------------------------------------------------------------------
	internal const	string			BattleLogDir								= "Log/Battle/";
	/// <summary>
	/// Format arguments are the timestamp and the BattleLogMode name. GetLogFiles selects files by
	/// the BATTLE_LOG.txt ending.
	/// </summary>
	internal const	string			BattleLogFile								= "[{0}]-{1}-BATTLE_LOG.txt";
	internal const	string			StackHashDir								= "Log/Battle/StackHash/";
	internal const	string			StackHashFile								= "[{0}]STACK_HASHES.txt";


	/// <summary>
	/// Null whenever no log is open. Every writing method checks it and skips file output on null.
	/// </summary>
	private	static	BattleLogWriter	battleLogWriter								= null;


	/// <summary>
	/// Seeds with their boxed int or float results, in call order since the last save or assert.
	/// </summary>
	private static List<KeyValuePair<int, object>> seedValuePairHistory			= new List<KeyValuePair<int, object>>();

	private static Dictionary<int, string> seedStackHistory						= new Dictionary<int, string>();

	private void Awake()
	{
		
	}

	// Use this for initialization
	void Start()
	{
		ResetCounter();
		// The loop ends once the component is disabled, and nothing here restarts it.
		StartCoroutine( CoroutineUpdate() );
	}

	private	IEnumerator		CoroutineUpdate()
	{
		while( this.enabled )
		{
			currentUpdateType		= CurrentUpdateType.CoroutineUpdate;
			yield return null;
		}
	}

	/// <summary>
	/// Starts at -1 so the first FixedUpdate after a reset is never counted as consecutive.
	/// </summary>
	static	long					_lastFixedUpdateFrameCount		= -1L;
	static	float					_totalDeltaTime					= 0.0f;

	void	FixedUpdate()
	{
		currentUpdateType			= CurrentUpdateType.FixedUpdate;
		fixedUpdateCount++;

		// A second FixedUpdate in the same frame means Unity is running catch-up steps.
		if( _lastFixedUpdateFrameCount == Time.frameCount )
		{
			// 重複呼び出しなのでフレームスキップされている
			consecutiveFixedUpdateCount++;
		}

		_lastFixedUpdateFrameCount	= Time.frameCount;
	}

	void LateUpdate()
	{
		currentUpdateType			= CurrentUpdateType.LateUpdate;
	}

	void Update()
	{
		currentUpdateType			= CurrentUpdateType.Update;
		updateCount++;
		// Accumulated only in Update, so skippedFixedUpdateCount compares against rendered time
		// since the last ResetCounter.
		_totalDeltaTime				+= Time.deltaTime;
		maxDeltaTime				= Mathf.Max( maxDeltaTime, Time.deltaTime );
	}

	void OnDestroy()
	{
		// Destroy and quit both close the log. A second call does nothing, because FinishLog nulls
		// the writer.
		FinishLog();
	}

	void OnApplicationQuit()
	{
		FinishLog();
	}

	/// <summary>
	/// Closes any open log, prunes old files, then creates a new file whose first record is
	/// InitData. Only updateCount and fixedUpdateCount are reset here; the rest wait for
	/// ResetCounter. If creating the file throws, battleLogWriter stays null because FinishLog
	/// already cleared it, so writes are skipped until a later InitLogger succeeds.
	/// </summary>
	public static void InitLogger( string playerCode, BattleLogMode battleLogMode, int appVersion, string masterDataVersion )
	{
		updateCount	= 0L;
		fixedUpdateCount = 0L;

		// Replaced with a new list, dropping any seeds left from a previous battle.
		seedValuePairHistory		= new List<KeyValuePair<int, object>>();

		Dictionary<string, object> seedMap = new Dictionary<string, object>()
		{
			{ "playerCode", playerCode },
			{ "battleLogMode", battleLogMode.ToString() },
			{ "appVer", appVersion },
			{ "masterVer", masterDataVersion },
		};

		try
		{
			FinishLog();

			// Pruning runs before the new file exists, so the new file is not counted against the
			// limit.
			CleanUpOldLogs();

			string datetimeStr          = DateTime.Now.ToString("yyyyMMdd_HHmmss_fff");

			StreamWriter battleLogStreamWriter	=
				InitStreamWriters( BattleLogDir,	String.Format( BattleLogFile,	datetimeStr,	battleLogMode.ToString() ) );

			StreamWriter stackHashStreamWriter	= null;

			battleLogWriter				= new BattleLogWriter( battleLogStreamWriter, stackHashStreamWriter );

			battleLogWriter.WriteJson( "InitData", Json.Serialize( seedMap ) );
		}
		catch(Exception e)
		{
			Debug.LogException(e);
			// In debug builds the exception text also goes to NPHelper.Send. It is reported to
			// Crittercism in every case.
			if (Config.isDebug)
			{
				DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", e.ToString()));
			}
			Crittercism.LogHandledException(e);
		}
	}

	/// <summary>
	/// <para>ログファイルの上限数を超えた場合、古い物から削除</para>
	/// </summary>
	static void CleanUpOldLogs( int maxFiles = MAX_LOG_FILES )
	{
		CleanUpOldFiles( BattleLogDir,	maxFiles );
	}

	/// <summary>
	/// <para>ファイルの上限数を超えた場合、古い物から削除</para>
	/// </summary>
	static void CleanUpOldFiles( string path, int maxFiles )
	{
		// Makes the directory absolute under persistentDataPath and creates it, so GetFiles below
		// finds an existing directory.
		path				= String.Format("{0}{1}{2}", Application.persistentDataPath, Path.DirectorySeparatorChar, path);
		string directoryPath= Path.GetDirectoryName( path );
		Directory.CreateDirectory(directoryPath);

		DirectoryInfo directoryInfo = new DirectoryInfo(path);
		// Oldest first by creation time. There is no name filter, so every file in the directory
		// counts.
		FileInfo[] fileInfos = directoryInfo.GetFiles().OrderBy( fileInfo => fileInfo.CreationTime ).ToArray();

		// Deletes oldest files while more than maxFiles + 1 remain. With 20 files and maxFiles 15,
		// i runs 0..3, so 4 are deleted and 16 stay.
		for( int i = 0; fileInfos.Length - maxFiles - 1 > i; ++i )
		{
			fileInfos[i].Delete();
		}
	}

	/// <summary>
	/// <para>古い順のログファイル一覧</para>
	/// </summary>
	internal static FileInfo[] GetLogFiles()
	{
		string path = BattleLogDir;

		path				= String.Format("{0}{1}{2}", Application.persistentDataPath, Path.DirectorySeparatorChar, path);
		string directoryPath= Path.GetDirectoryName( path );
		Directory.CreateDirectory(directoryPath);

		DirectoryInfo directoryInfo = new DirectoryInfo(path);
		// Only files ending in BATTLE_LOG.txt, oldest first.
		FileInfo[] fileInfos = directoryInfo.GetFiles( "*" + "BATTLE_LOG.txt" ).OrderBy( fileInfo => fileInfo.CreationTime ).ToArray();
		return fileInfos;
	}

	public static void InitTurn(int turnCount)
	{
		// Resets the counters so the stats written by EndTurn cover only this turn.
		ResetCounter();

		WriteLog( string.Format("InitTurn:{0}", turnCount) );
	}

	public static void ExecuteTurn(TurnInfo turnInfo)
	{
		// Counters are reset even when no log is open.
		ResetCounter();

		if( battleLogWriter == null )
		{
			return;
		}

		battleLogWriter.WriteObject( "TurnInfo", turnInfo.rawBytes);
	}

	public static void EndTurn()
	{
		// Marks the end of a turn and appends the counters gathered since the last reset.
		WriteLog( "SyncTurn" );
		WritePerformanceStat();
	}

	/// <summary>
	/// Writes a ushort count, then for each entry its int seed, a type byte, and the int or float
	/// value when the type is not NONE. AssertSeedValuePairHistory reads the same order. For
	/// example, one float entry writes count 1, seed, FLOAT, value. The history is cleared
	/// afterwards, so the next save holds only new entries.
	/// </summary>
	public static void	SaveSeedValuePairHistory( ByteStream writeOnlyData )
	{
		ushort 				historyLength = (ushort)seedValuePairHistory.Count;
		writeOnlyData.Write( ref historyLength );

		foreach ( var pair in seedValuePairHistory )
		{
			int				seed = pair.Key;
			byte 			seedValueType = SeedValueType.NONE;
			writeOnlyData.Write( ref seed );
			if ( pair.Value is int )
			{
				seedValueType = SeedValueType.INT;
				int value = (int)pair.Value;
				writeOnlyData.Write( ref seedValueType );
				writeOnlyData.Write( ref value );
			}
			else if ( pair.Value is float )
			{
				seedValueType = SeedValueType.FLOAT;
				float value = (float)pair.Value;
				writeOnlyData.Write( ref seedValueType );
				writeOnlyData.Write( ref value );
			}
			else
			{
				writeOnlyData.Write( ref seedValueType );
			}
		}

		seedValuePairHistory.Clear();
		seedStackHistory.Clear();
	}

	/// <summary>
	/// Compares host data written by SaveSeedValuePairHistory with the local history entry by
	/// entry, logging mismatches to the battle log. Only the first min(host count, local count)
	/// entries are compared, and a length difference alone makes the result false. The local
	/// history is cleared whatever the outcome.
	/// </summary>
	public static bool	AssertSeedValuePairHistory( ByteStream readOnlyData )
	{
		ushort historyLength = 0;
		readOnlyData.Read( ref historyLength );
		bool lengthConverged = historyLength == seedValuePairHistory.Count;
		int ownHistoryLength = seedValuePairHistory.Count;

		bool valueConverged = true;
		int loopLength = Math.Min( (int)historyLength, seedValuePairHistory.Count );
		for ( int i = 0; i < loopLength; ++i )
		{
			int seed = 0;
			byte valueType = 0;
			readOnlyData.Read( ref seed );
			readOnlyData.Read( ref valueType );

			KeyValuePair<int, object> localPair = seedValuePairHistory[i];

			bool seedConverged = localPair.Key == seed;

			bool generatedValueConverged = false;

			float compNeedFloat = 0.0f;
			int compNeedInt = 0;
			switch ( valueType )
			{
				case SeedValueType.FLOAT:
					compNeedFloat = 0.0f;
					readOnlyData.Read( ref compNeedFloat );
					// Matches only if the local entry has the same boxed type and an exactly equal
					// value. Floats get no tolerance.
					generatedValueConverged = localPair.Value is float && compNeedFloat == (float)localPair.Value;
					break;
				case SeedValueType.INT:
					compNeedInt = 0;
					readOnlyData.Read( ref compNeedInt );
					generatedValueConverged = localPair.Value is int && compNeedInt == (int)localPair.Value;
					break;
				case SeedValueType.NONE:
					// intでもfloatでも無かった場合は比較しない
				default:
					break;
			}

			// A seed mismatch is reported in place of a value mismatch, so each index logs at most
			// one message.
			if ( !seedConverged )
			{
				LogException( string.Format( "Inequal Seed at index #{0}: Host={1} Own={2}"
					, i
					, seed
					, localPair.Key ) );
			}
			else if ( !generatedValueConverged )
			{
				LogException( string.Format( "Inequal Generated Value at index #{0}: Host={1} Own={2}"
					, i
					, ( valueType == SeedValueType.FLOAT ? compNeedFloat : compNeedInt )
					, localPair.Value.ToString() ) );
			}

			valueConverged = valueConverged && seedConverged && generatedValueConverged;
		}

		seedValuePairHistory.Clear();
		seedStackHistory.Clear();

		if ( !lengthConverged )
		{
			LogException( string.Format( "Inequal History Length: Host={0} Own={1}"
				, historyLength
				, ownHistoryLength ) );
		}

		bool converged = lengthConverged && valueConverged;
		return converged;
	}

	public static void WriteLog(string text)
	{
		// Writes an Info-tagged line, or nothing when no log is open.
		if( battleLogWriter == null )
		{
			return;
		}

		battleLogWriter.WriteLog( text, LogTags.Info );
	}

	/// <summary>
	/// Logs the request's parameters as JSON under its runtime type name. Serialisation errors are
	/// reported, not rethrown.
	/// </summary>
	public static void	WriteRequestData<T>( T request ) where T : Niku.Models.Data.Request.AbstractRequest
	{
		if( battleLogWriter == null )
		{
			return;
		}

		try
		{
			string			requestName		= request.GetType().Name;
			battleLogWriter.WriteJson( requestName, Json.Serialize( request.parameters ) );
		}
		catch (Exception e)
		{
			if (Config.isDebug)
			{
				DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", e.ToString()));
			}
			Crittercism.LogHandledException(e);
		}
		
	}

	public static void	WriteResponseData<T>( Metadata responseMetadata )
	{
		if( battleLogWriter == null )
		{
			return;
		}

		try
		{
			// Success logs the raw response text through the string overload. Failure logs only
			// the type name and status code as an Error line.
			if( responseMetadata.isSuccess )
			{
				WriteResponseData<T>( responseMetadata.backendResult.responseText );
			}
			else
			{
				string			requestName		= typeof(T).Name;
				string			message			= string.Format( "{0} ({1})", requestName, responseMetadata.statusCode );
				battleLogWriter.WriteLog( message, LogTags.Error );
			}
		}
		catch (Exception e)
		{
			if (Config.isDebug)
			{
				DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", e.ToString()));
			}
			Crittercism.LogHandledException(e);
		}
	}

	public static void	WriteResponseData<T>( string responseData )
	{
		if( battleLogWriter == null )
		{
			return;
		}
		// Uses the name of T rather than a runtime type, so the caller's type argument labels the
		// entry.
		string requestName = typeof( T ).Name;
		battleLogWriter.WriteJson(requestName, responseData);
	}

	public	static	void	WriteObject( IRawByteSerializable serializableObject )
	{
		if( battleLogWriter == null )
		{
			return;
		}

		string requestName = serializableObject.GetType().Name;
		battleLogWriter.WriteObject(requestName, serializableObject.rawBytes );
	}


	/// <summary>
	/// Called from Start, InitTurn and ExecuteTurn. maxDeltaTime and the frame marker reset too, so
	/// nothing carries into the next turn.
	/// </summary>
	static	void	ResetCounter()
	{
		updateCount			= 0L;
		fixedUpdateCount	= 0L;
		consecutiveFixedUpdateCount	= 0L;
		maxDeltaTime		= 0.0f;
		_totalDeltaTime		= 0.0f;
		_lastFixedUpdateFrameCount	= -1L;
	}

	static StreamWriter InitStreamWriters( string path, string filename )
	{
		path				= String.Format("{0}{1}{2}", Application.persistentDataPath, Path.DirectorySeparatorChar, path);
		string directoryPath= Path.GetDirectoryName( path );
		Directory.CreateDirectory(directoryPath);

		string				fullPath			= String.Format("{0}{1}", path, filename);
		FileInfo			fileInfo			= new FileInfo(fullPath);
		// FileInfo.CreateText creates or overwrites the file as UTF-8; the directory is made
		// first.
		StreamWriter		writer				= fileInfo.CreateText();
		return writer;
	}

	/// <summary>
	/// One dictionary is reused for every RandomF and RandomI record. Both keys are overwritten
	/// before each serialisation.
	/// </summary>
	static Dictionary<string, object> _tempSeedValue = new Dictionary<string, object>();
	/// <summary>
	/// Records the pair both in memory for the assertion and in the file. With no log open nothing
	/// is recorded, so the history stays empty.
	/// </summary>
	public static void LogLogicSeed( int seed, float generatedValue )
	{
		if ( battleLogWriter == null )
		{
			return;
		}

		seedValuePairHistory.Add( new KeyValuePair<int, object>( seed, generatedValue ) );

		
		_tempSeedValue["seed"] = seed;
		_tempSeedValue["value"] = generatedValue;
		battleLogWriter.WriteJson("RandomF", Json.Serialize(_tempSeedValue));
	}

	public static void LogLogicSeed( int seed, int generatedValue )
	{
		if ( battleLogWriter == null )
		{
			return;
		}

		seedValuePairHistory.Add( new KeyValuePair<int, object>( seed, generatedValue ) );


		_tempSeedValue["seed"] = seed;
		_tempSeedValue["value"] = generatedValue;
		battleLogWriter.WriteJson("RandomI", Json.Serialize(_tempSeedValue));
	}

	/// <summary>
	/// Writes the message, then the stack trace when present, as Error lines. A BattleException
	/// built by the string overload and never thrown has no stack trace, so only its message
	/// appears. Reporting to Crittercism depends only on sendToCrittercism, even with no log open.
	/// </summary>
	public static void LogException( BattleException battleException, bool sendToCrittercism = false )
	{
		if( battleLogWriter != null )
		{
			battleLogWriter.WriteLog(battleException.Message, LogTags.Error);
			if (!string.IsNullOrEmpty(battleException.StackTrace))
			{
				battleLogWriter.WriteLog(battleException.StackTrace, LogTags.Error);
			}
		}

		if (sendToCrittercism)
		{
			Crittercism.LogHandledException(battleException);
			if (Config.isDebug)
			{
				DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", battleException.ToString()));
			}
		}
	}

	public static void LogException( string message, bool sendToCrittercism = false )
	{
		LogException( new BattleException( message ), sendToCrittercism );
	}

	private static void WritePerformanceStat()
	{
		if( battleLogWriter == null )
		{
			return;
		}

		battleLogWriter.WriteLog(String.Format("FixedUpdate    :{0}", fixedUpdateCount), LogTags.Info);
		battleLogWriter.WriteLog(String.Format("Update         :{0}", updateCount), LogTags.Info);
		battleLogWriter.WriteLog(String.Format("SkippedFUpdate :{0}", skippedFixedUpdateCount), LogTags.Info);
		battleLogWriter.WriteLog(String.Format("ConsFUpdate    :{0}", consecutiveFixedUpdateCount), LogTags.Info);
		battleLogWriter.WriteLog(String.Format("MaxDeltaTime   :{0}", maxDeltaTime), LogTags.Info);
	}

	/// <summary>
	/// Lets BattleLogWriter finish the file, then drops the reference so a repeat call does
	/// nothing.
	/// </summary>
	public static void FinishLog()
	{
		if( battleLogWriter != null )
		{
			battleLogWriter.FinishLog();
			battleLogWriter				= null;
		}
	}

	internal static void ClearLogFiles()
	{
		// Leaves the two newest files, per CleanUpOldFiles' maxFiles + 1 rule.
		CleanUpOldLogs( 1 );
	}

	/// <summary>
	/// Deletes each listed file and ignores a failure on any one, so the rest are still tried.
	/// </summary>
	internal static void ClearLogFiles( List<FileInfo> files )
	{
		if (files != null)
		{
			foreach (FileInfo file in files)
			{
				try
				{
					file.Delete();
				}
				catch
				{

				}
			}
		}
	}

	public	static	bool	GetResendFlag()
	{
		return PlayerPrefsX.GetBool( "niku_battle_logger_resend_flag" );
	}

	/// <summary>
	/// Sends a notification carrying the reference code and build details, builds the package on a
	/// background thread via ThreadManager.RunAsync, and uploads it in the completion action.
	/// Success deletes exactly the packed files and sets the resend flag to 0. API failure sets the
	/// flag to 1 and keeps the files. An empty package reports failure without calling the API and
	/// leaves the flag as is.
	/// </summary>
	public static	void	SendLogFiles( Action onCompleted, Action onFailed, string referenceCode = null )
	{
		DebugScreen.Log( "Packaging log files..", false );

		string			logPackage		= string.Empty;
		List<FileInfo>	packedFiles		= null;

		if (string.IsNullOrEmpty(referenceCode))
		{
			// The default reference code is the hash of player code plus current UTC time,
			// formatted as 8 hex digits.
			referenceCode = (ApplicationLogic.instance.playerCode + DateTime.UtcNow.ToString()).GetHashCode().ToString("X8");
		}
		string esubject = "バトルログ情報が端末から届きました";
		string ebody = referenceCode
				+ "\n Git Commit hash : " + BuildInfo.gitCommitHash
				+ "\n Server URL : " + Config.GameServerUrl
				+ "\n ビルド日時 : " + Config.buildDataTime
				+ "\n Player Code : " + ApplicationLogic.instance.playerCode
				+ "\n DeviceName : " + SystemInfo.deviceName
				+ "\n ReferenceCode : " + referenceCode
				+ "\n ログ生成日時 : " + System.DateTime.Now
				+ "\n ミート君コマンド : meat_kun: gamelog " + referenceCode;
		DebugStaticCoroutine.DoCoroutine(NPHelper.Send(esubject, ebody));

		ThreadManager.instance.RunAsync( 
			() =>
			{
				try
				{
					// If packaging throws, logPackage stays empty and the completion action
					// reports failure.
					logPackage = GetLogFilesPackage( out packedFiles );
				}
				catch( Exception e )
				{
					Debug.LogException( e );
					if (Config.isDebug)
					{
						DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", e.ToString()));
					}
					Crittercism.LogHandledException(e);
				}
			},
			() =>
			{
				if( string.IsNullOrEmpty( logPackage ) == false )
				{
					new Niku.Service.SystemService().GameLog( logPackage, referenceCode
						, metadata => 
						{
							DebugScreen.Log( "GameLog API Success", false );

							ClearLogFiles( packedFiles );

							PlayerPrefsX.SetInt( "niku_battle_logger_resend_flag", 0 );

							onCompleted.Call();
						}
						, metadata => 
						{ 
							DebugScreen.Log( "GameLog API Failed", false );
							PlayerPrefsX.SetInt( "niku_battle_logger_resend_flag", 1 );

							onFailed.Call();
						} );
				}
				else
				{
					onFailed.Call();
				}
			}
			, showLoading : true, loadingType : ShieldLoadingType.Short, threadPriority : System.Threading.ThreadPriority.Normal
			);
    }

	/// <summary>
	/// Builds the upload from the newest file down. It writes a header line of Version and the
	/// candidate count, then for each file a %%N name;first-line %% line followed by its rewritten
	/// content. Files are added while their summed on-disk size stays below 1 MiB, and a file that
	/// does not fit is skipped rather than ending the loop; with 600 KB, 500 KB and 100 KB files,
	/// the first and third are packed. The text is then LZ4-encoded, XOR-masked and Base64-encoded.
	/// No files gives an empty string.
	/// </summary>
	internal static string GetLogFilesPackage( out List<FileInfo> packedFiles )
	{
		List<FileInfo> logFilesEnum = GetLogFiles().ToList();
		logFilesEnum.Reverse();     // 新しい順に

		packedFiles = new List<FileInfo>();

		long totalByteLength = 0L;

		if (logFilesEnum==null || logFilesEnum.Count == 0)
		{
			return string.Empty;
		}

		string encodedString = string.Empty;

		using (MemoryStream memStream = new MemoryStream())
		{
			using (StreamWriter writer = new StreamWriter(memStream))
			{
				// Counts every candidate file, including any the size limit later skips.
				string	versionString = Version + ";C" + logFilesEnum.Count;
				writer.WriteLine(versionString);
				writer.Flush();

				foreach (var file in logFilesEnum)
				{
					try
					{
						long byteLength = file.Length;

						if ( byteLength + totalByteLength < LOG_PACKAGE_SIZE_LIMIT )
						{
							totalByteLength += byteLength;

							using ( StreamReader reader = file.OpenText() )
							{
								// An empty file gets no header and is not added to packedFiles,
								// although its size was already added to the total.
								if ( reader.EndOfStream == true )
								{
									continue;
								}

								// The first line is the file's format version and goes to
								// RewriteStream, which handles the remaining lines.
								string logMetaData = reader.ReadLine();
								string packHeaderText = "%%N" + file.Name + ";" + logMetaData + "%%";
								writer.WriteLine(packHeaderText);
								writer.Flush();

								RewriteStream(reader, writer, logMetaData);
							}
							writer.Flush();

							packedFiles.Add(file);
						}
					}
					catch (Exception e)
					{
						if (Config.isDebug)
						{
							DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", e.ToString()));
						}
						Crittercism.LogHandledException(e);
					}
				}
			}

			byte[] buffer = memStream.GetBuffer();
			byte[] compressedBuffer = null;

			if (buffer != null && buffer.Length > 0)
			{
				compressedBuffer = LZ4s.LZ4Codec.Encode32(buffer, 0, buffer.Length);
			}

			if (compressedBuffer != null)
			{
				for (int i = 0; i < compressedBuffer.Length; ++i)
				{
					// Keys are applied in reverse order: byte 0 uses XorKeys[255], byte 1
					// XorKeys[254], and byte 256 starts again at XorKeys[255].
					compressedBuffer[i] ^= BattleLogConst.XorKeys[0xFF - (i % 0x100)];
				}

				encodedString = Convert.ToBase64String(compressedBuffer);
			}
		}

		return encodedString;
	}
		
	/// <summary>
	/// Decodes one stored line from Base64. Byte 0 selects the output form and byte 1 is the
	/// starting key index, and bytes from index 2 on are unmasked with XorKeys. 0xFE payloads
	/// become UTF-8 text and 0xFF payloads are re-encoded as Base64. Other headers, results of 3
	/// bytes or fewer, and invalid Base64 throw.
	/// </summary>
	static string RewriteLog(string line)
	{
		if (string.IsNullOrEmpty(line))
		{
			return null;
		}

		string fixedLine = line;
		byte[] binary = null;

		binary = Convert.FromBase64String(line);

		if (binary == null || binary.Length <= 3)
		{
			throw new ArgumentException("Invalid binary format");
		}

		int keyIndex = (int)(binary[1]);

		for (int i = 2; i < binary.Length; ++i)
		{
			// Pre-increment starts one past binary[1]. With binary[1] = 10, bytes 2 and 3 use keys
			// 11 and 12, and the modulo wraps the index past 255.
			binary[i] = (byte)(binary[i] ^ BattleLogConst.XorKeys[(++keyIndex) % 0x100]);
		}

		switch (binary[0])
		{
			case 0xFE:
				{
					fixedLine = System.Text.Encoding.UTF8.GetString(binary, 2, binary.Length - 2);
					break;
				}
			case 0xFF:
				{
					fixedLine = Convert.ToBase64String(binary, 2, binary.Length - 2);
					break;
				}
			default:
				throw new ArgumentException("Invalid encoding key header " + binary[0].ToString());
		}

		return fixedLine;
	}

	/// <summary>
	/// version is the file's first line. v3d files are copied line for line, and v3 files have each
	/// line decoded by RewriteLog. Any other version yields a single Unsupported version line and
	/// nothing else.
	/// </summary>
	static void RewriteStream(StreamReader reader, StreamWriter writer, string version)
	{
		bool notConvert = false;
		if (version == "v3d")
		{
			notConvert = true;
		}
		else if (version != Version)
		{
			writer.WriteLine("Unsupported version");
			writer.Flush();
			return;
		}
		
		if (notConvert)
		{
			while (reader.Peek() != -1)
			{
				writer.WriteLine(reader.ReadLine());
				writer.Flush();
			}
		}
		else
		{
			while (reader.Peek() != -1)
			{
				string line = reader.ReadLine();
				try
				{
					// If decoding throws, line keeps its stored form and is still written after
					// the error is reported.
					line = BattleLogger.RewriteLog(line);
				}
				catch (Exception e)
				{
					if (Config.isDebug)
					{
						DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", e.ToString()));
					}
					Crittercism.LogHandledException(e);
				}

				// Empty lines, for which RewriteLog returns null, are dropped.
				if (!string.IsNullOrEmpty(line))
				{
					writer.WriteLine(line);
					writer.Flush();
				}
			}
		}
	}
}
