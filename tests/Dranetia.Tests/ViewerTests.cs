/*
 * Tests the VX video camera viewer against a systems XML file written per test, which describes
 * one VX system with an online PTZ camera (presets, a pattern, two recorded clips) and an offline
 * camera. The constructor points the store at a fresh folder, writes that file, exposes it through
 * VX_SYSTEMS and persists a video server with three cameras. Each test opens a viewer window
 * through WithView or WithViewer and drives it on the test thread, pumping messages with Until
 * while a timer closes modal dialogs and records their titles. PTZ commands are checked by reading
 * the ptzAction attribute back from the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Dranetia.NextGenConnectedProgram.Video.Client;
using Dranetia.NextGenConnectedProgram.Video.Objects;
using Microsoft.Win32;
using SoftwareHouse.CrossFire.Client.ClientComponentsFramework;
using SoftwareHouse.CrossFire.Client.VideoClientComponents;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using Xunit;

namespace Dranetia.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the constructor and Dispose run around every
    /// test and each test gets its own folder and store.
    /// </summary>
    public class ViewerTests : IDisposable
    {
        /// <summary>
        /// Chosen once for the class and shared by all tests; the same port goes into the XML and
        /// into the server's RemotePort so both describe one endpoint.
        /// </summary>
        static readonly int Port = TestStore.FreePort();
        readonly string dir = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
        readonly string vxFile;
        // Titles of the modal dialogs that the viewer opened; the tests close them, as a user would.
        readonly List<string> dialogs = new List<string>();

        // The viewer with the tool strip's protected buttons and the methods they call.
        class Viewer : VxVideoCameraViewer
        {
            public ToolStripButton SnapshotButton => toolStripButtonSnapshot;
            public ToolStripDropDownButton Presets => presetDropDownBtn;
            public ToolStripDropDownButton Patterns => patternDropDownBtn;
            public Button PlayButton => playBtn;
            public Button PauseButton => pauseBtn;
            public string EmailSnapshot() => OnEmailSnapShot();
            public void PanLeft() => StartPanLeft();
            public void EndPan() => StopPan();
        }

        static ViewerTests()
        {
            // The CPU limit on streaming is read once and kept: 100% for these tests, so a busy
            // machine does not stop their playback.
            var path = (IntPtr.Size == 4 ? @"SOFTWARE\Dranetia\" : @"SOFTWARE\Wow6432Node\Dranetia\") + "SoftwareHouse";
            // A 32-bit process is redirected to Wow6432Node by the registry, so both paths reach
            // the same key; writing under the machine hive needs admin rights.
            using (var key = Registry.LocalMachine.CreateSubKey(path))
            {
                key.SetValue("MaxCPUUsage", 100);
                // The value must be set before this call and removed after it; GetType returns
                // null if the type is absent, and the test class then fails to load.
                typeof(VxVideoCameraViewer).Assembly.GetType("Dranetia.PerformanceMonitor").GetMethod("IsOkToStream").Invoke(null, null);
                key.DeleteValue("MaxCPUUsage");
            }
        }

        public ViewerTests()
        {
            // Must run before anything touches the store, so the server and cameras persisted
            // below land in this test's empty folder.
            TestStore.Fresh();
            // As the client does at start: the camera component starts the client's logging.
            new VxVideoCameraClientComponent();
            Directory.CreateDirectory(dir);
            vxFile = Path.Combine(dir, "systems.xml");
            var now = DateTime.UtcNow;
            // ago(h) is UTC now minus h hours in ISO form: ago(3) is three hours back, and the
            // negative ago(-720) is 720 hours ahead, putting graceEnd in the future.
            Func<double, string> ago = h => now.AddHours(-h).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
            const string streams = "<DataInterface encoding='primary' width='1920' height='1080' framerate='30' format='H264'/>" +
                                   "<DataInterface encoding='secondary' width='640' height='360' framerate='15' format='H264'/>";
            // Lobby's Motion clip runs from 3 to 2 hours ago and its Continuous clip starts 1 hour
            // ago with no end; presets are listed unsorted, which the preset test checks.
            File.WriteAllText(vxFile, $@"<VxSystems><System id='s1' name='Test VX' version='3.2' address='127.0.0.1' port='{Port}' graceEnd='{ago(-720)}'>
<User name='admin' password='pw'/>
<DataSource id='ds-ptz' name='Lobby' number='1' ip='127.0.0.1' state='Online' ptz='true'>{streams}<Preset name='Preset 12 Gate'/><Preset name='Preset 1 Door'/><Preset name='Preset 2 Desk'/><Pattern name='Tour'/>
<Clip start='{ago(3)}' end='{ago(2)}' type='Motion'/><Clip start='{ago(1)}' type='Continuous'/></DataSource>
<DataSource id='ds-off' name='Store' number='2' ip='127.0.0.1' state='Offline'>{streams}</DataSource>
</System></VxSystems>");
            Environment.SetEnvironmentVariable("VX_SYSTEMS", vxFile);

            // Address, port and credentials match the System element written above.
            var server = new DranetiaVideoServer { Name = "VX", IPAddress = "127.0.0.1", RemotePort = Port, UserID = "admin", Password = "pw", PollPeriod = 60, CommFailDelay = 10 };
            server.Container.Add(Camera("Lobby", 1, "ds-ptz", true));
            server.Container.Add(Camera("Store", 2, "ds-off", true));
            // Hall points at the same online data source as Lobby but is disabled, giving the
            // second warning in the offline test.
            server.Container.Add(Camera("Hall", 3, "ds-ptz", false));
            // Persist returns null on success; any other value fails the test and shows it.
            Assert.Null(server.Persist());
        }

        public void Dispose()
        {
            // Removes the XML file, snapshots and exports; the store folder from Fresh is
            // separate.
            Directory.Delete(dir, true);
        }

        static DranetiaCamera Camera(string name, int number, string guid, bool enabled)
        {
            return new DranetiaCamera { Name = name, Number = number, VideoCamera_VxGuid = guid, VideoCamera_Socket = "127.0.0.1:554", VideoCamera_Type = 1, Enabled = enabled };
        }

        static DranetiaCamera Stored(string name)
        {
            // Throws on the cast if the name matches nothing of that type.
            return (DranetiaCamera)ClientServerConnection.Instance.FindObject(typeof(DranetiaCamera), "Name = ?", name);
        }

        // Pumps the window messages (timestamps, awaits, dialogs) until done.
        static void Until(Func<bool> done, int seconds = 15)
        {
            // done is checked first, so a condition already true returns at once; the CloseDialogs
            // timer is a WinForms timer and ticks only inside DoEvents, so this loop is also where
            // dialogs get closed.
            var end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Searches all nested controls; Single throws unless exactly one has the name.
        /// </summary>
        static Control Find(Control viewer, string name) => viewer.Controls.Find(name, true).Single();

        static void Click(Control viewer, string button) => ((Button)Find(viewer, button)).PerformClick();

        static bool IsJpeg(string file)
        {
            var b = File.ReadAllBytes(file);
            // Checks the JPEG start marker FF D8 and end marker FF D9.
            return b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8 && b[b.Length - 2] == 0xFF && b[b.Length - 1] == 0xD9;
        }

        /// <summary>
        /// Reloads the file on each read so the latest command is seen; null if the attribute is
        /// absent.
        /// </summary>
        string PtzAction => (string)XDocument.Load(vxFile).Descendants("DataSource").Single(d => (string)d.Attribute("id") == "ds-ptz").Attribute("ptzAction");

        // Opens the view window on this thread, closes the modal dialogs it opens, and closes it after the test.
        void WithView(Func<Form> open, Action<VxVideoCameraViewer> test)
        {
            // Lets the viewer's awaits resume on this thread, where Until's DoEvents runs them.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // Disposing the timer stops it, so no dialogs are closed after the view is gone.
            using (TestStore.CloseDialogs(f => dialogs.Add(f.Text)))
            {
                var form = open();
                try
                {
                    Until(() => form.Visible);
                    // The form must hold exactly one VideoViewView with exactly one view.
                    test((VxVideoCameraViewer)form.Controls.OfType<VideoViewView>().Single().Views.Single());
                }
                finally
                {
                    // Closes every open form, including second viewers and progress windows a test
                    // opened; ToList because closing changes OpenForms.
                    foreach (var f in Application.OpenForms.Cast<Form>().ToList())
                        f.Close();
                    form.Dispose();
                }
            }
        }

        void WithViewer(string camera, Action<Viewer> test)
        {
            // Opening with the Viewer subclass makes the cast in the test valid.
            WithView(() => VideoViewView.Open(new Viewer(), Stored(camera)), v => test((Viewer)v));
        }

        [Fact]
        public void ViewVerbShowsLiveVideoWithOverlayAndStopsWhileDeactivated()
        {
            var component = new VxVideoCameraClientComponent();
            // Executors are keyed by full type name and exist only after this call.
            component.RegisterExecutors();
            WithView(() => component.Executors[typeof(ViewExecutor).FullName].Execute(component, Stored("Lobby")), viewer =>
            {
                Assert.Equal("ds-ptz", viewer.SelectedCamera.Id);
                Assert.False(Find(viewer, "warningLabel").Visible);
                Assert.True(Find(viewer, "ExportBtn").Enabled);
                viewer.ShowOverlay(true);
                Until(() => viewer.timeStampLabel.Text != "");
                Assert.True(viewer.timeStampLabel.Visible);
                Assert.Equal("Lobby", Find(viewer, "cameraNameLabel").Text);

                var streams = DranetiaViewer.TotalStreamIds;
                // Deactivating drops one stream: with 3 streams the count falls to 2, and
                // reactivating brings it back to 3.
                viewer.OnControlActivatedChanged(false);
                Assert.Equal(streams - 1, DranetiaViewer.TotalStreamIds);
                viewer.OnControlActivatedChanged(true);
                Assert.Equal(streams, DranetiaViewer.TotalStreamIds);

                // With as many other streams playing as allowed, another viewer's playback is refused.
                var max = typeof(VxVideoCameraViewer).GetField("_maxStreamsAllowed", BindingFlags.NonPublic | BindingFlags.Static);
                // The limit is set to the streams already playing, so the second viewer's playback
                // would exceed it.
                max.SetValue(null, streams);
                try
                {
                    // Left open here; WithView's finally closes it with the other forms.
                    var second = VideoViewView.Open(new Viewer(), Stored("Lobby"));
                    Click(second, "btnLast2");
                    Assert.Equal($"> {streams} streams.", Find(second, "warningLabel").Text);
                    Assert.Equal(streams, DranetiaViewer.TotalStreamIds);
                }
                finally
                {
                    max.SetValue(null, 0);
                }
            });
        }

        [Theory]
        [InlineData("Store", "Device offline.")]
        [InlineData("Hall", "Unable to connect to camera.")]
        public void OfflineOrDisabledCameraShowsWarning(string camera, string warning)
        {
            WithViewer(camera, viewer =>
            {
                var label = Find(viewer, "warningLabel");
                Assert.True(label.Visible);
                Assert.Equal(warning, label.Text);
            });
        }

        [Fact]
        public void LastTwoMinutesAndFoundClipPlayWithSpeedStepsPauseAndSeek()
        {
            WithViewer("Lobby", viewer =>
            {
                viewer.ShowOverlay(true);
                Click(viewer, "btnLast2");
                // Last two minutes is 120 seconds, and the track counts one step per second.
                Assert.Equal(120, viewer.CurrentClip.TimeRange.TotalSeconds);
                Assert.Equal(120, viewer.RecordedVideoTrack.Maximum);
                Until(() => viewer.RecordedVideoTrack.Value >= 2);

                var speed = Find(viewer, "playbackSpeedLabel");
                Click(viewer, "fastForwardBtn");
                Assert.Equal(">> 2x", speed.Text);
                // Fast forward doubles: 1x to 2x to 4x; fast reverse from 4x forward switches to
                // << 1x, then << 2x.
                Click(viewer, "fastForwardBtn");
                Assert.Equal(">> 4x", speed.Text);
                Click(viewer, "fastReverseBtn");
                Assert.Equal("<< 1x", speed.Text);
                Click(viewer, "fastReverseBtn");
                Assert.Equal("<< 2x", speed.Text);

                viewer.PauseButton.PerformClick();
                Assert.True(viewer.PlayButton.Enabled);
                Assert.False(viewer.PauseButton.Enabled);
                // Play resets both direction and speed to forward 1x.
                viewer.PlayButton.PerformClick();
                Assert.Equal(">> 1x", speed.Text);

                // Seek: the track moved by the user, then played on from there.
                viewer.RecordedVideoTrack.Value = 60;
                // Setting Value raises no Scroll event, so OnScroll is called to act as a user
                // drag; playing on from 60 must reach 61 to 64 within Until's time.
                typeof(TrackBar).GetMethod("OnScroll", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(viewer.RecordedVideoTrack, new object[] { EventArgs.Empty });
                Until(() => viewer.RecordedVideoTrack.Value > 60);
                Assert.InRange(viewer.RecordedVideoTrack.Value, 61, 64);

                // Four hours back covers both clips: Motion at 3 hours ago and Continuous at 1
                // hour ago.
                var clips = DranetiaClip.MediaQuery(viewer.SelectedCamera, DateTime.Now.AddHours(-4), DateTime.Now);
                Assert.Equal(2, clips.Count);
                var motion = clips.Single(c => c.RecordingType == VxSdkNet.Clip.RecordingTypes.Motion);
                viewer.StartPlayback(motion);
                Assert.Same(motion, viewer.CurrentClip);
                // The Motion clip spans 3 to 2 hours ago, 3600 seconds.
                Assert.Equal(3600, viewer.RecordedVideoTrack.Maximum);

                // Played to its end, the clip stops on the window's thread.
                var crossThreadChecks = Control.CheckForIllegalCrossThreadCalls;
                // Any access to a control from another thread now throws, so the end of playback
                // must be handled on the window's thread.
                Control.CheckForIllegalCrossThreadCalls = true;
                try
                {
                    // Three seconds before the 3600-second end.
                    viewer.RecordedVideoTrack.Value = 3597;
                    typeof(TrackBar).GetMethod("OnScroll", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(viewer.RecordedVideoTrack, new object[] { EventArgs.Empty });
                    Until(() => viewer.PlayButton.Enabled && !viewer.PauseButton.Enabled);
                }
                finally
                {
                    Control.CheckForIllegalCrossThreadCalls = crossThreadChecks;
                }

                // Over four hours the match starts at the earliest clip and ends at the gap after it.
                var server = (DranetiaVideoServer)ClientServerConnection.Instance.FindObject(typeof(DranetiaVideoServer), "Name = ?", "VX");
                // The match ends at the Motion clip's end at 2 hours ago, since the Continuous
                // clip starts only 1 hour ago.
                var match = DranetiaClip.GetMatchingClip(new ClipTime(DateTime.UtcNow.AddHours(-4), DateTime.UtcNow, true), server, Stored("Lobby"));
                Assert.Equal(new[] { motion.TimeRange.StartUTC, motion.TimeRange.EndUTC }, new[] { match.TimeRange.StartUTC, match.TimeRange.EndUTC });

                viewer.StartPlayback(new DranetiaClip());
                Assert.Equal("Clip not found.", Find(viewer, "warningLabel").Text);
            });
        }

        [Fact]
        public void ExportIsMadeOnTheSystemAndDownloadedAndAnUnrecordedRangeFails()
        {
            WithViewer("Lobby", viewer =>
            {
                Click(viewer, "btnLast2");
                // Exports exactly the two minutes loaded by btnLast2.
                viewer.ExportClipTime = viewer.CurrentClip.TimeRange;
                var file = Path.Combine(dir, "lobby.mp4");
                viewer.StartExport(file, "Lobby export", "secret");
                // Waits until a progress window reports completion before checking the downloaded
                // file.
                Until(() => Application.OpenForms.OfType<DownloadProgressForm>().Any(f => f.Text == "Export completed"));
                Assert.True(new FileInfo(file).Length > 0);

                // Between the two recorded clips: the system makes no export.
                var gap = viewer.CurrentClip.TimeRange;
                // 100 to 90 minutes ago lies after the Motion clip ends at 120 minutes ago and
                // before the Continuous clip starts at 60 minutes ago.
                gap.StartUTC = DateTime.UtcNow.AddMinutes(-100);
                gap.EndUTC = DateTime.UtcNow.AddMinutes(-90);
                viewer.StartExport(Path.Combine(dir, "none.mp4"), "None", "");
                // The error dialog's title was recorded by CloseDialogs before it was closed.
                Assert.Contains("Error", dialogs);
                Assert.False(File.Exists(Path.Combine(dir, "none.mp4")));
            });
        }

        [Fact]
        public void LiveAndRecordedSnapshotsAreSavedAsJpeg()
        {
            // Inside the test folder, so Dispose removes the snapshots.
            var snapshots = Path.Combine(dir, "snapshots");
            Directory.CreateDirectory(snapshots);
            WithViewer("Lobby", viewer =>
            {
                var previous = viewer.SnapshotDir;
                viewer.SnapshotDir = snapshots;
                try
                {
                    viewer.SnapshotButton.PerformClick();
                    Until(() => dialogs.Contains("Snapshot Completed"));
                    // Single also proves the live snapshot made exactly one file.
                    var live = Directory.GetFiles(snapshots).Single();
                    Assert.StartsWith("Lobby_", Path.GetFileName(live));
                    Assert.True(IsJpeg(live));

                    Click(viewer, "btnLast2");
                    Until(() => viewer.RecordedVideoTrack.Value >= 1);
                    // Snapshot files are named to the second.
                    Thread.Sleep(1000);
                    // Returns the path of the snapshot taken from recorded playback.
                    var recorded = viewer.EmailSnapshot();
                    Assert.NotEqual(live, recorded);
                    Assert.True(IsJpeg(recorded));
                }
                finally
                {
                    // Restored in finally so a failed assert still puts the folder back.
                    viewer.SnapshotDir = previous;
                }
            });
        }

        [Fact]
        public void PresetAndPatternFromDropDownsRunAndPanStartsAndStops()
        {
            WithViewer("Lobby", viewer =>
            {
                // Items keep the XML order, so Preset 12 Gate comes first.
                Assert.Equal(new[] { "Preset 12 Gate", "Preset 1 Door", "Preset 2 Desk" }, viewer.Presets.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                viewer.Presets.DropDownItems[2].PerformClick();
                Assert.Equal("TriggerPreset Preset 2 Desk", PtzAction);
                var presets = (ToolStripMenuItem)Find(viewer, "pnlView").ContextMenuStrip.Items["presetsToolStripMenuItem"];
                presets.DropDownItems["selectPresetsToolStripMenuItem"].PerformClick();
                var select = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Select Preset");
                ((NumericUpDown)Find(select, "numberUpDown")).Value = 1;
                Click(select, "okButton");
                // Entering 1 selects Preset 1 Door, not the first listed Preset 12 Gate.
                Assert.Equal("TriggerPreset Preset 1 Door", PtzAction);
                viewer.Patterns.DropDownItems[0].PerformClick();
                Assert.Equal("TriggerPattern Tour", PtzAction);

                viewer.PanLeft();
                // Panning left writes a negative horizontal value and zero vertical; EndPan
                // replaces it with Stop.
                Assert.Equal("ContinuousMove -100 0 Unknown", PtzAction);
                viewer.EndPan();
                Assert.Equal("Stop", PtzAction);
            });
        }
    }
}
