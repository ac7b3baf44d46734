// Stand-in for the C-CURE 9000 journal and the host's requests to its drivers (the host is not available here).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;

[assembly: InternalsVisibleTo("CrossFireServerComponentFramework")]

namespace SoftwareHouse.CrossFire.Server.VideoServerComponent
{
    // The journal is journal.txt beside the store; the host's requests to a driver are the lines
    // of requests.txt there, taken by the driver process.
    internal static class HostFiles
    {
        public static string JournalPath { get { return Path.Combine(ObjectStore.Folder, "journal.txt"); } }

        public static string RequestsPath { get { return Path.Combine(ObjectStore.Folder, "requests.txt"); } }

        public static void Journal(string text)
        {
            Append(JournalPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "  " + text);
        }

        public static void Append(string path, string line)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    File.AppendAllText(path, line + Environment.NewLine);
                    return;
                }
                catch (IOException) when (attempt < 100)
                {
                    Thread.Sleep(20);
                }
            }
        }
    }

    // Each handler sees every request, split into words; requests made while no driver listens are dropped.
    internal static class HostRequests
    {
        static readonly List<Action<string[]>> Handlers = new List<Action<string[]>>();
        static Timer _timer;
        static int _taking;

        public static void Subscribe(Action<string[]> handler)
        {
            lock (Handlers)
            {
                if (Handlers.Count == 0)
                {
                    File.Delete(HostFiles.RequestsPath);
                    _timer = new Timer(Take, null, 500, 500);
                }
                Handlers.Add(handler);
            }
        }

        public static void Unsubscribe(Action<string[]> handler)
        {
            lock (Handlers)
            {
                if (Handlers.Remove(handler) && Handlers.Count == 0)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }

        static void Take(object state)
        {
            if (Interlocked.Exchange(ref _taking, 1) == 1)
                return;
            try
            {
                string[] lines;
                using (var fs = new FileStream(HostFiles.RequestsPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                {
                    lines = new StreamReader(fs).ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    fs.SetLength(0);
                }
                foreach (var line in lines)
                {
                    var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    Action<string[]>[] handlers;
                    lock (Handlers)
                        handlers = Handlers.ToArray();
                    foreach (var handler in handlers)
                    {
                        try
                        {
                            handler(words);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine("Host request '" + line + "' failed: " + ex.Message);
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                _taking = 0;
            }
        }
    }
}
