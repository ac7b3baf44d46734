/*
 * Represents a clip as a UTC start and end plus a rounded length in seconds, and formats it for
 * display and for the video system's time strings. Constructors and setters convert local input to
 * UTC and recompute TotalSeconds, which IsValid reads, so a zero or negative length marks the clip
 * invalid. TimePeriod is a separate throttle that reports true when a set number of seconds has
 * passed since its last true result.
 */
using System;

namespace Dranetia
{
	public class ClipTime
	{
		public const string VxTimeFormat = "yyyy-MM-ddTHH:mm:ss";
		public const string VxTimeFormatMsec = "yyyy-MM-ddTHH:mm:ss.fff";
		public const string DisplayTimeFormat = "MM/dd/yyyy HH:mm:ss";
		public const string LiveStart = "NOW";
		public const string LiveEnd = "INFINITE";

		public DateTime StartUTC;
		public DateTime EndUTC;
		public int TotalSeconds;

		public ClipTime()
		{
			Invalidate();
		}

		public ClipTime(DateTime start, DateTime end, bool isUTC)
		{
			StartUTC = start;
			EndUTC = end;
			ToUTC(isUTC);
			_ComputeSeconds();
		}

		public ClipTime(DateTime localTime)
		{
			StartUTC = localTime;
			EndUTC = localTime;
			// Start equals end, so TotalSeconds is 0 and IsValid is false for a clip made this
			// way.
			ToUTC(false);
			_ComputeSeconds();
		}

		public ClipTime(DateTime startDate, DateTime startTime, DateTime endDate, DateTime endTime, bool isUTC)
		{
			// Date parts come from one argument and hour, minute and second from another;
			// milliseconds are dropped.
			StartUTC = new DateTime(startDate.Year, startDate.Month,
				startDate.Day, startTime.Hour, startTime.Minute, startTime.Second);
			EndUTC = new DateTime(endDate.Year, endDate.Month,
				endDate.Day, endTime.Hour, endTime.Minute, endTime.Second);
			ToUTC(isUTC);
			_ComputeSeconds();
		}

		public static ClipTime Last2Minutes
		{
			get
			{
				var clip = new ClipTime();
				// The end sits one second before now and the start two minutes before that, giving
				// 120 seconds.
				clip.EndUTC = DateTime.Now.AddSeconds(-1).ToUniversalTime();
				clip.StartUTC = clip.EndUTC.AddMinutes(-2);
				clip._ComputeSeconds();
				return clip;
			}
		}

		public bool IsValid
		{
			get { return (TotalSeconds > 0); }
		}

		public void Invalidate()
		{
			TotalSeconds = 0;
		}

		public void LimitTo(ClipTime other)
		{
			// Comparisons are strict, so ranges that only touch invalidate. Example: 10:00-10:10
			// limited to 10:05-10:20 becomes 10:05-10:10, 300 seconds.
			if (StartUTC < other.EndUTC && other.StartUTC < EndUTC)
			{
				if (StartUTC < other.StartUTC)
					StartUTC = other.StartUTC;
				if (EndUTC > other.EndUTC)
					EndUTC = other.EndUTC;
				_ComputeSeconds();
			}
			else
				Invalidate();
		}

		void ToUTC(bool isUTC)
		{
			if (isUTC)
				return;
			StartUTC = StartUTC.ToUniversalTime();
			DateTime.SpecifyKind(StartUTC, DateTimeKind.Utc);
			EndUTC = EndUTC.ToUniversalTime();
			DateTime.SpecifyKind(EndUTC, DateTimeKind.Utc);
		}

		void _ComputeSeconds()
		{
			// Rounded to whole seconds: 120.6 s gives 121.
			TotalSeconds = (int)Math.Round((EndUTC - StartUTC).TotalSeconds);
		}

		public void SetStartTime(DateTime start, bool isUTC)
		{
			StartUTC = isUTC ? start : start.ToUniversalTime();
			_ComputeSeconds();
		}

		public int SecondsFromStart(DateTime timeUTC)
		{
			return (int)Math.Round((timeUTC - StartUTC).TotalSeconds);
		}

		public enum Position
		{
			Start = 0,
			Mid = 1,
			End = 2
		}

		public Position Where(DateTime timeUTC)
		{
			var t = SecondsFromStart(timeUTC);
			// Times at or before the start give Start, and times at or past the end give End.
			if (t <= 0)
				return Position.Start;
			if (t >= TotalSeconds)
				return Position.End;
			return Position.Mid;
		}

		public DateTime LocalStart
		{
			get { return StartUTC.ToLocalTime(); }
		}

		public DateTime LocalEnd
		{
			get { return EndUTC.ToLocalTime(); }
		}

		public string LocalTimeRange
		{
			get
			{
				return LocalStart.ToString(DisplayTimeFormat) + " -> " + LocalEnd.ToString(DisplayTimeFormat);
			}
		}

		public string FriendlyDurationString
		{
			get
			{
				double t = TotalSeconds;
				// Example: 5400 seconds becomes 90 minutes, which is over 60, so it shows as "1.5
				// hours".
				if (t <= 60)
					return t + " seconds";
				t /= 60;
				if (t <= 60)
					return string.Format("{0:0.#} minutes", t);
				t /= 60;
				if (t <= 24)
					return string.Format("{0:0.#} hours", t);
				t /= 24;
				return string.Format("{0:0.##} days", t);
			}
		}
		
		public string StandardDurationString
		{
			get
			{
				var start = StartUTC;
				var end = EndUTC;
				DateTime.SpecifyKind(start, DateTimeKind.Utc);
				DateTime.SpecifyKind(end, DateTimeKind.Utc);
				var span = end.Subtract(start);
				// Days, hours, minutes and seconds take two digits each: 90061 seconds gives
				// "01:01:01:01".
				return span.ToString("dd\\:hh\\:mm\\:ss");
			}
		}
		
		public string FriendlyClipInfo
		{
			get
			{
				return (LocalStart.ToString(DisplayTimeFormat) + " (" + FriendlyDurationString + ")");
			}
		}

		public static string VxLocalNow()
		{
			return DateTime.Now.ToLocalTime().ToString(VxTimeFormat);
		}
	}

	public class TimePeriod
	{
		private DateTime _lastCheck = DateTime.MinValue;
		private readonly double _periodSeconds;

		public TimePeriod(double periodSeconds)
		{
			_periodSeconds = periodSeconds;
		}

		public bool Expired
		{
			get
			{
				var now = DateTime.Now;
				// The first call returns true, since _lastCheck starts at DateTime.MinValue. The
				// timer restarts only on a true result, so with 0.4 s, calls at 0, 0.3 and 0.5 s
				// give true, false, true.
				if ((now - _lastCheck).TotalSeconds <= _periodSeconds)
					return false;
				_lastCheck = now;
				return true;
			}
		}

	}
}
