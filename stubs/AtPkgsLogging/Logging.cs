// Stand-in for the At.Pkgs logging library: a LogManager hands out named Logs; a message passes
// when its level is at or above the level that the first matching rule gives its log's name,
// and goes to the manager's appender.
using System;
using System.Collections.Generic;
using At.Pkgs.Logging.Rule;
using At.Pkgs.Logging.Sink;

namespace At.Pkgs.Logging
{
	public enum LogLevel { TRACE, DEBUG, NOTICE, INFO, WARN, ERROR, FATAL }

	public class LogEntity
	{
		public DateTime AppendTime { get; set; }
		public string Name { get; set; }
		public LogLevel Level { get; set; }
		public object Message { get; set; }
	}

	public class LogManager
	{
		readonly Dictionary<string, Log> logs = new Dictionary<string, Log>();
		LogLevelResolver[] resolvers = new LogLevelResolver[0];

		public Appender Appender { get; set; }

		public void Update(LogLevelResolver[] resolvers)
		{
			this.resolvers = resolvers;
			foreach (var log in logs.Values) log.Level = Resolve(log.Name);
		}

		LogLevel Resolve(string name)
		{
			foreach (var resolver in resolvers)
			{
				LogLevel? level = resolver(name);
				if (level.HasValue) return level.Value;
			}
			return LogLevel.INFO;
		}

		public Log LogFor(string name)
		{
			Log log;
			if (!logs.TryGetValue(name, out log))
			{
				log = new Log(this, name) { Level = Resolve(name) };
				logs[name] = log;
			}
			return log;
		}

		public Log LogFor(object target)
		{
			return LogFor(target is Type ? ((Type)target).FullName : target.GetType().FullName);
		}

		internal void Append(LogEntity entity)
		{
			if (Appender != null) Appender.Append(entity);
		}
	}

	public class Log
	{
		readonly LogManager manager;

		internal Log(LogManager manager, string name)
		{
			this.manager = manager;
			Name = name;
		}

		public string Name { get; private set; }
		public LogLevel Level { get; internal set; }

		public bool IsEnabled(LogLevel level) { return level >= Level; }

		public void Append(LogLevel level, object message)
		{
			if (!IsEnabled(level)) return;
			manager.Append(new LogEntity { AppendTime = DateTime.Now, Name = Name, Level = level, Message = message });
		}

		public void Trace(object message) { Append(LogLevel.TRACE, message); }
		public void Debug(object message) { Append(LogLevel.DEBUG, message); }
		public void Notice(object message) { Append(LogLevel.NOTICE, message); }
		public void Info(object message) { Append(LogLevel.INFO, message); }
		public void Warn(object message) { Append(LogLevel.WARN, message); }
		public void Error(object message) { Append(LogLevel.ERROR, message); }
		public void Fatal(object message) { Append(LogLevel.FATAL, message); }
	}
}

namespace At.Pkgs.Logging.Rule
{
	/// <summary>Gives the level of a log name, or null when the rule does not apply.</summary>
	public delegate LogLevel? LogLevelResolver(string name);

	public static class LogLevelResolvers
	{
		public static LogLevelResolver LogMatches(Func<string, bool> matcher, LogLevel level)
		{
			return name => matcher(name) ? level : (LogLevel?)null;
		}
	}

	public static class LogMatchers
	{
		/// <summary>"*" stands for any run of characters, e.g. "Beltelio.*".</summary>
		public static Func<string, bool> NameMatchesPattern(string pattern)
		{
			var regex = new System.Text.RegularExpressions.Regex(
				"^" + System.Text.RegularExpressions.Regex.Escape(pattern).Replace("\\*", ".*") + "$");
			return name => regex.IsMatch(name);
		}
	}
}

namespace At.Pkgs.Logging.Sink
{
	public abstract class Appender
	{
		public abstract void Append(LogEntity entity);
		public abstract void Flush();
		public abstract void Close();
	}

	/// <summary>Formats an entry as "time LEVEL name: message" and hands the text on.</summary>
	public abstract class FormatAppender : Appender
	{
		public override void Append(LogEntity entity)
		{
			Append(entity, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3}",
				entity.AppendTime, entity.Level, entity.Name, entity.Message));
		}

		protected abstract void Append(LogEntity entity, string formatted);
	}
}
