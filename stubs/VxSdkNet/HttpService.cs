// Stand-in for the VideoXpert SDK: the system's HTTP side (live and recorded snapshots, export downloads) on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace VxSdkNet
{
    internal static class HttpService
    {
        static readonly Dictionary<int, HttpListener> Listeners = new Dictionary<int, HttpListener>();

        // Started on the first login to a system; if another process already serves the port, that one answers.
        internal static void Start(int port)
        {
            lock (Listeners)
            {
                if (Listeners.ContainsKey(port))
                    return;
                var listener = new HttpListener();
                listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
                try
                {
                    listener.Start();
                }
                catch (Exception)
                {
                    Listeners[port] = null;
                    return;
                }
                Listeners[port] = listener;
                new Thread(() => Serve(listener, port)) { IsBackground = true, Name = "VxSdk HTTP " + port }.Start();
            }
        }

        static void Serve(HttpListener listener, int port)
        {
            while (listener.IsListening)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context, port));
            }
        }

        static void Handle(HttpListenerContext context, int port)
        {
            var response = context.Response;
            try
            {
                var system = Store.System("127.0.0.1", port);
                if (system == null)
                {
                    response.StatusCode = 404;
                    return;
                }
                var user = Decode(context.Request.Headers["X-Serenity-User"]);
                var password = Decode(context.Request.Headers["X-Serenity-Password"]);
                if (!system.Elements("User").Any(u => (string)u.Attribute("name") == user && (string)u.Attribute("password") == password))
                {
                    response.StatusCode = 401;
                    return;
                }
                var path = context.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                var query = context.Request.QueryString;
                var ds = path.Length > 1 ? Store.DataSource(system, path[1]) : null;
                if (path.Length == 2 && path[0] == "snapshot" && ds != null && Store.Enum(ds.Attribute("state"), DataSource.States.Offline) == DataSource.States.Online)
                    Send(response, "image/jpeg", Picture((string)ds.Attribute("name"), DateTime.UtcNow, "LIVE"));
                else if (path.Length == 3 && path[0] == "clips" && path[2] == "snapshot" && ds != null && query["start"] != null)
                    SendRecorded(response, ds, Store.Time(query["start"]));
                else if (path.Length == 3 && path[0] == "exports" && path[2] == "data")
                    SendExport(response, system, path[1]);
                else
                    response.StatusCode = 404;
            }
            catch (Exception)
            {
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        static string Decode(string base64)
        {
            try
            {
                return base64 == null ? null : Encoding.ASCII.GetString(Convert.FromBase64String(base64));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        // A recorded snapshot answers as multipart content with one JPEG part, if a clip holds that time.
        static void SendRecorded(HttpListenerResponse response, XElement ds, DateTime time)
        {
            var recorded = ds.Elements("Clip").Any(c => Store.Time(c.Attribute("start")) <= time.AddSeconds(1) &&
                (c.Attribute("end") == null || Store.Time(c.Attribute("end")) >= time.AddSeconds(-1)));
            if (!recorded)
            {
                response.StatusCode = 404;
                return;
            }
            var image = Picture((string)ds.Attribute("name"), time, "RECORDED");
            var boundary = Guid.NewGuid().ToString("N");
            var body = new MemoryStream();
            var head = Encoding.ASCII.GetBytes(string.Format("--{0}\r\nContent-Type: image/jpeg\r\nContent-Length: {1}\r\n\r\n", boundary, image.Length));
            var tail = Encoding.ASCII.GetBytes(string.Format("\r\n--{0}--\r\n", boundary));
            body.Write(head, 0, head.Length);
            body.Write(image, 0, image.Length);
            body.Write(tail, 0, tail.Length);
            Send(response, "multipart/mixed; boundary=" + boundary, body.ToArray());
        }

        static void SendExport(HttpListenerResponse response, XElement system, string id)
        {
            var export = system.Elements("Export").FirstOrDefault(x => (string)x.Attribute("id") == id);
            if (export == null || Export.PercentOf(Store.Time(export.Attribute("created"))) < 100)
            {
                response.StatusCode = 404;
                return;
            }
            var part = export.Elements("Part").First();
            var ds = Store.DataSource(system, (string)part.Attribute("dataSource"));
            var label = string.Format("EXPORT {0} to {1:HH:mm:ss}", (string)export.Attribute("name"), Store.Time(part.Attribute("end")).ToLocalTime());
            Send(response, "application/octet-stream", Picture((string)ds?.Attribute("name"), Store.Time(part.Attribute("start")), label));
        }

        static void Send(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.StatusCode = 200;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        // A generated frame: the camera's name and the time it shows.
        static byte[] Picture(string camera, DateTime utc, string label)
        {
            using (var bitmap = new Bitmap(640, 360))
            using (var g = Graphics.FromImage(bitmap))
            using (var big = new Font(FontFamily.GenericSansSerif, 22, FontStyle.Bold))
            using (var small = new Font(FontFamily.GenericSansSerif, 14))
            using (var stream = new MemoryStream())
            {
                g.Clear(Color.FromArgb(32, 48, 64));
                g.FillRectangle(Brushes.DimGray, 0, 250, 640, 110);
                g.DrawString(camera ?? "", big, Brushes.White, 20, 20);
                g.DrawString(utc.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), big, Brushes.Yellow, 20, 70);
                g.DrawString(label, small, Brushes.LightGray, 20, 130);
                bitmap.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }
    }
}
