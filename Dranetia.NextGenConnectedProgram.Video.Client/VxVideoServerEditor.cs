/*
 * Edits a video server record through a VideoXpert SDK session held in _system. IsUnitPresent
 * opens that session from either the stored record or the values typed into the form, and keeps it
 * only when login succeeds. GetAllCameras then uses it to list camera sources: it updates cameras
 * already under the server, returns new ones, and remembers unmatched sources in _dataSourceList.
 * Saving needs _server, which IsUnitPresent sets, and _system unless the record is a template, and
 * copies source details onto imported cameras. The Load handler and SetupOtherData fix the port
 * fields and enable import.
 */
using SoftwareHouse.CrossFire.Client.ClientComponentsFramework;
using SoftwareHouse.CrossFire.Client.Core;
using SoftwareHouse.CrossFire.Client.VideoClientComponents;
using SoftwareHouse.CrossFire.Common.Core;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using Dranetia.NextGenConnectedProgram.Video.Objects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VxSdkNet;
using static VxSdkNet.Results;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
  public partial class VxVideoServerEditor : VideoServerEditControl
  {
    /// <summary>
    /// Set only by IsUnitPresent from DataObject; Saving refuses a non-template save while this or
    /// _system is null.
    /// </summary>
    private DranetiaVideoServer _server;
    /// <summary>
    /// Static, so it is shared by every editor instance in the process.
    /// </summary>
    private static bool _initialized;
    /// <summary>
    /// Replaced on each IsUnitPresent call, and disposed on a failed login, on Canceled and on
    /// Dispose.
    /// </summary>
    private VXSystem _system;
    /// <summary>
    /// Filled by GetAllCameras with the sources that matched no existing camera; Saving looks
    /// sources up here by id, so only imports run in this editor instance can be transferred.
    /// </summary>
    private readonly List<DataSource> _dataSourceList;

    private System.ComponentModel.IContainer components;
    private Label cameraImportedLabel;
    private Label labelWarning;
    private PictureBox pbxWarning;
    private Label labelGrace;

    public VxVideoServerEditor()
    {
      InitializeComponent();

      try
      {
        if (!_initialized)
        {
          _initialized = true;
        }

        _dataSourceList = new List<DataSource>();

        Load += ServerEditor_Load;
      }
      catch (Exception ex)
      {
        Log.Exception(Log.Category.Operator, ex);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();

        if (_system != null)
          _system.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override bool IsUnitPresent()
    {
      // Caches the edited object; Saving and SetupOtherData depend on this having run.
      _server = DataObject as DranetiaVideoServer;
      if (_server == null)
        return false;

      var ip = _server.IPAddress;
      var user = _server.UserID;
      var password = _server.DecodedPassword;
      var port = _server.RemotePort;
      bool success = false;
      Value result = 0;

      try
      {
        Cursor.Current = Cursors.WaitCursor;
        // The previous session is released before a new one replaces it, so repeated connects hold
        // one login at a time.
        _system?.Dispose();
        // Reads the license key from an assembly-level attribute; with no attribute, null is
        // passed to VXSystem.
        var licenseAttribute = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(DranetiaLicenseKey), false).Cast<DranetiaLicenseKey>().FirstOrDefault();
        // An empty IP box means the stored address, port and credentials are used; otherwise the
        // form's current values are, so unsaved edits can be tested.
        if (string.IsNullOrEmpty(IPAddress.Text))
        {
          _system = new VXSystem(ip, port, true, licenseAttribute?.LicenseKey);
          result = _system.Login(user, password);
          // A grace license counts as a successful login; the warning shown below makes it
          // visible.
          if (result == Value.Ok || result == Value.GraceLicense)
          {
            success = true;
          }
        }
        else
        {
          _system = new VXSystem(IPAddress.Text, (int)remotePortNUpdn.Value, true, licenseAttribute?.LicenseKey);
          result = _system.Login(userNameTxtBox.Text, passwordTxtBox.Text);
          if (result == Value.Ok || result == Value.GraceLicense)
          {
            success = true;
          }
        }
        // Not reached on an exception; success then stays false and result keeps its value from
        // before the throw.
        Cursor.Current = Cursors.Default;
      }
      catch (Exception ex)
      {
        Log.Exception(Log.Category.Operator, ex);
      }

      if (!success)
      {
        _system?.Dispose();
        _system = null;

        // If the exception came before Login returned, result still holds its initial value and
        // normally falls to the default message.
        switch (result)
        {
          case Value.NotAuthorized:
          case Value.WrongPassword:
            Utils.DisplayError("Login failed");
            break;
          case Value.WrongVersion:
            Utils.DisplayError("Server version is unsupported");
            break;
          default:
            Utils.DisplayError("Unknown error occured");
            break;
        }
      }
      else
      {
        // The server's name is copied into the form only when the user left the name box empty.
        if (ParentForm != null && ((FormTemplate)ParentForm).NameTextBox.Text == String.Empty)
        {
          ((FormTemplate)ParentForm).NameTextBox.Text = _system.Name;
        }

        if (result == Value.GraceLicense)
        {
          pbxWarning.Image = SystemIcons.Warning.ToBitmap();
          pbxWarning.SizeMode = PictureBoxSizeMode.StretchImage;
          // The "u" format gives the sortable yyyy-MM-dd HH:mm:ssZ pattern.
          labelGrace.Text = string.Format("Grace period active until {0:u}", _system.GraceLicenseExpirationTime);
          pbxWarning.Visible = labelGrace.Visible = labelWarning.Visible = true;
        }

        protocolLabel.Text = "VideoXpert";
        SetupOtherData();
      }

      // Validation errors are cleared whether or not the login succeeded.
      videoServerErrorProvider.Clear();
      return success;
    }

    /// <summary>
    /// Returns only cameras that are new to the container; cameras already present are updated in
    /// place and not returned.
    /// </summary>
    protected override IList<SharedVideoCamera> GetAllCameras()
    {
      IList<SharedVideoCamera> cameraList = new List<SharedVideoCamera>();

      if (_system == null)
      {
        Utils.DisplayError("Connect to the server first and try it again");
        return cameraList;
      }

      try
      {
        if (_dataSourceList != null)
          _dataSourceList.Clear();

        Cursor.Current = Cursors.WaitCursor;
        Cursor.Current = Cursors.Default;

        int originalCameras = 0;

        var form = (FormTemplate)ParentForm;
        // The form is marked changed because existing cameras may be updated below.
        if (form != null) form.FormControlsChanged = true;

        // The 1-based position of each camera source in Id order, counted for matched sources too.
        // For ids A, B, C with B already present, A gets 1 and C gets 3.
        int number = 0;
        Dictionary<string, DranetiaCamera> existingCameras = new Dictionary<string, DranetiaCamera>();
        foreach (var obj in _server.Container)
        {
          var camera = obj as DranetiaCamera;
          if (camera != null)
          {
            // A camera without a guid matches no source; of two sharing one, the later is updated.
            if (!string.IsNullOrEmpty(camera.VideoCamera_VxGuid))
              existingCameras[camera.VideoCamera_VxGuid] = camera;
            // Counts the cameras of the container, not its other children.
            originalCameras++;
          }
        }

        HashSet<string> cameraGuids = new HashSet<string>();
        HashSet<string> cameraNames = new HashSet<string>();
        // Requests all data sources with no filter, keeps cameras with a non-empty Id, and sorts
        // by Id so numbering stays stable across imports.
        foreach (var ds in _system.GetDataSources(new Dictionary<VxSdkNet.Filters.Value, string>()).Where((DataSource c) => c.Type == DataSource.Types.Camera && !string.IsNullOrEmpty(c.Id)).OrderBy((DataSource c) => c.Id))
        {
          number++;
          if (existingCameras.ContainsKey(ds.Id))
          {
            var info = new CameraInfo(ds);
            info.UpdateDranetiaCamera(existingCameras[info.VxGuid]);
            continue;
          }
          var camera = new SharedVideoCamera
          {
            Name = CameraInfo.GetKey(ds)
          };

          // A source whose Id or Name was already seen in this pass is not returned. Because of
          // short-circuit evaluation, a repeated Id leaves the name set unchanged.
          if (cameraGuids.Add(ds.Id) && cameraNames.Add(ds.Name))
          {
            camera.Number = number;
            camera.VideoCameraType = ds.IsPTZ ? VideoCameraType.PTZ : VideoCameraType.Domed;
            cameraList.Add(camera);
          }

          // Each unmatched source is kept, including skipped duplicates, so Saving can look it up
          // by id.
          if (_dataSourceList != null)
            _dataSourceList.Add(ds);
        }

        // The second count is the number of cameras in the container before the import, not the
        // number that matched a source.
        Log.Info(Log.Category.Operator, "Cameras imported: {0} new, {1} updates", cameraList.Count, originalCameras);
        cameraImportedLabel.Text = string.Format("Number of Cameras Imported: {0}", (cameraList.Count + originalCameras));
      }
      catch (Exception ex)
      {
        Log.Exception(Log.Category.Operator, ex);

        // On failure no new cameras are returned, though existing ones may already have been
        // updated.
        cameraList.Clear();
      }
      return cameraList;
    }

    public override void Saving(object sender, SaveObjectEventArgs args)
    {
      // Templates skip the connection check and the camera transfer.
      if ((DataObject as DranetiaVideoServer)?.Template == true)
      {
        base.Saving(sender, args);
        return;
      }

      if (_server == null || _system == null)
      {
        Utils.DisplayError("Please connect to the server and try it again");
        args.CancelArgs.Cancel = true;
        return;
      }

      try
      {
        // Records the connected system's id on the server before the base save.
        _server.VideoServer_SystemId = _system.Id;

        foreach (var dataObject in _server.Container)
        {
          var curCamera = dataObject as DranetiaCamera;
          // Only cameras whose name is still in the key form built by CameraInfo.GetKey are
          // treated as newly imported; their uuid is recovered from that name.
          if (curCamera != null && CameraInfo.NameIsKey(curCamera))
          {
            var dataSource = _dataSourceList.FirstOrDefault(ds => ds.Id == CameraInfo.GetUuid(curCamera.Name));
            if (dataSource != null)
              new CameraInfo(dataSource).TransferToDranetiaCamera(curCamera);
          }
        }

        base.Saving(sender, args);
      }
      catch (Exception ex)
      {
        Log.Exception(Log.Category.Operator, ex);
        // Any exception cancels the save, including one raised by base.Saving.
        args.CancelArgs.Cancel = true;
      }
    }

    public override void Canceled(object sender, EventArgs args)
    {
      if (_system != null)
        _system.Dispose();
    }

    private void ServerEditor_Load(object sender, EventArgs e)
    {
      // _server is set only by IsUnitPresent, which has not run yet, so the edited object is read.
      if ((DataObject as DranetiaVideoServer)?.Template == true)
      {
        importCameraBtn.Enabled = false;
        connectServerBtn.Enabled = false;
      }
      else
      {
        SetupOtherData();
      }

      // Keeps the port box out of the tab order.
      remotePortNUpdn.TabStop = false;
    }

    private void SetupOtherData()
    {
      if (_server != null)
      {
        // Marks the server online and enables import; the live and alarm ports are forced to the
        // Vx default.
        _server.Online = importCameraBtn.Enabled = true;
        _server.AlarmPort = _server.LivePort = DranetiaVideoServer.VxPortDefault;
        // This fires OnEnabledChanged, which sets Enabled back to true, so the box stays enabled;
        // the range below bounds its value.
        remotePortNUpdn.Enabled = false;
        remotePortNUpdn.ReadOnly = false;
        remotePortNUpdn.Maximum = DranetiaVideoServer.VxRemotePortMax;
        remotePortNUpdn.Minimum = DranetiaVideoServer.VxRemotePortMin;
        remotePortNUpdn.OutOfRangeErrorText = @"Should be 443 for Vx type";
      }
    }

    /// <summary>
    /// Wired to remotePortNUpdn.EnabledChanged in the designer and undoes any disable. Re-enabling
    /// raises the event again, which then finds the control enabled and stops.
    /// </summary>
    private void OnEnabledChanged(object sender, EventArgs e)
    {
      var control = (Control)sender;
      if (!control.Enabled)
      {
        control.Enabled = true;
      }
    }
  }
}
