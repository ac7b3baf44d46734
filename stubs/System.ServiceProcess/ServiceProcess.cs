// Stand-in for the Windows service manager (System.ServiceProcess): services are recorded in the folder SERVICES_DIR names.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus { Stopped = 1, StartPending, StopPending, Running, ContinuePending, PausePending, Paused }

    public enum ServiceStartMode { Boot, System, Automatic, Manual, Disabled }

    public enum ServiceAccount { LocalService, NetworkService, LocalSystem, User }

    // A service is a file NAME.service of key=value lines; it runs while the process named by its Pid line lives.
    internal static class ServiceRecords
    {
        static string Folder
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("SERVICES_DIR") ?? Path.Combine(Path.GetTempPath(), "services");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string PathOf(string serviceName)
        {
            return Path.Combine(Folder, serviceName + ".service");
        }

        public static IEnumerable<string> All { get { return Directory.GetFiles(Folder, "*.service"); } }

        public static Dictionary<string, string> Read(string path)
        {
            return File.ReadAllLines(path).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
        }

        public static void Set(string serviceName, string key, string value)
        {
            var path = PathOf(serviceName);
            var record = File.Exists(path) ? Read(path) : new Dictionary<string, string> { { "ServiceName", serviceName } };
            if (value == null)
                record.Remove(key);
            else
                record[key] = value;
            File.WriteAllLines(path, record.Select(p => p.Key + "=" + p.Value));
        }

        public static bool IsRunning(Dictionary<string, string> record)
        {
            string pid;
            try
            {
                if (!record.TryGetValue("Pid", out pid))
                    return false;
                Process.GetProcessById(int.Parse(pid)).Dispose();
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }

    public class ServiceController : Component
    {
        ServiceController(Dictionary<string, string> record)
        {
            ServiceName = record["ServiceName"];
            // Only Running or Stopped is reported, decided by whether the recorded Pid names a
            // live process; no pending or paused state ever appears.
            Status = ServiceRecords.IsRunning(record) ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
        }

        public string ServiceName { get; }

        public ServiceControllerStatus Status { get; }

        public static ServiceController[] GetServices()
        {
            // This lists only the services recorded in the service folder that have a ServiceName
            // line, whereas Windows lists every service its service manager knows.
            return ServiceRecords.All.Select(ServiceRecords.Read).Where(r => r.ContainsKey("ServiceName")).Select(r => new ServiceController(r)).ToArray();
        }
    }

    // Run keeps the services in the foreground, marked running, until each is stopped by Stop, Ctrl+C or SIGTERM.
    public class ServiceBase : Component
    {
        readonly ManualResetEvent _stopped = new ManualResetEvent(false);
        int _running;

        public string ServiceName { get; set; }

        protected virtual void OnStart(string[] args)
        {
        }

        protected virtual void OnStop()
        {
        }

        // OnStop runs only for a service that has started; a stop asked for during OnStart just ends it.
        public void Stop()
        {
            if (Interlocked.Exchange(ref _running, 0) == 1)
                OnStop();
            _stopped.Set();
        }

        public static void Run(ServiceBase service)
        {
            Run(new[] { service });
        }

        public static void Run(ServiceBase[] services)
        {
            var signals = Signals(services);
            foreach (var service in services)
            {
                // The Pid is recorded before OnStart runs, so the service already reads as Running
                // while it starts, where Windows shows StartPending.
                ServiceRecords.Set(service.ServiceName, "Pid", Process.GetCurrentProcess().Id.ToString());
                // OnStart gets this process's command-line arguments, where on Windows it gets the
                // start parameters passed by the service manager.
                service.OnStart(Environment.GetCommandLineArgs().Skip(1).ToArray());
                if (!service._stopped.WaitOne(0))
                    service._running = 1;
            }
            foreach (var service in services)
            {
                service._stopped.WaitOne();
                ServiceRecords.Set(service.ServiceName, "Pid", null);
            }
            signals.Set();
        }

        // SIGINT and SIGTERM stop the services (through Mono.Posix where it is there, else Ctrl+C only).
        static ManualResetEvent Signals(ServiceBase[] services)
        {
            var done = new ManualResetEvent(false);
            Action stop = () => { foreach (var s in services) s.Stop(); };
            var unixSignal = Type.GetType("Mono.Unix.UnixSignal, Mono.Posix, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            if (unixSignal == null)
            {
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop(); };
                return done;
            }
            var signum = unixSignal.Assembly.GetType("Mono.Unix.Native.Signum");
            var handles = Array.CreateInstance(unixSignal, 2);
            handles.SetValue(Activator.CreateInstance(unixSignal, Enum.Parse(signum, "SIGINT")), 0);
            handles.SetValue(Activator.CreateInstance(unixSignal, Enum.Parse(signum, "SIGTERM")), 1);
            var waitAny = unixSignal.GetMethod("WaitAny", new[] { handles.GetType(), typeof(int) });
            new Thread(() =>
            {
                // Both signals are waited on at once, so none is missed while the other is polled.
                while (!done.WaitOne(0))
                    if ((int)waitAny.Invoke(null, new object[] { handles, 100 }) < handles.Length)
                        stop();
                foreach (WaitHandle h in handles) h.Dispose();
            }) { IsBackground = true }.Start();
            return done;
        }
    }

    public class ServiceProcessInstaller : Installer
    {
        public ServiceAccount Account { get; set; } = ServiceAccount.User;
        public string Username { get; set; }
        public string Password { get; set; }
    }

    // Records the service, with the account of the ServiceProcessInstaller beside it, in the service folder.
    public class ServiceInstaller : Installer
    {
        public string ServiceName { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public ServiceStartMode StartType { get; set; } = ServiceStartMode.Manual;
        public string[] ServicesDependedOn { get; set; } = new string[0];

        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            var process = Parent?.Installers.OfType<ServiceProcessInstaller>().FirstOrDefault();
            var values = new Dictionary<string, string>
            {
                { "DisplayName", DisplayName },
                { "Description", Description },
                { "StartType", StartType.ToString() },
                { "Account", process?.Account.ToString() },
                { "Username", process?.Account == ServiceAccount.User ? process.Username : null },
                { "ServicesDependedOn", string.Join(",", ServicesDependedOn) },
                { "Path", Context?.Parameters["assemblypath"] ?? Parent?.GetType().Assembly.Location }
            };
            foreach (var v in values)
                ServiceRecords.Set(ServiceName, v.Key, v.Value);
            Console.WriteLine("Service '{0}' recorded in {1}", ServiceName, ServiceRecords.PathOf(ServiceName));
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            File.Delete(ServiceRecords.PathOf(ServiceName));
        }
    }
}
