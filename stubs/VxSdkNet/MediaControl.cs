// Stand-in for the VideoXpert SDK media control: a renderer, so this one draws nothing and keeps only the stream's clock.
using System;
using System.Diagnostics;
using System.Threading;

namespace VxSdkNet
{
    public class MediaEvent
    {
        public DateTime Timestamp { get; internal set; }
    }

    public class MediaControl : IDisposable
    {
        public enum Modes { Stopped, Live, Playback }

        public delegate void TimestampEventCallback(MediaEvent mediaEvent);

        // Raised about once a second with the stream's time while it is not stopped.
        public event TimestampEventCallback TimestampEvent;

        readonly object _gate = new object();
        readonly Stopwatch _watch = new Stopwatch();
        DateTime _base;
        Timer _timer;

        public MediaControl(DataInterface dataInterface)
        {
            if (dataInterface == null)
                throw new ArgumentNullException(nameof(dataInterface));
            DataInterface = dataInterface;
            Speed = 1;
            _timer = new Timer(Tick, null, 1000, 1000);
        }

        public DataInterface DataInterface { get; }
        public Modes Mode { get; private set; }

        // Playback speed, negative in reverse; 0 while paused.
        public float Speed { get; private set; }

        public DateTime CurrentTime
        {
            get
            {
                lock (_gate)
                {
                    switch (Mode)
                    {
                        case Modes.Live: return DateTime.UtcNow;
                        case Modes.Playback: return _base.AddSeconds(_watch.Elapsed.TotalSeconds * Speed);
                        default: return _base;
                    }
                }
            }
        }

        void SetClock(DateTime utc)
        {
            _base = utc;
            _watch.Restart();
        }

        public bool GoToLive()
        {
            lock (_gate)
            {
                Mode = Modes.Live;
                Speed = 1;
            }
            return true;
        }

        public bool Seek(DateTime time, float speed)
        {
            lock (_gate)
            {
                SetClock(time.ToUniversalTime());
                Mode = Modes.Playback;
                Speed = speed;
            }
            return true;
        }

        // From a stopped live stream Play goes live again; otherwise it plays on from the current time at the speed.
        public bool Play(float speed)
        {
            lock (_gate)
            {
                if (Mode == Modes.Stopped && _base == default(DateTime))
                    return GoToLive();
                if (Mode == Modes.Live && speed == 1)
                    return true;
                SetClock(CurrentTime);
                Mode = Modes.Playback;
                Speed = speed;
            }
            return true;
        }

        public void Pause()
        {
            lock (_gate)
            {
                if (Mode == Modes.Stopped)
                    return;
                SetClock(CurrentTime);
                Mode = Modes.Playback;
                Speed = 0;
            }
        }

        public void Stop()
        {
            lock (_gate)
            {
                SetClock(Mode == Modes.Playback ? CurrentTime : default(DateTime));
                Mode = Modes.Stopped;
            }
        }

        void Tick(object state)
        {
            if (Mode == Modes.Stopped)
                return;
            var e = new MediaEvent { Timestamp = CurrentTime };
            try
            {
                TimestampEvent?.Invoke(e);
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            lock (_gate)
            {
                _timer?.Dispose();
                _timer = null;
                Mode = Modes.Stopped;
                TimestampEvent = null;
            }
        }
    }
}
