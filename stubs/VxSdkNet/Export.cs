// Stand-in for the VideoXpert SDK: exports made on the system and downloaded from its address.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace VxSdkNet
{
    public class NewExport
    {
        public string Name { get; set; }
        public Export.Formats Format { get; set; }
        public List<NewExportClip> Clips { get; } = new List<NewExportClip>();
    }

    public class NewExportClip
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string DataSourceId { get; set; }
    }

    // The system takes ExportSeconds to make an export; Status and Percent follow the time since it was asked for.
    public class Export
    {
        public enum Formats { MP4 }

        public enum States { Pending, Exporting, Successful }

        internal const double ExportSeconds = 4;

        readonly DateTime _created;

        internal Export(VXSystem system, XElement e)
        {
            Id = (string)e.Attribute("id");
            Name = (string)e.Attribute("name");
            _created = Store.Time(e.Attribute("created"));
            DataUri = system.BaseUri + "exports/" + Id + "/data";
        }

        public string Id { get; }
        public string Name { get; }
        public string DataUri { get; }

        public int Percent => PercentOf(_created);

        public States Status => Percent >= 100 ? States.Successful : Percent == 0 ? States.Pending : States.Exporting;

        internal static int PercentOf(DateTime created)
        {
            return (int)Math.Max(0, Math.Min(100, (DateTime.UtcNow - created).TotalSeconds * 100 / ExportSeconds));
        }
    }
}
