/*
 * Writes timestamped log messages to a size-capped file and also to the standard Trace output.
 * Log.Start creates one DranetiaLogSource whose level and file size come from registry settings.
 * That source attaches a DranetiaLogFileListener, which writes to a file in the logging directory
 * and empties it once it reaches the cap. Log.Message sends every message to the source, then also
 * to Trace.WriteLine when LORMEZASwitch admits the event type.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Dranetia
{
	class DranetiaLogFileListener : TraceListener
	{
		private FileStream _fStream;
		private readonly int _maxLogFileBytes;

		public DranetiaLogFileListener(string fileName, int maxLogFileBytes)
		{
			try
			{
				_maxLogFileBytes = maxLogFileBytes;
				const string logDirDeflt = @"\Dranetia\SofwareHouse\Logging";
				var logDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + logDirDeflt;
				// The LoggingDir registry value overrides the default folder under common
				// application data.
				var logDirPath = SDKConfiguration.GetString("LoggingDir", logDir);
				Directory.CreateDirectory(logDirPath);
				var logPath = Path.Combine(logDirPath, fileName);
				// ReadWrite sharing lets other processes read or write the file while it is open
				// here. Not Append, so that CheckFileLength can truncate what the file held before.
				_fStream = new FileStream(logPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
				// Seeking to the end makes new entries follow earlier content instead of
				// overwriting it from the start.
				_fStream.Seek(0, SeekOrigin.End);
			}
			catch (Exception ex)
			{
				// If opening fails, _fStream stays null and every later Write, Flush and Close
				// returns without doing anything.
				Utils.DisplayError("Cannot open log file:\n" + ex.Message);
			}
		}

		private void CheckFileLength()
		{
			// If file size exceeded the limit just start over
			if (_fStream.Length < _maxLogFileBytes)
				return;
			// Truncates rather than rotating, so all earlier entries are lost when the cap is
			// reached.
			_fStream.SetLength(0);
		}

		public override void Close()
		{
			base.Close();
			if (_fStream == null)
				return;
			lock (_fStream)
			{
				_fStream.Close();
			}
		}

		public override void Flush()
		{
			base.Flush();
			if (_fStream == null)
				return;
			lock (_fStream)
			{
				_fStream.Flush();
			}
		}

		public override void Write(string message)
		{
			if (_fStream == null)
				return;
			lock (_fStream)
			{
				try
				{
					CheckFileLength();
					// ASCII encoding writes any non-ASCII character as '?'.
					var buf = Encoding.ASCII.GetBytes(message);
					_fStream.Write(buf, 0, buf.Length);
					_fStream.Flush();
				}
				catch (Exception)
				{
					// After a write failure the stream is dropped, and all later messages to this
					// listener are discarded.
					_fStream.Dispose();
					_fStream = null;
				}
			}
		}

		public override void WriteLine(string message)
		{
			// Lines end with CR LF.
			Write(message + "\r\n");
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (_fStream != null)
				lock (_fStream)
					_fStream.Dispose();
		}
	}

	public class DranetiaLogSource : TraceSource
	{
		public DranetiaLogSource(bool serverLog)
			: base(serverLog ? "SWHs" : "SWHc", GetSourceLevels())
		{
			// When the level is Off no listener is attached, so nothing reaches the file.
			if (Switch.Level == SourceLevels.Off)
				return;
			// Get max log file size in Megabytes
			var maxLogFileSizeMb = SDKConfiguration.GetInt("MaxLogSize", 50);
			// Disable log if size is zero or less
			if (maxLogFileSizeMb <= 0)
				return;
			// Sizes above 50 MB are capped at 50.
			if (maxLogFileSizeMb > 50)
				maxLogFileSizeMb = 50;
			// Example: 20 MB gives 20 * 1024 * 1024 = 20971520 bytes, and the cap of 50 gives
			// 52428800.
			var maxLogFileBytes = maxLogFileSizeMb * 1024 * 1024;
			Listeners.Add(new DranetiaLogFileListener(serverLog ? "LORMEZA Server.log" : "LORMEZA Client.log", maxLogFileBytes));
		}

		private static SourceLevels GetSourceLevels()
		{
			// LogMaskBits 1 to 4 select Error, Warning, Information or Verbose; 0, a missing value
			// or any other number turns the source Off.
			var mask = SDKConfiguration.GetInt("LogMaskBits", 0);
			if (mask == 1)
				return SourceLevels.Error;
			if (mask == 2)
				return SourceLevels.Warning;
			if (mask == 3)
				return SourceLevels.Information;
			if (mask == 4)
				return SourceLevels.Verbose;
			return SourceLevels.Off;
		}
	}

	public static class Log
	{
		public enum Category
		{
			/// <summary>
			/// Each category is one bit and is passed to TraceEvent as the event id.
			/// </summary>
			General = 0x01,
			Video = 0x02,
			Events = 0x04,
			Ptz = 0x08,
			Server = 0x10,
			Debug = 0x20,
			Error = 0x40,
			EventHandling = 0x80,
			Generic = 0x100,
			Import = 0x200,
			Initialization = 0x400,
			Manual = 0x800,
			Operator = 0x1000,
			VideoClient = 0x2000
		}

		static readonly object Sync = new object();
		public static TraceSwitch LORMEZASwitch;
		static DranetiaLogSource _dranetiaLogSource;

		public static void Start(bool serverLog, TraceSwitch lormezaSwitch)
		{
			lock (Sync)
			{
				// Only the first Start takes effect; later calls keep the first switch and log
				// source.
				if (_dranetiaLogSource == null)
				{
					LORMEZASwitch = lormezaSwitch;
					_dranetiaLogSource = new DranetiaLogSource(serverLog);
				}
			}
		}

		public static void Message(TraceEventType type, Category category, string format, params object[] args)
		{
			// The timestamp is in UTC with milliseconds, in year-month-day order.
			string msg = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff") + ": " + string.Format(format, args);
			// Start must run before any message, because _dranetiaLogSource is null until then.
			_dranetiaLogSource.TraceEvent(type, (int)category, msg);
			if (LORMEZASwitch == null)
				return;
			// TraceEventType values grow as severity falls (Error 2, Warning 4, Information 8,
			// Verbose 16), so a greater value is less severe; with the switch at Warning, an
			// Information event (8 > 4) is not written.
			switch (LORMEZASwitch.Level)
			{
				case TraceLevel.Error:
					if (type > TraceEventType.Error)
						return;
					break;
				case TraceLevel.Warning:
					if (type > TraceEventType.Warning)
						return;
					break;
				case TraceLevel.Info:
					if (type > TraceEventType.Information)
						return;
					break;
				case TraceLevel.Verbose:
					if (type > TraceEventType.Verbose)
						return;
					break;
				case TraceLevel.Off:
					return;
			}
			// Reached for each event the switch level admits; all five TraceLevel values are
			// handled above.
			Trace.WriteLine(msg);
		}

		public static void Info(Category category, string format, params object[] args)
		{
			Message(TraceEventType.Information, category, format, args);
		}

		public static void Error(Category category, string format, params object[] args)
		{
			Message(TraceEventType.Error, category, format, args);
		}

		public static void Warning(Category category, string format, params object[] args)
		{
			Message(TraceEventType.Warning, category, format, args);
		}

		public static void Verbose(Category category, string format, params object[] args)
		{
			Message(TraceEventType.Verbose, category, format, args);
		}

		public static void Exception(Category category, Exception ex)
		{
			// Only the exception message is logged, not its type or stack trace.
			Error(category, "{0}", ex.Message);
		}
	}
}
