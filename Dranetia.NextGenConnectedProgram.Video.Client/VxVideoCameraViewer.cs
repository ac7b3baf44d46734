/*
 * Shows one camera's live or recorded video inside a WinForms camera view, using a Vx system
 * connection, and adds snapshots, MP4 export, clip search and pan-tilt-zoom control. Connect takes
 * the camera from DataObject, finds its server and the matching Vx data source, chooses a data
 * interface and builds a viewer that draws into pnlView. After that, the viewer's timestamp event
 * drives the overlay time label and the playback track. The playback methods share _viewer,
 * CurrentClip, _playSpeedIndex and _videoPlaybackSpeed, and each one finishes by resetting the
 * transport buttons through UpdatePlaybackButtons. The server and the Vx connection are created
 * lazily and cached, and they are disposed when the handle is destroyed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dranetia.NextGenConnectedProgram.Video.Objects;
using SoftwareHouse.CrossFire.Client.ClientComponentsFramework;
using SoftwareHouse.CrossFire.Client.VideoClientComponents;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using VxSdkNet;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
    /// <summary>
    /// Overrides the hooks of its base camera view control (connect, live, recorded, play, pause,
    /// stop, snapshot, PTZ) and maps each one onto the viewer and the Vx objects held in the fields
    /// below.
    /// </summary>
    public class VxVideoCameraViewer : VideoCameraViewControl
    {
        #region Member fields

        /// <summary>
        /// Cache behind the Server property. Only that property fills it, and OnHandleDestroyed
        /// disposes it and sets it back to null.
        /// </summary>
        private DranetiaVideoServer _server;
        /// <summary>
        /// The single viewer for this control, or null when there is no stream. _CreateViewer
        /// creates it, Connect replaces a running one, and Disconnect and OnHandleDestroyed dispose
        /// it. Most methods here check it for null before use.
        /// </summary>
        private DranetiaViewer _viewer;
        /// <summary>
        /// Pattern number from the last non-cancelled pattern form. PresetPatternFormClosed passes
        /// it to GotoPattern(int).
        /// </summary>
        private int _operatingPattern;

        /// <summary>
        /// The most recent clip search form. It is kept so that Dispose can close it along with
        /// this control.
        /// </summary>
        private PlaybackClipQueryForm _searchForm;

        /// <summary>
        /// Speed magnitudes that fast forward and fast reverse step through in order. Entry 0 is
        /// normal speed, and reverse uses the negated value of the same entry.
        /// </summary>
        private static readonly float[] PlaybackSpeedArray = { 1, 2, 4, 8, 16, 60, 100 };
        /// <summary>
        /// Position in PlaybackSpeedArray. ResetPlaybackSpeed sets it to 0, and so does a change of
        /// direction. Each press in the same direction moves it up by one, wrapping after the last
        /// entry.
        /// </summary>
        private int _playSpeedIndex;
        #endregion

        #region Public fields

        /// <summary>
        /// Current camera being viewed.
        /// </summary>
        public DranetiaCamera VideoCamera;

        /// <summary>
        /// Current Vx camera being viewed
        /// </summary>
        public DataSource SelectedCamera;

        /// <summary>
        /// PTZ control of camera being viewed
        /// </summary>
        public PtzController PtzControl;

        /// <summary>
        /// Video clip being viewed.
        /// </summary>
        public DranetiaClip CurrentClip = new DranetiaClip();

        /// <summary>
        /// Time range for export
        /// </summary>
        public ClipTime ExportClipTime;

        /// <summary>
        /// Indicate whether overlay control on live viewing is enabled.
        /// </summary>
        public bool OverlayEnabled;

        #endregion

        #region Private properties

        /// <summary>
        /// Playback speed. Live viewing always at 1 speed
        /// </summary>
        private float _videoPlaybackSpeed = 1;

        /// <summary>
        /// Grid type to disable ptz, playback control
        /// </summary>
        private GridTypeExtension _gridTypeEx = GridTypeExtension.Unknown;

        private DateTime epochTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        /// <summary>
        /// Cache behind the VxSystem property. It holds the logged-in Vx connection until the
        /// handle is destroyed.
        /// </summary>
        private VXSystem _system;
        /// <summary>
        /// Path chosen by the last GetSnapshot call. It is set before saving, so it holds the new
        /// name even when the save then fails. The dialog, the email hook and "View last snapshot"
        /// all read it.
        /// </summary>
        private string _snapshotImagePath;
        /// <summary>
        /// Static, so every viewer in the process shares it. A value of 0 means the configuration
        /// has not been read yet.
        /// </summary>
        private static int _maxStreamsAllowed;
        #endregion

        #region Public properties

        public DranetiaVideoServer Server
        {
            get
            {
                try
                {
                    // The server is looked up by the camera's ServerID only once and then cached.
                    // Any lookup failure leaves it null, so callers must check for null.
                    if (null == _server)
                        _server = ClientServerConnection.Instance.FindObject(typeof(DranetiaVideoServer), VideoCamera.ServerID) as DranetiaVideoServer;
                }
                catch (Exception)
                {
                    _server = null;
                }

                return _server;
            }
        }

        /// <summary>
        /// Reads the server's address, port, user and password, so Server must resolve to an object
        /// before the first access.
        /// </summary>
        public VXSystem VxSystem
        {
            get
            {
                // The connection is created and logged in lazily on first access, then cached
                // until the handle is destroyed. A failed login still leaves the instance cached
                // and only shows a warning.
                if (null == _system)
                {
                    //Connect to Vx system.
                    DranetiaLicenseKey key =
                        System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(DranetiaLicenseKey), false).
                            Cast<DranetiaLicenseKey>().FirstOrDefault();
                    // The license key comes from an attribute on the executing assembly. When the
                    // attribute is absent, null is passed to the connection.
                    string licenseKey = key != null ? key.LicenseKey : null;

                    _system = new VXSystem(Server.IPAddress, Server.RemotePort, true, licenseKey);
                    // The credentials are the user id and the decoded password stored on the
                    // server object.
                    Results.Value ret = _system.Login(Server.UserID, Server.DecodedPassword);

                    // NoLicense is only a warning. The login goes on under the grace license until
                    // the expiration time shown.
                    if (ret == Results.Value.NoLicense)
                        _ShowWarning(string.Format("No license found on system. Grace period active until {0:u}", _system.GraceLicenseExpirationTime));
                    else if (ret != Results.Value.Success)
                        _ShowWarning("Unable to connect to server.");
                }
                return _system;
            }
        }

        /// <summary>
        /// Exposes the base class track, so the timestamp handler can read its Minimum and Maximum
        /// for clamping.
        /// </summary>
        public TrackBar RecordedVideoTrack => recordedVideoTrack;

        public StreamStates StreamState { get; set; }


        /// <summary>
        /// Directory for snapshots, from settings.
        /// Default to a Snapshot subfolder of the application data path.
        /// </summary>
        public string SnapshotDir
        {
            get
            {
                // The setting is read again on every get, so a directory saved through the setter
                // takes effect straight away.
                var dir = Properties.Settings.Default.JpegDirectory;
                if (string.IsNullOrEmpty(dir))
                    dir = Utils.GetSubFolder(LORMEZAConfiguration.AppDataPath, "Snapshot");
                return dir;
            }
            set
            {
                // The value is saved to the settings store at once. An empty value makes the
                // getter fall back to the Snapshot subfolder.
                var settings = Properties.Settings.Default;
                settings.JpegDirectory = value;
                settings.Save();
            }
        }

        private int GridCount
        {
            get
            {
                // Cell counts used to tell single view (1) from grid views. The values match the
                // GridTypeExtension name, e.g. Grid1X5 gives 6 and Grid2X8 gives 10.
                switch (_gridTypeEx)
                {
                    case GridTypeExtension.Grid2X2:
                        return 4;
                    case GridTypeExtension.Grid3X3:
                        return 9;
                    case GridTypeExtension.Grid4X4:
                        return 16;
                    case GridTypeExtension.Grid1X5:
                        return 6;
                    case GridTypeExtension.Grid2X8:
                        return 10;
                    default:
                        // NotInGrid, Grid1X1 and Unknown all land here. They count as a single
                        // view, which keeps retrieve video available.
                        return 1;
                }
            }
        }

        #endregion

        #region Private static properties

        private static int MaxStreamsAllowed
        {
            get
            {
                // The limit is read from configuration once and cached. A configured 0 falls back
                // to 16, the same as when the key is missing.
                if (_maxStreamsAllowed > 0)
                    return _maxStreamsAllowed;

                // The configured value is read as an integer, with 16 used when the key is absent.
                var maxStreams = LORMEZAConfiguration.GetMachineConfigrationInt("MaxNumberOfStreams", 16);
                _maxStreamsAllowed = maxStreams == 0 ? 16 : (int)maxStreams;
                return _maxStreamsAllowed;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructs viewer object.
        /// </summary>
        public VxVideoCameraViewer()
        {
            // Designer setup must run before any other member touches the labels, buttons or
            // panel.
            InitializeComponent();
        }

        #endregion

        #region UI Events

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Reading Server also triggers the lookup. With no camera, reading
                // VideoCamera.ServerID throws inside the getter, which then returns null, so
                // Export stays disabled.
                ExportBtn.Enabled = Server != null;
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.Error, ex);
                // The warning depends only on whether a camera object has been assigned yet.
                _ShowWarning((VideoCamera == null) ? "Disabled" : "Unable to connect to server.");
            }

        }

        /// <summary>
        /// The flag is stored first, because UpdateUI reads it to decide which overlay labels are
        /// visible.
        /// </summary>
        public override void ShowOverlay(bool show)
        {
            OverlayEnabled = show;
            UpdateUI(false);
        }

        protected override void Connect()
        {
            try
            {
                // DataObject is a field of the base class. An object of any other type casts to
                // null and leads to "Disabled".
                VideoCamera = DataObject as DranetiaCamera;

                if (VideoCamera == null)
                {
                    _ShowWarning("Disabled");
                    return;
                }

                // If the server lookup failed, Server is null and this line throws. The catch
                // below then logs the error and disconnects.
                if (!Server.Enabled)
                {
                    _ShowWarning("Disabled");
                    return;
                }
                // A missing or stopped viewer is built fresh. A viewer that is still running is
                // disposed and rebuilt instead, so every Connect ends with a new stream.
                if (_viewer == null || _viewer.IsStreamStopped())
                {
                    if (VideoCamera == null || !VideoCamera.IsInitialized || !VideoCamera.Enabled)
                        _ShowWarning("Unable to connect to camera.");
                    else if (VideoCamera != null)
                    {
                        // The name label is set before the viewer is built, so the camera name
                        // shows even when building the viewer fails.
                        cameraNameLabel.Text = VideoCamera.Name;
                        _CreateViewer();
                        Log.Verbose(Log.Category.Error, string.Format("Created viewer for {0}", VideoCamera.BriefInfo));
                    }
                }
                else
                {
                    _viewer.Dispose();
                    _viewer = null;
                    _CreateViewer();
                }

                // The base connect runs only when no exception was thrown. The early "Disabled"
                // returns skip it, and they also skip the UpdateUI call at the end.
                base.Connect();
            }
            catch (Exception e)
            {
                Log.Exception(Log.Category.Error, e);
                Disconnect();
            }
            // Runs after either a success or an exception, so the toolbar matches whatever viewer
            // now exists.
            UpdateUI(false);
        }

        private void _CreateViewer()
        {
            try
            {
                // If no data source matches, SelectedCamera stays null, the state check below
                // throws, and the catch shows "Unable to connect to camera."
                GetCameraFromVxSDK();

                // GetCameraFromVxSDK refreshes SelectedCamera even when a viewer already exists,
                // so callers see the current data source afterwards.
                if (_viewer != null)
                    return;

                if (SelectedCamera.State != DataSource.States.Available)
                {
                    _ShowWarning("Device offline.");
                    return;
                }

                // The camera's high-bandwidth flag picks the encoding id to look for. An interface
                // must also match the camera's multicast setting to be chosen.
                string ifaceType = VideoCamera.VideoCamera_HighBandwidth ? "primary" : "secondary";

                // If nothing matches, index 0 is used for high bandwidth and index 1 for low. The
                // code assumes the list holds at least two interfaces whenever low bandwidth is
                // requested.
                DataInterface dataInterface = SelectedCamera.DataInterfaces.FirstOrDefault(
                    iface => iface.DataEncodingId == ifaceType && iface.SupportsMulticast == VideoCamera.VideoCamera_Multicast)

                    ?? (VideoCamera.VideoCamera_HighBandwidth
                    ? SelectedCamera.DataInterfaces[0] // If the user selected hi-band, and there are no hi-bands available,then select the first interface
                    : SelectedCamera.DataInterfaces[1]); // If the user selected lo-band, and there are no lo-bands available, then select the second interface, assumed to be low-band

                if (dataInterface == null) return;

                // The viewer draws into pnlView and uses the chosen interface for its stream.
                _viewer = new DranetiaViewer(pnlView, SelectedCamera, dataInterface);

                // If the media control fails to initialise, the viewer is kept but no timestamp
                // subscription or PTZ controller is set up.
                if (!_viewer.InitializeMediaControl()) return;
                // The timestamp handler is attached only after media control initialisation has
                // succeeded, because it subscribes to the viewer's media control.
                SubscribeToTimeStampEvent();
                warningLabel.Visible = false;
                // The PTZ controller is fetched last. If this call throws, the viewer already
                // exists but the catch still shows the camera warning.
                PtzControl = _viewer.GetPTZController();
            }
            catch (Exception e)
            {
                Log.Error(Log.Category.Error, "Failed to create viewer: {0}" , e.Message);
                _ShowWarning("Unable to connect to camera.");
            }
        }

        /// <summary>
        /// Sets the DataSource and DataInterface to use for viewing.
        /// </summary>
        private void GetCameraFromVxSDK()
        {
            // Cleared first, so a missing server or an id with no match leaves SelectedCamera null
            // and never keeps a stale source.
            SelectedCamera = null;
            if (Server == null) return;
            // An empty filter dictionary is passed, and the camera is then matched here by its Vx
            // guid against each data source's Id.
            SelectedCamera =
                VxSystem.GetDataSources(new Dictionary<Filters.Value, string>()).FirstOrDefault(ds => ds.Id == VideoCamera.VideoCamera_VxGuid);
        }

        public override void OnLive()
        {
            try
            {
                // Without a viewer, live mode only refreshes the toolbar, which then disables
                // tools if no data source is set.
                if (_viewer == null)
                {
                    UpdateUI(false);
                    return;
                }

                // The viewer switches to live before UpdateUI, so IsStreamPlayback reports false
                // and the live layout is shown.
                _viewer.GoToLive();
                UpdateUI(false);
                if (VideoCamera.CanDoPtz)
                {
                    // Fills the preset and pattern drop-downs from the PTZ controller. This
                    // happens only for cameras that report PTZ capability.
                    LoadPresets();
                    LoadPatterns();
                }

                _ShowWarning(null);
                // Repaints the panel once the warning has been hidden.
                pnlView.Refresh();
            }
            catch (Exception e)
            {
                // The short text goes on the warning label, while the full exception text goes
                // only to the log.
                string label = $"Live streaming failed from {VideoCamera.Name}.";
                string message = $"Live streaming failed from {VideoCamera.Name} with exception:{e}.";
                Log.Error(Log.Category.Error, message);
                _ShowWarning(label);
            }
        }

        protected override void OnRecorded()
        {
            // The track and total time are cleared before the layout changes. UpdateUI(true)
            // enables the transport buttons through UpdatePlaybackButtons(Play), so the lines
            // after it disable them again until a clip is chosen.
            recordedVideoTrack.Value = 0;
            lblTotalTime.Text = string.Empty;
            UpdateUI(true);
            playBtn.Enabled = false;
            pauseBtn.Enabled = false;
            stopBtn.Enabled = false;
            fastReverseBtn.Enabled = false;
            fastForwardBtn.Enabled = false;
        }

        public override void OnControlActivatedChanged(bool activated)
        {
            try
            {
                if (activated)
                {
                    // On activation the viewer returns to live unless it was in playback, in which
                    // case the clip is sought again.
                    if (_viewer?.IsStreamPlayback() != true)
                        OnLive();
                    else
                        ReactivatePlaybackStream();
                }
                else
                {
                    // The flag marks the stop as caused by deactivation, not by the user.
                    if (_viewer != null)
                        _viewer.FromControlDeactivated = true;
                    // Stops the stream without disposing it, so reactivation can still go back to
                    // live or seek the clip again.
                    _viewer?.Stop();
                }

                // Refreshes the layout after either branch. The comparison with true treats a null
                // viewer as live.
                UpdateUI(_viewer?.IsStreamPlayback() == true);
            }
            catch (Exception e)
            {
                Log.Exception(Log.Category.Error, e);
            }
        }

        /// <summary>
        /// The base caller does not await this override, so the dialog appears after the base call
        /// has returned. GetSnapshot catches its own exceptions and returns false.
        /// </summary>
        protected override async void OnSnapshot()
        {
            if (await GetSnapshot())
            {
                Log.Info(Log.Category.Debug, string.Format("Snapshot saved at:{0}", _snapshotImagePath));
                ShowSnapshotDialog(_snapshotImagePath);
            }
            else
            {
                Log.Warning(Log.Category.Debug, "Failed to take snapshot of current stream.");
            }
        }

        protected override string OnEmailSnapShot()
        {
            // The caller expects a synchronous path, so the async snapshot is run to completion
            // here. An empty string means it failed.
            if (AsyncHelpers.RunSync(GetSnapshot))
            {
                Log.Info(Log.Category.Debug, string.Format("Snapshot saved at:{0}", _snapshotImagePath));
                return _snapshotImagePath;
            }

            // In this synchronous path a failure is also shown on the warning label, not only in
            // the log.
            _ShowWarning("Failed to take snapshot of current stream.");
            Log.Warning(Log.Category.Debug, "Failed to take snapshot of current stream.");
            return string.Empty;
        }

        /// <summary>
        /// The order is detach the timestamp handler, stop, dispose, then clear. This keeps events
        /// from reaching a disposed viewer. The base disconnect always runs.
        /// </summary>
        protected override void Disconnect()
        {
            if (_viewer != null)
            {
                UnSubscribeTimeStampEvent();
                _viewer.Stop();
                _viewer.Dispose();
                _viewer = null;
            }

            base.Disconnect();
        }
        #endregion

        #region Public media control methods

        /// <summary>
        /// Retrieving video only disables the five transport buttons here. They are enabled again
        /// once a clip starts.
        /// </summary>
        protected override void OnRetrieveVideo(DateTime startDateTime, DateTime endDateTime)
        {
            playBtn.Enabled = false;
            pauseBtn.Enabled = false;
            stopBtn.Enabled = false;
            fastReverseBtn.Enabled = false;
            fastForwardBtn.Enabled = false;
        }
        /// <summary>
        /// Buttons are disabled first, so nothing can be pressed while the clip is checked and
        /// started. The wait cursor lasts only for the check and the start.
        /// </summary>
        public void StartPlayback(DranetiaClip videoClip)
        {
            PreparePlayback();
            using (new WaitCursor())
            {
                if (videoClip.IsValid())
                {
                    // A valid clip stops any current stream before it becomes CurrentClip. An
                    // invalid clip falls through to clear the playback display and show "Clip not
                    // found."
                    OnStop();
                    CurrentClip = videoClip;
                    StartCurrentClip();
                    return;
                }
            }

            // Invalid clip path: stops any stream and clears the time label, the track and the
            // total time before the warning is shown.
            _viewer?.Stop();
            timeStampLabel.Text = string.Empty;
            recordedVideoTrack.Value = 0;
            recordedVideoTrack.Refresh();
            lblTotalTime.Text = string.Empty;
            _ShowWarning("Clip not found.");
        }

        /// <summary>
        /// The new rate is narrowed to float. Play is called after it, so a rate change also
        /// resumes a paused stream.
        /// </summary>
        protected override void OnRateChanged(double newRate)
        {
            if (_viewer != null)
            {
                _viewer.SetSpeed((float)newRate);
                _viewer.Play();
            }
        }

        protected override void OnPlay()
        {
            try
            {
                // Every Play request resets the speed to 1x. A stopped playback stream restarts
                // the clip, a paused one resumes, and a live or absent stream starts CurrentClip.
                ResetPlaybackSpeed();
                if (_viewer != null && _viewer.IsStreamPlayback())
                {
                    // Any mode other than Stopped or Playback does nothing here, but the buttons
                    // are still set to Play below.
                    var state = _viewer.StreamMode;
                    switch (state)
                    {
                        case MediaControl.Modes.Stopped:
                            StartCurrentClip();
                            break;
                        case MediaControl.Modes.Playback:
                            ResumeFromPause();
                            break;
                    }
                }
                else
                {
                    StartCurrentClip();
                }

                UpdatePlaybackButtons(StreamStates.Play);
            }
            catch (Exception e)
            {
                string label = string.Format("Playback failed from {0}", VideoCamera.Name);
                string message = string.Format("Playback failed from {0} with {1}", VideoCamera.Name, e);
                Log.Error(Log.Category.Error, message);
                _ShowWarning(label);
            }
        }

        protected override void OnStop()
        {
            // Without a viewer there is nothing to stop. ResetPlaybackSpeed below also calls the
            // viewer, so it must come after this check.
            if (_viewer == null) return;

            // The timestamp handler is detached before stopping so that late events do not move
            // the track after it is reset to 0.
            UnSubscribeTimeStampEvent();
            _viewer.Stop();
            ResetPlaybackSpeed();
            timeStampLabel.Text = string.Empty;
            recordedVideoTrack.Value = 0;
            lblTotalTime.Text = string.Empty;
            // After a stop, Play and fast forward remain enabled, so the same clip can be
            // restarted.
            UpdatePlaybackButtons(StreamStates.Stopped);
        }

        protected override void OnPause()
        {
            try
            {
                if (_viewer == null) return;
                _viewer.Pause();
                // The paused state leaves pause disabled and every other button enabled.
                UpdatePlaybackButtons(StreamStates.Paused);
            }
            catch (Exception e)
            {
                Log.Exception(Log.Category.Error, e);
            }
        }

        /// <summary>
        /// ExportClipTime and SelectedCamera must both be set before this call. The clip is built
        /// from their UTC times and the data source id. The file argument is the download target
        /// used by the monitor thread.
        /// </summary>
        public void StartExport(string file, string expName, string expPassword)
        {
            NewExport newExport = new NewExport();

            // Exports one MP4 clip over ExportClipTime for the selected data source.
            NewExportClip newClip = new NewExportClip
                                    {
                                        StartTime = ExportClipTime.StartUTC,
                                        EndTime = ExportClipTime.EndUTC,
                                        DataSourceId = SelectedCamera.Id
                                    };
            newExport.Clips.Add(newClip);
            newExport.Format = VxSdkNet.Export.Formats.MP4;
            newExport.Name = expName;
            // A null result is treated as a refusal by the server. The error dialog and the log
            // then show the requested time range.
            VxSdkNet.Export ex = VxSystem.AddExport(newExport);
            if (ex != null)
            {
                // The form is given the export and the server, and it reports the download
                // progress.
                DownloadProgressForm downloadForm = new DownloadProgressForm(ex, Server);

                // Progress is monitored on its own thread so the UI thread stays free to show the
                // progress form.
                Thread monitorThread = new Thread(() => downloadForm.MonitorExport(file));
                monitorThread.Start();

                // Shown without blocking, so the control stays usable while the export downloads.
                downloadForm.Show();
            }
            else
            {
                Utils.DisplayError("Failed to create export. Server returned error.");
                Log.Error(Log.Category.Debug, string.Format("Export creation failed. Export time range specified:{0}", ExportClipTime.FriendlyClipInfo));
            }
        }

        #endregion

        #region Overrides

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // The handler is detached before the viewer is disposed. The camera, server and Vx
            // system are disposed and cleared, so the lazy properties would rebuild them on later
            // use.
            UnSubscribeTimeStampEvent();
            if (VideoCamera != null)
            {
                VideoCamera.Dispose();
                VideoCamera = null;
            }

            if (_server != null)
            {
                _server.Dispose();
                _server = null;
            }

            if (_system != null)
            {
                _system.Dispose();
                _system = null;
            }

            if (_viewer != null)
            {
                _viewer.Dispose();
                _viewer = null;
            }

            // Base handling runs last, after every cached object has been released.
            base.OnHandleDestroyed(e);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // The base handler runs first, and the grid check below then uses the new Parent.
            base.OnParentChanged(e);
            try
            {
                if (VideoCamera == null)
                {
                    _ShowWarning("Disabled");
                    return;
                }

                // Every change of parent runs the grid check again. If no VideoViewView ancestor
                // exists, _gridTypeEx keeps its earlier value.
                Control parent = this.Parent;
                // Walks up the parent chain to the first VideoViewView, which holds the grid type.
                while (parent != null)
                {
                    VideoViewView videoviewview = parent as VideoViewView;
                    if (videoviewview != null)
                    {
                        CheckGridType(videoviewview);

                        // Only a live stream reloads presets and patterns. Any other mode shows
                        // the playback layout.
                        if (_viewer != null && _viewer.StreamMode == MediaControl.Modes.Live)
                        {
                            UpdateUI(false);
                            LoadPresets();
                            LoadPatterns();
                        }
                        else
                        {
                            UpdateUI(true);
                        }
                        // Stops at the nearest VideoViewView, so an outer view never overrides the
                        // inner one's grid type.
                        break;
                    }

                    parent = parent.Parent;
                }
            }
            catch (Exception ex)
            {
                Log.Error(Log.Category.Error, ex.Message);
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Update the UI
        /// </summary>
        private void UpdateUI(bool recorded)
        {
            // In a multi-camera grid the timestamp handler is detached, so no overlay or slider
            // updates are driven by it. Retrieving video is only offered in a single view.
            if (GridCount > 1)
                UnSubscribeTimeStampEvent();

            // This may be overridden to false just below when no data source has been resolved.
            toolStripButtonRetrieveVideo.Enabled = GridCount == 1;

            // With no Vx data source resolved there is nothing to snapshot, record or retrieve, so
            // those tools are disabled and the rest of the update is skipped.
            if (SelectedCamera == null)
            {
                toolStripButtonSnapshot.Enabled = false;
                toolStripButtonRecordVideo.Enabled = false;
                toolStripButtonRetrieveVideo.Enabled = false;
                return;
            }

            // With no viewer, the remaining buttons and labels keep their current state.
            if (_viewer == null) return;

            // The recorded flag lets callers show the playback layout before the viewer has
            // actually switched into playback mode.
            if (_viewer.IsStreamPlayback() || recorded)
            {
                if (OverlayEnabled)
                    playbackSpeedLabel.Text = ">>" + _videoPlaybackSpeed + "x";
                // PTZ controls are hidden for recorded video. They are shown again only on the
                // live branch.
                ShowPTZControl(false);
                // Passing Play here sets every playback button to its playing state in one place.
                UpdatePlaybackButtons(StreamStates.Play); // this sets the proper state of all the playback buttons enabled/disabled
                toolStripButtonRefresh.Enabled = false;
            }
            else // Live
            {
                if (OverlayEnabled)
                    playbackSpeedLabel.Text = "";

                // Live view enables recording, emailing a snapshot, refresh and three transport
                // buttons. Play and fast forward are not changed here.
                toolStripButtonRecordVideo.Enabled = true;
                toolStripButtonEmailSnapShot.Enabled = true;
                toolStripButtonRefresh.Enabled = true;
                stopBtn.Enabled = true;
                pauseBtn.Enabled = true;
                fastReverseBtn.Enabled = true;

                bool canDoPtz = VideoCamera.CanDoPtz;
                // One chained assignment sets both menu entries to the camera's PTZ capability.
                presetsToolStripMenuItem.Visible = patternsToolStripMenuItem.Visible = canDoPtz;

                ShowPTZControl(canDoPtz);
                if (canDoPtz)
                    presetDropDownBtn.Visible = patternDropDownBtn.Visible = true;
            }

            // The time and camera-name overlays follow the overlay flag in every mode.
            timeStampLabel.Visible = cameraNameLabel.Visible = OverlayEnabled;
            // The speed overlay is only shown during playback, because live viewing always runs at
            // 1x.
            playbackSpeedLabel.Visible = OverlayEnabled && _viewer.IsStreamPlayback();
        }

        /// <summary>
        /// Reads _viewer.StreamMode first, so the viewer must not be null when this is called.
        /// </summary>
        private void UpdatePlaybackButtons(StreamStates newState)
        {
            // Playback buttons are left unchanged while the stream is live.
            if (_viewer.StreamMode == MediaControl.Modes.Live) return;
            // CurrentClip starts as a new object and is normally set, but a null clip disables
            // every transport button.
            if (CurrentClip == null)
            {
                fastReverseBtn.Enabled = false;
                playBtn.Enabled = false;
                pauseBtn.Enabled = false;
                stopBtn.Enabled = false;
                fastForwardBtn.Enabled = false;
                return;
            }
            try
            {
                switch (newState)
                {
                    // Stopped: only play and fast forward are available, because there is nothing
                    // to pause or stop.
                    case StreamStates.Stopped:
                        playBtn.Enabled = true;
                        pauseBtn.Enabled = false;
                        stopBtn.Enabled = false;
                        fastReverseBtn.Enabled = false;
                        fastForwardBtn.Enabled = true;
                        break;
                    case StreamStates.Play:
                        playBtn.Enabled = false;
                        pauseBtn.Enabled = true;
                        stopBtn.Enabled = true;
                        fastReverseBtn.Enabled = true;
                        fastForwardBtn.Enabled = true;
                        break;
                    case StreamStates.FastForward:
                        playBtn.Enabled = true;
                        pauseBtn.Enabled = true;
                        stopBtn.Enabled = true;
                        fastReverseBtn.Enabled = true;
                        // Fast forward stays enabled while playing forward faster than 1x, or
                        // while in reverse with a higher speed index still left in
                        // PlaybackSpeedArray.
                        fastForwardBtn.Enabled = (_viewer.GetSpeed() > 1 || (_viewer.GetSpeed() < 0 && _playSpeedIndex < PlaybackSpeedArray.Length - 1));
                        break;
                    case StreamStates.FastReverse:
                        playBtn.Enabled = true;
                        pauseBtn.Enabled = true;
                        stopBtn.Enabled = true;
                        // Fast reverse stays enabled while already reversing, while the track is
                        // away from its start, or while playing forward faster than 1x with a
                        // higher speed index still left.
                        fastReverseBtn.Enabled = ((_viewer.GetSpeed() < 0)
                                                  || (recordedVideoTrack.Value != 0) || (_viewer.GetSpeed() > 1 && _playSpeedIndex < PlaybackSpeedArray.Length - 1));
                        fastForwardBtn.Enabled = true;
                        break;
                    case StreamStates.Paused:
                        playBtn.Enabled = true;
                        pauseBtn.Enabled = false;
                        stopBtn.Enabled = true;
                        fastReverseBtn.Enabled = true;
                        fastForwardBtn.Enabled = true;
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Exception(Log.Category.Error, e);
            }
        }
        /// <summary>
        /// Check the grid type and enable/disable the corresponding UI buttons.
        /// </summary>
        /// <param name="vidView"></param>
        private void CheckGridType(VideoViewView vidView)
        {
            // Maps the view's grid type onto the local extension enum. Any unlisted type becomes
            // NotInGrid, which GridCount treats as a single view.
            switch (vidView.GridType)
            {
                case SoftwareHouse.CrossFire.Common.VideoObjectDefinitions.VideoGridType.Empty:    // 1 x 1
                    _gridTypeEx = GridTypeExtension.Grid1X1;
                    break;
                case SoftwareHouse.CrossFire.Common.VideoObjectDefinitions.VideoGridType.RowsBy5:  // 1 x 5
                    _gridTypeEx = GridTypeExtension.Grid1X5;
                    break;
                case SoftwareHouse.CrossFire.Common.VideoObjectDefinitions.VideoGridType.ByTwo:    // 2 x 2
                    _gridTypeEx = GridTypeExtension.Grid2X2;
                    break;
                case SoftwareHouse.CrossFire.Common.VideoObjectDefinitions.VideoGridType.RowsBy8:  // 2 x 8
                    _gridTypeEx = GridTypeExtension.Grid2X8;
                    break;
                case SoftwareHouse.CrossFire.Common.VideoObjectDefinitions.VideoGridType.ByThree: // 3 x 3
                    _gridTypeEx = GridTypeExtension.Grid3X3;
                    break;
                case SoftwareHouse.CrossFire.Common.VideoObjectDefinitions.VideoGridType.ByFour:  // 4 x 4
                    _gridTypeEx = GridTypeExtension.Grid4X4;
                    break;
                default:
                    _gridTypeEx = GridTypeExtension.NotInGrid;
                    break;
            }
        }

        private void ReactivatePlaybackStream()
        {
            // The limits on stream count and CPU apply to reactivation too, and the method shows
            // its own warning when it refuses.
            if (!IsStreamPlayable()) return;
            try
            {
                // Reactivation restarts the current clip from its beginning rather than from the
                // last position.
                _viewer.Seek(CurrentClip, 0);
            }
            catch (Exception ex)
            {
                // On failure the stream is stopped, and the camera's brief info goes to the log
                // and the warning label.
                _viewer?.Stop();
                string warningMessage = string.Format("Failed getting video for {0}.", VideoCamera.BriefInfo);
                Log.Error(Log.Category.Error, warningMessage);
                _ShowWarning(warningMessage);
                Log.Exception(Log.Category.Error, ex);
            }
        }

        private void ResumeFromPause()
        {
            if (OverlayEnabled)
                playbackSpeedLabel.Text = @">> " + _videoPlaybackSpeed + "x";
            // Resumes at the current _videoPlaybackSpeed, which OnPlay has just reset to 1.
            _viewer.Play();
        }

        private void ResetPlaybackSpeed()
        {
            // Clears the speed overlay and sets the index and speed back to normal. It calls the
            // viewer, so the viewer must exist.
            playbackSpeedLabel.Text = string.Empty;
            _playSpeedIndex = 0;
            _videoPlaybackSpeed = 1;
            _viewer.SetSpeed(1);
        }

        /// <summary>
        /// Used by StartPlayback and OnPlay. It always starts CurrentClip from offset 0, with the
        /// track reset first.
        /// </summary>
        public void StartCurrentClip()
        {
            if (OverlayEnabled)
                playbackSpeedLabel.Text = @">> " + _videoPlaybackSpeed + "x";
            recordedVideoTrack.Value = 0;

            // Initialising the playback UI comes first, so the track range is set before any seek
            // or timestamp event can move the track value.
            if (!InitPlayback()) return;

            // A clip can be refused here after InitPlayback has already set the track range. The
            // track then shows the range with no stream.
            if (!IsStreamPlayable()) return;
            try
            {
                // Shows the clip's friendly time-range text before seeking, so the total is
                // visible even if the seek fails.
                lblTotalTime.Text = CurrentClip.TimeRange.FriendlyClipInfo;
                // The clip is sought to offset 0 before the timestamp handler is attached.
                _viewer.Seek(CurrentClip, 0);
                SubscribeToTimeStampEvent();
                _ShowWarning(null);

                UpdatePlaybackButtons(StreamStates.Play);
                // Passing true lets UpdateUI show the playback layout even before the viewer
                // reports playback mode.
                UpdateUI(true);
            }
            catch (Exception ex)
            {
                _viewer?.Stop();
                string warningMessage = string.Format("Playback failed from {0} with exception:{1}.", VideoCamera.Name, ex);
                Log.Error(Log.Category.Error, warningMessage);
                _ShowWarning(warningMessage);
            }
        }

        private bool InitPlayback()
        {
            // A null clip stops StartCurrentClip before any seek.
            if (CurrentClip == null)
                return false;
            // The track runs in whole seconds, 0 to the clip length. A 120-second clip gives
            // Maximum 120, and TickFrequency 120 draws a single tick at each end.
            recordedVideoTrack.Maximum = recordedVideoTrack.TickFrequency = CurrentClip.TimeRange.TotalSeconds;
            UpdateUI(true);
            return true;
        }

        private bool IsStreamPlayable()
        {
            // Stream Playing is not allowed if already maximum streams (the configuration in client.exe.config) is playing.
            if (DranetiaViewer.TotalStreamIds >= MaxStreamsAllowed)
            {
                _ShowWarning($"> {MaxStreamsAllowed} streams.");
                Log.Warning(Log.Category.Error, "Failed to play more than {0} streams", MaxStreamsAllowed);
                return false;
            }
            // Playing is not allowed if low performance is detected
            if (!PerformanceMonitor.IsOkToStream())
            {
                _ShowWarning("High CPU usage.");
                Log.Warning(Log.Category.Error, "Failed to play {0} due to high CPU usage", VideoCamera.VideoCamera_Socket);
                return false;
            }

            // Needing a low-bandwidth degrade is only logged. Playback is still allowed.
            if (PerformanceMonitor.LowBandwidthDegradeRequired())
            {
                Log.Verbose(Log.Category.Error, "Auto degrade to low bandwidh due to 45% cpu usage {0}", VideoCamera.VideoCamera_Socket);
            }
            return true;
        }

        private async Task<bool> GetSnapshot()
        {
            // Stays false unless a save method returns true, so a mode other than live or playback
            // reports failure.
            bool retVal = false;

            try
            {
                // Checks CPU usage before the snapshot begins.
                PerformanceMonitor.WarnIfHighUsage();
                // A snapshot is taken only while a stream is running and no warning covers the
                // video.
                if (_viewer != null && !_viewer.IsStreamStopped() && (!warningLabel.Visible))
                {
                    // File name is the camera name with spaces replaced by underscores, plus the
                    // local time with colons replaced by underscores, e.g. "Lobby_Cam" then "_"
                    // then the time then ".jpg". Colons are not allowed in Windows file names.
                    _snapshotImagePath = Path.Combine(SnapshotDir,
                                                      (VideoCamera.Name).Replace(" ", "_") +
                                                      "_" + ClipTime.VxLocalNow().Replace(":", "_") + ".jpg");

                    // The mode is read again for each check. Live uses the camera's snapshot URI
                    // and playback uses a clip snapshot at the last timestamp. Any other mode
                    // leaves the result false.
                    if (_viewer.StreamMode == MediaControl.Modes.Live)
                        retVal = await SaveSnapshotLive(SelectedCamera);
                    if (_viewer.StreamMode == MediaControl.Modes.Playback)
                        retVal = await SaveSnapshotRecorded(SelectedCamera);
                }
                else
                {
                    // This error dialog covers a missing viewer, a stopped stream, and a visible
                    // warning label alike.
                    Utils.DisplayError("There is no video, cannot take a snapshot.");
                }
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.Error, ex);
                // Exceptions from either save path are shown to the user and return false.
                Utils.DisplayError(ex.Message);
            }

            return retVal;
        }

        private async Task<bool> SaveSnapshotLive(DataSource dataSource)
        {
            // The live snapshot URI comes from the data source, and the request carries the server
            // credentials.
            Uri uri = new Uri(dataSource.SnapshotUri);
            var response = await SendRequest(uri);
            if (response.StatusCode != HttpStatusCode.OK)
                return false;
            // The response body is saved as-is, without any decoding or checking of the image.
            var bytes = await response.Content.ReadAsByteArrayAsync();

            // FileMode.Create replaces a file of the same name, such as an earlier snapshot taken
            // in the same second.
            using (BinaryWriter fileSnap = new BinaryWriter(new FileStream(_snapshotImagePath, FileMode.Create, FileAccess.Write)))
            {
                fileSnap.Write(bytes);
                // Close inside using is redundant with Dispose. The using block still disposes the
                // writer if Write throws.
                fileSnap.Close();
            }
            return true;
        }

        private async Task<bool> SaveSnapshotRecorded(DataSource dataSource)
        {
            // Collects every part before anything is written, so a failed read leaves the old file
            // untouched.
            List<ImageByteArray> listBytes = new List<ImageByteArray>();
            var list = dataSource.Clips;
            // Start and end are both the last timestamp shown, so the request covers a single
            // instant.
            SnapshotFilter filter = new SnapshotFilter
                                    {
                                        StartTime = _viewer.LastUtcTimeStamp,
                                        EndTime = _viewer.LastUtcTimeStamp
                                    };

            // Only the first clip of the data source is used to build the snapshot endpoint. This
            // needs at least one clip to exist.
            Uri uri = new Uri(list[0].GetSnapshotEndpoint(filter));

            var response = await SendRequest(uri);
            if (response.StatusCode != HttpStatusCode.OK)
                return false;

            // The recorded snapshot comes back as multipart content. Every non-null part is kept.
            var provider = await response.Content.ReadAsMultipartAsync();

            foreach (var content in provider.Contents)
            {
                var bytes = await content.ReadAsByteArrayAsync();
                if (bytes != null)
                {
                    // Each part keeps its own headers along with its bytes.
                    ImageByteArray imageByteArray = new ImageByteArray(bytes, content.Headers);
                    listBytes.Add(imageByteArray);
                }
            }

            // Each part is appended in turn to the same file, started anew for this snapshot.
            File.Delete(_snapshotImagePath);
            foreach (var imageBytes in listBytes)
            {
                // Opening each part in Append mode joins the parts in the order they arrived.
                using (BinaryWriter fileSnap = new BinaryWriter(new FileStream(_snapshotImagePath, FileMode.Append, FileAccess.Write)))
                {
                    fileSnap.Write(imageBytes.Bytes);
                    fileSnap.Close();
                }
            }
            return true;
        }

        private void ShowSnapshotDialog(string filename)
        {
            // "View last snapshot" becomes available only after a successful save.
            viewLastSnapshotMenuItem.Enabled = true;
            Log.Info(Log.Category.Error, "Snapshot Succeeded {0}", VideoCamera.BriefInfo);
            var f = new OperationCompleted("Snapshot Completed", filename, "Show");
            // Modal dialog that offers to show the saved file.
            f.ShowDialog();
        }

        /// <summary>
        /// Public helper that sends a GET with the server's user and password, each Base64-encoded,
        /// in custom headers. HttpClient returns the response for any status, so callers must check
        /// StatusCode.
        /// </summary>
        public async Task<HttpResponseMessage> SendRequest(Uri uri)
        {
            //Prepare the request.
            var client = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Get, uri);

            //prepare the authorization fields.
            request.Headers.Add("X-Serenity-User", EncodeToBase64(Server.UserID));
            request.Headers.Add("X-Serenity-Password", EncodeToBase64(Server.DecodedPassword));

            return await client.SendAsync(request);
        }

        /// <summary>
        /// Method to encode user and password to Base64
        /// </summary>
        /// <param name="toEncode"></param>
        /// <returns></returns>
        private static string EncodeToBase64(string toEncode)
        {
            // ASCII encoding turns any character outside ASCII into '?', so such user names or
            // passwords are sent changed.
            var toEncodeAsBytes = Encoding.ASCII.GetBytes(toEncode);
            // For example, "admin" encodes to the bytes 61 64 6D 69 6E, which give "YWRtaW4=".
            return Convert.ToBase64String(toEncodeAsBytes);
        }

        #endregion

        #region Event handlers
        /// <summary>
        /// Shows a message over the video, or hides the label when given null. While the label is
        /// visible, GetSnapshot refuses to run.
        /// </summary>
        private void _ShowWarning(string message)
        {

            // Null hides the label. It is handled before the thread check, so hiding always runs
            // on the calling thread.
            if (message == null)
            {
                warningLabel.Visible = false;
                return;
            }

            // Called from worker threads as well as the UI thread, so it marshals itself through
            // Invoke when needed.
            if (warningLabel.InvokeRequired)
            {
                // The delegate re-enters this method on the UI thread. Invoke blocks the calling
                // thread until the label has been updated.
                SetTextCallback d = _ShowWarning;
                Invoke(d, new object[] { message });
            }
            else
            {
                warningLabel.Text = message;
                warningLabel.Visible = true;
            }
        }

        /// <summary>
        /// Delegate type used to marshal _ShowWarning onto the UI thread.
        /// </summary>
        private delegate void SetTextCallback(string text);

        private void snapshotFolderMenuItem_Click(object sender, EventArgs e)
        {
            // The browser opens at the current directory. Cancelling leaves the saved setting
            // unchanged.
            FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = SnapshotDir };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                SnapshotDir = dialog.SelectedPath;
            }
        }

        private void snapshotOpenFolderMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the snapshot directory in Windows Explorer. The directory is not created here.
            Process.Start("explorer.exe", SnapshotDir);
        }

        private void viewLastSnapshotMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the last snapshot with its default handler. The menu item is enabled only once
            // a snapshot has succeeded.
            Process.Start(_snapshotImagePath, string.Empty);
        }

        private void Export_Click(object sender, EventArgs e)
        {
            // The export form receives this viewer, so it can set ExportClipTime and call
            // StartExport.
            Export f = new Export(this);
            f.Show();
        }

        /// <summary>
        /// Disables all five transport buttons until a clip is started.
        /// </summary>
        private void PreparePlayback()
        {
            playBtn.Enabled = false;
            pauseBtn.Enabled = false;
            stopBtn.Enabled = false;
            fastReverseBtn.Enabled = false;
            fastForwardBtn.Enabled = false;
        }

        private void SearchBtn_Click(object sender, EventArgs e)
        {
            PreparePlayback();
            // The search form gets this viewer and the current data source. It is kept in a field
            // so Dispose can close it.
            _searchForm = new PlaybackClipQueryForm(this, SelectedCamera) { Text = "Video Search" };
            _searchForm.Show();
        }

        private void fastForwardBtn_Click(object sender, EventArgs e)
        {
            // Fast forward is ignored once the last timestamp reaches the end of the clip's time range.
            if (CurrentClip.TimeRange.Where(_viewer.LastUtcTimeStamp) == ClipTime.Position.End)
            {
                return;
            }

            try
            {
                // Switching from reverse to forward restarts the speed cycle at its first entry.
                // Otherwise each press steps to the next speed and wraps after the last, e.g. 1,
                // 2, 4, 8, 16, 60, 100, then 1 again.
                if (_videoPlaybackSpeed < 0) _playSpeedIndex = 0;
                else _playSpeedIndex++;

                // For example, pressing at 100x, index 6, moves to index 7. That equals the
                // length, so it wraps to index 0, which is 1x.
                if (_playSpeedIndex >= PlaybackSpeedArray.Length)
                    _playSpeedIndex = 0;

                // The new magnitude is stored before the overlay and the viewer are updated, so
                // both show the same speed.
                _videoPlaybackSpeed = PlaybackSpeedArray[_playSpeedIndex];
                if (OverlayEnabled)
                    playbackSpeedLabel.Text = ">> " + _videoPlaybackSpeed + "x";
                _viewer.SetSpeed(_videoPlaybackSpeed);
                _viewer.Play();
                // Fast-forward state keeps the button enabled only while the speed is above 1x, or
                // while reversing with entries left.
                UpdatePlaybackButtons(StreamStates.FastForward);
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.Error, ex);
            }
        }

        private void fastReverseBtn_Click(object sender, EventArgs e)
        {
            // Fast reverse is ignored once the last timestamp reaches the start of the clip's time range.
            if (CurrentClip.TimeRange.Where(_viewer.LastUtcTimeStamp) == ClipTime.Position.Start)
                return;

            try
            {
                // Mirror of fast forward. Switching from forward to reverse restarts the cycle,
                // and each further press steps to a higher reverse speed, wrapping back to the
                // first entry after the last.
                if (_videoPlaybackSpeed > 0) _playSpeedIndex = 0;
                else _playSpeedIndex++;

                // Same wrap as fast forward. After the 100x entry the next press goes back to 1x.
                if (_playSpeedIndex >= PlaybackSpeedArray.Length)
                    _playSpeedIndex = 0;

                // For example, pressing reverse at 2x forward resets the index to 0, so the
                // magnitude is 1, the label shows "<< 1x", and the viewer gets -1.
                _videoPlaybackSpeed = PlaybackSpeedArray[_playSpeedIndex];
                if (OverlayEnabled)
                    playbackSpeedLabel.Text = "<< " + _videoPlaybackSpeed + "x";
                // The label is written before negation so it shows the magnitude, e.g. "<< 4x",
                // while the viewer gets -4.
                _videoPlaybackSpeed = -_videoPlaybackSpeed;

                _viewer.SetSpeed(_videoPlaybackSpeed);
                _viewer.Play();
                UpdatePlaybackButtons(StreamStates.FastReverse);
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.Error, ex);
                _ShowWarning("No stream.");
                // After a failed reverse the whole toolbar is disabled. This file has no code that
                // enables it again.
                videoCameraToolStrip.Enabled = false;
            }
        }

        private void btnLast2_Click(object sender, EventArgs e)
        {
            // The matching clip for the last two minutes goes through StartPlayback, which shows
            // "Clip not found." when the clip is not valid.
            var clip = DranetiaClip.GetMatchingClip(ClipTime.Last2Minutes, Server, VideoCamera);
            StartPlayback(clip);
        }

        private void HandleTimestampEvent(MediaEvent mediaEvent)
        {
            try
            {
                // This runs on the media control's event thread, not the UI thread. The checks
                // keep BeginInvoke from being called on a control that is disposed, being
                // disposed, or has no handle.
                if (IsDisposed)
                    return;
                if (Disposing)
                    return;
                if (!IsHandleCreated)
                    return;
                // Stored on the viewer for snapshots, the fast-button limits and the track
                // position below.
                _viewer.LastUtcTimeStamp = mediaEvent.Timestamp;

                // UI controls may only be touched on the UI thread, so the label update is queued
                // with BeginInvoke rather than set directly.
                BeginInvoke(new MethodInvoker(() =>
                {
                    // The "s" format gives a sortable local time in the pattern
                    // yyyy-MM-ddTHH:mm:ss.
                    timeStampLabel.Text = mediaEvent.Timestamp.ToLocalTime().ToString("s");
                }));

                if (!_viewer.IsStreamPlayback()) // just live view; no need to update playback slider.
                    return;

                // Seconds of the last timestamp from the start of the playing clip. Below -2 the
                // stream has run before the clip and playback stops at the track minimum; at or
                // past the track maximum it stops at the end. Values from -2 to -1 are treated as
                // jitter and clamped to 0 below, so a timestamp a second early does not stop
                // playback.
                int seconds = _viewer._playingClip.TimeRange.SecondsFromStart(_viewer.LastUtcTimeStamp);
                // For a 120-second clip: a timestamp 5 seconds before the start gives -5, which
                // stops playback. At -1 playback continues and the value is clamped to 0. At 130
                // it is set to 120 and playback stops.
                if (seconds < (-2))
                {
                    seconds = RecordedVideoTrack.Minimum;
                    // OnStop touches controls, so it is queued to the UI thread rather than called
                    // here.
                    BeginInvoke(new MethodInvoker(OnStop));
                }
                else if (seconds >= RecordedVideoTrack.Maximum)
                {
                    seconds = RecordedVideoTrack.Maximum;
                    BeginInvoke(new MethodInvoker(OnStop));
                }

                if (seconds < 0)
                    seconds = 0;

                // The handle can be destroyed while this handler runs on the media thread, and
                // BeginInvoke throws without a live handle, so these checks are repeated just
                // before the second marshal.
                if (IsDisposed)
                    return;
                if (Disposing)
                    return;
                if (!IsHandleCreated)
                    return;

                // The closure captures the clamped value, which always lies within the track's
                // range.
                BeginInvoke(new MethodInvoker(() =>
                                              {
                                                  RecordedVideoTrack.Value = seconds;
                                              }));
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.Error, ex);
            }
        }

        #region Subscription model
        /// <summary>
        /// Removes one subscription of the handler. It does nothing when there is no viewer or
        /// media control.
        /// </summary>
        public void UnSubscribeTimeStampEvent()
        {
            if (_viewer != null && _viewer._mediaControl != null)
                _viewer._mediaControl.TimestampEvent -= HandleTimestampEvent;
        }

        /// <summary>
        /// Each call adds the handler again, so every subscribe must be paired with an unsubscribe
        /// to avoid duplicate updates.
        /// </summary>
        public void SubscribeToTimeStampEvent()
        {
            if (_viewer != null && _viewer._mediaControl != null)
                _viewer._mediaControl.TimestampEvent += HandleTimestampEvent;
        }

        #endregion
        private void recordedVideoTrack_Scroll(object sender, EventArgs e)
        {
            // Dragging the track seeks only during playback. The track value is in seconds from
            // the clip start.
            if (_viewer.IsStreamPlayback())
            {
                try
                {
                    // A seek resumes normal play, so the buttons are set to the playing state.
                    _viewer.Seek(CurrentClip, recordedVideoTrack.Value);
                    UpdatePlaybackButtons(StreamStates.Play);
                }
                catch (Exception ex)
                {
                    Log.Exception(Log.Category.Error, ex);
                    _ShowWarning("Seek failed.");
                }
            }
        }
        #endregion
        #region IDisposable
        protected override void Dispose(bool disposing)
        {
            // The search form is closed whether disposing is true or false.
            if (_searchForm != null)
                _searchForm.Close();
            // Designer components, such as the tooltip and the context menu, are disposed only on
            // a managed dispose.
            if (disposing && components != null)
            {

                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region PTZ

        /// <summary>
        /// Pan, tilt and zoom go to ContinuousMove in that order. Left is -100 on the pan axis.
        /// </summary>
        protected override void StartPanLeft()
        {
            try
            {
                // Mouse capture keeps the MouseUp on this control after a press-and-move, so
                // OnMouseUp can stop the motion.
                Capture = true;
                if (PtzControl != null)
                {
                    // Continuous moves use -100 or 100 on one axis with zoom Unknown, so only pan
                    // or only tilt moves.
                    PtzControl.ContinuousMove(-100, 0, PtzController.ZoomDirections.Unknown);
                }
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("Pan left failed");
                Log.Error(Log.Category.Ptz, "Pan left failed {0}", ex.Message);
            }
        }

        protected override void StartPanRight()
        {
            try
            {
                Capture = true;
                if (PtzControl != null)
                {
                    // Right is +100 on the pan axis, with tilt 0.
                    PtzControl.ContinuousMove(100, 0, PtzController.ZoomDirections.Unknown);
                }
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("Pan right failed");
                Log.Error(Log.Category.Ptz, "Pan right failed {0}", ex.Message);
            }
        }

        /// <summary>
        /// A mouse release anywhere on this control stops any continuous PTZ motion, including
        /// zoom.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                if (PtzControl != null)
                {
                    // Stop ends the continuous move begun by the Start methods.
                    PtzControl.Stop();
                }
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("StopContinuous failed through OnMouseUp");
                Log.Error(Log.Category.Ptz, "StopContinuous failed through OnMouseUp {0}", ex.Message);
            }
        }

        private void UpdateStatusLabel(string message)
        {
            // The status strip is repainted at once, so the message shows even while the UI thread
            // stays busy.
            toolStripStatusLabel1.Text = message;
            statusStrip.Refresh();
        }

        protected override void StopPan()
        {
            try
            {
                if (PtzControl != null)
                {
                    // Stopping pan uses the same Stop call as stopping tilt.
                    PtzControl.Stop();
                }
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("StopContinous failed through StopPan");
                Log.Error(Log.Category.Ptz, "StopContinous failed through StopPan {0}", ex.Message);
            }
        }

        protected override void StartTiltUp()
        {
            try
            {
                Capture = true;
                if (PtzControl != null)
                {
                    // Up is +100 on the tilt axis, with pan 0.
                    PtzControl.ContinuousMove(0, 100, PtzController.ZoomDirections.Unknown);
                }
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("Tilt up failed");
                Log.Error(Log.Category.Ptz, "Tilt up failed {0}", ex.Message);
            }
        }

        protected override void StartTiltDown()
        {
            try
            {
                Capture = true;
                if (PtzControl != null)
                {
                    // Down is -100 on the tilt axis.
                    PtzControl.ContinuousMove(0, -100, PtzController.ZoomDirections.Unknown);
                }
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("Tilt down failed ");
                Log.Error(Log.Category.Ptz, "Tilt down failed {0}", ex.Message);
            }
        }

        protected override void StopTilt()
        {
            try
            {
                if (PtzControl != null)
                {
                    PtzControl.Stop();
                }
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("StopContinous failed through StopTilt");
                Log.Error(Log.Category.Ptz, "StopContinous failed through StopTilt {0}", ex.Message);
            }
        }

        /// <summary>
        /// The zoom starts do not capture the mouse, unlike the pan and tilt starts.
        /// </summary>
        protected override void StartZoomIn()
        {
            try
            {
                if (PtzControl != null)
                {
                    // A zoom-in move leaves pan and tilt at 0.
                    PtzControl.ContinuousMove(0, 0, PtzController.ZoomDirections.In);
                }
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("Zoom in failed ");
                Log.Error(Log.Category.Ptz, "Zoom in failed {0}", ex.Message);
            }
        }

        protected override void StartZoomOut()
        {
            try
            {
                if (PtzControl != null)
                {
                    // A zoom-out move leaves pan and tilt at 0.
                    PtzControl.ContinuousMove(0, 0, PtzController.ZoomDirections.Out);
                }
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("Zoom out failed ");
                Log.Error(Log.Category.Ptz, "Zoom out failed {0}", ex.Message);
            }
        }

        protected override void StopZoom()
        {
            try
            {
                if (PtzControl != null)
                {
                    // Zoom is stopped with a zero move and ZoomDirections.None, not with Stop().
                    PtzControl.ContinuousMove(0, 0, PtzController.ZoomDirections.None);
                }
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("Zoom action failed ");
                Log.Error(Log.Category.Ptz, "Zoom action failed {0}", ex.Message);
            }
        }

        /// <summary>
        /// Builds one shared preset for each controller preset. The same object goes both into the
        /// returned list and into the drop-down.
        /// </summary>
        protected override IList<SharedPreset> LoadPresets()
        {
            IList<SharedPreset> presets = new List<SharedPreset>();
            // The drop-down is cleared first, so a failed load leaves it empty instead of stale.
            presetDropDownBtn.DropDownItems.Clear();
            try
            {

                if (PtzControl != null)
                {
                    // Presets keep the controller's order. Without a controller, both the list and
                    // the drop-down stay empty.
                    foreach (Preset preset in PtzControl.Presets)
                    {
                        SharedPreset sharedPreset = new SharedPreset(preset.Name, preset);
                        presets.Add(sharedPreset);
                        presetDropDownBtn.DropDownItems.Add(sharedPreset);
                    }
                }
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("LoadPresets failed");
                Log.Error(Log.Category.Ptz, "LoadPresets failed {0}", ex.Message);
            }
            return presets;
        }

        /// <summary>
        /// Same steps as LoadPresets, applied to patterns and the pattern drop-down.
        /// </summary>
        protected override IList<SharedPattern> LoadPatterns()
        {
            IList<SharedPattern> patterns = new List<SharedPattern>();
            patternDropDownBtn.DropDownItems.Clear();
            try
            {
                if (PtzControl != null)
                {
                    foreach (Pattern pattern in PtzControl.Patterns)
                    {
                        SharedPattern sharedPattern = new SharedPattern(pattern.Name, pattern);
                        patterns.Add(sharedPattern);
                        patternDropDownBtn.DropDownItems.Add(sharedPattern);
                    }
                }
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("LoadPatterns failed");
                Log.Error(Log.Category.Ptz, "LoadPatterns failed {0}", ex.Message);
            }
            return patterns;
        }

        /// <summary>
        /// The stored value is cast back to a Preset. A null controller or a null preset throws,
        /// and the catch reports it on the status label.
        /// </summary>
        public override void GotoPreset(SharedPreset preset)
        {
            try
            {
                PtzControl.TriggerPreset(preset.PresetValue as Preset);
            }
            catch (Exception ex)
            {
                UpdateStatusLabel(string.Format("Preset action failed: at {0}", preset.Name));
                Log.Error(Log.Category.Ptz, "Preset action failed: at {0} with {1}", preset.Name, ex.Message);
            }
        }

        public override void GotoPattern(int pattern)
        {
            // ONVIF protocol doesn't need patterns
            return;
        }

        /// <summary>
        /// The stored value is cast back to a Pattern before the controller triggers it.
        /// </summary>
        public override void GotoPattern(SharedPattern pattern)
        {
            try
            {
                PtzControl.TriggerPattern(pattern.PatternValue as Pattern);
            }
            catch (Exception ex)
            {
                // The failure is reported only when the stored value is a Pattern, because its
                // name is needed for the message.
                Pattern p = pattern.PatternValue as Pattern;
                if (p != null)
                {
                    UpdateStatusLabel(string.Format("Pattern action failed: at {0} ", p.Name));
                    Log.Error(Log.Category.Ptz, "Pattern action failed: at {0} with {1}", p.Name, ex.Message);
                }
            }
        }

        private void selectPatternToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The form is shown without blocking, at a fixed screen position, and its result is
            // read in PresetPatternFormClosed. The title text matters because that handler checks
            // for "Select".
            var f = new PresetPatternForm(false) { Visible = true, Text = "Select Pattern" };
            f.SetDesktopLocation(200, 200);
            f.FormClosed += PresetPatternFormClosed;
        }

        private void modifyPatternToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Opens the pattern form in modify mode. The title without "Select" stops
            // PresetPatternFormClosed before any pattern is triggered.
            var f = new PresetPatternForm(false) { Visible = true, Text = "Modify Pattern" };
            f.SetDesktopLocation(200, 200);
            f.FormClosed += PresetPatternFormClosed;
        }

        private void endRecordToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // ONVIF doesn't use record pattern
        }

        private void stopPatternToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // ONVIF doesn't support stopping patterns
        }

        private void selectPresetsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Passing true opens the form for presets, and the "Select" title lets the close
            // handler trigger the chosen preset.
            var f = new PresetPatternForm(true) { Visible = true, Text = "Select Preset" };
            f.SetDesktopLocation(200, 200);
            f.FormClosed += PresetPatternFormClosed;
        }

        private void modifyPresetsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the preset form in modify mode. Its result is not sent to the camera.
            var f = new PresetPatternForm(true) { Visible = true, Text = "Modify Preset" };
            f.SetDesktopLocation(200, 200);
            f.FormClosed += PresetPatternFormClosed;
        }

        /// <summary>
        /// Handles every preset and pattern form this control opens. Cancelled forms are ignored.
        /// </summary>
        private void PresetPatternFormClosed(object sender, FormClosedEventArgs e)
        {
            PresetPatternForm form = (PresetPatternForm)sender;
            if (form.IsCancelled)
                return;
            if (form.IsPreset)
            {
                // Only forms opened for "Select" trigger the camera. Forms opened for "Modify"
                // return here after a non-cancelled close.
                if (!form.Text.Contains("Select"))
                    return;
                VideoCamera.CurrentPreset = form.OperatingPreset;
                // Picks the first controller preset whose name Utils.NameHasNumber matches against
                // the chosen number. With no match or no controller, the preset value is null and
                // GotoPreset reports a failure.
                var sharedPreset = new SharedPreset("PRESET", PtzControl?.Presets.FirstOrDefault(p => Utils.NameHasNumber(p.Name, VideoCamera.CurrentPreset)));
                GotoPreset(sharedPreset);
            }
            else
            {
                // The pattern number is kept even for a Modify form. A Select form then passes it
                // to GotoPattern(int), which does nothing.
                _operatingPattern = form.OperatingPattern;
                if (!form.Text.Contains("Select"))
                    return;

                VideoCamera.CurrentPattern = form.OperatingPattern;
                GotoPattern(_operatingPattern);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Holds the context menu and the tooltip so that Dispose can release them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Black panel that the viewer draws the video into. It also hosts the overlay labels and
        /// the context menu.
        /// </summary>
        private System.Windows.Forms.Panel pnlView;
        private System.Windows.Forms.Button ExportBtn;
        private System.Windows.Forms.Button SearchBtn;
        private System.Windows.Forms.Button fastForwardBtn;
        private System.Windows.Forms.Button fastReverseBtn;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem presetsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectPresetsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modifyPresetsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem patternsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopPatternToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem selectPatternToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem recordPatternToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem endRecordToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem modifyPatternToolStripMenuItem1;
        /// <summary>
        /// Public, so other code can read or set the displayed time.
        /// </summary>
        public System.Windows.Forms.Label timeStampLabel;
        private System.Windows.Forms.Label cameraNameLabel;
        private System.Windows.Forms.Label playbackSpeedLabel;
        private System.Windows.Forms.ToolTip viewerToolTip;
        /// <summary>
        /// Fills the video panel. While it is visible, snapshots are refused.
        /// </summary>
        private System.Windows.Forms.Label warningLabel;
        private System.Windows.Forms.ToolStripMenuItem snapshotFolderMenuItem;
        private System.Windows.Forms.ToolStripMenuItem snapshotOpenFolderMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewLastSnapshotMenuItem;
        private System.Windows.Forms.Button btnLast2;
        private System.Windows.Forms.Label lblTotalTime;

        /// <summary>
        /// Designer layout. Adds the search, export, fast and last-two-minutes buttons to the base
        /// class's recorded-video group box, and hides several base controls, including the rate
        /// controls and the time fields.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlView = new System.Windows.Forms.Panel();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.presetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectPresetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modifyPresetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.patternsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopPatternToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.selectPatternToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.recordPatternToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.endRecordToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.modifyPatternToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.snapshotFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.snapshotOpenFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewLastSnapshotMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.warningLabel = new System.Windows.Forms.Label();
            this.playbackSpeedLabel = new System.Windows.Forms.Label();
            this.cameraNameLabel = new System.Windows.Forms.Label();
            this.timeStampLabel = new System.Windows.Forms.Label();
            this.ExportBtn = new System.Windows.Forms.Button();
            this.SearchBtn = new System.Windows.Forms.Button();
            this.fastForwardBtn = new System.Windows.Forms.Button();
            this.fastReverseBtn = new System.Windows.Forms.Button();
            this.viewerToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnLast2 = new System.Windows.Forms.Button();
            this.lblTotalTime = new System.Windows.Forms.Label();
            this.recordedPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.recordedVideoTrack)).BeginInit();
            this.recordedVideoGroupBox.SuspendLayout();
            this.pnlView.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // recordedPanel
            // 
            this.recordedPanel.Location = new System.Drawing.Point(0, 311);
            this.recordedPanel.Size = new System.Drawing.Size(448, 150);
            // 
            // timeRange
            // 
            this.timeRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.timeRange.Location = new System.Drawing.Point(9, 126);
            this.timeRange.Size = new System.Drawing.Size(70, 24);
            this.timeRange.TabIndex = 12;
            this.timeRange.Visible = false;
            // 
            // rate
            // 
            this.rate.Enabled = false;
            this.rate.Location = new System.Drawing.Point(244, 126);
            this.rate.TabIndex = 16;
            this.rate.Visible = false;
            // 
            // playBtn
            // 
            this.playBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.playBtn.Image = global::Dranetia.NextGenConnectedProgram.Video.Client.Properties.Resources.epPlay24x24;
            this.playBtn.Location = new System.Drawing.Point(67, 57);
            this.playBtn.Size = new System.Drawing.Size(27, 23);
            this.playBtn.TabIndex = 4;
            this.playBtn.Text = "";
            this.viewerToolTip.SetToolTip(this.playBtn, "Play/Resume");
            // 
            // stopBtn
            // 
            this.stopBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stopBtn.Image = global::Dranetia.NextGenConnectedProgram.Video.Client.Properties.Resources.epStop24x24;
            this.stopBtn.Location = new System.Drawing.Point(137, 57);
            this.stopBtn.Size = new System.Drawing.Size(27, 23);
            this.stopBtn.TabIndex = 6;
            this.stopBtn.Text = "";
            this.viewerToolTip.SetToolTip(this.stopBtn, "Stop");
            // 
            // pauseBtn
            // 
            this.pauseBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pauseBtn.Image = global::Dranetia.NextGenConnectedProgram.Video.Client.Properties.Resources.pause24x24;
            this.pauseBtn.Location = new System.Drawing.Point(102, 57);
            this.pauseBtn.Size = new System.Drawing.Size(27, 23);
            this.pauseBtn.TabIndex = 5;
            this.pauseBtn.Text = "";
            this.viewerToolTip.SetToolTip(this.pauseBtn, "Pause");
            // 
            // recordedVideoTrack
            // 
            this.recordedVideoTrack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.recordedVideoTrack.AutoSize = false;
            this.recordedVideoTrack.Location = new System.Drawing.Point(13, 19);
            this.recordedVideoTrack.MaximumSize = new System.Drawing.Size(391, 32);
            this.recordedVideoTrack.Size = new System.Drawing.Size(391, 32);
            this.recordedVideoTrack.TabIndex = 2;
            this.recordedVideoTrack.Scroll += new System.EventHandler(this.recordedVideoTrack_Scroll);
            // 
            // recordedVideoCurrentTime
            // 
            this.recordedVideoCurrentTime.Location = new System.Drawing.Point(137, 126);
            this.recordedVideoCurrentTime.Size = new System.Drawing.Size(101, 22);
            this.recordedVideoCurrentTime.TabIndex = 15;
            this.recordedVideoCurrentTime.Visible = false;
            // 
            // recordedVideoTotalTime
            // 
            this.recordedVideoTotalTime.Enabled = false;
            this.recordedVideoTotalTime.Location = new System.Drawing.Point(287, 126);
            this.recordedVideoTotalTime.Size = new System.Drawing.Size(46, 21);
            this.recordedVideoTotalTime.TabIndex = 17;
            this.recordedVideoTotalTime.Visible = false;
            // 
            // rateDropDown
            // 
            this.rateDropDown.Location = new System.Drawing.Point(85, 126);
            this.rateDropDown.Size = new System.Drawing.Size(44, 21);
            this.rateDropDown.TabIndex = 14;
            this.rateDropDown.Visible = false;
            // 
            // recordedVideoGroupBox
            // 
            this.recordedVideoGroupBox.Controls.Add(this.btnLast2);
            this.recordedVideoGroupBox.Controls.Add(this.SearchBtn);
            this.recordedVideoGroupBox.Controls.Add(this.fastReverseBtn);
            this.recordedVideoGroupBox.Controls.Add(this.ExportBtn);
            this.recordedVideoGroupBox.Controls.Add(this.fastForwardBtn);
            this.recordedVideoGroupBox.Controls.Add(this.lblTotalTime);
            this.recordedVideoGroupBox.MaximumSize = new System.Drawing.Size(1000, 300);
            this.recordedVideoGroupBox.Size = new System.Drawing.Size(448, 150);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.lblTotalTime, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.fastForwardBtn, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.ExportBtn, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.fastReverseBtn, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.SearchBtn, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.btnLast2, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.recordedVideoTotalTime, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.rateDropDown, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.rate, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.stopBtn, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.recordedVideoCurrentTime, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.pauseBtn, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.timeRange, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.recordedVideoTrack, 0);
            this.recordedVideoGroupBox.Controls.SetChildIndex(this.playBtn, 0);
            // 
            // pnlView
            // 
            this.pnlView.AutoSize = true;
            this.pnlView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlView.BackColor = System.Drawing.Color.Black;
            this.pnlView.ContextMenuStrip = this.contextMenuStrip;
            this.pnlView.Controls.Add(this.warningLabel);
            this.pnlView.Controls.Add(this.playbackSpeedLabel);
            this.pnlView.Controls.Add(this.cameraNameLabel);
            this.pnlView.Controls.Add(this.timeStampLabel);
            this.pnlView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlView.Location = new System.Drawing.Point(0, 25);
            this.pnlView.Name = "pnlView";
            this.pnlView.Padding = new System.Windows.Forms.Padding(10);
            this.pnlView.Size = new System.Drawing.Size(448, 286);
            this.pnlView.TabIndex = 61;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.presetsToolStripMenuItem,
            this.patternsToolStripMenuItem,
            this.snapshotFolderMenuItem,
            this.snapshotOpenFolderMenuItem,
            this.viewLastSnapshotMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(237, 114);
            // 
            // presetsToolStripMenuItem
            // 
            this.presetsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectPresetsToolStripMenuItem,
            this.modifyPresetsToolStripMenuItem});
            this.presetsToolStripMenuItem.Name = "presetsToolStripMenuItem";
            this.presetsToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.presetsToolStripMenuItem.Text = "Presets";
            // 
            // selectPresetsToolStripMenuItem
            // 
            this.selectPresetsToolStripMenuItem.Name = "selectPresetsToolStripMenuItem";
            this.selectPresetsToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.selectPresetsToolStripMenuItem.Text = "Select preset...";
            this.selectPresetsToolStripMenuItem.Click += new System.EventHandler(this.selectPresetsToolStripMenuItem_Click);
            // 
            // modifyPresetsToolStripMenuItem
            // 
            this.modifyPresetsToolStripMenuItem.Name = "modifyPresetsToolStripMenuItem";
            this.modifyPresetsToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.modifyPresetsToolStripMenuItem.Text = "Modify preset...";
            this.modifyPresetsToolStripMenuItem.Click += new System.EventHandler(this.modifyPresetsToolStripMenuItem_Click);
            // 
            // patternsToolStripMenuItem
            // 
            this.patternsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stopPatternToolStripMenuItem1,
            this.selectPatternToolStripMenuItem1,
            this.recordPatternToolStripMenuItem1});
            this.patternsToolStripMenuItem.Name = "patternsToolStripMenuItem";
            this.patternsToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.patternsToolStripMenuItem.Text = "Patterns";
            // 
            // stopPatternToolStripMenuItem1
            // 
            this.stopPatternToolStripMenuItem1.Name = "stopPatternToolStripMenuItem1";
            this.stopPatternToolStripMenuItem1.Size = new System.Drawing.Size(161, 22);
            this.stopPatternToolStripMenuItem1.Text = "Stop pattern";
            this.stopPatternToolStripMenuItem1.Click += new System.EventHandler(this.stopPatternToolStripMenuItem1_Click);
            // 
            // selectPatternToolStripMenuItem1
            // 
            this.selectPatternToolStripMenuItem1.Name = "selectPatternToolStripMenuItem1";
            this.selectPatternToolStripMenuItem1.Size = new System.Drawing.Size(161, 22);
            this.selectPatternToolStripMenuItem1.Text = "Select pattern...";
            this.selectPatternToolStripMenuItem1.Click += new System.EventHandler(this.selectPatternToolStripMenuItem1_Click);
            // 
            // recordPatternToolStripMenuItem1
            // 
            this.recordPatternToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.endRecordToolStripMenuItem1,
            this.modifyPatternToolStripMenuItem1});
            this.recordPatternToolStripMenuItem1.Name = "recordPatternToolStripMenuItem1";
            this.recordPatternToolStripMenuItem1.Size = new System.Drawing.Size(161, 22);
            this.recordPatternToolStripMenuItem1.Text = "Record pattern...";
            // 
            // endRecordToolStripMenuItem1
            // 
            this.endRecordToolStripMenuItem1.Name = "endRecordToolStripMenuItem1";
            this.endRecordToolStripMenuItem1.Size = new System.Drawing.Size(162, 22);
            this.endRecordToolStripMenuItem1.Text = "End record";
            this.endRecordToolStripMenuItem1.Click += new System.EventHandler(this.endRecordToolStripMenuItem1_Click);
            // 
            // modifyPatternToolStripMenuItem1
            // 
            this.modifyPatternToolStripMenuItem1.Name = "modifyPatternToolStripMenuItem1";
            this.modifyPatternToolStripMenuItem1.Size = new System.Drawing.Size(162, 22);
            this.modifyPatternToolStripMenuItem1.Text = "Modify pattern...";
            this.modifyPatternToolStripMenuItem1.Click += new System.EventHandler(this.modifyPatternToolStripMenuItem1_Click);
            // 
            // snapshotFolderMenuItem
            // 
            this.snapshotFolderMenuItem.Name = "snapshotFolderMenuItem";
            this.snapshotFolderMenuItem.Size = new System.Drawing.Size(236, 22);
            this.snapshotFolderMenuItem.Text = "Set directory for snapshots...";
            this.snapshotFolderMenuItem.Click += new System.EventHandler(this.snapshotFolderMenuItem_Click);
            // 
            // snapshotOpenFolderMenuItem
            // 
            this.snapshotOpenFolderMenuItem.Name = "snapshotOpenFolderMenuItem";
            this.snapshotOpenFolderMenuItem.Size = new System.Drawing.Size(236, 22);
            this.snapshotOpenFolderMenuItem.Text = "Open directory for snapshots...";
            this.snapshotOpenFolderMenuItem.Click += new System.EventHandler(this.snapshotOpenFolderMenuItem_Click);
            // 
            // viewLastSnapshotMenuItem
            // 
            this.viewLastSnapshotMenuItem.Enabled = false;
            this.viewLastSnapshotMenuItem.Name = "viewLastSnapshotMenuItem";
            this.viewLastSnapshotMenuItem.Size = new System.Drawing.Size(236, 22);
            this.viewLastSnapshotMenuItem.Text = "View last snapshot";
            this.viewLastSnapshotMenuItem.Click += new System.EventHandler(this.viewLastSnapshotMenuItem_Click);
            // 
            // warningLabel
            // 
            this.warningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.warningLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.warningLabel.ForeColor = System.Drawing.Color.White;
            this.warningLabel.Location = new System.Drawing.Point(10, 23);
            this.warningLabel.Name = "warningLabel";
            this.warningLabel.Size = new System.Drawing.Size(428, 253);
            this.warningLabel.TabIndex = 3;
            this.warningLabel.Text = "Unable to connect.";
            this.warningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // playbackSpeedLabel
            // 
            this.playbackSpeedLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.playbackSpeedLabel.AutoSize = true;
            this.playbackSpeedLabel.ForeColor = System.Drawing.Color.White;
            this.playbackSpeedLabel.Location = new System.Drawing.Point(399, 10);
            this.playbackSpeedLabel.Name = "playbackSpeedLabel";
            this.playbackSpeedLabel.Size = new System.Drawing.Size(0, 13);
            this.playbackSpeedLabel.TabIndex = 2;
            // 
            // cameraNameLabel
            // 
            this.cameraNameLabel.AutoSize = true;
            this.cameraNameLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.cameraNameLabel.ForeColor = System.Drawing.Color.White;
            this.cameraNameLabel.Location = new System.Drawing.Point(10, 10);
            this.cameraNameLabel.Name = "cameraNameLabel";
            this.cameraNameLabel.Size = new System.Drawing.Size(0, 13);
            this.cameraNameLabel.TabIndex = 1;
            // 
            // timeStampLabel
            // 
            this.timeStampLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.timeStampLabel.AutoSize = true;
            this.timeStampLabel.ForeColor = System.Drawing.Color.White;
            this.timeStampLabel.Location = new System.Drawing.Point(10, 263);
            this.timeStampLabel.Name = "timeStampLabel";
            this.timeStampLabel.Size = new System.Drawing.Size(0, 13);
            this.timeStampLabel.TabIndex = 0;
            // 
            // ExportBtn
            // 
            this.ExportBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ExportBtn.Location = new System.Drawing.Point(352, 86);
            this.ExportBtn.Name = "ExportBtn";
            this.ExportBtn.Size = new System.Drawing.Size(82, 23);
            this.ExportBtn.TabIndex = 10;
            this.ExportBtn.Text = "&Export";
            this.viewerToolTip.SetToolTip(this.ExportBtn, "Export video clip");
            this.ExportBtn.UseVisualStyleBackColor = true;
            this.ExportBtn.Click += new System.EventHandler(this.Export_Click);
            // 
            // SearchBtn
            // 
            this.SearchBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SearchBtn.Location = new System.Drawing.Point(352, 57);
            this.SearchBtn.Name = "SearchBtn";
            this.SearchBtn.Size = new System.Drawing.Size(82, 23);
            this.SearchBtn.TabIndex = 9;
            this.SearchBtn.Text = "&Search...";
            this.viewerToolTip.SetToolTip(this.SearchBtn, "Search for video clip to playback");
            this.SearchBtn.UseVisualStyleBackColor = true;
            this.SearchBtn.Click += new System.EventHandler(this.SearchBtn_Click);
            // 
            // fastForwardBtn
            // 
            this.fastForwardBtn.Image = global::Dranetia.NextGenConnectedProgram.Video.Client.Properties.Resources.epFastFor24x24;
            this.fastForwardBtn.Location = new System.Drawing.Point(172, 57);
            this.fastForwardBtn.Name = "fastForwardBtn";
            this.fastForwardBtn.Size = new System.Drawing.Size(27, 23);
            this.fastForwardBtn.TabIndex = 7;
            this.viewerToolTip.SetToolTip(this.fastForwardBtn, "Forward, fast foward");
            this.fastForwardBtn.UseVisualStyleBackColor = true;
            this.fastForwardBtn.Click += new System.EventHandler(this.fastForwardBtn_Click);
            // 
            // fastReverseBtn
            // 
            this.fastReverseBtn.Image = global::Dranetia.NextGenConnectedProgram.Video.Client.Properties.Resources.epFastRev24x24;
            this.fastReverseBtn.Location = new System.Drawing.Point(32, 57);
            this.fastReverseBtn.Name = "fastReverseBtn";
            this.fastReverseBtn.Size = new System.Drawing.Size(27, 23);
            this.fastReverseBtn.TabIndex = 3;
            this.viewerToolTip.SetToolTip(this.fastReverseBtn, "Reverse, fast reverse");
            this.fastReverseBtn.UseVisualStyleBackColor = true;
            this.fastReverseBtn.Click += new System.EventHandler(this.fastReverseBtn_Click);
            // 
            // btnLast2
            // 
            this.btnLast2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLast2.Location = new System.Drawing.Point(219, 57);
            this.btnLast2.Name = "btnLast2";
            this.btnLast2.Size = new System.Drawing.Size(124, 23);
            this.btnLast2.TabIndex = 8;
            this.btnLast2.Text = "&Last 2 Minutes";
            this.btnLast2.UseVisualStyleBackColor = true;
            this.btnLast2.Click += new System.EventHandler(this.btnLast2_Click);
            // 
            // lblTotalTime
            // 
            this.lblTotalTime.AutoSize = true;
            this.lblTotalTime.Location = new System.Drawing.Point(88, 96);
            this.lblTotalTime.Name = "lblTotalTime";
            this.lblTotalTime.Size = new System.Drawing.Size(46, 13);
            this.lblTotalTime.TabIndex = 11;
            this.lblTotalTime.Text = "Clip time";
            this.lblTotalTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // VxVideoCameraViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.pnlView);
            this.Name = "VxVideoCameraViewer";
            this.Size = new System.Drawing.Size(448, 483);
            this.Controls.SetChildIndex(this.recordedPanel, 0);
            this.Controls.SetChildIndex(this.pnlView, 0);
            this.recordedPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.recordedVideoTrack)).EndInit();
            this.recordedVideoGroupBox.ResumeLayout(false);
            this.recordedVideoGroupBox.PerformLayout();
            this.pnlView.ResumeLayout(false);
            this.pnlView.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
