using System;
using System.Windows.Forms;
using System.Linq;
using System.Diagnostics;

using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;
using SoftwareHouse.CrossFire.Common.Objects;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using SoftwareHouse.CrossFire.Client.Core;
using SoftwareHouse.CrossFire.Client.VideoClientComponents;
using Dranetia.NextGenConnectedProgram.Video.Objects;
using VxSdkNet;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
    /// <summary>
    /// The Vx Video Camera client component provides the configuration page which is used for setting 
    /// the properties of the camera. 
    /// </summary>
    [ClientComponent(typeof(DranetiaCamera), DefaultVerb = "SoftwareHouse.CrossFire.Client.ClientComponentsFramework.EditExecutor")]
    public sealed class VxVideoCameraClientComponent : VideoCameraClientComponentBase
    {
        /// <summary>
        /// The switch name must match the configuration entry used to control this client's trace
        /// level.
        /// </summary>
        public static readonly TraceSwitch DranetiaClientTraceSwitch = new TraceSwitch(
                "Dranetia Client", "Dranetia.NextGenConnectedProgram.Video.Client");


        #region Construction

        public VxVideoCameraClientComponent()
        {
            // Add our Dranetia Client Trace Switch as a controllable switch
            Log.Start(false, DranetiaClientTraceSwitch);

            // Check whether the Connect Camera Asynchronously variable has been set.
            SystemVariables connectCameraAsyncConfig = ClientServerConnection.Instance.FindObject(
                                                        typeof(SystemVariables),
                                                        "Name = ?", "ConnectCameraAsynchronously") as SystemVariables;

            // Only acts when the variable exists and is true; a missing variable is left alone.
            if (connectCameraAsyncConfig != null && connectCameraAsyncConfig.BoolValue)
            {
                // Reset connect asynchronous to False (from True)
                ClientServerConnection.Instance.UpdateObject(connectCameraAsyncConfig.ObjectKey,
                    new string[] { "BoolValue" },
                    new object[] { false });

            }
        }

        #endregion

        #region Client Component Methods

        /// <summary>
        /// Returns the configuration control
        /// </summary>
        [ClientComponentEditUI]
        public Control ClientComponentEditUI
        {
            // A new editor control is created on every access; callers own the returned instance.
            get { return new VxVideoCameraEditor(); }
        }

        /// <summary>
        /// Returns the viewer control
        /// </summary>
        [ClientComponentViewUI]
        public Control ClientComponentViewUI
        {
            // A new viewer control is created on every access, like the edit control.
            get { return new VxVideoCameraViewer(); }
        }

        #endregion

        /// <summary>
        /// Ties this camera component to the Dranetia video server type as its parent server.
        /// </summary>
        public override Type ServerType
        {
            get
            {
                return typeof(DranetiaVideoServer);
            }
        }

    }
}
