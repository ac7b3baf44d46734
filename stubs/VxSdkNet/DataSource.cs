// Stand-in for the VideoXpert SDK: data sources (cameras), their devices, streams, clips and PTZ.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace VxSdkNet
{
    public class DataSource
    {
        public enum Types { Camera, Device = Camera }

        public enum States { Online, Available = Online, VideoAvailable = Online, Offline }

        internal readonly VXSystem System;

        internal DataSource(VXSystem system, XElement e)
        {
            System = system;
            Id = (string)e.Attribute("id");
            Name = (string)e.Attribute("name") ?? "";
            Number = (int?)e.Attribute("number") ?? 0;
            Ip = (string)e.Attribute("ip") ?? "";
            State = Store.Enum(e.Attribute("state"), States.Offline);
            IsPTZ = (bool?)e.Attribute("ptz") ?? false;
            HostDevice = system.DeviceById((string)e.Attribute("device"));
            DataInterfaces = e.Elements("DataInterface").Select(i => new DataInterface(i)).ToList();
        }

        public string Id { get; }
        public string Name { get; }
        public int Number { get; }
        public string Ip { get; }
        public States State { get; }
        public bool IsPTZ { get; }
        public Types Type => Types.Camera;
        public Device HostDevice { get; }
        public List<DataInterface> DataInterfaces { get; }

        public string SnapshotUri => System.BaseUri + "snapshot/" + Uri.EscapeDataString(Id);

        public PtzController PTZController => IsPTZ ? new PtzController(this) : null;

        internal XElement Element => Store.DataSource(System.Element, Id);

        public List<Clip> Clips => GetClips(new Dictionary<Filters.Value, string>());

        // The creation-time filters keep the clips that overlap the range from..to.
        public List<Clip> GetClips(Dictionary<Filters.Value, string> filters)
        {
            var from = DateTime.MinValue;
            var to = DateTime.MaxValue;
            string v;
            if (filters.TryGetValue(Filters.Value.ClipFromCreationTime, out v))
                from = DateTime.Parse(v, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            if (filters.TryGetValue(Filters.Value.ClipToCreationTime, out v))
                to = DateTime.Parse(v, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            return (Element?.Elements("Clip") ?? Enumerable.Empty<XElement>())
                .Select(c => new Clip(this, c))
                .Where(c => c.EndTime >= from && c.StartTime <= to)
                .OrderBy(c => c.StartTime)
                .ToList();
        }
    }

    public class Device
    {
        public enum Types { Core, CrossFireServer }

        readonly VXSystem _system;

        internal Device(VXSystem system, string id, string model, Types type, string ip, string version)
        {
            _system = system;
            Id = id;
            Model = model;
            Type = type;
            Ip = ip;
            Version = version;
        }

        public string Id { get; }
        public string Model { get; }
        public Types Type { get; }
        public string Ip { get; }
        public string Version { get; }

        public List<DataSource> DataSources => _system.DataSources.Where(d => d.HostDevice?.Id == Id).ToList();
    }

    public class DataInterface
    {
        public enum StreamProtocols { RtspRtp, MjpegPull }

        // Numbered as the camera editor's format names: Unknown, H264, H265, Mpeg4, Jpeg, G711.
        public enum StreamFormats { Unknown, H264, H265, Mpeg4, Jpeg, G711 }

        internal DataInterface(XElement e)
        {
            DataEncodingId = (string)e.Attribute("encoding") ?? "primary";
            SupportsMulticast = (bool?)e.Attribute("multicast") ?? false;
            Protocol = Store.Enum(e.Attribute("protocol"), StreamProtocols.RtspRtp);
            XResolution = (int?)e.Attribute("width") ?? 0;
            YResolution = (int?)e.Attribute("height") ?? 0;
            Framerate = (float?)e.Attribute("framerate") ?? 0;
            Format = Store.Enum(e.Attribute("format"), StreamFormats.Unknown);
        }

        public string DataEncodingId { get; }
        public bool SupportsMulticast { get; }
        public StreamProtocols Protocol { get; }
        public int XResolution { get; }
        public int YResolution { get; }
        public float Framerate { get; }
        public StreamFormats Format { get; }
    }

    public class Clip
    {
        public enum RecordingTypes { Continuous, Motion, Alarm, Manual }

        public enum RecordingFramerates { HighFramerate }

        readonly DataSource _source;

        // A clip with no end is still recording: it reaches up to now.
        internal Clip(DataSource source, XElement e)
        {
            _source = source;
            StartTime = Store.Time(e.Attribute("start"));
            EndTime = e.Attribute("end") == null ? DateTime.UtcNow : Store.Time(e.Attribute("end"));
            EventType = Store.Enum(e.Attribute("type"), RecordingTypes.Continuous);
        }

        public DateTime StartTime { get; }
        public DateTime EndTime { get; }
        public RecordingTypes EventType { get; }

        public string GetSnapshotEndpoint(SnapshotFilter filter)
        {
            return string.Format("{0}clips/{1}/snapshot?start={2}&end={3}", _source.System.BaseUri, Uri.EscapeDataString(_source.Id), Store.Time(filter.StartTime), Store.Time(filter.EndTime));
        }
    }

    public class SnapshotFilter
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }

    public class Preset
    {
        public string Name { get; internal set; }
    }

    public class Pattern
    {
        public string Name { get; internal set; }
    }

    // Moves and triggers are written to the source's ptzAction attribute in the systems file.
    public class PtzController
    {
        public enum ZoomDirections { Unknown, None, In, Out }

        readonly DataSource _source;

        internal PtzController(DataSource source)
        {
            _source = source;
        }

        public List<Preset> Presets => (_source.Element?.Elements("Preset") ?? Enumerable.Empty<XElement>()).Select(p => new Preset { Name = (string)p.Attribute("name") }).ToList();

        public List<Pattern> Patterns => (_source.Element?.Elements("Pattern") ?? Enumerable.Empty<XElement>()).Select(p => new Pattern { Name = (string)p.Attribute("name") }).ToList();

        public Results.Value ContinuousMove(int pan, int tilt, ZoomDirections zoom)
        {
            return Record(string.Format("ContinuousMove {0} {1} {2}", pan, tilt, zoom));
        }

        public Results.Value Stop()
        {
            return Record("Stop");
        }

        public Results.Value TriggerPreset(Preset preset)
        {
            if (preset == null)
                throw new ArgumentNullException(nameof(preset));
            return Record("TriggerPreset " + preset.Name);
        }

        public Results.Value TriggerPattern(Pattern pattern)
        {
            if (pattern == null)
                throw new ArgumentNullException(nameof(pattern));
            return Record("TriggerPattern " + pattern.Name);
        }

        Results.Value Record(string action)
        {
            if (_source.Element == null)
                return Results.Value.Unreachable;
            _source.System.Change(s => Store.DataSource(s, _source.Id)?.SetAttributeValue("ptzAction", action));
            return Results.Value.Success;
        }
    }
}
