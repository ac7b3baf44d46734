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
using SoftwareHouse.CrossFire.Client.ClientComponentsFramework;
using SoftwareHouse.CrossFire.Client.Core;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;
using SoftwareHouse.CrossFire.Common.Objects;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using Xunit;

namespace Dranetia.Tests
{
    public class ClientEditorTests : IDisposable
    {
        static readonly int Port = TestStore.FreePort();
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, which
        /// Dispose removes with all it holds.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));
        readonly string file;
        // The texts of the message boxes that the editors showed; the tests close them, as a user would.
        readonly List<string> messages = new List<string>();
        readonly VxVideoServerClientComponent serverComponent = new VxVideoServerClientComponent();
        readonly VxVideoCameraClientComponent cameraComponent;

        public ClientEditorTests()
        {
            TestStore.Fresh();
            // As the client does at start: the camera component starts the client's logging.
            cameraComponent = new VxVideoCameraClientComponent();
            Directory.CreateDirectory(dir);
            file = Path.Combine(dir, "systems.xml");
            // A primary and a secondary stream, both unicast; the bandwidth test below shows low
            // bandwidth previewing the secondary one.
            const string unicast = "<DataInterface encoding='primary' width='1920' height='1080' framerate='30' format='H264'/>" +
                                   "<DataInterface encoding='secondary' width='640' height='360' framerate='15' format='H264'/>";
            // The same two streams marked multicast; only Gate (c-3) gets both sets, so it is the
            // one source offering multicast.
            var multicast = unicast.Replace("<DataInterface ", "<DataInterface multicast='true' ");
            // Listed out of id order; c-2 repeats the name of c-1.
            File.WriteAllText(file, $@"<VxSystems><System id='sys-1' name='Test VX' version='3.2' address='127.0.0.1' port='{Port}' graceEnd='2099-01-01T00:00:00Z'>
<User name='admin' password='pw'/>
<DataSource id='c-3' name='Gate' number='7' ip='127.0.0.1:8083' state='Online' ptz='true'>{unicast}{multicast}</DataSource>
<DataSource id='c-1' name='Hall' ip='127.0.0.1:8081' state='Online'>{unicast}</DataSource>
<DataSource id='c-2' name='Hall' ip='127.0.0.1:8082' state='Online'>
<DataInterface encoding='primary' width='2688' height='1520' framerate='25' format='H265'/><DataInterface encoding='secondary' width='704' height='480' framerate='10' format='Jpeg'/></DataSource>
<DataSource id='c-4' name='Yard' ip='127.0.0.1:8084' state='Offline'>{unicast}</DataSource>
</System></VxSystems>");
            Environment.SetEnvironmentVariable("VX_SYSTEMS", file);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Saves a server with the file's address, port and valid login, holding the given cameras,
        /// and returns the copy read back under the name VX, so tests edit what was stored rather
        /// than the object built here.
        /// </summary>
        static DranetiaVideoServer StoredServer(params DranetiaCamera[] cameras)
        {
            var server = new DranetiaVideoServer { Name = "VX", IPAddress = "127.0.0.1", RemotePort = Port, UserID = "admin", Password = "pw", Online = true };
            foreach (var c in cameras)
                server.Container.Add(c);
            // A null result from Persist is taken as a successful save.
            Assert.Null(server.Persist());
            return Stored<DranetiaVideoServer>("VX");
        }

        static T Stored<T>(string name)
        {
            // Looks up by name only; SavingNeedsALoginButATemplateDoesNot relies on a name that
            // was never stored giving null.
            return (T)ClientServerConnection.Instance.FindObject(typeof(T), "Name = ?", name);
        }

        static DranetiaCamera Camera(string name, int number, string guid)
        {
            return new DranetiaCamera { Name = name, Number = number, VideoCamera_VxGuid = guid, VideoCamera_Socket = "127.0.0.1:808" + number };
        }

        // A field of the editor or of the framework control it derives from.
        static T Field<T>(object o, string name)
        {
            // Type.GetField never returns private fields declared on a base class, so each type up
            // the chain is searched with DeclaredOnly, and the nearest declaration wins.
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            // Thrown when no type in the chain declares the name, so a renamed control fails the
            // test here.
            throw new MissingFieldException(name);
        }

        static string Text(Control editor, string control) => Field<Control>(editor, control).Text;

        static void Click(Control editor, string button) => Field<Button>(editor, button).PerformClick();

        /// <summary>
        /// Finds the form's only tool strip and its "&amp;Save and Close" item by text; Single
        /// throws if either is missing or repeated.
        /// </summary>
        static void Save(FormTemplate form) => form.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "&Save and Close").PerformClick();

        /// <summary>
        /// Fills the login fields as a user would, putting the password into both password boxes.
        /// </summary>
        static void Type(Control editor, string address, int port, string user, string password)
        {
            Field<TextBox>(editor, "IPAddress").Text = address;
            // NumericUpDown.Value throws if the port lies outside the control's minimum and
            // maximum.
            Field<NumericUpDown>(editor, "remotePortNUpdn").Value = port;
            Field<TextBox>(editor, "userNameTxtBox").Text = user;
            Field<TextBox>(editor, "passwordTxtBox").Text = Field<TextBox>(editor, "reenterPasswordTextBox").Text = password;
        }

        // Opens the component's editor window on the object, closes the message boxes it shows, and closes it after the test.
        void Edit<TEditor>(ClientComponentBase component, DataServiceObject target, Action<FormTemplate, TEditor> test) where TEditor : Control
        {
            // For each dialog, the callback keeps the string in its private msgbox_text field
            // where there is one, otherwise its Text. This using encloses the form's, so dialogs
            // raised while the form closes are still caught.
            using (TestStore.CloseDialogs(f => messages.Add(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? f.Text)))
            using (var form = (FormTemplate)new EditExecutor().Execute(component, target))
            {
                // Pumps window messages for up to ten seconds until the form shows; past that the
                // test goes on with the form still hidden.
                for (var end = DateTime.Now.AddSeconds(10); !form.Visible && DateTime.Now < end; Thread.Sleep(20))
                    Application.DoEvents();
                // The editor is looked for among the form's direct child controls; Single throws
                // unless exactly one has that type.
                test(form, form.Controls.OfType<TEditor>().Single());
                // Closing can save the object, as
                // ImportByNumberRefusesZeroAKnownCameraAndOnePastTheLast shows, before the using
                // disposes the form.
                form.Close();
            }
        }

        [Fact]
        public void ComponentsRegisterTheirVerbsAndTypesAndResetAsynchronousConnect()
        {
            // Set to true first, so the false read back at the end shows that loading the
            // components reset it.
            ClientServerConnection.Instance.PersistObject(new SystemVariables { Name = "ConnectCameraAsynchronously", BoolValue = true });
            var components = ClientComponentBase.LoadAll(typeof(VxVideoServerClientComponent).Assembly);

            var server = components.OfType<VxVideoServerClientComponent>().Single();
            var camera = components.OfType<VxVideoCameraClientComponent>().Single();
            // The server component offers only the edit verb, while the camera component offers at
            // least the view verb.
            Assert.Equal(new[] { typeof(EditExecutor).FullName }, server.Executors.Keys);
            Assert.Contains(typeof(ViewExecutor).FullName, camera.Executors.Keys);
            Assert.Equal(typeof(DranetiaCamera), server.CameraType);
            Assert.Equal(typeof(DranetiaVideoServer), camera.ServerType);
            Assert.False(Stored<SystemVariables>("ConnectCameraAsynchronously").BoolValue);
        }

        [Fact]
        public void ServerEditorConnectsImportsAndSavesTheCameras()
        {
            var server = new DranetiaVideoServer();
            Edit<VxVideoServerEditor>(serverComponent, server, (form, editor) =>
            {
                Type(editor, "127.0.0.1", Port, "admin", "pw");
                Click(editor, "connectServerBtn");
                // The name comes from the system's name attribute in the file, not from anything
                // typed.
                Assert.Equal("Test VX", form.NameTextBox.Text);
                Assert.StartsWith("Grace period active until 2099-01-01", Text(editor, "labelGrace"));

                // Expected below as number, name and type: c-1 to c-4 take 1 to 4 by id, c-2 is
                // skipped but keeps 2, each new name is the id, a tab and the name, and only Gate
                // (ptz='true') has type 1; Gate's number 7 in the file is not used here.
                Click(editor, "importCameraBtn");
                // Numbered by id order: the repeated name c-2 is left out but keeps its number.
                Assert.Equal(new[] { "1 c-1\tHall 0", "3 c-3\tGate 1", "4 c-4\tYard 0" },
                    server.Container.Cast<DranetiaCamera>().Select(c => c.Number + " " + c.Name + " " + (int)c.CameraType));
                Assert.Equal("Number of Cameras Imported: 3", Text(editor, "cameraImportedLabel"));
                Save(form);
            });

            // No message box came up during the whole connect, import and save.
            Assert.Empty(messages);
            // Stored under the system's name, with the system id taken from the file.
            var stored = Stored<DranetiaVideoServer>("Test VX");
            Assert.Equal("sys-1", stored.VideoServer_SystemId);
            Assert.Equal(Port, stored.RemotePort);
            var gate = Stored<DranetiaCamera>("Gate");
            // Guid and socket come from c-3's id and ip, ServerID ties the camera to the stored
            // server, and Videoloss is false because c-3 is Online.
            Assert.Equal(new object[] { "c-3", "127.0.0.1:8083", 1, false, stored.ObjectID, "127.0.0.1" },
                new object[] { gate.VideoCamera_VxGuid, gate.VideoCamera_Socket, gate.VideoCamera_Type, gate.Videoloss, gate.ServerID, gate.IPAddress });
            // c-4 is Offline in the file, so Yard is stored with video loss.
            Assert.True(Stored<DranetiaCamera>("Yard").Videoloss);
        }

        [Fact]
        public void ConnectTakesTheStoredValuesWhenTheAddressIsEmptyAndReportsFailedLogins()
        {
            Edit<VxVideoServerEditor>(serverComponent, StoredServer(), (form, editor) =>
            {
                var online = Field<CheckBox>(editor, "onlineCheckBox");
                // With the address cleared and an unknown user typed, the connect still succeeds,
                // so it used the stored server's address and login instead.
                Field<TextBox>(editor, "IPAddress").Text = "";
                Field<TextBox>(editor, "userNameTxtBox").Text = "nobody";
                Click(editor, "connectServerBtn");
                Assert.True(online.Checked);
                // The name stays VX here rather than becoming the system's Test VX.
                Assert.Equal("VX", form.NameTextBox.Text);

                Type(editor, "127.0.0.1", Port, "admin", "wrong");
                Click(editor, "connectServerBtn");
                Assert.False(online.Checked);
                Type(editor, "127.0.0.1", TestStore.FreePort(), "admin", "pw");
                Click(editor, "connectServerBtn");
            });
            // Two messages only: the first connect showed none.
            Assert.Equal(new[] { "Login failed", "Unknown error occured" }, messages);
        }

        [Fact]
        public void ImportUpdatesAKnownCameraInsteadOfAddingIt()
        {
            // The stored camera Old, number 9, already points at c-3.
            var server = StoredServer(Camera("Old", 9, "c-3"));
            Edit<VxVideoServerEditor>(serverComponent, server, (form, editor) =>
            {
                // No login is typed, so the stored values are used, as in the test above.
                Click(editor, "connectServerBtn");
                Click(editor, "importCameraBtn");
                // c-3 is updated in place and renamed Gate without the id prefix, the two new
                // cameras are added, and the count of three includes the updated one.
                Assert.Equal(new[] { "Gate", "c-1\tHall", "c-4\tYard" }, server.Container.Cast<DranetiaCamera>().Select(c => c.Name));
                Assert.Equal("Number of Cameras Imported: 3", Text(editor, "cameraImportedLabel"));
            });
            // A known camera takes the number the system gives it.
            var known = Stored<DranetiaCamera>("Gate");
            // 7 is c-3's number attribute in the file, and its ptz='true' makes Gate a PTZ camera
            // of type 1.
            Assert.Equal(new object[] { 7, 1, VideoCameraType.PTZ }, new object[] { known.Number, known.VideoCamera_Type, known.CameraType });
        }

        [Fact]
        public void SavingNeedsALoginButATemplateDoesNot()
        {
            // Never connected, so Save shows the connect message and nothing is stored, as the
            // asserts below check.
            Edit<VxVideoServerEditor>(serverComponent, new DranetiaVideoServer { Name = "Plain" }, (form, editor) => Save(form));
            // A template can't connect, and is saved all the same.
            Edit<VxVideoServerEditor>(serverComponent, new DranetiaVideoServer { Name = "Template", Template = true }, (form, editor) =>
            {
                Assert.False(Field<Button>(editor, "connectServerBtn").Enabled);
                Save(form);
            });

            // Only the plain server raised a message; the template was saved without one.
            Assert.Equal(new[] { "Please connect to the server and try it again" }, messages);
            Assert.Null(Stored<DranetiaVideoServer>("Plain"));
            var template = Stored<DranetiaVideoServer>("Template");
            Assert.True(template.Template);
            // Never connected, the template keeps an empty system id.
            Assert.Equal("", template.VideoServer_SystemId);
        }

        [Fact]
        public void CameraEditorShowsTheStreamDetailsAndPreviewsTheChosenStream()
        {
            StoredServer(Camera("Dock", 2, "c-2"));
            Edit<VxVideoCameraEditor>(cameraComponent, Stored<DranetiaCamera>("Dock"), (form, editor) =>
            {
                // c-2's primary stream (H265, 2688x1520, 25) and secondary stream (Jpeg, 704x480,
                // 10), its ip, and Fixed because c-2 has no ptz attribute.
                Assert.Equal(new[] { "H265", "2688x1520", "25", "Jpeg", "704x480", "10", "127.0.0.1:8082", "Fixed" },
                    new[] { "highCompressionLabel", "highResolutionLabel", "highFrameRateLabel", "lowCompressionLabel", "lowResolutionLabel", "lowFrameRateLabel", "lblSocket", "cameraTypeCboBox" }.Select(l => Text(editor, l)));
                // Only unicast streams: the mode cannot be chosen.
                Assert.False(Field<GroupBox>(editor, "grpMode").Enabled);
                var viewer = Field<DranetiaViewer>(editor, "_viewer");
                // With no bandwidth set on the stored camera, the preview plays c-2's primary
                // stream, live.
                Assert.Equal(VxSdkNet.MediaControl.Modes.Live, viewer.StreamMode);
                Assert.Equal("primary", viewer._mediaControl.DataInterface.DataEncodingId);
            });

            // Saved for low bandwidth, the camera now has one stream, and that one not RTSP: the
            // editor still loads, with no stream to preview.
            var doc = XDocument.Load(file);
            var dock = doc.Descendants("DataSource").Single(d => (string)d.Attribute("id") == "c-2");
            // Removing the last interface leaves only the primary stream.
            dock.Elements("DataInterface").Last().Remove();
            dock.Element("DataInterface").SetAttributeValue("protocol", "MjpegPull");
            doc.Save(file);
            var camera = Stored<DranetiaCamera>("Dock");
            // Stored before the editor opens again, so the editor loads with low bandwidth set.
            camera.VideoCamera_HighBandwidth = false;
            ClientServerConnection.Instance.PersistObject(camera);
            Edit<VxVideoCameraEditor>(cameraComponent, Stored<DranetiaCamera>("Dock"), (form, editor) =>
            {
                Assert.Equal("127.0.0.1:8082", Text(editor, "lblSocket"));
                Assert.False(Field<GroupBox>(editor, "grpMode").Enabled);
                // No viewer is made, yet the socket label is still filled in.
                Assert.Null(Field<DranetiaViewer>(editor, "_viewer"));
            });
        }

        [Fact]
        public void ImportByNumberRefusesZeroAKnownCameraAndOnePastTheLast()
        {
            // Dock takes number 2, so of the file's four sources only 1, 3 and 4 are free.
            var server = StoredServer(Camera("Dock", 2, "c-2"));
            Edit<VxVideoCameraEditor>(cameraComponent, new DranetiaCamera { Aggregate = server }, (form, editor) =>
            {
                // Numbers map to sources in id order: 0 is refused, 2 is already imported, 5 is
                // one past the four sources, and 4 imports c-4, Yard.
                foreach (var number in new[] { 0, 2, 5, 4 })
                {
                    Field<NumericUpDown>(editor, "numberNUpDn").Value = number;
                    Click(editor, "buttonImportCamera");
                }
                Assert.Equal("Yard", form.NameTextBox.Text);
                // The successful import marks the form to save on close, which is what stores Yard
                // below.
                Assert.True(form.SaveObjectOnClose);
            });

            // One message for each refused number, in the order they were tried.
            Assert.Equal(new[] { "The camera number must be greater than 0", "The camera number 2 is already imported",
                "The camera number 5 does not exist in the Dranetia system" }, messages);
            // Closing the window saved the imported camera.
            var yard = Stored<DranetiaCamera>("Yard");
            Assert.Equal(new object[] { 4, "c-4", server.ObjectID }, new object[] { yard.Number, yard.VideoCamera_VxGuid, yard.ServerID });
        }

        [Fact]
        public void ModeAndBandwidthSwitchesRestartThePreviewAndAreSaved()
        {
            // Gate is c-3, the one source with multicast streams.
            StoredServer(Camera("Gate", 3, "c-3"));
            Edit<VxVideoCameraEditor>(cameraComponent, Stored<DranetiaCamera>("Gate"), (form, editor) =>
            {
                // Read again on each call, since a switch may put a new viewer into _viewer.
                Func<string> stream = () =>
                {
                    var viewer = Field<DranetiaViewer>(editor, "_viewer");
                    return viewer._mediaControl.DataInterface.DataEncodingId + (viewer._mediaControl.DataInterface.SupportsMulticast ? " multicast " : " unicast ") + viewer.StreamMode;
                };
                Assert.Equal("primary unicast Live", stream());
                // Low bandwidth moves the preview to the secondary stream.
                Field<RadioButton>(editor, "lowBandwidthRadioButton").PerformClick();
                Assert.Equal("secondary unicast Live", stream());
                // Multicast keeps the secondary stream and picks its multicast copy.
                Field<RadioButton>(editor, "multicastRadioButton").PerformClick();
                Assert.Equal("secondary multicast Live", stream());
                // The switches count as edits, so Save has changes to store.
                Assert.True(form.FormControlsChanged);
                Save(form);
            });
            var gate = Stored<DranetiaCamera>("Gate");
            Assert.False(gate.VideoCamera_HighBandwidth);
            Assert.True(gate.VideoCamera_Multicast);
        }
    }
}
