// Stand-in for the C-CURE 9000 server component framework service (the host is not available here).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.VideoObjects;
using SoftwareHouse.CrossFire.Server.VideoServerComponent;

namespace SoftwareHouse.CrossFire.ServerFramework
{
    // Marked running while it runs, it prints new journal lines and passes typed requests to the driver.
    // Its arguments name the assemblies of the drivers' object types (as C-CURE registers them).
    class Framework : ServiceBase
    {
        const string Usage = "Requests: record N | endrecord N | preset N P | pattern N P (N: camera number) | timesync | delete SERVER (id or name) | trace LEVEL [SWITCH] (0-4 or Off..Verbose; switch default \"Dranetia Server\") | quit";
        Timer _tail;
        long _offset;

        Framework()
        {
            ServiceName = "CrossFireServerComponentFramework";
        }

        static void Main()
        {
            Run(new Framework());
        }

        protected override void OnStart(string[] args)
        {
            foreach (var path in args)
                Assembly.LoadFrom(Path.GetFullPath(path));
            File.WriteAllText(ClientServerConnection.ServerMarkPath, Process.GetCurrentProcess().Id.ToString());
            _offset = File.Exists(HostFiles.JournalPath) ? new FileInfo(HostFiles.JournalPath).Length : 0;
            _tail = new Timer(Tail, null, 0, 500);
            Console.WriteLine("C-CURE server framework running on the store in " + ObjectStore.Folder);
            Console.WriteLine(Usage);
            new Thread(ReadInput) { IsBackground = true }.Start();
        }

        protected override void OnStop()
        {
            File.Delete(ClientServerConnection.ServerMarkPath);
            _tail.Dispose();
            Console.WriteLine("C-CURE server framework stopped");
        }

        void Tail(object state)
        {
            lock (this)
            {
                if (!File.Exists(HostFiles.JournalPath))
                    return;
                using (var fs = new FileStream(HostFiles.JournalPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (fs.Length < _offset)
                        _offset = 0;
                    fs.Position = _offset;
                    var text = new StreamReader(fs).ReadToEnd();
                    var end = text.LastIndexOf('\n') + 1;
                    Console.Write(text.Substring(0, end));
                    _offset += System.Text.Encoding.UTF8.GetByteCount(text.Substring(0, end));
                }
            }
        }

        // Without input (end of file) it keeps running until quit, Ctrl+C or SIGTERM.
        void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "quit")
                {
                    Stop();
                    return;
                }
                var request = Request(words);
                if (request == null)
                    Console.WriteLine(Usage);
                else if (request.Length > 0)
                    HostFiles.Append(HostFiles.RequestsPath, request);
            }
        }

        static string Request(string[] w)
        {
            int n, p;
            TraceLevel level;
            switch (w[0])
            {
                case "record":
                case "endrecord":
                    return w.Length == 2 && int.TryParse(w[1], out n) ? w[0] + " " + n : null;
                case "preset":
                case "pattern":
                    return w.Length == 3 && int.TryParse(w[1], out n) && int.TryParse(w[2], out p) ? w[0] + " " + n + " " + p : null;
                case "timesync":
                    return w[0];
                case "trace":
                    if (w.Length < 2 || !Enum.TryParse(w[1], true, out level) || (int)level < 0 || (int)level > 4)
                        return null;
                    return "trace " + (int)level + " " + (w.Length > 2 ? string.Join(" ", w.Skip(2)) : "Dranetia Server");
                case "delete":
                    return w.Length < 2 ? null : Delete(string.Join(" ", w.Skip(1)));
            }
            return null;
        }

        // The server leaves the store with its cameras; the driver hears of it through its deletion callback.
        static string Delete(string idOrName)
        {
            var server = ((DataServiceCollection)ClientServerConnection.Instance.FindCollection(typeof(VideoServer), null, null))
                .Cast<VideoServer>().FirstOrDefault(s => s.ObjectID.ToString() == idOrName || s.Name == idOrName);
            if (server == null)
            {
                Console.WriteLine("No video server " + idOrName);
                return "";
            }
            ClientServerConnection.Instance.DeleteObject(server.ObjectKey);
            HostFiles.Journal(string.Format("Video server '{0}' (ID {1}) deleted", server.Name, server.ObjectID));
            return "";
        }
    }
}
