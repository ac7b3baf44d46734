// Stand-in for the VideoXpert SDK: the systems it reaches are read from the XML file that VX_SYSTEMS names.
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace VxSdkNet
{
    internal static class Store
    {
        static readonly object Gate = new object();
        static XDocument _doc;
        static string _path;
        static DateTime _stamp;
        static long _length;

        internal static string FilePath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("VX_SYSTEMS");
                return string.IsNullOrEmpty(p) ? Path.Combine(Path.GetDirectoryName(typeof(Store).Assembly.Location), "VxSystems.xml") : p;
            }
        }

        // The file is parsed again whenever its time or size changes; a half-written file keeps the last good copy.
        internal static XDocument Read()
        {
            lock (Gate)
            {
                var path = FilePath;
                var fi = new FileInfo(path);
                if (!fi.Exists)
                    return _doc = null;
                if (_doc == null || path != _path || fi.LastWriteTimeUtc != _stamp || fi.Length != _length)
                {
                    try
                    {
                        var doc = XDocument.Load(path);
                        _doc = doc;
                        _path = path;
                        _stamp = fi.LastWriteTimeUtc;
                        _length = fi.Length;
                    }
                    catch (IOException) { }
                    catch (XmlException) { }
                }
                return _doc;
            }
        }

        internal static void Write(Action<XDocument> change)
        {
            lock (Gate)
            {
                var path = FilePath;
                var doc = XDocument.Load(path);
                change(doc);
                var tmp = path + ".tmp";
                doc.Save(tmp);
                File.Replace(tmp, path, null);
                _doc = null;
            }
        }

        internal static XElement System(XDocument doc, string id)
        {
            return doc?.Root?.Elements("System").FirstOrDefault(s => (string)s.Attribute("id") == id);
        }

        internal static XElement System(string address, int port)
        {
            return Read()?.Root?.Elements("System").FirstOrDefault(s => Host((string)s.Attribute("address")) == Host(address) && (int?)s.Attribute("port") == port);
        }

        internal static XElement DataSource(XElement system, string id)
        {
            return system?.Elements("DataSource").FirstOrDefault(d => (string)d.Attribute("id") == id);
        }

        internal static string Host(string address)
        {
            var a = (address ?? "").Trim().ToLowerInvariant();
            return a == "localhost" ? "127.0.0.1" : a;
        }

        internal static DateTime Time(XAttribute a)
        {
            return a == null ? DateTime.MinValue : Time(a.Value);
        }

        internal static DateTime Time(string s)
        {
            return XmlConvert.ToDateTime(s, XmlDateTimeSerializationMode.Utc);
        }

        internal static string Time(DateTime t)
        {
            return t.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
        }

        internal static T Enum<T>(XAttribute a, T fallback) where T : struct
        {
            T v;
            return a != null && global::System.Enum.TryParse(a.Value, true, out v) ? v : fallback;
        }
    }
}
