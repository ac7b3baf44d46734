// Stand-in for the C-CURE 9000 client's camera view control, video view and PTZ menu items (the host is not available here).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SoftwareHouse.CrossFire.Client.VideoClientComponents;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;

namespace SoftwareHouse.CrossFire.Common.VideoObjectDefinitions
{
    public enum VideoGridType { Empty, ByTwo, ByThree, ByFour, RowsBy5, RowsBy8 }
}

namespace SoftwareHouse.CrossFire.Client.VideoClientComponents
{
    // A camera cell: tool strip, the video area that a driver's viewer adds, the recorded-video panel and a status strip.
    // Each control calls the method that a driver's viewer overrides.
    public class VideoCameraViewControl : UserControl
    {
        static readonly double[] Rates = { 1, 2, 4, 8, 16 };
        static readonly int[] RangeMinutes = { 1, 5, 15, 60 };

        protected ToolStrip videoCameraToolStrip;
        protected ToolStripButton toolStripButtonLive, toolStripButtonRetrieveVideo, toolStripButtonSnapshot, toolStripButtonEmailSnapShot,
            toolStripButtonRecordVideo, toolStripButtonRefresh, toolStripButtonOverlay;
        protected ToolStripButton panLeftBtn, panRightBtn, tiltUpBtn, tiltDownBtn, zoomInBtn, zoomOutBtn;
        protected ToolStripDropDownButton presetDropDownBtn, patternDropDownBtn;
        protected StatusStrip statusStrip;
        protected ToolStripStatusLabel toolStripStatusLabel1;
        protected Panel recordedPanel;
        protected GroupBox recordedVideoGroupBox;
        protected TrackBar recordedVideoTrack;
        protected Button playBtn, pauseBtn, stopBtn;
        protected ComboBox timeRange, rateDropDown;
        protected DateTimePicker recordedVideoCurrentTime;
        protected TextBox recordedVideoTotalTime;
        protected Label rate;

        public VideoCameraViewControl()
        {
            toolStripButtonLive = Tool("Live", "Live video", (s, e) => OnLive());
            toolStripButtonRetrieveVideo = Tool("Recorded", "Recorded video", (s, e) => OnRecorded());
            toolStripButtonSnapshot = Tool("Snapshot", "Save a snapshot", (s, e) => OnSnapshot());
            toolStripButtonEmailSnapShot = Tool("E-mail", "Snapshot for e-mail", (s, e) => EmailSnapshot());
            toolStripButtonRecordVideo = Tool("Record", "Record video", null);
            toolStripButtonRecordVideo.CheckOnClick = true;
            toolStripButtonRefresh = Tool("Refresh", "Connect again", (s, e) => { Connect(); OnLive(); });
            toolStripButtonOverlay = Tool("Overlay", "Show camera name and time", (s, e) => ShowOverlay(toolStripButtonOverlay.Checked));
            toolStripButtonOverlay.CheckOnClick = true;
            panLeftBtn = Ptz("<", "Pan left", StartPanLeft, StopPan);
            panRightBtn = Ptz(">", "Pan right", StartPanRight, StopPan);
            tiltUpBtn = Ptz("^", "Tilt up", StartTiltUp, StopTilt);
            tiltDownBtn = Ptz("v", "Tilt down", StartTiltDown, StopTilt);
            zoomInBtn = Ptz("+", "Zoom in", StartZoomIn, StopZoom);
            zoomOutBtn = Ptz("-", "Zoom out", StartZoomOut, StopZoom);
            presetDropDownBtn = new ToolStripDropDownButton("Presets");
            patternDropDownBtn = new ToolStripDropDownButton("Patterns");
            videoCameraToolStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            videoCameraToolStrip.Items.AddRange(new ToolStripItem[] { toolStripButtonLive, toolStripButtonRetrieveVideo, toolStripButtonSnapshot,
                toolStripButtonEmailSnapShot, toolStripButtonRecordVideo, toolStripButtonRefresh, toolStripButtonOverlay, new ToolStripSeparator(),
                panLeftBtn, panRightBtn, tiltUpBtn, tiltDownBtn, zoomInBtn, zoomOutBtn, presetDropDownBtn, patternDropDownBtn });
            ShowPTZControl(false);

            toolStripStatusLabel1 = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            statusStrip = new StatusStrip { Dock = DockStyle.Bottom, SizingGrip = false, AutoSize = false, Height = 22 };
            statusStrip.Items.Add(toolStripStatusLabel1);

            recordedVideoTrack = new TrackBar { Location = new Point(13, 19), Size = new Size(391, 32) };
            playBtn = MakeButton("Play", new Point(67, 57), (s, e) => OnPlay());
            pauseBtn = MakeButton("Pause", new Point(102, 57), (s, e) => OnPause());
            stopBtn = MakeButton("Stop", new Point(137, 57), (s, e) => OnStop());
            recordedVideoCurrentTime = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "MM/dd/yyyy HH:mm", Location = new Point(137, 126) };
            timeRange = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(9, 126) };
            timeRange.Items.AddRange(RangeMinutes.Select(m => (object)(m + " min")).ToArray());
            timeRange.SelectedIndexChanged += (s, e) => RetrieveVideo();
            rateDropDown = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(85, 126) };
            rateDropDown.Items.AddRange(Rates.Select(r => (object)(r + "x")).ToArray());
            rateDropDown.SelectedIndexChanged += (s, e) => { if (rateDropDown.SelectedIndex >= 0) OnRateChanged(Rates[rateDropDown.SelectedIndex]); };
            rate = new Label { Text = "Rate", AutoSize = true, Location = new Point(244, 126) };
            recordedVideoTotalTime = new TextBox { ReadOnly = true, Location = new Point(287, 126) };
            recordedVideoGroupBox = new GroupBox { Text = "Recorded video", Dock = DockStyle.Fill };
            recordedVideoGroupBox.Controls.AddRange(new Control[] { recordedVideoTrack, playBtn, pauseBtn, stopBtn, timeRange, rateDropDown,
                recordedVideoCurrentTime, rate, recordedVideoTotalTime });
            recordedPanel = new Panel { Dock = DockStyle.Bottom, Height = 150 };
            recordedPanel.Controls.Add(recordedVideoGroupBox);

            Controls.Add(recordedPanel);
            Controls.Add(statusStrip);
            Controls.Add(videoCameraToolStrip);
        }

        public DataServiceObject DataObject { get; set; }

        ToolStripButton Tool(string text, string tip, EventHandler click)
        {
            var b = new ToolStripButton(text) { ToolTipText = tip };
            if (click != null)
                b.Click += click;
            return b;
        }

        // A PTZ button moves while it is held down.
        ToolStripButton Ptz(string text, string tip, Action start, Action stop)
        {
            var b = Tool(text, tip, null);
            b.MouseDown += (s, e) => start();
            b.MouseUp += (s, e) => stop();
            return b;
        }

        static Button MakeButton(string text, Point location, EventHandler click)
        {
            var b = new Button { Text = text, Location = location, Size = new Size(27, 23) };
            b.Click += click;
            return b;
        }

        void EmailSnapshot()
        {
            var path = OnEmailSnapShot();
            if (!string.IsNullOrEmpty(path))
                toolStripStatusLabel1.Text = "Snapshot for e-mail: " + path;
        }

        void RetrieveVideo()
        {
            if (timeRange.SelectedIndex < 0)
                return;
            var start = recordedVideoCurrentTime.Value;
            var end = start.AddMinutes(RangeMinutes[timeRange.SelectedIndex]);
            recordedVideoTotalTime.Text = end.ToString("HH:mm");
            OnRetrieveVideo(start, end);
        }

        protected void ShowPTZControl(bool show)
        {
            foreach (var b in new ToolStripItem[] { panLeftBtn, panRightBtn, tiltUpBtn, tiltDownBtn, zoomInBtn, zoomOutBtn, presetDropDownBtn, patternDropDownBtn })
                b.Visible = show;
        }

        // The view control whose tool strip holds the item, through the drop-downs it sits in.
        internal static VideoCameraViewControl Of(ToolStripItem item)
        {
            ToolStrip strip = item.Owner;
            while (strip is ToolStripDropDown)
                strip = ((ToolStripDropDown)strip).OwnerItem?.Owner;
            Control c = strip;
            while (c != null && !(c is VideoCameraViewControl))
                c = c.Parent;
            return (VideoCameraViewControl)c;
        }

        internal void Open()
        {
            Connect();
        }

        protected virtual void Connect() { }
        protected virtual void Disconnect() { }
        public virtual void ShowOverlay(bool show) { }
        public virtual void OnLive() { }
        protected virtual void OnRecorded() { }
        public virtual void OnControlActivatedChanged(bool activated) { }
        protected virtual void OnSnapshot() { }
        protected virtual string OnEmailSnapShot() { return string.Empty; }
        protected virtual void OnRetrieveVideo(DateTime startDateTime, DateTime endDateTime) { }
        protected virtual void OnRateChanged(double newRate) { }
        protected virtual void OnPlay() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void StartPanLeft() { }
        protected virtual void StartPanRight() { }
        protected virtual void StopPan() { }
        protected virtual void StartTiltUp() { }
        protected virtual void StartTiltDown() { }
        protected virtual void StopTilt() { }
        protected virtual void StartZoomIn() { }
        protected virtual void StartZoomOut() { }
        protected virtual void StopZoom() { }
        protected virtual IList<SharedPreset> LoadPresets() { return new List<SharedPreset>(); }
        protected virtual IList<SharedPattern> LoadPatterns() { return new List<SharedPattern>(); }
        public virtual void GotoPreset(SharedPreset preset) { }
        public virtual void GotoPattern(int pattern) { }
        public virtual void GotoPattern(SharedPattern pattern) { }
    }

    // A preset of a PTZ camera as a menu item: clicking it runs the preset on the view control that shows it.
    public class SharedPreset : ToolStripMenuItem
    {
        public SharedPreset(string name, object presetValue) : base(name)
        {
            Name = name;
            PresetValue = presetValue;
        }

        public object PresetValue { get; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            VideoCameraViewControl.Of(this)?.GotoPreset(this);
        }
    }

    public class SharedPattern : ToolStripMenuItem
    {
        public SharedPattern(string name, object patternValue) : base(name)
        {
            Name = name;
            PatternValue = patternValue;
        }

        public object PatternValue { get; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            VideoCameraViewControl.Of(this)?.GotoPattern(this);
        }
    }

    // A video view: camera cells laid out by the grid type.
    public class VideoViewView : UserControl
    {
        readonly TableLayoutPanel _cells = new TableLayoutPanel { Dock = DockStyle.Fill };
        VideoGridType _gridType;

        public VideoViewView()
        {
            Controls.Add(_cells);
            GridType = VideoGridType.Empty;
        }

        public VideoGridType GridType
        {
            get { return _gridType; }
            set
            {
                _gridType = value;
                // Columns x rows: 1x1, 2x2, 3x3, 4x4, and 3x2 and 5x2 for the 6 and 10 cells of the row layouts.
                var size = new Dictionary<VideoGridType, Size> { { VideoGridType.Empty, new Size(1, 1) }, { VideoGridType.ByTwo, new Size(2, 2) },
                    { VideoGridType.ByThree, new Size(3, 3) }, { VideoGridType.ByFour, new Size(4, 4) }, { VideoGridType.RowsBy5, new Size(3, 2) },
                    { VideoGridType.RowsBy8, new Size(5, 2) } }[value];
                _cells.ColumnCount = size.Width;
                _cells.RowCount = size.Height;
                _cells.ColumnStyles.Clear();
                _cells.RowStyles.Clear();
                for (int i = 0; i < size.Width; i++)
                    _cells.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / size.Width));
                for (int i = 0; i < size.Height; i++)
                    _cells.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / size.Height));
            }
        }

        public IEnumerable<VideoCameraViewControl> Views { get { return _cells.Controls.OfType<VideoCameraViewControl>(); } }

        // Connects the view to its camera, puts it into the next cell and starts live video.
        public void AddView(VideoCameraViewControl view, DataServiceObject camera)
        {
            view.DataObject = camera;
            view.Dock = DockStyle.Fill;
            view.Open();
            _cells.Controls.Add(view);
            view.OnLive();
        }

        // A window holding a 1x1 view of the camera; minimizing it deactivates the view, restoring it activates it again.
        public static Form Open(VideoCameraViewControl view, DataServiceObject camera)
        {
            var form = new Form { Text = "View - " + camera.Name, ClientSize = new Size(880, 600) };
            var grid = new VideoViewView { Dock = DockStyle.Fill };
            form.Controls.Add(grid);
            grid.AddView(view, camera);
            bool active = true;
            form.Resize += (s, e) =>
            {
                if (active == (form.WindowState != FormWindowState.Minimized))
                    return;
                active = !active;
                foreach (var v in grid.Views)
                    v.OnControlActivatedChanged(active);
            };
            form.Show();
            return form;
        }
    }
}
