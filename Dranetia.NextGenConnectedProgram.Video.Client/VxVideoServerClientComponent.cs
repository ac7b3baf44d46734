/*
 * Supplies client-side behaviour for the video server object type. It hands out a new
 * VxVideoServerEditor as the edit control, trims the executors inherited from the base class, and
 * reports DranetiaCamera as the type used for cameras under the server.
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
using System.Windows.Forms;
using VxSdkNet;
using static VxSdkNet.Results;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
  /// <summary>
  /// Registers this component for DranetiaVideoServer objects, so opening one runs the edit
  /// executor by default.
  /// </summary>
  [ClientComponent(typeof(DranetiaVideoServer), DefaultVerb = "SoftwareHouse.CrossFire.Client.ClientComponentsFramework.EditExecutor")]
  public sealed class VxVideoServerClientComponent : VideoServerClientComponentBase
  {
    [ClientComponentEditUI]
    public Control ClientComponentEditUI
    {
      // A new editor is built on every read, so two reads give two separate controls.
      get { return new VxVideoServerEditor(); }
    }

    public override void RegisterExecutors()
    {
      base.RegisterExecutors();

      // Removal must follow base.RegisterExecutors, which fills Executors; removing first would
      // leave these three view executors registered.
      Executors.Remove("SoftwareHouse.CrossFire.Client.ClientComponentsFramework.ViewExecutor");
      Executors.Remove("SoftwareHouse.CrossFire.Client.ClientComponentsFramework.PopupViewExecutor");
      Executors.Remove("SoftwareHouse.CrossFire.Client.ClientComponentsFramework.ViewCurrentTabExecutor");
    }

    /// <summary>
    /// Cameras found under this server are DranetiaCamera objects.
    /// </summary>
    public override Type CameraType
    {
      get { return typeof(DranetiaCamera); }
    }
  }
}
