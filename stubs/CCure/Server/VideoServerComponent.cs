// Stand-in for the C-CURE 9000 video server component framework (the host is not available here).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.VideoObjects;

namespace SoftwareHouse.CrossFire.Server.VideoServerComponent
{
    public enum JournalLogNetVideoActivityCode
    {
        NetvideoServerOnline = 1,
        NetvideoServerOffline,
        NetvideoCameraAlarm,
        NetvideoCameraLocalMotionDetectionAlarmMotionStarted,
        NetvideoCameraLocalMotionDetectionAlarmMotionEnded,
        NetvideoCameraLocalAlarmInput1Active,
        NetvideoCameraLocalAlarmInput1Inactive,
        NetvideoCameraLocalAlarmInput2Active,
        NetvideoCameraLocalAlarmInput2Inactive,
        NetvideoVideoLossStarted,
        NetvideoVideoLossEnded
    }

    public abstract class VideoServerComponent
    {
        protected VideoObjectProcessor VideoPorcessor { get; set; }

        public virtual void Connect()
        {
            VideoPorcessor.Start();
        }

        public virtual void Shutdown()
        {
            VideoPorcessor?.Shutdown();
        }

        public abstract string WindowsSerivceName { get; }

        public virtual bool RunAsWindowsSerivce { get { return true; } }

        public virtual bool SupportMultipleInstance { get { return false; } }
    }

    // Polls the servers of its type and carries out the host's requests for their cameras
    // (record N, endrecord N, preset N P, pattern N P by camera number; timesync).
    public abstract class VideoObjectProcessor
    {
        readonly Type _serverType;
        readonly Type _cameraType;
        readonly Dictionary<int, DateTime> _due = new Dictionary<int, DateTime>();
        Timer _pollTimer;
        int _polling;

        protected VideoObjectProcessor(Type serverType, Type cameraType)
        {
            _serverType = serverType;
            _cameraType = cameraType;
        }

        public virtual void Start()
        {
            HostRequests.Subscribe(OnRequest);
            _pollTimer = new Timer(Poll, null, 0, 1000);
        }

        public virtual void Shutdown()
        {
            HostRequests.Unsubscribe(OnRequest);
            _pollTimer?.Dispose();
            _pollTimer = null;
        }

        IEnumerable<VideoServer> Servers
        {
            get { return ((IEnumerable<object>)ClientServerConnection.Instance.FindCollection(_serverType, null, null)).Cast<VideoServer>().Where(s => !s.Template && s.Enabled); }
        }

        // Each server is polled when its PollPeriod has passed; the answer is stored in Online.
        void Poll(object state)
        {
            if (Interlocked.Exchange(ref _polling, 1) == 1)
                return;
            try
            {
                foreach (var server in Servers)
                {
                    DateTime due;
                    if (_due.TryGetValue(server.ObjectID, out due) && DateTime.UtcNow < due)
                        continue;
                    _due[server.ObjectID] = DateTime.UtcNow.AddSeconds(server.PollPeriod);
                    var online = DoServerPoll(server);
                    if (online != server.Online)
                        ClientServerConnection.Instance.UpdateObject(server.ObjectKey, new[] { "Online" }, new object[] { online });
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Poll failed: " + ex.Message);
            }
            finally
            {
                _polling = 0;
            }
        }

        void OnRequest(string[] request)
        {
            if (request[0] == "timesync")
            {
                foreach (var each in Servers)
                    DoServerTimeSync(each);
                return;
            }
            if (request[0] != "record" && request[0] != "endrecord" && request[0] != "preset" && request[0] != "pattern")
                return;
            var camera = ((IEnumerable<object>)ClientServerConnection.Instance.FindCollection(_cameraType, "Number = ?", new object[] { int.Parse(request[1]) })).Cast<VideoCamera>().FirstOrDefault();
            var server = camera == null ? null : ClientServerConnection.Instance.FindObject(_serverType, camera.ServerID) as VideoServer;
            if (server == null)
            {
                HostFiles.Journal("No camera " + request[1] + " for request: " + string.Join(" ", request));
                return;
            }
            switch (request[0])
            {
                case "record":
                    DoCameraRecord(camera, server, 0, 0);
                    break;
                case "endrecord":
                    DoEndCameraRecord(camera);
                    break;
                case "preset":
                    camera.CurrentPreset = int.Parse(request[2]);
                    HostFiles.Journal(Text(camera) + ": preset " + camera.CurrentPreset + " requested");
                    DoCameraPreset(server, camera);
                    break;
                case "pattern":
                    camera.CurrentPattern = int.Parse(request[2]);
                    HostFiles.Journal(Text(camera) + ": pattern " + camera.CurrentPattern + " requested");
                    DoCameraPattern(server, camera);
                    break;
            }
        }

        static string Text(VideoServer server)
        {
            return string.Format("Video server '{0}' (ID {1})", server.Name, server.ObjectID);
        }

        static string Text(VideoCamera camera)
        {
            return string.Format("Camera {0} '{1}' (ID {2})", camera.Number, camera.Name, camera.ObjectID);
        }

        protected abstract bool DoServerPoll(VideoServer server);

        protected virtual void DoServerTimeSync(VideoServer server)
        {
            HostFiles.Journal(Text(server) + ": time synchronized");
        }

        protected virtual void DoCameraRecord(VideoCamera camera, VideoServer server, int postAlarmTime, int preAlarmTime)
        {
            HostFiles.Journal(Text(camera) + ": recording started");
        }

        protected virtual bool DoEndCameraRecord(VideoCamera camera)
        {
            HostFiles.Journal(Text(camera) + ": recording ended");
            return true;
        }

        protected virtual void DoCameraPreset(VideoServer server, VideoCamera camera)
        {
        }

        protected virtual void DoCameraPattern(VideoServer server, VideoCamera camera)
        {
        }

        protected void WriteServerCommStatusToJournal(VideoServer server, JournalLogNetVideoActivityCode code)
        {
            HostFiles.Journal(Text(server) + ": " + code);
        }

        protected void WriteToCameraOverrideAlarmJournalLog(VideoCamera camera, string message, int code, string description)
        {
            HostFiles.Journal(string.Format("{0}: {1} ({2}) {3}", Text(camera), message, code, description).TrimEnd());
        }
    }
}
