// Stand-in for the C-CURE 9000 video server edit control that driver editors derive from (the host is not available here).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SoftwareHouse.CrossFire.Client.Core;
using SoftwareHouse.CrossFire.Common.VideoObjects;

namespace SoftwareHouse.CrossFire.Client.VideoClientComponents
{
    public class TimeZoneSelectionControl : UserControl
    {
        public string[] ValidPropertyList { get; set; }
    }

    // A number box whose typed text counts once it is read, marking a value outside its range with OutOfRangeErrorText.
    public class RangeNumericUpDown : NumericUpDown
    {
        readonly ErrorProvider _error = new ErrorProvider();

        public string OutOfRangeErrorText { get; set; }

        public new decimal Value
        {
            get
            {
                if (UserEdit)
                    ValidateEditText();
                return base.Value;
            }
            set { base.Value = value; }
        }

        protected override void ValidateEditText()
        {
            decimal typed;
            _error.SetError(this, decimal.TryParse(Text, out typed) && (typed < Minimum || typed > Maximum) ? OutOfRangeErrorText : "");
            base.ValidateEditText();
        }
    }

    // The general page of a video server: connection values bound to DataObject, Connect and Import.
    public class VideoServerEditControl : ObjectEditControl
    {
        protected TabControl videoServerTabControl;
        protected TabPage generalTabPage;
        protected GroupBox groupBox1, groupBox2, groupBox4;
        protected Label label1, label2, label3, label4, label5, label6, label7, label8, label9, label10;
        protected Label ipAddressLbl, livePortLbl, remotePortLbl, alarmPortLbl, userNameLbl, passwordLbl, domainLbl, protocolLabel;
        protected TextBox IPAddress, userNameTxtBox, passwordTxtBox, reenterPasswordTextBox, domainTxtBox;
        protected RangeNumericUpDown remotePortNUpdn;
        protected NumericUpDown livePortNUpdn, alarmPortNUpdn, pollPeriodNumUpDn, commFailDelayNumUpDn;
        protected NumericUpDown hhNumericUpDown, mmNumericUpDown, ssNumericUpDown;
        protected CheckBox onlineCheckBox, adjustFrameRateChkBox, timeSyncCheckBox;
        protected ComboBox recordRateComboBox;
        protected Button connectServerBtn, importCameraBtn;
        protected ToolStripPanel leftToolStripPanel, rightToolStripPanel, bottomToolStripPanel;
        protected TimeZoneSelectionControl timeZoneSelectionControl;
        protected BindingSource videoServerBindingSource;
        protected ErrorProvider videoServerErrorProvider;
        protected HelpProvider videoServerHelpProvider;
        protected ToolTip videoServerToolTip;

        public VideoServerEditControl()
        {
            videoServerTabControl = new TabControl { Dock = DockStyle.Fill };
            generalTabPage = new TabPage("General");
            groupBox1 = new GroupBox { Text = "Server", Location = new Point(15, 8), Size = new Size(420, 78) };
            groupBox2 = new GroupBox { Text = "Connection", Location = new Point(15, 92), Size = new Size(620, 153) };
            groupBox4 = new GroupBox { Text = "Time Synchronization", Location = new Point(15, 254), Size = new Size(420, 80) };
            videoServerBindingSource = new BindingSource();
            videoServerErrorProvider = new ErrorProvider();
            videoServerHelpProvider = new HelpProvider();
            videoServerToolTip = new ToolTip();
            leftToolStripPanel = new ToolStripPanel();
            rightToolStripPanel = new ToolStripPanel();
            bottomToolStripPanel = new ToolStripPanel();

            label2 = Caption(groupBox1, "Server Type:", 10, 22);
            protocolLabel = Caption(groupBox1, "", 95, 22);
            label5 = Caption(groupBox1, "Poll Period:", 210, 22);
            pollPeriodNumUpDn = Number(groupBox1, 290, 18, 30, 1800);
            label3 = Caption(groupBox1, "seconds", 350, 22);
            label4 = Caption(groupBox1, "Comm Fail Delay:", 10, 50);
            commFailDelayNumUpDn = Number(groupBox1, 150, 46, 5, 1800);
            label6 = Caption(groupBox1, "seconds", 210, 50);
            label7 = Caption(groupBox1, "Adjust Frame Rate:", 240, 50);
            adjustFrameRateChkBox = new CheckBox { Location = new Point(380, 48), AutoSize = true };
            label1 = Caption(groupBox1, "Time Zone:", 10, 50);
            timeZoneSelectionControl = new TimeZoneSelectionControl { Location = new Point(150, 46), Size = new Size(200, 22) };
            groupBox1.Controls.AddRange(new Control[] { adjustFrameRateChkBox, timeZoneSelectionControl });

            ipAddressLbl = Caption(groupBox2, "IP &Address:", 10, 24);
            IPAddress = Field(groupBox2, 150, 20, false);
            livePortLbl = Caption(groupBox2, "Live Port:", 330, 24);
            remotePortNUpdn = new RangeNumericUpDown { Location = new Point(470, 20), Width = 80, Minimum = 80, Maximum = 65534 };
            groupBox2.Controls.Add(remotePortNUpdn);
            remotePortLbl = Caption(groupBox2, "Remote Port:", 330, 24);
            livePortNUpdn = Number(groupBox2, 470, 46, 80, 65534);
            alarmPortLbl = Caption(groupBox2, "Alarm Port:", 330, 50);
            alarmPortNUpdn = Number(groupBox2, 470, 46, 80, 65534);
            userNameLbl = Caption(groupBox2, "&User Name:", 10, 50);
            userNameTxtBox = Field(groupBox2, 150, 46, false);
            domainLbl = Caption(groupBox2, "Domain:", 330, 50);
            domainTxtBox = Field(groupBox2, 470, 46, false);
            passwordLbl = Caption(groupBox2, "&Password:", 10, 76);
            passwordTxtBox = Field(groupBox2, 150, 72, true);
            label10 = Caption(groupBox2, "Confirm Password:", 330, 76);
            reenterPasswordTextBox = Field(groupBox2, 470, 72, true);

            timeSyncCheckBox = new CheckBox { Text = "Synchronize time at", Location = new Point(10, 22), AutoSize = true };
            hhNumericUpDown = Number(groupBox4, 150, 20, 0, 23);
            mmNumericUpDown = Number(groupBox4, 210, 20, 0, 59);
            ssNumericUpDown = Number(groupBox4, 270, 20, 0, 59);
            label8 = Caption(groupBox4, "Record Rate:", 10, 52);
            recordRateComboBox = new ComboBox { Location = new Point(150, 48), DropDownStyle = ComboBoxStyle.DropDownList };
            label9 = Caption(groupBox4, "", 280, 52);
            groupBox4.Controls.AddRange(new Control[] { timeSyncCheckBox, recordRateComboBox });

            importCameraBtn = new Button { Text = "&Import Cameras", Location = new Point(450, 16), Size = new Size(185, 23) };
            connectServerBtn = new Button { Text = "&Connect", Location = new Point(512, 60), Size = new Size(123, 23) };
            onlineCheckBox = new CheckBox { Text = "Online", Location = new Point(450, 67), AutoSize = true, Enabled = false };
            connectServerBtn.Click += (s, e) => onlineCheckBox.Checked = IsUnitPresent();
            importCameraBtn.Click += (s, e) => ImportCameras();
            generalTabPage.Controls.AddRange(new Control[] { groupBox1, groupBox2, groupBox4, importCameraBtn, connectServerBtn, onlineCheckBox });
            videoServerTabControl.TabPages.Add(generalTabPage);
            Controls.Add(videoServerTabControl);
        }

        static Label Caption(Control parent, string text, int x, int y)
        {
            var l = new Label { Text = text, Location = new Point(x, y), AutoSize = true };
            parent.Controls.Add(l);
            return l;
        }

        static TextBox Field(Control parent, int x, int y, bool password)
        {
            var t = new TextBox { Location = new Point(x, y), Width = 140, UseSystemPasswordChar = password };
            parent.Controls.Add(t);
            return t;
        }

        static NumericUpDown Number(Control parent, int x, int y, int min, int max)
        {
            var n = new NumericUpDown { Location = new Point(x, y), Width = 80, Minimum = min, Maximum = max };
            parent.Controls.Add(n);
            return n;
        }

        VideoServer Server { get { return DataObject as VideoServer; } }

        protected override void ShowObject()
        {
            var server = Server;
            IPAddress.Text = server.IPAddress;
            remotePortNUpdn.Value = server.RemotePort;
            userNameTxtBox.Text = server.UserID;
            passwordTxtBox.Text = reenterPasswordTextBox.Text = server.Password;
            pollPeriodNumUpDn.Value = server.PollPeriod;
            onlineCheckBox.Checked = server.Online;
        }

        // Tells whether the server answers with the values on the page.
        protected virtual bool IsUnitPresent()
        {
            return false;
        }

        // The cameras found on the server that are not in its container yet.
        protected virtual IList<SharedVideoCamera> GetAllCameras()
        {
            return new List<SharedVideoCamera>();
        }

        // New cameras are objects of the component's camera type in the server's container.
        void ImportCameras()
        {
            var component = (ParentForm as FormTemplate)?.Component as VideoServerClientComponentBase;
            var cameraType = component?.CameraType ?? typeof(VideoCamera);
            foreach (var shared in GetAllCameras())
            {
                var camera = (VideoCamera)Activator.CreateInstance(cameraType);
                camera.Name = shared.Name;
                camera.Number = shared.Number;
                camera.CameraType = shared.VideoCameraType;
                Server.Container.Add(camera);
            }
        }

        public override void Saving(object sender, SaveObjectEventArgs args)
        {
            if (passwordTxtBox.Text != reenterPasswordTextBox.Text)
            {
                videoServerErrorProvider.SetError(reenterPasswordTextBox, "The passwords do not match");
                args.CancelArgs.Cancel = true;
                return;
            }
            var server = Server;
            server.IPAddress = IPAddress.Text;
            server.RemotePort = (int)remotePortNUpdn.Value;
            server.UserID = userNameTxtBox.Text;
            server.Password = passwordTxtBox.Text;
            server.PollPeriod = (int)pollPeriodNumUpDn.Value;
        }
    }
}
