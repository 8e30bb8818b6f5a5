/*
 * Encodes each log line as a Base64 record. Text is turned into UTF-8 bytes, each byte is XORed
 * with the next entry of BattleLogConst.XorKeys, and the bytes are packed three at a time into
 * four Base64 characters. Each record opens with two header bytes: a marker (254 for text, 255 for
 * binary) and the random key index it starts from. Write, FormatUtf8 and WriteBinary fill the
 * shared triplet state, WriteBase64Buffer drains it, and WriteLine ends the record so the next
 * write starts a new header.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using System.IO;

public class BattleLogWriter
{
	/// <summary>
	/// When this is null, Write, WriteLine, WriteBinary and FinishLog return at once, so logging
	/// becomes a no-op.
	/// </summary>
	System.IO.StreamWriter BattleLogFileStream;
	System.IO.StreamWriter StackHashFileStream;

	enum LogStream
	{
		BattleLog,
		StackHash,
	}
	
	/// <summary>
	/// Maps a stack trace's hash to its text; a repeated hash overwrites the earlier entry.
	/// </summary>
	Dictionary<int, string> stackHashDictionary = new Dictionary<int, string>();
	
	private string userPath;
	private System.Random randomizer;
	
	// text整形
	private char[] _buffer = new char[4];
	
	// text暗号化応用組み込み
	private bool _xorIndexFootprintInitialized = false;
	/// <summary>
	/// Index into XorKeys of the key used last; nextXorIndex advances it before every byte.
	/// </summary>
	private int _xorIndex;
	/// <summary>
	/// New bytes are shifted in from the right; only the low 24 bits are read when a group is
	/// emitted.
	/// </summary>
	private long _octaveTriplet;
	/// <summary>
	/// Number of bytes currently held in _octaveTriplet, from 0 to 3.
	/// </summary>
	private int _lastTripletIndex;
	
	/// <summary>
	/// The "v3" line is written unencoded. A null stream throws here, and the exception is reported
	/// but not rethrown.
	/// </summary>
	public BattleLogWriter(StreamWriter battleLogFileStream, StreamWriter stackHashFileStream = null)
	{
		randomizer = new System.Random() ;
		
		userPath = userPath ?? Regex.Escape(System.IO.Directory.GetCurrentDirectory());
		
		// まるごとログ
		BattleLogFileStream = battleLogFileStream;
		// スタックハッシュ対応付け用
		StackHashFileStream = stackHashFileStream;

		// 解析ツールにバトルログバージョン情報を知らせる
		try
		{
			BattleLogFileStream.WriteLine("v3");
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
	
	/// <summary>
	/// Jsonログ
	/// </summary>
	public void WriteJson(string label, string json)
	{
		// A null json writes nothing. The header records label, type J and json.Length in UTF-16
		// chars rather than encoded bytes, and the json follows as its own record.
		if (json != null)
		{
			WriteLog("<N" + label + ";TJ;L" + json.Length + "|", LogTags.Object);
			WriteLine(json);
		}
	}
	
	public void WriteObject(string label, byte[] content)
	{
		if (content != null)
		{
			WriteLog("<N" + label + ";TB;L" + content.Length + "|", LogTags.Object);
			WriteBinary(content);
		}
	}
	
	/// <summary>
	/// Tag, separators and text all go through Write without a line end, so they form a single
	/// encoded record that WriteLine closes.
	/// </summary>
	public void WriteLog(string text, LogTags tags)
	{
		this.Write("|");
		this.WriteTag(tags);
		this.Write("> ");
		
		this.WriteLine(text);
	}
	
	/// <summary>
	/// Increments before returning and wraps at 256, so a record with start index 255 uses key 0
	/// for its first data byte.
	/// </summary>
	private int nextXorIndex
	{
		get
		{
			this._xorIndex = (this._xorIndex + 1) % BattleLogConst.XorKeys.Length;
			return this._xorIndex;
		}
	}
	
	private void Write(string text)
	{
		// カスタム追加 2014-11-09 書き込む先がない場合怒れるのでブレイク
		if (this.BattleLogFileStream == null)
		{
			return;
		}

		try
		{
			// The first Write after a line end opens a new record.
			if (this._xorIndexFootprintInitialized == false) // isFirstHashWrite
			{
				this._xorIndexFootprintInitialized = true;
				// Random.Next() is non-negative, so the result falls in 0–255.
				this._xorIndex = this.randomizer.Next() % BattleLogConst.XorKeys.Length;
				this._xorIndex = (this._xorIndex > 0) ? this._xorIndex : -this._xorIndex; // ウルトラアブス

				// The marker and start index fill two of the three slots, so the first encoded
				// byte completes the first group.
				this._octaveTriplet = (BattleLogConst.TextEncodingKey << 8) | this._xorIndex;
				this._lastTripletIndex = 2;
			}
			
			foreach (char character in text) 
			{
				// Each UTF-16 char is encoded separately. For example, 'é' (233) gives (233>>6 &
				// 255)+192 = 195 and (233&63)+128 = 169.
				if (character < 128) 
				{
					this.FormatUtf8(character, 0, 255, 0); // 1
				}
				// 2byteの場合UTF-8仕様に従いハイユニコードを表す'110'が左側3bitに加えられる10xxxxxxを2つ
				else if (character <= 2047) 
				{
					this.FormatUtf8(character,  6,  255, 192); // 2
					this.FormatUtf8(character,  0,  63,  128); // 2
				}
				else if (character <= 65535) //Full2ByteCode
				{
					this.FormatUtf8(character, 12,  255, 224); // 3
					this.FormatUtf8(character,  6,   63, 128); // 3
					this.FormatUtf8(character,  0,  63,  128); // 3
				}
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
	
	/// <summary>
	/// Takes the bits above shlCount, masks them, adds the UTF-8 lead or continuation prefix, XORs
	/// the result with the next key, and appends it to the triplet.
	/// </summary>
	private void FormatUtf8(char character, int shlCount, int unionValue, int addValue)
	{
		this._octaveTriplet = (this._octaveTriplet << 8) + (((character >> shlCount & unionValue) + addValue) ^ BattleLogConst.XorKeys[this.nextXorIndex]);
		
		if ((this._lastTripletIndex += 1) >= 3)
		{
			this.WriteBase64Buffer();
		}
	}

	/// <summary>
	/// A text record still open is ended first, so the binary data always starts on its own line.
	/// </summary>
	private void WriteBinary(byte[] data)
	{
		// カスタム追加 2014-11-09 書き込む先がない場合怒れるのでブレイク
		if (this.BattleLogFileStream == null)
		{
			return;
		}
		
		// 前の3bit値を確定するために空白return
		if (this._xorIndexFootprintInitialized)
		{
			this.WriteLine(string.Empty, true);
		}
		
		this._xorIndexFootprintInitialized = true;
		this._xorIndex = this.randomizer.Next() % BattleLogConst.XorKeys.Length;
		this._xorIndex = (this._xorIndex > 0) ? this._xorIndex : -this._xorIndex; // ウルトラアブス

		// 2byte テイル分左シフト + XOR変数
		this._octaveTriplet = (BattleLogConst.BinaryEncodingKey << 8) | this._xorIndex;
		this._lastTripletIndex = 2;
		
		try
		{
			for (int dataPosition = 0; dataPosition < data.Length; dataPosition++)
			{
				this._octaveTriplet = (this._octaveTriplet << 8) + (data[dataPosition] ^ BattleLogConst.XorKeys[this.nextXorIndex]); // 1byte
				if ((this._lastTripletIndex += 1) >= 3)
				{
					this.WriteBase64Buffer();
				}
			}
			
			// Ends the binary record by flushing any partial group and clearing the flag, so the
			// next Write opens a fresh text header.
			this.WriteLine(string.Empty, true);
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
	

	/// <summary>
	/// A partial group of 1 or 2 bytes is shifted up to fill 24 bits and padded with '='. For
	/// example, a single byte 0x41 becomes 0x410000, which encodes as "QQ==".
	/// </summary>
	private void WriteBase64Buffer()
	{
		if (this._lastTripletIndex > 0)
		{
			if (this._lastTripletIndex < 3)
			{
				this._octaveTriplet = this._octaveTriplet << 8 * (3 - this._lastTripletIndex);
			}
			
			_buffer[0] = BattleLogConst.Base64CharTable[this._octaveTriplet >> 18 & 63L];
			_buffer[1] = BattleLogConst.Base64CharTable[this._octaveTriplet >> 12 & 63L];
			_buffer[2] = this._lastTripletIndex >= 2 ? BattleLogConst.Base64CharTable[this._octaveTriplet >> 6 & 63L] : '=';
			_buffer[3] = this._lastTripletIndex == 3 ? BattleLogConst.Base64CharTable[this._octaveTriplet & 63L] : '=';
			
			this.BattleLogFileStream.Write(_buffer);
			
			// set default
			this._octaveTriplet = 0;
			this._lastTripletIndex = 0;
		}
	}
	
	/// <summary>
	/// Flushes the pending group and ends the line. Clearing the flag gives the next record a new
	/// random key start.
	/// </summary>
	private void WriteLine(string text, bool flushImmediately = true)
	{
		// カスタム追加 2014-11-09 書き込む先がない場合怒れるのでブレイク
		if (this.BattleLogFileStream == null)
		{
			return;
		}

		if (!string.IsNullOrEmpty(text))
		{
			this.Write(text);
		}
		
		try
		{
			// 残りのバッファを書き出す
			this.WriteBase64Buffer();
			
			this._xorIndexFootprintInitialized = false;
			
			this.BattleLogFileStream.WriteLine();
			
			if (flushImmediately)
			{
				this.BattleLogFileStream.Flush();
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
	
	/// <summary>
	/// The tag letter is encoded like any other text. Any value without its own case falls through
	/// to "I".
	/// </summary>
	private void WriteTag(LogTags tags)
	{
		switch (tags)
		{
		case LogTags.Action:
			this.Write("A");
			break;
		case LogTags.Error:
			this.Write("E");
			break;
		default:
		case LogTags.Info:
			this.Write("I");
			break;
		case LogTags.Object:
			this.Write("O");
			break;
		case LogTags.Log:
			this.Write("L");
			break;
		}
	}
	
	/// <summary>
	/// Stores the current trace under its string hash code, which callers can later pass to
	/// GetStackLog.
	/// </summary>
	public Int32 LogStack()
	{
		string stackTrace = Environment.StackTrace;

		// ハッシュ値とStackを辞書登録
		int stackHash = stackTrace.GetHashCode();
		this.stackHashDictionary[stackHash] = stackTrace;
		
		return stackHash;
	}
	
	public string GetStackLog(Int32 stackHash)
	{
		string stackLog = string.Empty;
		// TryGetValue sets stackLog to null when the hash is unknown.
		this.stackHashDictionary.TryGetValue(stackHash, out stackLog);
		return stackLog;
	}
	
	/// <summary>
	/// Nulling the stream makes later writes and repeated calls return early.
	/// </summary>
	public void FinishLog()
	{
		// カスタム追加 2014-11-09 書き込む先がない場合怒れるのでブレイク
		if (this.BattleLogFileStream == null)
		{
			return;
		}
		
		this.BattleLogFileStream.Flush();
		this.BattleLogFileStream.Close();
		this.BattleLogFileStream = null;
	}
}
