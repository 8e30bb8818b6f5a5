/*
 * On-screen log viewer. Log writes to the Unity console and appends a color-tagged line to a
 * locked list. A threaded log hook registered in Init sends exceptions through Log as errors. The
 * label shows up to LogLineCountMax lines starting at startLine, and OnClickNext and OnClickPrev
 * move that window. Awake records its thread so that Log refreshes the label only on that thread.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Beltelio;

/**
 * Logデバッグ画面のページ。
 * 
 */
public class LogDebugScreenPage : Singleton<LogDebugScreenPage> {
	
	// 表示する文字列の数の程よい固定値
	private const int LogLineCountMax = 30;
	/// <summary>
	/// This is the limit on the running total of line length times 8 within one displayed window.
	/// Lines beyond it are replaced by a marker.
	/// </summary>
	private const int MAX_CHAR_VERTICES_COUNT = 32768;

	public enum DebugLevel {
		Debug,
		Warning,
		Error
	}


	[SerializeField] private UILabel logLabel;

	private List<string> logLineList = new List<string>();

	
	private int startLine = 0;
	/// <summary>
	/// Set once Next reaches the end. Further Next clicks then advance one line at a time instead
	/// of a page, until Prev resets it.
	/// </summary>
	private bool decreaseStartRange = false;

	

	#region Unity Events.

	private static System.Object _mainThread = null;

	public override void Awake() {
		_mainThread = Thread.CurrentThread;
		base.Awake();
	}

	public override void Init() {
		base.Init();
		
		// The threaded event fires on whichever thread logged, which is why Log checks
		// isMainThreadNow before touching the label.
		Application.logMessageReceivedThreaded += LogCallbackHandler;
	}
	#endregion


	public static bool isMainThreadNow{
		get { return Thread.CurrentThread.Equals(_mainThread); }
	}

	private void LogCallbackHandler(string condition, string stackTrace, LogType type)
	{
		// 例外発生時はBattleLoggerと画面にログを出す。
		if(type == LogType.Exception && condition != null && stackTrace != null)
		{
			var reason = condition + "\n" + stackTrace;
			BattleLogger.WriteLog(reason);
			Log(reason, DebugLevel.Error);
		}
	}

	public void OnClickNext() {
		if (decreaseStartRange) {
			startLine += 1;
			// Stepping one line stops at the last line: with 40 lines, startLine stays at 39.
			startLine = (startLine >= logLineList.Count) ? logLineList.Count - 1 : startLine;
			startLine = (startLine < 0) ? 0 : startLine;
			UpdateDisplay();
		} else {
			startLine += LogLineCountMax;
			if (startLine >= logLineList.Count) {
				startLine = logLineList.Count - LogLineCountMax;
				startLine = (startLine < 0) ? 0 : startLine;
				decreaseStartRange = true;
			}
			UpdateDisplay();
		}
	}

	public void OnClickPrev() {
		decreaseStartRange = false;

		// Paging back clamps at 0 and returns Next to whole-page steps.
		startLine -= LogLineCountMax;
		if (startLine < 0)
			startLine = 0;

		UpdateDisplay();
	}


	// ログを表示する
	public void Log(string message, DebugLevel debugLevel){
		if(Config.isDebug){
			string setMessage = "{0}";
	
			if(debugLevel == DebugLevel.Warning){
				setMessage = "[FFFF00]{0}[-]";
				Debug.LogWarning(message);
			}else if(debugLevel == DebugLevel.Error){
				setMessage = "[FF0000]{0}[-]";
				Debug.LogError(message);
			}else{
				Debug.Log(message);
			}
			
			// Lines are added only while Config.isDebug is set, so when it is not set, exceptions
			// reach BattleLogger but not this list.
			AddLogLine(string.Format(setMessage, message));
			
			// The label may only be set on the main thread; other threads' lines appear on the next refresh.
			if (isMainThreadNow) UpdateDisplay();
		}
	}

	public string GetScreenLog(){
		StringBuilder sb = new StringBuilder();

		lock (logLineList) for(var i = 0; i < logLineList.Count; i++){
			sb.Append(logLineList[i]);
			sb.Append("\n");
		}

		return sb.ToString();
	}

	private void AddLogLine(string message){
		lock (logLineList) logLineList.Add(message);
	}

	private void UpdateDisplay(){
		// 表示する文字列を作る。
		StringBuilder output = new StringBuilder();
		int charCount = 0;

		// The lock keeps other threads from adding lines while the window is read.
		lock (logLineList) for(var i = startLine; i < Mathf.Min(logLineList.Count, (startLine + LogLineCountMax)); i++){
			// charCount only grows, so once the limit is passed every later line in the window
			// prints as the marker.
			charCount += logLineList[i].Length * 4 * 2 ;
			if (charCount < MAX_CHAR_VERTICES_COUNT) {
				output.AppendLine(logLineList[i]);
			}else{
				output.AppendLine("*TL*");
			}
		}
		
		// 文字列を切り替える
		logLabel.text = output.ToString();
	}

	/**
	 * クリアするところ。
	 */
	public void Clear(){
		// Clears the label and the list but leaves startLine and decreaseStartRange unchanged.
		logLabel.text = string.Empty;
		lock (logLineList) logLineList.Clear();
	}
}
