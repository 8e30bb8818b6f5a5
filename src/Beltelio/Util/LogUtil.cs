using UnityEngine;
using At.Pkgs.Logging;
using At.Pkgs.Logging.Rule;
using At.Pkgs.Logging.Sink;


namespace Beltelio.Util {
	/// <summary>
	/// ロギングにAtNetLoggingを拡張する
	/// </summary>
	public static class LogUtil {
		/// <summary>
		/// UnityのConsoleにAppendする
		/// </summary>
		private class UnityAppender : FormatAppender {
			/// <summary>
			/// Append
			/// </summary>
			/// <param name="entity">LogEntity</param>
			/// <param name="formatted">整形された文字列</param>
			protected override void Append(LogEntity entity, string formatted) {
				try {
					switch (entity.Level) {
					// FATAL and ERROR go to the error console, WARN to warnings, and every other
					// level to the normal log.
					case LogLevel.FATAL:
					case LogLevel.ERROR:
						Debug.LogError(formatted);
						break;
					case LogLevel.WARN:
						Debug.LogWarning(formatted);
						break;
					default:
						Debug.Log(formatted);
						break;
					}
				} catch {
					// Editor実行中にAppendTimeがアクセスできないエラーがあったので、このエラーをcatch
				}
			}
			
			/// <summary>
			/// Flush
			/// </summary>
			public override void Flush() {
			}
			
			/// <summary>
			/// Close
			/// </summary>
			public override void Close() {
			}
		}
		
		static LogManager _manager;
		
		/// <summary>
		/// Runs once before the first LogFor call, so every Log shares this one manager and
		/// appender.
		/// </summary>
		static LogUtil() {
			_manager = new LogManager();
			_manager.Appender = new UnityAppender();
			
			// "*" matches every logger name, so WARN is the threshold everywhere and INFO or DEBUG
			// entries are filtered out before Append.
			_manager.Update(new LogLevelResolver[]{
				LogLevelResolvers.LogMatches(LogMatchers.NameMatchesPattern("*"), LogLevel.WARN),
			});

		}

		/// <summary>
		/// 指定した名前のLogオブジェクトを返す
		/// </summary>
		/// <param name="name">登録名</param>
		public static Log LogFor(string name) {
			return _manager.LogFor(name);
		}

		/// <summary>
		/// 指定したオブジェクトのLogオブジェクトを返す
		/// </summary>
		/// <remarks>
		/// オブジェクトの型名を登録名にする
		/// </remarks>
		/// <param name="target">登録するオブジェクト</param> 
		public static Log LogFor(object target) {
			return _manager.LogFor(target);
		}
	}
	
}
