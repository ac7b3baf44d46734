// Stand-in for the C-CURE 9000 server connection of a driver service (the host is not available here).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using SoftwareHouse.CrossFire.Common.Core;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;

[assembly: InternalsVisibleTo("SoftwareHouse.CrossFire.Server.VideoServerComponent")]
[assembly: InternalsVisibleTo("CrossFireServerComponentFramework")]

namespace SoftwareHouse.CrossFire.Common.ClientInterfaceLayer
{
    public class ObjectDeletedEventArgs : EventArgs
    {
        public ObjectDeletedEventArgs(ObjectKey key) { ObjectKey = key; }
        public ObjectKey ObjectKey { get; }
    }

    // The C-CURE server is the framework console: it is reachable while the process whose id it
    // wrote to server.pid in the store folder runs.
    public partial class ClientServerConnection : IDisposable
    {
        readonly object _sync = new object();
        readonly List<Watch> _watches = new List<Watch>();
        Timer _heartBeat;
        Timer _watchTimer;

        public static event EventHandler LostServerCommunication;

        internal static string ServerMarkPath { get { return Path.Combine(ObjectStore.Folder, "server.pid"); } }

        public bool ConnectToServer()
        {
            try
            {
                Process.GetProcessById(int.Parse(File.ReadAllText(ServerMarkPath).Trim())).Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // While on, the server is checked each second; when it is gone LostServerCommunication is raised once.
        public bool HeartBeat
        {
            get { return _heartBeat != null; }
            set
            {
                lock (_sync)
                {
                    _heartBeat?.Dispose();
                    _heartBeat = value ? new Timer(CheckServer, null, 1000, 1000) : null;
                }
            }
        }

        void CheckServer(object state)
        {
            if (ConnectToServer())
                return;
            lock (_sync)
            {
                if (_heartBeat == null)
                    return;
                _heartBeat.Dispose();
                _heartBeat = null;
            }
            LostServerCommunication?.Invoke(this, EventArgs.Empty);
        }

        // Only deletions are called back: the store is compared each second with what was there
        // before, and each object of the named types that is gone is handed to the handler.
        public void RegisterTypeClientCallback(Type eventArgsType, string[] typeFullNames, EventHandler handler)
        {
            if (eventArgsType != typeof(ObjectDeletedEventArgs))
                throw new NotSupportedException(eventArgsType.Name);
            lock (_sync)
            {
                _watches.Add(new Watch { Types = typeFullNames, Handler = handler, Known = Current(typeFullNames, ObjectStore.Load()) });
                if (_watchTimer == null)
                    _watchTimer = new Timer(CheckDeleted, null, 1000, 1000);
            }
        }

        static Dictionary<int, DataServiceObject> Current(string[] types, List<DataServiceObject> all)
        {
            return all.Where(o => types.Contains(o.GetType().FullName)).ToDictionary(o => o.ObjectID);
        }

        void CheckDeleted(object state)
        {
            var all = ObjectStore.Load();
            List<Watch> watches;
            lock (_sync)
                watches = _watches.ToList();
            foreach (var w in watches)
            {
                var now = Current(w.Types, all);
                foreach (var gone in w.Known.Values.Where(o => !now.ContainsKey(o.ObjectID)))
                    w.Handler(gone, new ObjectDeletedEventArgs(gone.ObjectKey));
                w.Known = now;
            }
        }

        public void Dispose()
        {
            lock (_sync)
            {
                HeartBeat = false;
                _watchTimer?.Dispose();
                _watchTimer = null;
                _watches.Clear();
            }
        }

        class Watch
        {
            public string[] Types;
            public EventHandler Handler;
            public Dictionary<int, DataServiceObject> Known;
        }
    }
}
