using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using VxSdkNet;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
    /// <summary>
    /// Plays one stream of a camera on a panel through a media control: live, or a clip from a
    /// position and at a speed.
    /// </summary>
    public class DranetiaViewer : IDisposable
    {
        private static readonly HashSet<int> StreamIds = new HashSet<int>();
        private static int _lastStreamId;

        private readonly Control _panel;
        private readonly DataSource _dataSource;
        private readonly DataInterface _dataInterface;
        private readonly int _streamId = Interlocked.Increment(ref _lastStreamId);
        private float _speed = 1;

        public MediaControl _mediaControl;

        /// <summary>
        /// The clip of the playback stream; null while the stream is live.
        /// </summary>
        public DranetiaClip _playingClip;

        public DranetiaViewer(Control panel, DataSource dataSource, DataInterface dataInterface)
        {
            _panel = panel;
            _dataSource = dataSource;
            _dataInterface = dataInterface;
        }

        /// <summary>
        /// Number of streams playing in this process, over all viewers.
        /// </summary>
        public static int TotalStreamIds
        {
            get { lock (StreamIds) return StreamIds.Count; }
        }

        /// <summary>
        /// Time of the last frame shown, in UTC.
        /// </summary>
        public DateTime LastUtcTimeStamp { get; set; }

        /// <summary>
        /// Set when the stream is stopped because its control was deactivated, not by the user;
        /// cleared when the stream starts again.
        /// </summary>
        public bool FromControlDeactivated { get; set; }

        public MediaControl.Modes StreamMode
        {
            get { return _mediaControl == null ? MediaControl.Modes.Stopped : _mediaControl.Mode; }
        }

        public bool InitializeMediaControl()
        {
            try
            {
                _mediaControl = new MediaControl(_dataInterface);
                return true;
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.VideoClient, ex);
                return false;
            }
        }

        public bool IsStreamStopped()
        {
            return StreamMode == MediaControl.Modes.Stopped;
        }

        /// <summary>
        /// A stream started from a clip stays a playback stream when paused or stopped.
        /// </summary>
        public bool IsStreamPlayback()
        {
            return _playingClip != null;
        }

        public void SetSpeed(float speed)
        {
            _speed = speed;
        }

        public float GetSpeed()
        {
            return _speed;
        }

        public void Play()
        {
            _mediaControl.Play(_speed);
            Started();
        }

        public void Pause()
        {
            _mediaControl.Pause();
        }

        public void Stop()
        {
            if (_mediaControl != null)
                _mediaControl.Stop();
            Stopped();
            _panel.Invalidate();
        }

        public void GoToLive()
        {
            _playingClip = null;
            _speed = 1;
            _mediaControl.GoToLive();
            Started();
        }

        /// <summary>
        /// Plays the clip from the given number of seconds after its start.
        /// </summary>
        public void Seek(DranetiaClip clip, int seconds)
        {
            _playingClip = clip;
            LastUtcTimeStamp = clip.TimeRange.StartUTC.AddSeconds(seconds);
            _mediaControl.Seek(LastUtcTimeStamp, _speed);
            Started();
        }

        public PtzController GetPTZController()
        {
            return _dataSource.PTZController;
        }

        private void Started()
        {
            FromControlDeactivated = false;
            lock (StreamIds)
                StreamIds.Add(_streamId);
        }

        private void Stopped()
        {
            lock (StreamIds)
                StreamIds.Remove(_streamId);
        }

        public void Dispose()
        {
            if (_mediaControl != null)
                _mediaControl.Dispose();
            _mediaControl = null;
            Stopped();
        }
    }
}
