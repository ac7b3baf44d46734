// Stand-in for the VideoXpert SDK: a system, its login, schedules, exports and event subscription.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace VxSdkNet
{
    public static class Results
    {
        public enum Value
        {
            Unreachable,
            Success,
            OK = Success,
            Ok = Success,
            GracePeriodActive,
            GraceLicense = GracePeriodActive,
            LicenseWarning = GracePeriodActive,
            NoLicense = GracePeriodActive,
            NoValue = GracePeriodActive,
            GracePeriodExpired,
            NotAuthorized,
            WrongPassword,
            WrongVersion
        }
    }

    public static class Filters
    {
        public enum Value { ClipFromCreationTime, ClipToCreationTime }
    }

    public delegate void SystemEventCallback(Event systemEvent);

    public class VXSystem : IDisposable
    {
        readonly string _address;
        readonly int _port;
        readonly string _integrationKey;
        string _id;
        HashSet<string> _situationTypes = new HashSet<string>();
        Timer _poll;
        int _seen;
        int _polling;

        public event SystemEventCallback SystemEvent;

        public VXSystem(string address, int port, bool useSsl, string integrationKey)
        {
            _address = address;
            _port = port;
            _integrationKey = integrationKey;
        }

        internal XElement Element => _id == null ? null : Store.System(Store.Read(), _id);

        internal string BaseUri => string.Format("http://{0}:{1}/", (string)Element?.Attribute("address") ?? _address, _port);

        public string Id => Element == null ? null : _id;

        public string Name => (string)Element?.Attribute("name");

        public DateTime GraceLicenseExpirationTime { get; private set; }

        // There is no licence: a good login runs under the grace period until the file's graceEnd.
        public Results.Value Login(string user, string password)
        {
            _id = null;
            var e = Store.System(_address, _port);
            if (e == null)
                return Results.Value.Unreachable;
            GraceLicenseExpirationTime = Store.Time(e.Attribute("graceEnd"));
            var u = e.Elements("User").FirstOrDefault(x => (string)x.Attribute("name") == user);
            if (u == null)
                return Results.Value.NotAuthorized;
            if ((string)u.Attribute("password") != password)
                return Results.Value.WrongPassword;
            if (DateTime.UtcNow > GraceLicenseExpirationTime)
                return Results.Value.GracePeriodExpired;
            _id = (string)e.Attribute("id");
            HttpService.Start(_port);
            return Results.Value.GracePeriodActive;
        }

        public Results.Value Refresh()
        {
            return Element != null ? Results.Value.Success : Results.Value.Unreachable;
        }

        public Device HostDevice
        {
            get
            {
                var e = Element;
                return e == null ? null : new Device(this, _id, "VideoXpert", Device.Types.Core, (string)e.Attribute("address"), (string)e.Attribute("version"));
            }
        }

        public List<DataSource> DataSources => GetDataSources(new Dictionary<Filters.Value, string>());

        // Data sources carry no creation time, so the clip filters do not narrow this list.
        public List<DataSource> GetDataSources(Dictionary<Filters.Value, string> filters)
        {
            var e = Element;
            return e == null ? new List<DataSource>() : e.Elements("DataSource").Select(d => new DataSource(this, d)).ToList();
        }

        internal Device DeviceById(string id)
        {
            var d = Element?.Elements("Device").FirstOrDefault(x => (string)x.Attribute("id") == id);
            return d == null ? null : new Device(this, id, (string)d.Attribute("model"), Store.Enum(d.Attribute("type"), Device.Types.CrossFireServer), (string)d.Attribute("ip"), (string)d.Attribute("version"));
        }

        public List<Situation> Situations
        {
            get
            {
                var e = Element;
                return e == null ? new List<Situation>() : e.Elements("Situation").Select(s => new Situation { Type = (string)s.Attribute("type"), Name = (string)s.Attribute("name") }).ToList();
            }
        }

        public List<Schedule> Schedules
        {
            get
            {
                var e = Element;
                return e == null ? new List<Schedule>() : e.Elements("Schedule").Select(s => new Schedule(this, s)).ToList();
            }
        }

        public Results.Value AddSchedule(NewSchedule schedule)
        {
            if (Element == null)
                return Results.Value.Unreachable;
            Change(s => s.Add(new XElement("Schedule",
                new XAttribute("id", Guid.NewGuid().ToString()),
                new XAttribute("name", schedule.Name ?? ""),
                new XAttribute("action", schedule.Action),
                new XAttribute("allDataSources", schedule.UseAllDataSources),
                schedule.ScheduleTriggers.Select(t => new XElement("Trigger", new XAttribute("framerate", t.Framerate))))));
            return Results.Value.Success;
        }

        // Deleting ends the manual recordings that the schedule had started on its linked sources.
        public Results.Value DeleteSchedule(Schedule schedule)
        {
            if (Element == null)
                return Results.Value.Unreachable;
            Change(s =>
            {
                var e = s.Elements("Schedule").FirstOrDefault(x => (string)x.Attribute("id") == schedule.Id);
                if (e == null)
                    return;
                if ((string)e.Attribute("action") == Schedule.Actions.Record.ToString())
                    foreach (var id in e.Elements("Link").Select(l => (string)l.Attribute("dataSource")))
                        foreach (var c in Store.DataSource(s, id)?.Elements("Clip") ?? Enumerable.Empty<XElement>())
                            if (c.Attribute("end") == null && (string)c.Attribute("type") == Clip.RecordingTypes.Manual.ToString())
                                c.SetAttributeValue("end", Store.Time(DateTime.UtcNow));
                e.Remove();
            });
            return Results.Value.Success;
        }

        // An export is made only over recorded video of known sources; it completes a few seconds later.
        public Export AddExport(NewExport export)
        {
            var e = Element;
            if (e == null || export == null || export.Clips.Count == 0)
                return null;
            foreach (var c in export.Clips)
            {
                var ds = Store.DataSource(e, c.DataSourceId);
                if (ds == null || c.EndTime <= c.StartTime || !new DataSource(this, ds).Clips.Any(r => r.StartTime < c.EndTime && r.EndTime > c.StartTime))
                    return null;
            }
            var x = new XElement("Export",
                new XAttribute("id", Guid.NewGuid().ToString()),
                new XAttribute("name", export.Name ?? ""),
                new XAttribute("format", export.Format),
                new XAttribute("created", Store.Time(DateTime.UtcNow)),
                export.Clips.Select(c => new XElement("Part",
                    new XAttribute("dataSource", c.DataSourceId),
                    new XAttribute("start", Store.Time(c.StartTime)),
                    new XAttribute("end", Store.Time(c.EndTime)))));
            Change(s => s.Add(x));
            return new Export(this, x);
        }

        internal void Change(Action<XElement> change)
        {
            var id = _id;
            Store.Write(doc =>
            {
                var s = Store.System(doc, id);
                if (s != null)
                    change(s);
            });
        }

        public Results.Value SubscribeToEventsByType(SystemEventCallback handler, List<Situation> situations)
        {
            var e = Element;
            if (e == null)
                return Results.Value.Unreachable;
            lock (this)
            {
                _situationTypes = new HashSet<string>(_situationTypes.Concat(situations.Select(s => s.Type)));
                SystemEvent += handler;
                if (_poll == null)
                {
                    _seen = e.Elements("Event").Count();
                    _poll = new Timer(Poll, null, 1000, 1000);
                }
            }
            return Results.Value.Success;
        }

        // Events appended to the file since the subscription reach the handlers of their situation type.
        void Poll(object state)
        {
            if (Interlocked.Exchange(ref _polling, 1) == 1)
                return;
            try
            {
                var e = Element;
                if (e == null)
                    return;
                var events = e.Elements("Event").ToList();
                var fresh = events.Skip(Math.Min(_seen, events.Count)).ToList();
                _seen = events.Count;
                foreach (var x in fresh)
                {
                    var ev = new Event(this, x);
                    if (!_situationTypes.Contains(ev.SituationType))
                        continue;
                    foreach (SystemEventCallback h in SystemEvent?.GetInvocationList() ?? new Delegate[0])
                    {
                        try { h(ev); }
                        catch (Exception) { }
                    }
                }
            }
            finally
            {
                _polling = 0;
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                _poll?.Dispose();
                _poll = null;
                SystemEvent = null;
            }
        }
    }

    public class Situation
    {
        public string Type { get; set; }
        public string Name { get; set; }
    }

    public class Event
    {
        public enum AckStates { Unacked, Resolved }

        internal Event(VXSystem system, XElement e)
        {
            Id = (string)e.Attribute("id");
            SituationType = (string)e.Attribute("situation") ?? "";
            Severity = (int?)e.Attribute("severity") ?? 1;
            AckState = Store.Enum(e.Attribute("ack"), AckStates.Unacked);
            Time = e.Attribute("time") == null ? DateTime.UtcNow : Store.Time(e.Attribute("time"));
            SourceDevice = system.DeviceById((string)e.Attribute("device"));
        }

        public string Id { get; }
        public string SituationType { get; }
        public int Severity { get; }
        public AckStates AckState { get; }
        public DateTime Time { get; }
        public Device SourceDevice { get; }
    }

    public class NewSchedule
    {
        public string Name { get; set; }
        public bool UseAllDataSources { get; set; }
        public Schedule.Actions Action { get; set; }
        public List<NewScheduleTrigger> ScheduleTriggers { get; } = new List<NewScheduleTrigger>();
    }

    public class NewScheduleTrigger
    {
        public Clip.RecordingFramerates Framerate { get; set; }
    }

    public class Schedule
    {
        public enum Actions { Record }

        readonly VXSystem _system;

        internal Schedule(VXSystem system, XElement e)
        {
            _system = system;
            Id = (string)e.Attribute("id");
            Name = (string)e.Attribute("name") ?? "";
            Action = Store.Enum(e.Attribute("action"), Actions.Record);
        }

        public string Id { get; }
        public string Name { get; }
        public Actions Action { get; }

        // A linked record schedule starts a manual recording (a clip with no end) on each source.
        public Results.Value Link(List<DataSource> dataSources)
        {
            if (_system.Element == null)
                return Results.Value.Unreachable;
            _system.Change(s =>
            {
                var e = s.Elements("Schedule").FirstOrDefault(x => (string)x.Attribute("id") == Id);
                if (e == null)
                    return;
                foreach (var ds in dataSources)
                {
                    if (!e.Elements("Link").Any(l => (string)l.Attribute("dataSource") == ds.Id))
                        e.Add(new XElement("Link", new XAttribute("dataSource", ds.Id)));
                    var d = Store.DataSource(s, ds.Id);
                    if (Action == Actions.Record && d != null && !d.Elements("Clip").Any(c => c.Attribute("end") == null && (string)c.Attribute("type") == Clip.RecordingTypes.Manual.ToString()))
                        d.Add(new XElement("Clip", new XAttribute("start", Store.Time(DateTime.UtcNow)), new XAttribute("type", Clip.RecordingTypes.Manual)));
                }
            });
            return Results.Value.Success;
        }
    }
}
