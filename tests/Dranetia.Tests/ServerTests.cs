/*
 * Runs the server-side driver, loaded through the "server" extern alias, against a simulated video
 * system described by the XML file that VX_SYSTEMS names, with the object store, a journal and a
 * request file under the folder TestStore.Fresh returns. Tests edit that XML to raise events or
 * add systems and presets, then watch the driver through journal text, reloaded camera objects and
 * elements or attributes that appear in the XML after a command. Lines appended to requests.txt
 * stand for host console commands. The driver's connections live in a private static dictionary
 * read by reflection; Dispose shuts down a started processor and disposes every cached system.
 */
extern alias server;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Xml.Linq;
using Dranetia.NextGenConnectedProgram.Video.Objects;
using Microsoft.Win32;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.Objects;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using SoftwareHouse.CrossFire.Common.VideoObjects;
using Xunit;
using Srv = server::Dranetia.NextGenConnectedProgram.Video.Server;

namespace Dranetia.Tests
{
    public class ServerTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor, so the store is reset and the folder
        /// known before vx.xml is written into it.
        /// </summary>
        readonly string dir = TestStore.Fresh();
        readonly string vx;
        readonly int port;
        /// <summary>
        /// Set only by Started(), so Dispose shuts down just a processor that was actually started.
        /// </summary>
        Processor started;

        // The driver's processor, with its poll open to the tests.
        class Processor : Srv.VxVideoObjectProcessor
        {
            /// <summary>
            /// DoServerPoll is protected; this wrapper lets a test run one poll without starting
            /// the processor.
            /// </summary>
            public bool Poll(VideoServer s) { return DoServerPoll(s); }
        }

        public ServerTests()
        {
            port = TestStore.FreePort();
            vx = Path.Combine(dir, "vx.xml");
            Environment.SetEnvironmentVariable("VX_SYSTEMS", vx);
            Environment.SetEnvironmentVariable("SERVICES_DIR", Path.Combine(dir, "services"));
            // Lobby (g1, number 1) is online with PTZ, two presets and two patterns on d1; Yard
            // (g2, number 2) is offline on d2. The three situation types are the events the tests
            // raise.
            File.WriteAllText(vx, string.Format(@"<VxSystems><System id='s1' name='Lab' version='3.2' address='127.0.0.1' port='{0}' graceEnd='2099-01-01T00:00:00Z'>
  <User name='admin' password='admin'/>
  <Situation type='analytic/motion'/><Situation type='system/alarm_active'/><Situation type='system/device_offline'/>
  <Device id='d1' model='Dome' type='CrossFireServer' ip='127.0.0.1'/><Device id='d2' model='Bullet' type='CrossFireServer' ip='127.0.0.1'/>
  <DataSource id='g1' name='Lobby' number='1' ip='127.0.0.1' state='Online' ptz='true' device='d1'>
    <Preset name='Preset 1 Door'/><Preset name='Preset 2 Desk'/><Pattern name='Pattern 1 Tour'/><Pattern name='Pattern 2 Sweep'/>
  </DataSource>
  <DataSource id='g2' name='Yard' number='2' ip='127.0.0.1' state='Offline' ptz='false' device='d2'/>
</System></VxSystems>", port));
            // The dictionary is static, so connections left by an earlier test are dropped before
            // this one starts.
            Cache.Clear();
            // Logging is started with the driver's trace switch before any driver code runs in the
            // test.
            server::Dranetia.Log.Start(true, Srv.VxVideoDriverService.DranetiaServerTraceSwitch);
        }

        public void Dispose()
        {
            started?.Shutdown();
            ClientServerConnection.Instance.Dispose();
            // Each cached system is disposed before the cache is cleared, so no connection
            // outlives the test.
            foreach (Srv.ServerObject o in Cache.Values)
                o.VxSystem.Dispose();
            Cache.Clear();
        }

        // The driver's connections to the systems, by server id.
        static IDictionary Cache
        {
            // Reads the non-public static DranetiaCollection field; if the field were not found,
            // GetField would give null and this getter would throw.
            get { return (IDictionary)typeof(Srv.VxVideoObjectProcessor).GetField("DranetiaCollection", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        DranetiaVideoServer Server(bool withAlarms = false)
        {
            // Cameras are matched to data sources by VideoCamera_VxGuid, so camera "old" takes the
            // name Lobby from g1 on the first poll.
            var s = new DranetiaVideoServer { Name = "VX", IPAddress = "127.0.0.1", RemotePort = port, UserID = "admin", Password = "admin", PollPeriod = 30, CommFailDelay = 10 };
            var a = new DranetiaCamera { Name = "old", Number = 1, VideoCamera_VxGuid = "g1" };
            s.Container.Add(a);
            s.Container.Add(new DranetiaCamera { Name = "B", Number = 2, VideoCamera_VxGuid = "g2" });
            if (withAlarms)
            {
                // The schedule is saved first so its ObjectID exists for the action items; camera
                // 1 gets motion, alarm and video-loss actions, camera 2 none.
                var always = new ScheduleItem { Name = "Always" };
                ClientServerConnection.Instance.PersistObject(always);
                a.Container.Add(new ActionItem { PropertyName = "VideoCameraAlarm", PropertyValue = ((int)VideoCameraAlarm.Motion).ToString(), ScheduleID = always.ObjectID });
                a.Container.Add(new ActionItem { PropertyName = "VideoCameraAlarm", PropertyValue = ((int)VideoCameraAlarm.Alarm).ToString(), ScheduleID = always.ObjectID });
                a.Container.Add(new ActionItem { PropertyName = "Videoloss", ScheduleID = always.ObjectID });
            }
            Assert.Null(s.Persist());
            return s;
        }

        static DranetiaCamera Camera(int number)
        {
            // Single throws if no camera or more than one carries the number.
            return ((DataServiceCollection)ClientServerConnection.Instance.FindCollection(typeof(DranetiaCamera), "Number = ?", new object[] { number })).Cast<DranetiaCamera>().Single();
        }

        /// <summary>
        /// Until the driver writes its first entry, the journal reads as empty instead of throwing.
        /// </summary>
        string Journal { get { var p = Path.Combine(dir, "journal.txt"); return File.Exists(p) ? File.ReadAllText(p) : ""; } }

        XElement Vx() { return XDocument.Load(vx).Root.Element("System"); }

        /// <summary>
        /// Appends an Event naming a situation and device to the system; tests then wait for the
        /// driver's reaction in the journal.
        /// </summary>
        void Event(string situation, string device)
        {
            var doc = XDocument.Load(vx);
            doc.Root.Element("System").Add(new XElement("Event", new XAttribute("situation", situation), new XAttribute("device", device)));
            doc.Save(vx);
        }

        // A request typed at the C-CURE server console.
        void Request(string line) { File.AppendAllText(Path.Combine(dir, "requests.txt"), line + "\n"); }

        static void Until(Func<bool> condition)
        {
            // Checks every 100 ms for up to 15 s; once the deadline passes the Assert fails the
            // test with "timed out".
            for (var end = DateTime.UtcNow.AddSeconds(15); !condition(); Thread.Sleep(100))
                Assert.True(DateTime.UtcNow < end, "timed out");
        }

        // The driver started as the framework starts it: polling at once, taking host requests.
        DranetiaVideoServer Started()
        {
            // The server is saved before the processor starts so its first poll finds it; waiting
            // for the online entry means the connection is cached before the test goes on.
            var s = Server();
            started = new Processor();
            started.Start();
            Until(() => Journal.Contains("NetvideoServerOnline"));
            return s;
        }

        [Fact]
        public void PollJournalsOnlineUpdatesCamerasAndGoesOfflineWhenTheSystemIsGone()
        {
            var s = Server();
            var p = new Processor();
            Assert.True(p.Poll(s));
            Assert.Contains("Video server 'VX' (ID " + s.ObjectID + "): NetvideoServerOnline", Journal);
            Assert.Equal("Lobby", Camera(1).Name);
            Assert.False(Camera(1).Videoloss);
            Assert.True(Camera(2).Videoloss);

            // With Online already true, a second poll adds no online entry, so one journal line
            // mentions Online.
            s.Online = true;
            Assert.True(p.Poll(s));
            Assert.Single(Journal.Split('\n'), l => l.Contains("Online"));
            // With the system gone from the description the poll fails and the server is
            // journalled offline.
            File.WriteAllText(vx, "<VxSystems/>");
            Assert.False(p.Poll(s));
            Assert.Contains("NetvideoServerOffline", Journal);
        }

        [Fact]
        public void EventsBecomeAlarmsOnlyOnCamerasWithAnActiveConfiguredAlarm()
        {
            var s = Server(withAlarms: true);
            // Camera 2, with no alarms, shares camera 1's device and comes first on it.
            var doc = XDocument.Load(vx);
            // Yard moves to d1 ahead of Lobby, so a d1 event meets the alarm-less camera first and
            // must still reach only Lobby.
            var yard = doc.Descendants("DataSource").Last();
            yard.Remove();
            yard.SetAttributeValue("device", "d1");
            doc.Descendants("DataSource").First().AddBeforeSelf(yard);
            doc.Save(vx);
            Assert.True(new Processor().Poll(s));
            Event("analytic/motion", "d1");
            Event("system/alarm_active", "d1");
            // Waiting for the second event's entry; motion then alarm leaves camera 1's
            // VideoCameraAlarm at Alarm.
            Until(() => Journal.Contains("NetvideoCameraLocalAlarmInput1Active"));
            Assert.Contains("Camera 1 'Lobby' (ID " + Camera(1).ObjectID + "): NetvideoCameraLocalMotionDetectionAlarmMotionStarted", Journal);
            Assert.Equal(VideoCameraAlarm.Alarm, Camera(1).VideoCameraAlarm);

            // d2 now has no cameras, so its motion event matches nothing; device offline on d1
            // starts video loss on Lobby and resets its alarm to Alarmoff.
            Event("analytic/motion", "d2");
            Event("system/device_offline", "d1");
            Until(() => Journal.Contains("NetvideoVideoLossStarted"));
            var a = Camera(1);
            Assert.True(a.Videoloss);
            Assert.Equal(VideoCameraAlarm.Alarmoff, a.VideoCameraAlarm);
            Assert.DoesNotContain("Camera 2", Journal);
            Assert.Equal(VideoCameraAlarm.Alarmoff, Camera(2).VideoCameraAlarm);
        }

        [Fact]
        public void RecordMakesAndLinksTheScheduleAndEndRecordDeletesIt()
        {
            Started();
            // A second system, logged in after the first: end record still looks in the camera's own.
            var port2 = TestStore.FreePort();
            var doc = XDocument.Load(vx);
            doc.Root.Add(XElement.Parse(string.Format("<System id='s2' name='Lab 2' version='3.2' address='127.0.0.1' port='{0}' graceEnd='2099-01-01T00:00:00Z'><User name='admin' password='admin'/></System>", port2)));
            doc.Save(vx);
            // The second server is saved while the processor runs; its journal line shows the
            // driver connected to it too.
            Assert.Null(new DranetiaVideoServer { Name = "VX2", IPAddress = "127.0.0.1", RemotePort = port2, UserID = "admin", Password = "admin", PollPeriod = 30, CommFailDelay = 10 }.Persist());
            Until(() => Journal.Contains("Video server 'VX2'"));

            // "record 1" asks for camera number 1; the driver answers with a schedule named after
            // that number and linked to data source g1.
            Request("record 1");
            Until(() => Camera(1).Recording);
            var schedule = Vx().Element("Schedule");
            Assert.Equal("CCure schedule: Camera #1", (string)schedule.Attribute("name"));
            Assert.Equal("g1", (string)schedule.Element("Link").Attribute("dataSource"));
            Assert.Contains("Camera 1 'Lobby' (ID " + Camera(1).ObjectID + "): recording started", Journal);

            Request("endrecord 1");
            // The schedule element disappears from the first system, and the camera's Recording
            // flag falls back to false.
            Until(() => Vx().Element("Schedule") == null);
            Assert.False(Camera(1).Recording);
        }

        [Fact]
        public void PresetAndPatternRunOnTheCameraPtz()
        {
            // Numbers that hold the requested one come first.
            var doc = XDocument.Load(vx);
            var lobby = doc.Descendants("DataSource").First();
            // The request "preset 1 2" names camera 1 and number 2, so a plain text match on "2"
            // could pick "Preset 12 Gate"; the expected action names "Preset 2 Desk".
            lobby.AddFirst(new XElement("Preset", new XAttribute("name", "Preset 12 Gate")), new XElement("Pattern", new XAttribute("name", "Pattern 12 Loop")));
            doc.Save(vx);
            Started();
            Request("preset 1 2");
            // The action is recorded on Lobby, which stays the first DataSource element.
            Until(() => (string)Vx().Element("DataSource").Attribute("ptzAction") == "TriggerPreset Preset 2 Desk");
            Request("pattern 1 2");
            Until(() => (string)Vx().Element("DataSource").Attribute("ptzAction") == "TriggerPattern Pattern 2 Sweep");
        }

        [Fact]
        public void ServerDeletedInCCureDropsItsConnection()
        {
            var s = Started();
            var events = 0;
            ((Srv.ServerObject)Cache[s.ObjectID]).VxSystem.SystemEvent += e => events++;
            ClientServerConnection.Instance.DeleteObject(s.ObjectKey);
            Until(() => Cache.Count == 0);
            // Once the cache is empty, a motion event raised then must reach no handler within 2.5
            // s.
            Event("analytic/motion", "d1");
            Thread.Sleep(2500);
            Assert.Equal(0, events);
        }

        [Fact]
        public void ServiceRunsTheDriverOnlyWhileTheCCureServerRunsAndTakesTraceLevels()
        {
            Server();
            // Without a service file or pid file naming the host, the service returns and the
            // driver journals nothing.
            ServiceBase.Run(new Srv.DriverService());
            Assert.Equal("", Journal);

            var pid = Process.GetCurrentProcess().Id.ToString();
            Directory.CreateDirectory(Path.Combine(dir, "services"));
            // A service file and a pid file naming this process make the host look like it is
            // running.
            File.WriteAllText(Path.Combine(dir, "services", "CrossFireServerComponentFramework.service"), "ServiceName=CrossFireServerComponentFramework\nPid=" + pid + "\n");
            File.WriteAllText(Path.Combine(dir, "server.pid"), pid);
            var run = new Thread(() => ServiceBase.Run(new Srv.DriverService()));
            // The driver fails to load from a store it can't read, and loads on a later try.
            var store = Path.Combine(dir, "objects.xml");
            var objects = File.ReadAllText(store);
            // The store stays unreadable for 1.5 s after the service starts, so its first load
            // fails and a later try must succeed once the content is back.
            File.WriteAllText(store, "<broken");
            run.Start();
            Thread.Sleep(1500);
            File.WriteAllText(store, objects);
            var trace = Srv.VxVideoDriverService.DranetiaServerTraceSwitch;
            try
            {
                Until(() => ((DranetiaVideoServer)ClientServerConnection.Instance.FindObject(typeof(DranetiaVideoServer), 1)).Online);
                Assert.Contains("NetvideoServerOnline", Journal);
                // TraceLevel.Verbose has the value 4, so this request raises the named switch to
                // Verbose.
                Request("trace 4 Dranetia Server");
                Until(() => trace.Level == TraceLevel.Verbose);

                // Removing the pid file makes the host look stopped, and the service thread has to
                // end within 10 s.
                File.Delete(Path.Combine(dir, "server.pid"));
                Assert.True(run.Join(10000));
            }
            finally
            {
                // The switch is static, so it is set back to Off whether or not the asserts
                // passed.
                trace.Level = TraceLevel.Off;
            }
        }

        [Fact]
        public void LogFileTakesTheMaskLevelAndStartsOverAtMaxLogSize()
        {
            var logs = Path.Combine(dir, "logs");
            var keyPath = (IntPtr.Size == 4 ? @"SOFTWARE\Dranetia\" : @"SOFTWARE\Wow6432Node\Dranetia\") + "DranetiaCommon";
            var key = Registry.LocalMachine.CreateSubKey(keyPath);
            var names = new[] { "LogMaskBits", "MaxLogSize", "LoggingDir" };
            // Previous values are kept so the finally block can restore them or delete values that
            // didn't exist.
            var saved = names.Select(n => key.GetValue(n)).ToArray();
            key.SetValue("LogMaskBits", 2);
            key.SetValue("MaxLogSize", 1);
            key.SetValue("LoggingDir", logs);
            var file = Path.Combine(logs, "LORMEZA Server.log");
            Directory.CreateDirectory(logs);
            // Text from an earlier run shows whether the log later starts over.
            File.WriteAllText(file, "earlier run\n");
            try
            {
                var source = new server::Dranetia.DranetiaLogSource(true);
                source.TraceEvent(TraceEventType.Information, 1, "info line");
                source.TraceEvent(TraceEventType.Warning, 1, "warning line");
                // FileShare.ReadWrite lets the test read while the log source still has the file
                // open for writing.
                Func<string> text = () => { using (var r = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) return r.ReadToEnd(); };
                Assert.Contains("warning line", text());
                // With LogMaskBits 2 the warning is written and the information line isn't.
                Assert.DoesNotContain("info line", text());
                // Braces in an exception message must not be taken as a format string.
                Assert.Null(Record.Exception(() => server::Dranetia.Log.Exception(server::Dranetia.Log.Category.General, new Exception("bad {value}"))));

                var block = new string('x', 300 * 1024);
                for (int i = 0; i < 5; i++)
                    source.TraceEvent(TraceEventType.Error, 1, block);
                // Five 300 KiB error blocks leave the file between 300 and 400 KiB, so with
                // MaxLogSize 1 it was started over and holds about one block, with the earlier run
                // and the warning gone.
                Assert.InRange(new FileInfo(file).Length, 300 * 1024, 400 * 1024);
                Assert.DoesNotContain("warning line", text());
                Assert.DoesNotContain("earlier run", text());
                source.Close();
            }
            finally
            {
                // Values that didn't exist before the test are deleted; the rest get their saved
                // values back.
                for (int i = 0; i < names.Length; i++)
                    if (saved[i] == null)
                        key.DeleteValue(names[i], false);
                    else
                        key.SetValue(names[i], saved[i]);
                key.Close();
            }
        }
    }
}
