/*
 * Edits one camera record of a video server: it finds the matching camera on the server through
 * the VxSdkNet SDK, shows that camera's stream details and a live preview, and lets the user
 * choose the stream quality and transport. On load, and again on every checked quality or mode
 * radio button, GetCameraFromVxSDK logs in anew and finds the SDK camera by the record's saved
 * GUID, storing it in _sdkCamera. SetGUIFromCamera then runs a chain of server, camera and state
 * checks to decide whether the preview may start. The import button instead picks a camera by its
 * position in the server's camera list sorted by Id, and copies that camera's settings into the
 * record. The preview is a DranetiaViewer built over panelCameraEditor for one chosen data
 * interface; it is stopped and disposed before any replacement, and toolbar save buttons hooked at
 * load write the radio selections back to the record.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.Objects;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using SoftwareHouse.CrossFire.Common.VideoObjects;
using System.Reflection;                      // used by Camera license key looup

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
    /// <summary>
    /// The camera objects editor control used by the video server editor.  The editor
    /// control itself is in the Videoclient Components assembly.
    /// </summary>
    public class VxVideoCameraEditor : SoftwareHouse.CrossFire.Client.VideoClientComponents.VideoCameraEditControl
    {
        /// <summary>
        /// SDK camera matched to this record. GetCameraFromVxSDK sets it to null first and then
        /// replaces it, and the import sets it directly. It stays null when login fails or no data
        /// source has the saved GUID, and every streaming path checks for that null before use.
        /// </summary>
        private VxSdkNet.DataSource _sdkCamera;      // VXsdk's camera
        /// <summary>
        /// Preview player for one data interface of _sdkCamera. Only one exists at a time: each
        /// path that builds a new viewer first stops and disposes the old one, or runs only when
        /// this field is null.
        /// </summary>
        private DranetiaViewer _viewer = null;

        /// <summary>
        /// Used for adapter calse access to the selected camera
        /// </summary>
        private Objects.DranetiaCamera Camera
        {
            // The as cast yields null when the base class holds a camera of another type, and
            // callers dereference the result without checking it.
            get { return this.VideoCamera as Objects.DranetiaCamera; }
        }
        /// <summary>
        /// Used for adapter calse access to the video server
        /// </summary>
        private Objects.DranetiaVideoServer Server
        {
            // Null when no server is set or the server is of another type; GetCameraFromVxSDK and
            // the import read its connection fields directly.
            get { return this.VideoServer as Objects.DranetiaVideoServer; }
        }

        /// <summary>
        /// Constructor.  Adds a Load event handler.
        /// </summary>
        public VxVideoCameraEditor()
        {
            InitializeComponent();
            // The designer gives the warning label placeholder text and leaves it visible, so it
            // is hidden here until a real message is set.
            _ShowWarning(null);                 // hide warning label
            this.Load += new EventHandler(VxVideoCameraEditor_Load);
        }

        /// <summary>
        /// Looked up by casting DataInterface.Format to int, so position i must name the format
        /// whose numeric value is i; the compression labels show whatever sits at that position.
        /// </summary>
        private readonly string[] _formats = new string[] { "Unknown", "H264", "H265", "Mpeg4", "Jpeg", "G711" };

        /// <summary>
        /// Event handler for the editor control's OnHandleDestroyed event.
        /// Releases the camera object and the viewer.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // The camera is disposed through the IDataServiceObject interface and the property is
            // cleared, so the Camera accessor returns null after the handle is gone.
            if (this.VideoCamera != null)
            {
                ((SoftwareHouse.CrossFire.Common.DataServiceLayer.IDataServiceObject)this.VideoCamera).Dispose();
                this.VideoCamera = null;
            }
            // The viewer draws into panelCameraEditor, so it is released here, while the handle is
            // being destroyed, rather than left until Dispose.
            if (_viewer != null)
            {
                _viewer.Dispose();
                _viewer = null;
            }
            base.OnHandleDestroyed(e);
        }

        #region UI event handlers

        /// <summary>
        /// (Boilerplate.)  Handles the display panel's layout event.
        /// </summary>
        /// <param name="sender">The display panel</param>
        /// <param name="e">Not used</param>
        private void panelCameraEditor_Layout(object sender, LayoutEventArgs e)
        {
        }


        /// <summary>
        /// Invoked when the user changes the stream mode (Both radio buttons share the handler)
        /// </summary>
        /// <param name="sender">The button that was clicked</param>
        /// <param name="e">not used</param>
        private void MulticastUnicastButton_Clicked(object sender, EventArgs e)
        {
            // Both radio buttons raise CheckedChanged, so one click arrives twice: once from the
            // button being cleared and once from the button being checked.
            RadioButton radioButton = sender as RadioButton;
            bool dirty = false;

            // Leaves early for the event from the cleared button, so the rest runs only once for
            // each change.
            if (radioButton != null && !radioButton.Checked)
                return;

            // The record changes only if it differs from the clicked button. dirty becomes true
            // only through the parent form assignment, so without a parent form the flag still
            // changes but the viewer is not rebuilt.
            if (radioButton != null && radioButton.Name == "multicastRadioButton" && this.Camera.VideoCamera_Multicast == false)
            {
                // A direct cast: a null ParentForm gives null, but a parent form of any other type
                // throws InvalidCastException.
                var form = (SoftwareHouse.CrossFire.Client.Core.FormTemplate)this.ParentForm;
                if (form != null)
                    form.FormControlsChanged = dirty = true;
                this.Camera.VideoCamera_Multicast = true;
            }

            if (radioButton != null && radioButton.Name == "unicastRadioButton" && this.Camera.VideoCamera_Multicast == true)
            {
                var form = (SoftwareHouse.CrossFire.Client.Core.FormTemplate)this.ParentForm;
                if (form != null)
                    form.FormControlsChanged = dirty = true;
                this.Camera.VideoCamera_Multicast = false;
            }

            // Must re-open the VXsdk camera
            GetCameraFromVxSDK();

            // The preview is rebuilt only when the SDK camera was found again, a viewer already
            // exists, and the mode really changed. Events raised by SetGUIFromCamera setting the
            // buttons to the record's own values end here, because dirty stays false.
            if (_sdkCamera == null || _viewer == null || !dirty)
                return;

            // Always close before opening
            _viewer.Stop();
            _viewer.Dispose();
            _viewer = null;

            // Picks the first interface whose encoding id is "primary" for high bandwidth or
            // "secondary" for low, and whose multicast support equals the record's mode. If none
            // matches, it falls back to the interface at index 0 for high bandwidth, or index 1
            // for low. Example: low bandwidth with multicast set, and only unicast secondary
            // interfaces, uses the second interface, or null if there is only one.
            string ifaceType = this.Camera.VideoCamera_HighBandwidth ? "primary" : "secondary";

            // Interface can be null if my mode doesn't support the encoding / transport
            VxSdkNet.DataInterface sampleInterface = _sdkCamera.DataInterfaces.FirstOrDefault(iface => (iface.DataEncodingId == ifaceType) &&
                                                                               (iface.SupportsMulticast == this.Camera.VideoCamera_Multicast)
                                                                     ) ??
                              (this.Camera.VideoCamera_HighBandwidth ? _sdkCamera.DataInterfaces[0] : _sdkCamera.DataInterfaces.ElementAtOrDefault(1));

            // With no usable interface, the old viewer is already gone and none replaces it, so
            // the panel stays empty.
            if (sampleInterface == null)
                return;

            _viewer = new DranetiaViewer(panelCameraEditor, _sdkCamera, sampleInterface);
            // Playback starts only if the media control initialized.
            if (_viewer.InitializeMediaControl())
                StartStream();
        }

        /// <summary>
        /// Invoked when the user changes the video quality / stream choice. 
        /// (Both radio buttons share the handler.)
        /// </summary>
        /// <param name="sender">The button that was checked</param>
        /// <param name="e">not used</param>
        private void QualityButton_Clicked(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            bool dirty = false;

            // Handle the checked event once, not twice...
            if (radioButton != null && radioButton.Checked == false)
                return;

            // Same flow as the mode handler, applied to the bandwidth flag. A change here also
            // changes which encoding id is searched for below.
            if (radioButton != null && radioButton.Name == "highBandwidthRadioButton" && this.Camera.VideoCamera_HighBandwidth == false)
            {
                var form = (SoftwareHouse.CrossFire.Client.Core.FormTemplate)this.ParentForm;
                if (form != null)
                    form.FormControlsChanged = dirty = true;
                this.Camera.VideoCamera_HighBandwidth = true;
            }

            if (radioButton != null && radioButton.Name == "lowBandwidthRadioButton" && this.Camera.VideoCamera_HighBandwidth == true)
            {
                var form = (SoftwareHouse.CrossFire.Client.Core.FormTemplate)this.ParentForm;
                if (form != null)
                    form.FormControlsChanged = dirty = true;
                this.Camera.VideoCamera_HighBandwidth = false;
            }

            // Must re-open the VXsdk camera
            GetCameraFromVxSDK();
            // A quality change on a camera whose viewer was never created only updates the record;
            // no preview is started here.
            if (_sdkCamera == null || _viewer == null || !dirty)
                return;

            // Always close before opening
            _viewer.Stop();
            _viewer.Dispose();
            _viewer = null;

            string ifaceType = this.Camera.VideoCamera_HighBandwidth ? "primary" : "secondary";
            VxSdkNet.DataInterface sampleInterface = _sdkCamera.DataInterfaces.FirstOrDefault(iface => (iface.DataEncodingId == ifaceType) &&
                                                                               (iface.SupportsMulticast == this.Camera.VideoCamera_Multicast)
                                                                 ) ??
                              (this.Camera.VideoCamera_HighBandwidth ? _sdkCamera.DataInterfaces[0] : _sdkCamera.DataInterfaces.ElementAtOrDefault(1));

            if (sampleInterface == null)
                return;

            _viewer = new DranetiaViewer(panelCameraEditor, _sdkCamera, sampleInterface);
            if (_viewer.InitializeMediaControl())
                StartStream();

        }

        /// <summary>
        /// Handles the camera's web button click.
        /// </summary>
        private void btnWeb_Click(object sender, EventArgs e)
        {
            // Hands the URL to the shell, which opens the camera's address with the default
            // handler for http.
            Process.Start("http://" + this.Camera.CameraIp);
        }

        /// <summary>
        /// Import button clicked by the operator.
        /// </summary>
        private void buttonImportCamera_Click(object sender, EventArgs e)
        {
            // Used only when the selected interface has to be rebuilt after a successful import.
            string ifaceType;
            // Stays non-null only when a camera was found and its settings were copied into the
            // record without an exception. At the end this decides whether the record is saved on
            // close.
            CameraInfo ourCameraInfo = null;

            using (new WaitCursor())
            {
                try
                {
                    // Stop any playback in progress
                    StopStream();
                    // The preview is torn down before the lookup, so _viewer is always null by the
                    // time a camera is found and the preview block below always runs.
                    if (_viewer != null)
                    {
                        _viewer.Dispose();
                        _viewer = null;
                    }

                    // If this server is available, get the camera
                    if (Server.Online)
                    {
                        // This is a 1-based position in the sorted camera list, not a server id.
                        // Zero is rejected below.
                        int cameraNumber = (int)numberNUpDn.Value;

                        // In order to get the licena key we must search our assembly
                        DranetiaLicenseKey lck = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(DranetiaLicenseKey), false).Cast<DranetiaLicenseKey>().FirstOrDefault();

                        // Now open the connection and acquire access to the camera list
                        VxSdkNet.VXSystem system = new VxSdkNet.VXSystem(Server.IPAddress, Server.RemotePort, true, lck?.LicenseKey);
                        // Only Success and GracePeriodActive go on to the lookup. Any other login
                        // result leaves ourCameraInfo null, and no message is shown here.
                        var rc = system.Login(Server.UserID, Server.DecodedPassword);
                        VxSdkNet.DataSource ourCamera = null;

                        // Retrieve the camera and collect its settings from the server 
                        if (rc == VxSdkNet.Results.Value.Success || rc == VxSdkNet.Results.Value.GracePeriodActive)
                        {
                            if (cameraNumber == 0)
                            {
                                Utils.DisplayError("The camera number must be greater than 0");
                            }
                            else
                            {
                                // Set when the camera exists but is already imported, so the "does
                                // not exist" message further down is not shown as well.
                                bool foundOnly = false;

                                // We can't just search the list; first we need this to be an instantaneous lookup, not one that requires us to walk the entire list.
                                // Second, the IDs are not a simple numeric range (e.g., 1 to N), but a list of string GUID which we get in some unknown or random order.
                                var camerasList = system.GetDataSources(new Dictionary<VxSdkNet.Filters.Value, string>()).Where(c => ((c.Type == VxSdkNet.DataSource.Types.Camera) && (string.IsNullOrEmpty(c.Id) == false))).OrderBy(c => c.Id).ToList();
                                // Example: with 5 cameras sorted by Id and camera number 3, the
                                // camera at index 2 is chosen. Asking for camera 6 fails this
                                // check and reports that the camera does not exist.
                                if (camerasList.Count >= cameraNumber)
                                {
                                    VxSdkNet.DataSource foundCamera = camerasList[cameraNumber - 1];
                                    if (foundCamera != null)
                                    {
                                        string foundID = foundCamera.Id;
                                        // Searches the records for one whose VideoCamera_VxGuid
                                        // equals this camera's Id, so the same server camera
                                        // cannot be imported twice.
                                        if (ClientServerConnection.Instance.FindCoreDSO(typeof(Objects.DranetiaCamera).FullName, "VideoCamera_VxGuid = ?", new object[] { foundID }, false) != null)
                                        {
                                            foundOnly = true;
                                            Utils.DisplayError("The camera number {0} is already imported", cameraNumber);
                                        }
                                        else
                                        {
                                            ourCamera = foundCamera;
                                        }
                                    }
                                }

                                // ourCamera is still null here when the number is out of range,
                                // the list slot was null, or the camera was already imported.
                                if (ourCamera == null)
                                {
                                    if (foundOnly == false)
                                        Utils.DisplayError("The camera number {0} does not exist in the Dranetia system", cameraNumber);
                                }
                                else
                                {
                                    ourCameraInfo = new CameraInfo(ourCamera);
                                }
                            }
                        }

                        // Transfer the camera settings from the server to my camera.
                        if (ourCameraInfo != null)
                        {
                            // Stored before the settings transfer, because the viewer and
                            // SetGUIFromCamera below both read _sdkCamera.
                            _sdkCamera = ourCamera;     // Save Camera object for picture/stream retrieval
                            ourCameraInfo.TransferToDranetiaCamera(Camera);

                            // These settings are grabbed from VX all the time and not user edited
                            var nameForm = (SoftwareHouse.CrossFire.Client.Core.FormTemplate)ParentForm;
                            if (nameForm != null)
                                nameForm.NameTextBox.Text = Camera.Name;

                            // Trigger a streaming refresh
                            if (_viewer == null)
                            {
                                // Uses the same interface choice as the radio handlers, applied to
                                // the flags that the transfer just wrote.
                                ifaceType = this.Camera.VideoCamera_HighBandwidth ? "primary" : "secondary";
                                VxSdkNet.DataInterface sampleInterface = _sdkCamera.DataInterfaces.FirstOrDefault(iface => (iface.DataEncodingId == ifaceType) &&
                                                                                                   (iface.SupportsMulticast == this.Camera.VideoCamera_Multicast)
                                                                         ) ??
                                                  (this.Camera.VideoCamera_HighBandwidth ? _sdkCamera.DataInterfaces[0] : _sdkCamera.DataInterfaces.ElementAtOrDefault(1));
                                if (sampleInterface != null)
                                {
                                    _viewer = new DranetiaViewer(panelCameraEditor, _sdkCamera, sampleInterface);
                                    if (_viewer.InitializeMediaControl())
                                        warningLabel.Visible = false;
                                }
                            }

                            // SetGUIFromCamera applies the remaining checks and fills the
                            // controls; the stream starts only if it returns true.
                            if (SetGUIFromCamera())
                                StartStream();
                        }
                    }
                }

                // There might have been some sort of exception somewhere above; all I can do is report it and erase what I 
                // updated in the control
                catch (Exception ex)
                {
                    // Any failure during import is logged and shown to the user. ourCameraInfo is
                    // cleared so the record is not marked for saving.
                    Log.Exception(Log.Category.Import, ex);
                    Utils.DisplayError("Camera import failed: {0}", ex.Message);
                    ourCameraInfo = null;
                }
            }

            // Now request saving of this object
            var parentForm = (SoftwareHouse.CrossFire.Client.Core.FormTemplate)ParentForm;
            // The record is saved on close only after a successful import. A server that is
            // offline, a failed login or a rejected number all leave this false.
            if (parentForm != null)
                parentForm.SaveObjectOnClose = (ourCameraInfo != null);
        }
        #endregion

        /// <summary>
        /// Handles the invocation of the dialog box, which should be responsible for
        /// setting the controls at this point.
        /// </summary>
        private void VxVideoCameraEditor_Load(object sender, EventArgs e)
        {
            // Used only when the first viewer is built below.
            string ifaceType;

            try
            {
                // Subscribe these handlers to standard toolbar save methods.  This is another
                // example of boilerplate code.
                // Note that this used to be done as part of the generalTabPage_Enter() method,
                // but its not there anymore, so I've switched it to an event that always happens,
                // instead of the activate, which seems to be suppressed by the vX video client (Part of
                // GT-23761).
                if (this.ParentForm != null)
                {
                    // Hooks the form's toolbar buttons by their display text, mnemonic ampersands
                    // included. foreach casts each item to ToolStripButton, so every item on these
                    // strips must be a button, or the catch below ends the load.
                    foreach (Control control in this.ParentForm.Controls)
                    {
                        if (control is ToolStrip)
                        {
                            ToolStrip strip = control as ToolStrip;
                            foreach (ToolStripButton button in strip.Items)
                            {
                                switch (button.Text)
                                {
                                    case "Save and Ne&w":
                                        button.Click += SaveAndNew_Clicked;
                                        break;
                                    case "&Save and Close":
                                        button.Click += SaveAndClose_Clicked;
                                        break;
                                }
                            }
                        }
                    }
                }

                // All camera numbers allowed
                numberNUpDn.Maximum = decimal.MaxValue;

                // Retrieve Dranetia camera information. There is a lot that can go wrong (Server down,
                // licensing problem, database error.) 
                GetCameraFromVxSDK();
                // With no SDK camera, stream settings are locked but the number box stays usable.
                // SetGUIFromCamera is not called on this path.
                if (_sdkCamera == null)
                {
                    numberNUpDn.Enabled = true;         // Enable so user can select navigation buttons to another camera
                    lblSocket.Visible = false;
                    btnWeb.Visible = false;
                    groupStream.Enabled = false;        // Don't want user changing values if things aren't available
                }

                else       // Some portion of the camera i'nfo is available to the VideoClient sample code
                {
                    // Determine whether only on or another stream type is supported
                    var streams = _sdkCamera.DataInterfaces.Where(iface => iface.Protocol == VxSdkNet.DataInterface.StreamProtocols.RtspRtp).ToList();
                    // When all RTSP interfaces agree on multicast, the record takes their value
                    // and the mode choice is locked. Example: two multicast RTSP interfaces set
                    // Multicast to true and disable grpMode; one multicast and one unicast leave
                    // grpMode enabled.
                    if (streams.All(iface => iface.SupportsMulticast) || streams.All(iface => !iface.SupportsMulticast))
                    {
                        // All is true on an empty list too; a camera with no RTSP stream keeps its mode.
                        if (streams.Count > 0)
                            Camera.VideoCamera_Multicast = streams[0].SupportsMulticast;
                        grpMode.Enabled = false;
                    }

                    // Trigger a streaming refresh
                    if (_viewer == null)
                    {
                        // The first viewer is built only when none exists. Its interface is chosen
                        // by the same match-then-fallback rule as the radio handlers.
                        ifaceType = this.Camera.VideoCamera_HighBandwidth ? "primary" : "secondary";
                        VxSdkNet.DataInterface sampleInterface = _sdkCamera.DataInterfaces.FirstOrDefault(iface => (iface.DataEncodingId == ifaceType) &&
                                                                                           (iface.SupportsMulticast == this.Camera.VideoCamera_Multicast)
                                                                 ) ??
                                          (this.Camera.VideoCamera_HighBandwidth ? _sdkCamera.DataInterfaces[0] : _sdkCamera.DataInterfaces.ElementAtOrDefault(1));
                        if (sampleInterface != null)
                        {
                            _viewer = new DranetiaViewer(panelCameraEditor, _sdkCamera, sampleInterface);
                            // The warning label is hidden only when the media control initializes;
                            // otherwise the label's earlier state remains.
                            if (_viewer.InitializeMediaControl())
                                warningLabel.Visible = false;
                        }
                    }

                    // Playback starts only if every check in SetGUIFromCamera passes.
                    if (SetGUIFromCamera())
                        StartStream();
                }
            }
            catch (Exception ex)
            {
                // Errors during load, from the toolbar hookup, login or interface lookup, are only
                // logged, and the editor stays in whatever state it had reached.
                Log.Exception(Log.Category.VideoClient, ex);
            }
        }

        /// <summary>
        /// Changes the camera's GUI settings to the data retrieved from the server.
        /// </summary>
        /// <returns>true if the camera is to be streamed</returns>
        private bool SetGUIFromCamera()
        {
            // If this server is not there, don't use any fields from the camera
            if (VideoServer == null)
            {
                // With no server, the import, web and stream choice controls are all switched off.
                buttonImportCamera.Visible = btnWeb.Visible = false;
                highBandwidthRadioButton.Enabled = lowBandwidthRadioButton.Enabled = false;
                multicastRadioButton.Enabled = unicastRadioButton.Enabled = false;
                return false;
            }

            // Checks run in order: server, SDK camera, record initialized, camera online, record
            // enabled. Only a camera that passes all five checks gets its values shown, and only
            // then does this return true.
            if (_sdkCamera == null)
            {
                // The message appears on the preview panel, where the video would otherwise be.
                _ShowWarning("Camera not available");
                return false;
            }

            var form = (SoftwareHouse.CrossFire.Client.Core.FormTemplate)ParentForm;
            // The name box is enabled once a server camera is present, even if a later check
            // fails.
            if (form != null)
                form.NameTextBox.Enabled = true;

            // If we don't have everything Dranetia needs, control the user's access
            // to NIO values that might be misleading / inaccurate
            if (this.Camera.IsInitialized == false)
            {
                // Same locked state as in load when no SDK camera is found.
                numberNUpDn.Enabled = true;          // Enable so user can select navigation buttons to another camera
                lblSocket.Visible = false;
                btnWeb.Visible = false;
                groupStream.Enabled = false;         // Don't want user changing values if things aren't available
                return false;
            }

            // If the camera is disabled in VX - not image is available anyway
            if (this._sdkCamera.State != VxSdkNet.DataSource.States.Online)
            {
                // An offline camera also blocks import and camera navigation, and the address
                // label shows "Offline" in place of the socket text.
                buttonImportCamera.Enabled = false;
                numberNUpDn.Enabled = false;
                lblSocket.Text = "Offline";
                lblSocket.Visible = true;
                btnWeb.Visible = false;
                groupStream.Enabled = false;         // Don't want user changing values if things aren't available
                return false;
            }

            // Because of Dranetia hardware's complex multitude of settings, it appears more
            // convenient to block the user from requesting a stream if the system doesn't
            // support its configuration of camera or hardware.
            // Note that disabled is more than not supported; its a status where the services 
            // are offline, etc.  The warning label is on our camera preview panel (While Status 
            // is under another tab.)
            if (Camera.Enabled == false)
            {
                _ShowWarning("Camera disabled");
                return false;
            }

            // If we have everything, set the group's visibility based on the saved views
            btnWeb.Visible = true;
            groupStream.Enabled = true;
            lblSocket.Visible = true;
            lblSocket.Text = Camera.VideoCamera_Socket;
            // Setting Checked raises CheckedChanged when the value changes. The handlers then find
            // the record already equal, so dirty stays false and no viewer is rebuilt, though each
            // one still calls GetCameraFromVxSDK again.
            highBandwidthRadioButton.Checked = Camera.VideoCamera_HighBandwidth;
            lowBandwidthRadioButton.Checked = !Camera.VideoCamera_HighBandwidth;
            multicastRadioButton.Checked = Camera.VideoCamera_Multicast;
            unicastRadioButton.Checked = !Camera.VideoCamera_Multicast;
            // The camera type shown comes from the SDK's PTZ flag: "Dome" if it is set, "Fixed"
            // otherwise.
            cameraTypeCboBox.SelectedItem = _sdkCamera.IsPTZ ? "Dome" : "Fixed";

            // With this call we attempt to update the pairs on pages.  This is a good indicator
            // that the camera is fully and correctly assigned in VX.
            ShowStreamDetails();
            // ShowStreamDetails runs before this return, so the detail labels are filled before
            // the caller starts playback.
            return true;
        }

        /// <summary>
        /// Retrieves information about the high / low resolution 
        /// </summary>
        /// <param name="dranetiaCam"></param>
        private void FetchAndUpdateDetailsFromCamera(VxSdkNet.DataSource dranetiaCam)
        {
            try
            {
                // Only the first interface with each encoding id is used; later duplicates are
                // ignored.
                VxSdkNet.DataInterface primaryInterface = null;
                VxSdkNet.DataInterface secondaryInterface = null;
                foreach (VxSdkNet.DataInterface iface in dranetiaCam.DataInterfaces)
                {
                    if (primaryInterface == null && iface.DataEncodingId == "primary")
                        primaryInterface = iface;

                    if (secondaryInterface == null && iface.DataEncodingId == "secondary")
                        secondaryInterface = iface;
                }

                // Is there a high bandwidth option?
                if (primaryInterface != null)
                {
                    // Example: a 1920 by 1080 primary interface shows "1920x1080". The frame rate
                    // is formatted with the invariant culture, so it does not depend on the user's
                    // locale.
                    highResolutionLabel.Text = string.Format("{0}x{1}", primaryInterface.XResolution, primaryInterface.YResolution);
                    highFrameRateLabel.Text = primaryInterface.Framerate.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    highCompressionLabel.Text = _formats[(int)primaryInterface.Format];
                }
                else
                {
                    // A camera without a primary interface cannot be switched to high bandwidth.
                    // Only the radio button and its heading are disabled; the detail labels keep
                    // their text.
                    highBandwidthRadioButton.Enabled = false;
                    label8.Enabled = false;
                }

                // Is there are Low bandwidth option?
                if (secondaryInterface != null)
                {
                    lowResolutionLabel.Text = string.Format("{0}x{1}", secondaryInterface.XResolution, secondaryInterface.YResolution);
                    lowFrameRateLabel.Text = secondaryInterface.Framerate.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    lowCompressionLabel.Text = _formats[(int)secondaryInterface.Format];
                }
                else
                {
                    // The same rule for a missing secondary interface: low bandwidth cannot be
                    // chosen.
                    lowBandwidthRadioButton.Enabled = false;
                    label9.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // A failure partway through leaves any labels already set, and is only logged.
                Log.Exception(Log.Category.General, ex);
            }
        }

        /// <summary>
        /// Updates the GUI to show the high and low resolution streaming video parameters
        ///  for assistance in configuring the camera.
        /// </summary>
        private void ShowStreamDetails()
        {
            try
            {
                // Guarded here, though SetGUIFromCamera, its only caller, has already checked for
                // null.
                if (_sdkCamera == null)
                    return;

                FetchAndUpdateDetailsFromCamera(_sdkCamera);
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.VideoClient, ex);
            }
        }


        /// <summary>
        /// Locates the Dranetia camera associated with this camera object, if there is anyone.
        /// </summary>
        private void GetCameraFromVxSDK()
        {
            // Cleared first, so a failed login, an unmatched GUID or a thrown exception all leave
            // no SDK camera.
            _sdkCamera = null;

            // In order to get the provisional key we must search our assembly
            DranetiaLicenseKey lck = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(DranetiaLicenseKey), false).Cast<DranetiaLicenseKey>().FirstOrDefault();

            // Open the connection and acquire access to the camera list
            VxSdkNet.VXSystem system = new VxSdkNet.VXSystem(Server.IPAddress, Server.RemotePort, true, lck?.LicenseKey);
            // Each call creates a new VXSystem and logs in again, so every radio change also pays
            // for a login and a full data source listing.
            var rc = system.Login(Server.UserID, Server.DecodedPassword);
            switch (rc)
            {
                case VxSdkNet.Results.Value.Success:
                case VxSdkNet.Results.Value.GracePeriodActive:

                    // Let the user know VxSDK is in grace mode...
                    if (rc == VxSdkNet.Results.Value.GracePeriodActive)
                    {
                        // In grace mode the three warning controls are shown with the expiry time
                        // in the universal sortable pattern. Nothing in this class hides them
                        // again.
                        pbxWarning.Image = SystemIcons.Warning.ToBitmap();
                        pbxWarning.SizeMode = PictureBoxSizeMode.StretchImage;
                        labelGrace.Text = $"Grace period active until {system.GraceLicenseExpirationTime:u}";
                        pbxWarning.Visible = labelGrace.Visible = labelWarning.Visible = true;
                    }
                    // Matches on the GUID stored in the record. The first data source with that Id
                    // wins, and no match gives null.
                    _sdkCamera = (from ds in system.GetDataSources(new Dictionary<VxSdkNet.Filters.Value, string>())
                                  where ds.Id == Camera.VideoCamera_VxGuid
                                  select ds).FirstOrDefault();
                    break;
            }
        }

        /// <summary>
        /// Sets the warning label text and makes it visible, or hides it if the caption passed is null.
        /// </summary>
        /// <param name="message"></param>
        private void _ShowWarning(string message)
        {
            // null hides the label; any other string, even an empty one, is shown.
            if (message == null)
            {
                warningLabel.Visible = false;
                return;
            }
            warningLabel.Text = message;
            warningLabel.Visible = true;
        }


        /// <summary>
        /// Event handler for save and new 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveAndNew_Clicked(object sender, EventArgs e)
        {
            // Because this version of the Video client sample doesn't have a configuration dialog, it
            // stores these items here once, as soon as possible.
            Camera.VideoCamera_HighBandwidth = highBandwidthRadioButton.Checked;
            // The radio state is written into the record here rather than read from it, so a
            // selection that was never dirty still reaches the save.
            Camera.VideoCamera_Multicast = multicastRadioButton.Checked;

            // Stop the preview
            StopStream();

            // Enable so user can select navigation buttons to another camera
            numberNUpDn.Enabled = true;          
            
            // Clear the settings we're allowed to enter
            lblSocket.Visible = false;
            btnWeb.Visible = false;
            groupStream.Enabled = false;
            // The detail labels go back to the designer's "---" placeholder, so values from the
            // saved camera do not carry over to the new one.
            highFrameRateLabel.Text = "---";
            highCompressionLabel.Text = "---";
            highResolutionLabel.Text = "---";
            lowFrameRateLabel.Text = "---";
            lowCompressionLabel.Text = "---";
            lowResolutionLabel.Text = "---";
        }

        /// <summary>
        /// Event handler for save and close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveAndClose_Clicked(object sender, EventArgs e)
        {
            // The same write-back as save and new, without resetting the controls, since the form
            // closes.
            Camera.VideoCamera_HighBandwidth = highBandwidthRadioButton.Checked;
            Camera.VideoCamera_Multicast = multicastRadioButton.Checked;
            StopStream();
        }

        /// <summary>
        /// Start the video stream
        /// </summary>
        private void StartStream()
        {
            try
            {
                // With no viewer, this does nothing and shows no error.
                if (_viewer != null)
                    _viewer.Play();
            }
            catch (Exception ex)
            {
                // A failing Play is logged, and the viewer is stopped so no half-started stream is
                // left running.
                Log.Exception(Log.Category.VideoClient, ex);
                StopStream();
            }
        }

        /// <summary>
        /// Stop the live video
        /// </summary>
        private void StopStream()
        {
            // Determine if stream is already playing
            if (_viewer != null)
                _viewer.Stop();

            // Repaints the panel so the last video frame or the warning label is redrawn after
            // stopping, even when there was no viewer.
            panelCameraEditor.Refresh();
        }

        #region Designer code

        /// <summary>
        /// Created first in InitializeComponent and passed to the ImageList constructor, so
        /// disposing it in Dispose also releases imageList1.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Hosts both the preview video and the warning label, which the designer docks to fill the
        /// whole panel.
        /// </summary>
        private System.Windows.Forms.Panel panelCameraEditor;
        private System.Windows.Forms.Button buttonImportCamera;
        /// <summary>
        /// Disabling this group disables the mode, quality and details groups together.
        /// </summary>
        private System.Windows.Forms.GroupBox groupStream;
        private System.Windows.Forms.Label lblSocket;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.GroupBox grpVideoQuality;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton lowBandwidthRadioButton;
        private System.Windows.Forms.RadioButton highBandwidthRadioButton;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lowFrameRateLabel;
        private System.Windows.Forms.Label lowResolutionLabel;
        private System.Windows.Forms.Label lowCompressionLabel;
        private System.Windows.Forms.Label highFrameRateLabel;
        private System.Windows.Forms.Label highResolutionLabel;
        private System.Windows.Forms.Label highCompressionLabel;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label Label3;
        private System.Windows.Forms.Label Label4;
        private System.Windows.Forms.Label Label5;
        private System.Windows.Forms.Button btnWeb;
        /// <summary>
        /// Shown through _ShowWarning; when it is visible, its fill docking covers the whole
        /// preview panel.
        /// </summary>
        private System.Windows.Forms.Label warningLabel;
        private System.Windows.Forms.GroupBox grpMode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton unicastRadioButton;
        private System.Windows.Forms.RadioButton multicastRadioButton;
        private System.Windows.Forms.Label labelGrace;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.PictureBox pbxWarning;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here. The viewer and camera are released in
            // OnHandleDestroyed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panelCameraEditor = new System.Windows.Forms.Panel();
            warningLabel = new System.Windows.Forms.Label();
            buttonImportCamera = new System.Windows.Forms.Button();
            groupStream = new System.Windows.Forms.GroupBox();
            grpMode = new System.Windows.Forms.GroupBox();
            label1 = new System.Windows.Forms.Label();
            unicastRadioButton = new System.Windows.Forms.RadioButton();
            multicastRadioButton = new System.Windows.Forms.RadioButton();
            groupBox3 = new System.Windows.Forms.GroupBox();
            lowFrameRateLabel = new System.Windows.Forms.Label();
            lowResolutionLabel = new System.Windows.Forms.Label();
            lowCompressionLabel = new System.Windows.Forms.Label();
            highFrameRateLabel = new System.Windows.Forms.Label();
            highResolutionLabel = new System.Windows.Forms.Label();
            highCompressionLabel = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            Label3 = new System.Windows.Forms.Label();
            Label4 = new System.Windows.Forms.Label();
            Label5 = new System.Windows.Forms.Label();
            grpVideoQuality = new System.Windows.Forms.GroupBox();
            label2 = new System.Windows.Forms.Label();
            lowBandwidthRadioButton = new System.Windows.Forms.RadioButton();
            highBandwidthRadioButton = new System.Windows.Forms.RadioButton();
            imageList1 = new System.Windows.Forms.ImageList(components);
            lblSocket = new System.Windows.Forms.Label();
            btnWeb = new System.Windows.Forms.Button();
            labelGrace = new System.Windows.Forms.Label();
            labelWarning = new System.Windows.Forms.Label();
            pbxWarning = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.videoCameraErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numberNUpDn)).BeginInit();
            this.videoCameraTabControl.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.panelCameraEditor.SuspendLayout();
            this.groupStream.SuspendLayout();
            this.grpMode.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.grpVideoQuality.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // numberLbl
            // 
            this.numberLbl.AutoSize = true;
            this.numberLbl.Location = new System.Drawing.Point(9, 31);
            this.numberLbl.Size = new System.Drawing.Size(86, 13);
            this.numberLbl.Text = "Camera N&umber:";
            // 
            // cameraTypeLbl
            // 
            this.cameraTypeLbl.AutoSize = true;
            this.cameraTypeLbl.Location = new System.Drawing.Point(187, 31);
            this.cameraTypeLbl.Size = new System.Drawing.Size(73, 13);
            // 
            // numberNUpDn
            // 
            this.numberNUpDn.Enabled = false;
            this.numberNUpDn.Location = new System.Drawing.Point(96, 30);
            this.numberNUpDn.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numberNUpDn.Size = new System.Drawing.Size(62, 20);
            this.numberNUpDn.TabIndex = 5;
            this.numberNUpDn.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // videoCameraTabControl
            // 
            this.videoCameraTabControl.Size = new System.Drawing.Size(598, 708);
            // 
            // generalTabPage
            // 
            this.generalTabPage.BackColor = System.Drawing.Color.White;
            this.generalTabPage.Controls.Add(this.labelGrace);
            this.generalTabPage.Controls.Add(this.btnWeb);
            this.generalTabPage.Controls.Add(this.labelWarning);
            this.generalTabPage.Controls.Add(this.lblSocket);
            this.generalTabPage.Controls.Add(this.pbxWarning);
            this.generalTabPage.Controls.Add(this.groupStream);
            this.generalTabPage.Controls.Add(this.panelCameraEditor);
            this.generalTabPage.Controls.Add(this.buttonImportCamera);
            this.generalTabPage.Size = new System.Drawing.Size(590, 682);
            this.generalTabPage.UseVisualStyleBackColor = false;
            this.generalTabPage.Controls.SetChildIndex(this.buttonImportCamera, 0);
            this.generalTabPage.Controls.SetChildIndex(this.panelCameraEditor, 0);
            this.generalTabPage.Controls.SetChildIndex(this.numberLbl, 0);
            this.generalTabPage.Controls.SetChildIndex(this.cameraTypeLbl, 0);
            this.generalTabPage.Controls.SetChildIndex(this.numberNUpDn, 0);
            this.generalTabPage.Controls.SetChildIndex(this.cameraTypeCboBox, 0);
            this.generalTabPage.Controls.SetChildIndex(this.groupStream, 0);
            this.generalTabPage.Controls.SetChildIndex(this.pbxWarning, 0);
            this.generalTabPage.Controls.SetChildIndex(this.lblSocket, 0);
            this.generalTabPage.Controls.SetChildIndex(this.labelWarning, 0);
            this.generalTabPage.Controls.SetChildIndex(this.btnWeb, 0);
            this.generalTabPage.Controls.SetChildIndex(this.labelGrace, 0);
            // 
            // cameraTypeCboBox
            // 
            this.cameraTypeCboBox.Enabled = false;
            this.cameraTypeCboBox.Location = new System.Drawing.Point(260, 30);
            this.cameraTypeCboBox.Size = new System.Drawing.Size(62, 21);
            this.cameraTypeCboBox.TabIndex = 6;
            // 
            // panelCameraEditor
            // 
            this.panelCameraEditor.BackColor = System.Drawing.Color.Black;
            this.panelCameraEditor.Controls.Add(this.warningLabel);
            this.panelCameraEditor.Location = new System.Drawing.Point(57, 367);
            this.panelCameraEditor.Name = "panelCameraEditor";
            this.panelCameraEditor.Size = new System.Drawing.Size(463, 303);
            this.panelCameraEditor.TabIndex = 4;
            this.panelCameraEditor.Layout += new System.Windows.Forms.LayoutEventHandler(this.panelCameraEditor_Layout);
            // 
            // warningLabel
            // 
            this.warningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.warningLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.warningLabel.ForeColor = System.Drawing.Color.White;
            this.warningLabel.Location = new System.Drawing.Point(0, 0);
            this.warningLabel.Name = "warningLabel";
            this.warningLabel.Size = new System.Drawing.Size(463, 303);
            this.warningLabel.TabIndex = 4;
            this.warningLabel.Text = "Warning messages";
            this.warningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonImportCamera
            // 
            this.buttonImportCamera.Location = new System.Drawing.Point(499, 26);
            this.buttonImportCamera.Name = "buttonImportCamera";
            this.buttonImportCamera.Size = new System.Drawing.Size(75, 23);
            this.buttonImportCamera.TabIndex = 7;
            this.buttonImportCamera.Text = "&Import";
            this.videoCameraToolTip.SetToolTip(this.buttonImportCamera, "Imports camera settings");
            this.buttonImportCamera.UseVisualStyleBackColor = true;
            this.buttonImportCamera.Click += new System.EventHandler(this.buttonImportCamera_Click);
            // 
            // groupStream
            // 
            this.groupStream.Controls.Add(this.grpMode);
            this.groupStream.Controls.Add(this.groupBox3);
            this.groupStream.Controls.Add(this.grpVideoQuality);
            this.groupStream.Location = new System.Drawing.Point(70, 108);
            this.groupStream.Name = "groupStream";
            this.groupStream.Size = new System.Drawing.Size(434, 253);
            this.groupStream.TabIndex = 21;
            this.groupStream.TabStop = false;
            this.groupStream.Text = "Stream Settings";
            // 
            // grpMode
            // 
            this.grpMode.Controls.Add(this.label1);
            this.grpMode.Controls.Add(this.unicastRadioButton);
            this.grpMode.Controls.Add(this.multicastRadioButton);
            this.grpMode.Location = new System.Drawing.Point(6, 19);
            this.grpMode.Name = "grpMode";
            this.grpMode.Size = new System.Drawing.Size(375, 41);
            this.grpMode.TabIndex = 25;
            this.grpMode.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(41, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "&Mode:";
            // 
            // unicastRadioButton
            // 
            this.unicastRadioButton.AutoSize = true;
            this.unicastRadioButton.Location = new System.Drawing.Point(257, 16);
            this.unicastRadioButton.Name = "unicastRadioButton";
            this.unicastRadioButton.Size = new System.Drawing.Size(61, 17);
            this.unicastRadioButton.TabIndex = 7;
            this.unicastRadioButton.TabStop = true;
            this.unicastRadioButton.Text = "Unicast";
            this.videoCameraToolTip.SetToolTip(this.unicastRadioButton, "Selects video stream using low bandwidth");
            this.unicastRadioButton.UseVisualStyleBackColor = true;
            this.unicastRadioButton.CheckedChanged += new System.EventHandler(this.MulticastUnicastButton_Clicked);
            // 
            // multicastRadioButton
            // 
            this.multicastRadioButton.AutoSize = true;
            this.multicastRadioButton.Checked = true;
            this.multicastRadioButton.Location = new System.Drawing.Point(123, 16);
            this.multicastRadioButton.Name = "multicastRadioButton";
            this.multicastRadioButton.Size = new System.Drawing.Size(67, 17);
            this.multicastRadioButton.TabIndex = 9;
            this.multicastRadioButton.TabStop = true;
            this.multicastRadioButton.Text = "Multicast";
            this.videoCameraToolTip.SetToolTip(this.multicastRadioButton, "Selects video steam using  high bandwidth");
            this.multicastRadioButton.UseVisualStyleBackColor = true;
            this.multicastRadioButton.CheckedChanged += new System.EventHandler(this.MulticastUnicastButton_Clicked);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lowFrameRateLabel);
            this.groupBox3.Controls.Add(this.lowResolutionLabel);
            this.groupBox3.Controls.Add(this.lowCompressionLabel);
            this.groupBox3.Controls.Add(this.highFrameRateLabel);
            this.groupBox3.Controls.Add(this.highResolutionLabel);
            this.groupBox3.Controls.Add(this.highCompressionLabel);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.Label3);
            this.groupBox3.Controls.Add(this.Label4);
            this.groupBox3.Controls.Add(this.Label5);
            this.groupBox3.Location = new System.Drawing.Point(7, 115);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(421, 131);
            this.groupBox3.TabIndex = 25;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Details";
            this.videoCameraToolTip.SetToolTip(this.groupBox3, "Camera\'s  video stream details.");
            // 
            // lowFrameRateLabel
            // 
            this.lowFrameRateLabel.AutoSize = true;
            this.lowFrameRateLabel.Location = new System.Drawing.Point(246, 109);
            this.lowFrameRateLabel.Name = "lowFrameRateLabel";
            this.lowFrameRateLabel.Size = new System.Drawing.Size(16, 13);
            this.lowFrameRateLabel.TabIndex = 24;
            this.lowFrameRateLabel.Text = "---";
            // 
            // lowResolutionLabel
            // 
            this.lowResolutionLabel.AutoSize = true;
            this.lowResolutionLabel.Location = new System.Drawing.Point(246, 86);
            this.lowResolutionLabel.Name = "lowResolutionLabel";
            this.lowResolutionLabel.Size = new System.Drawing.Size(16, 13);
            this.lowResolutionLabel.TabIndex = 23;
            this.lowResolutionLabel.Text = "---";
            // 
            // lowCompressionLabel
            // 
            this.lowCompressionLabel.AutoSize = true;
            this.lowCompressionLabel.Location = new System.Drawing.Point(246, 62);
            this.lowCompressionLabel.Name = "lowCompressionLabel";
            this.lowCompressionLabel.Size = new System.Drawing.Size(16, 13);
            this.lowCompressionLabel.TabIndex = 22;
            this.lowCompressionLabel.Text = "---";
            // 
            // highFrameRateLabel
            // 
            this.highFrameRateLabel.AutoSize = true;
            this.highFrameRateLabel.Location = new System.Drawing.Point(119, 109);
            this.highFrameRateLabel.Name = "highFrameRateLabel";
            this.highFrameRateLabel.Size = new System.Drawing.Size(16, 13);
            this.highFrameRateLabel.TabIndex = 20;
            this.highFrameRateLabel.Text = "---";
            // 
            // highResolutionLabel
            // 
            this.highResolutionLabel.AutoSize = true;
            this.highResolutionLabel.Location = new System.Drawing.Point(119, 86);
            this.highResolutionLabel.Name = "highResolutionLabel";
            this.highResolutionLabel.Size = new System.Drawing.Size(16, 13);
            this.highResolutionLabel.TabIndex = 19;
            this.highResolutionLabel.Text = "---";
            // 
            // highCompressionLabel
            // 
            this.highCompressionLabel.AutoSize = true;
            this.highCompressionLabel.Location = new System.Drawing.Point(119, 62);
            this.highCompressionLabel.Name = "highCompressionLabel";
            this.highCompressionLabel.Size = new System.Drawing.Size(16, 13);
            this.highCompressionLabel.TabIndex = 6;
            this.highCompressionLabel.Text = "---";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(246, 26);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(116, 13);
            this.label9.TabIndex = 18;
            this.label9.Text = "Low Bandwidth Stream";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(115, 26);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(118, 13);
            this.label8.TabIndex = 17;
            this.label8.Text = "High Bandwidth Stream";
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Location = new System.Drawing.Point(18, 62);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(70, 13);
            this.Label3.TabIndex = 13;
            this.Label3.Text = "Compression:";
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.Location = new System.Drawing.Point(18, 86);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(60, 13);
            this.Label4.TabIndex = 14;
            this.Label4.Text = "Resolution:";
            // 
            // Label5
            // 
            this.Label5.AutoSize = true;
            this.Label5.Location = new System.Drawing.Point(18, 109);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(65, 13);
            this.Label5.TabIndex = 15;
            this.Label5.Text = "Frame Rate:";
            // 
            // grpVideoQuality
            // 
            this.grpVideoQuality.Controls.Add(this.label2);
            this.grpVideoQuality.Controls.Add(this.lowBandwidthRadioButton);
            this.grpVideoQuality.Controls.Add(this.highBandwidthRadioButton);
            this.grpVideoQuality.Location = new System.Drawing.Point(6, 66);
            this.grpVideoQuality.Name = "grpVideoQuality";
            this.grpVideoQuality.Size = new System.Drawing.Size(375, 43);
            this.grpVideoQuality.TabIndex = 24;
            this.grpVideoQuality.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 13);
            this.label2.TabIndex = 20;
            this.label2.Text = "&Video Quality:";
            // 
            // lowBandwidthRadioButton
            // 
            this.lowBandwidthRadioButton.AutoSize = true;
            this.lowBandwidthRadioButton.Location = new System.Drawing.Point(257, 14);
            this.lowBandwidthRadioButton.Name = "lowBandwidthRadioButton";
            this.lowBandwidthRadioButton.Size = new System.Drawing.Size(98, 17);
            this.lowBandwidthRadioButton.TabIndex = 7;
            this.lowBandwidthRadioButton.TabStop = true;
            this.lowBandwidthRadioButton.Text = "Low Bandwidth";
            this.videoCameraToolTip.SetToolTip(this.lowBandwidthRadioButton, "Selects video stream using low bandwidth");
            this.lowBandwidthRadioButton.UseVisualStyleBackColor = true;
            this.lowBandwidthRadioButton.CheckedChanged += new System.EventHandler(this.QualityButton_Clicked);
            // 
            // highBandwidthRadioButton
            // 
            this.highBandwidthRadioButton.AutoSize = true;
            this.highBandwidthRadioButton.Checked = true;
            this.highBandwidthRadioButton.Location = new System.Drawing.Point(123, 14);
            this.highBandwidthRadioButton.Name = "highBandwidthRadioButton";
            this.highBandwidthRadioButton.Size = new System.Drawing.Size(100, 17);
            this.highBandwidthRadioButton.TabIndex = 9;
            this.highBandwidthRadioButton.TabStop = true;
            this.highBandwidthRadioButton.Text = "High Bandwidth";
            this.videoCameraToolTip.SetToolTip(this.highBandwidthRadioButton, "Selects video steam using  high bandwidth");
            this.highBandwidthRadioButton.UseVisualStyleBackColor = true;
            this.highBandwidthRadioButton.CheckedChanged += new System.EventHandler(this.QualityButton_Clicked);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lblSocket
            // 
            this.lblSocket.AutoSize = true;
            this.lblSocket.Location = new System.Drawing.Point(338, 33);
            this.lblSocket.Name = "lblSocket";
            this.lblSocket.Size = new System.Drawing.Size(45, 13);
            this.lblSocket.TabIndex = 23;
            this.lblSocket.Text = "Address";
            this.videoCameraToolTip.SetToolTip(this.lblSocket, "IP and port of Camera");
            // 
            // btnWeb
            // 
            this.btnWeb.Location = new System.Drawing.Point(499, 62);
            this.btnWeb.Name = "btnWeb";
            this.btnWeb.Size = new System.Drawing.Size(75, 23);
            this.btnWeb.TabIndex = 24;
            this.btnWeb.Text = "&Web...";
            this.videoCameraToolTip.SetToolTip(this.btnWeb, "Open camera web page");
            this.btnWeb.UseVisualStyleBackColor = true;
            this.btnWeb.Click += new System.EventHandler(this.btnWeb_Click);
            // 
            // labelGrace
            // 
            this.labelGrace.Location = new System.Drawing.Point(168, 86);
            this.labelGrace.Name = "labelGrace";
            this.labelGrace.Size = new System.Drawing.Size(254, 13);
            this.labelGrace.TabIndex = 21;
            this.labelGrace.Text = "Grace period active until 0000-00-00 00:00:00Z";
            this.labelGrace.Visible = false;
            // 
            // labelWarning
            // 
            this.labelWarning.Location = new System.Drawing.Point(168, 71);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new System.Drawing.Size(254, 13);
            this.labelWarning.TabIndex = 19;
            this.labelWarning.Text = "Warning: No license found on host system.";
            this.labelWarning.Visible = false;
            // 
            // pbxWarning
            // 
            this.pbxWarning.Location = new System.Drawing.Point(139, 72);
            this.pbxWarning.Name = "pbxWarning";
            this.pbxWarning.Size = new System.Drawing.Size(24, 24);
            this.pbxWarning.TabIndex = 20;
            this.pbxWarning.TabStop = false;
            this.pbxWarning.Visible = false;
            // 
            // VxVideoCameraEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VxVideoCameraEditor";
            this.videoCameraHelpProvider.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(598, 708);
            ((System.ComponentModel.ISupportInitialize)(this.videoCameraErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numberNUpDn)).EndInit();
            this.videoCameraTabControl.ResumeLayout(false);
            this.generalTabPage.ResumeLayout(false);
            this.generalTabPage.PerformLayout();
            this.panelCameraEditor.ResumeLayout(false);
            this.groupStream.ResumeLayout(false);
            this.grpMode.ResumeLayout(false);
            this.grpMode.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.grpVideoQuality.ResumeLayout(false);
            this.grpVideoQuality.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxWarning)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
