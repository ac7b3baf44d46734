/*
 * Extends the framework's video camera object with extra persisted values: an identifier string, a
 * type number, a socket string and three flags. It also re-exposes several inherited properties
 * with chosen user access and checks field values before the record is saved. Validate runs on
 * save: it copies server ID, IP address and partition from the owning video server when one is
 * attached, then checks every field on create and only changed fields on update. The derived
 * getters read the socket string, using the text before its first colon as the host. Persist and
 * Update send the whole object or single property changes through the shared client-server
 * connection.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using SoftwareHouse.CrossFire.Common.Core;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;
using SoftwareHouse.CrossFire.Common.ObjectDefinitions;
using SoftwareHouse.CrossFire.Common.Shared;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using SoftwareHouse.CrossFire.Common.VideoObjects;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;

namespace Dranetia.NextGenConnectedProgram.Video.Objects
{
    /// <summary>
    ///     Extension of VideoCamera object.
    /// </summary>
    [PersistentClass("DranetiaCamera", false)]
    [ClassDescription(typeof(DranetiaCamera), "DranetiaCameraText")]
    [DataContract(Namespace = "Dranetia.NextGenConnectedProgram.Video.Objects")]
    [UserSelectable(UserSelectableParams.None)]
    public class DranetiaCamera : VideoCamera
    {
        /// <summary>
        /// Each name serves both as the column name in its PersistentProperty attribute and as the
        /// key into the object's property indexer, so renaming one changes the stored column as
        /// well as the lookup.
        /// </summary>
        public const string PersistVxGuid = "VideoCamera_VxGuid";
        public const string PersistCameraType = "VideoCamera_Type";
        public const string PersistSocket = "VideoCamera_Socket";
        public const string PersistMulticast = "VideoCamera_Multicast";
        public const string PersistHighBandwidth = "VideoCamera_HighBandwidth";
        public const string PersistAudio = "VideoCamera_Audio";

        protected override void Initialize(bool loadContainer)
        {
            // totalCameras is an inherited field; it is assigned before base.Initialize so the
            // value is already 1000 while the base initialization runs.
            totalCameras = 1000;
            base.Initialize(loadContainer);
        }

        /// <summary>
        ///     Validates and other pre-processing before persisting.
        /// </summary>
        protected override void Validate()
        {
            // Template objects skip every field check and only get the local-only check.
            if (Template)
            {
                AppServerValidationHelper.ValidateLocalOnlyObject(this);
                return;
            }

            // When the camera belongs to a video server, its server ID, IP address and partition
            // are overwritten from that server before any check, so the IPAddress test below sees
            // the server's address rather than a value set on the camera.
            if (Aggregate != null)
            {
                ServerID = ((VideoServer)(object)Aggregate).ObjectID;
                IPAddress = ((VideoServer)(object)Aggregate).IPAddress;
                PartitionID = ((VideoServer)(object)Aggregate).PartitionID;
            }

            switch (State)
            {
                case ObjectState.Create:

                    // On create every field is checked whatever changed; for example, Number -1 or
                    // ServerID -1 fails with a constraint violation.
                    if (Number < 0 || ServerID < 0)
                    {
                        throw new DataServiceException("NumberNotValid", typeof(VideoCamera))
                        {
                            ReasonCode = DataServiceLayerExceptionCode.ConstraintViolationException
                        };
                    }

                    // The enum is cast to int so that undefined values are caught as well; only 0
                    // and 1 pass, and 2 fails.
                    if ((int)CameraType < 0 || (int)CameraType > 1)
                    {
                        throw new DataServiceException("NumberNotValid", typeof(VideoCamera))
                        {
                            ReasonCode = DataServiceLayerExceptionCode.ConstraintViolationException
                        };
                    }

                    // A null or empty address fails with the not-null reason code rather than the
                    // constraint code; with an owning server, this is the server's copied address.
                    if (String.IsNullOrEmpty(IPAddress))
                    {
                        throw new DataServiceException("IPAddressCannotBeEmpty", typeof(VideoCamera))
                        {
                            ReasonCode = DataServiceLayerExceptionCode.NotNullReferenceException
                        };
                    }

                    break;

                case ObjectState.Update:
                    // On update a check runs only when its property appears in
                    // ChangedPropertyDictionary, so a value that was not changed in this save is
                    // not checked again.
                    if (ChangedPropertyDictionary.ContainsKey("ServerID"))
                    {
                        if (ServerID < 0)
                        {
                            throw new DataServiceException("NumberNotValid", typeof(VideoCamera))
                            {
                                ReasonCode = DataServiceLayerExceptionCode.ConstraintViolationException
                            };
                        }
                    }

                    if (ChangedPropertyDictionary.ContainsKey("Number"))
                    {
                        if (Number < 0)
                        {
                            throw new DataServiceException("NumberNotValid", typeof(VideoCamera))
                            {
                                ReasonCode = DataServiceLayerExceptionCode.ConstraintViolationException
                            };
                        }
                    }

                    if (ChangedPropertyDictionary.ContainsKey("CameraType"))
                    {
                        if ((int)CameraType < 0 || (int)CameraType > 1)
                        {
                            throw new DataServiceException("NumberNotValid", typeof(VideoCamera))
                            {
                                ReasonCode = DataServiceLayerExceptionCode.ConstraintViolationException
                            };
                        }
                    }

                    if (ChangedPropertyDictionary.ContainsKey("IPAddress"))
                    {
                        if (String.IsNullOrEmpty(IPAddress))
                        {
                            throw new DataServiceException("IPAddressCannotBeEmpty", typeof(VideoCamera))
                            {
                                ReasonCode = DataServiceLayerExceptionCode.NotNullReferenceException
                            };
                        }
                    }

                    break;
            }

            // The switch has no default, so for states other than create and update this
            // local-only check is the only validation that runs.
            AppServerValidationHelper.ValidateLocalOnlyObject(this);
        }

        /// <summary>
        /// These overrides keep the base behavior and only set UserSelectable access: camera type,
        /// name and server ID are read-write, and the remaining overridden properties are
        /// read-only.
        /// </summary>
        [UserSelectable(UserSelectableParams.ReadWrite)]
        public override VideoCameraType CameraType
        {
            get { return base.CameraType; }
            set { base.CameraType = value; }
        }

        [UserSelectable(UserSelectableParams.ReadWrite)]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        [UserSelectable(UserSelectableParams.ReadWrite)]
        public override int ServerID
        {
            get { return base.ServerID; }
            set { base.ServerID = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override string IPAddress
        {
            get { return base.IPAddress; }
            set { base.IPAddress = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override bool Museum
        {
            get { return base.Museum; }
            set { base.Museum = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override bool Override
        {
            get { return base.Override; }
            set { base.Override = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override bool Light
        {
            get { return base.Light; }
            set { base.Light = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override bool Perimeter
        {
            get { return base.Perimeter; }
            set { base.Perimeter = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override bool FullScreen
        {
            get { return base.FullScreen; }
            set { base.FullScreen = value; }
        }

        [PersistentProperty(PersistVxGuid, DbType.String, Size = 100, Nullable = false, IsIndex = false, DefaultValue = "?")]
        [UserSelectable(UserSelectableParams.ReadWrite)]
        [NoAuditDetail(NoAuditDetailAttributeOptions.ExcludeAuditing)]
        [ToolTipText(typeof(DranetiaCamera), "VxGuidToolTip")]
        public string VideoCamera_VxGuid
        {
            get { return this[PersistVxGuid].ToString(); }
            set { this[PersistVxGuid] = value; }
        }

        [PersistentProperty(PersistCameraType, DbType.Int32, Nullable = false, IsIndex = false, DefaultValue = 0)]
        [UserSelectable(UserSelectableParams.ReadWrite)]
        [NoAuditDetail(NoAuditDetailAttributeOptions.ExcludeAuditing)]
        [ControlIntegerRangeValidation(0L, 3L)]
        [ToolTipText(typeof(DranetiaCamera), "VxCameraTypeToolTip")]
        public int VideoCamera_Type
        {
            // Convert.ToInt32 accepts whichever numeric type the indexer holds. The UI range here
            // is 0 to 3, which is separate from the 0 to 1 range Validate enforces on CameraType.
            get { return Convert.ToInt32(this[PersistCameraType]); }
            set { this[PersistCameraType] = value; }
        }

        [PersistentProperty(PersistSocket, DbType.String, Size = 25, Nullable = false, IsIndex = false, DefaultValue = "")]
        [UserSelectable(UserSelectableParams.ReadWrite)]
        [NoAuditDetail(NoAuditDetailAttributeOptions.ExcludeAuditing)]
        [ToolTipText(typeof(DranetiaCamera), "SocketToolTip")]
        public string VideoCamera_Socket
        {
            get { return this[PersistSocket].ToString(); }
            set { this[PersistSocket] = value; }
        }

        [PersistentProperty(PersistMulticast, DbType.Boolean, Nullable = false, IsIndex = false, DefaultValue = false)]
        [UserSelectable(UserSelectableParams.ReadWrite)]
        [UserInterfaceProperty(ControlType = "SoftwareHouse.CrossFire.Client.ClientComponentsFramework.ControlLibrary.CheckBox", QuickSearch = false)]
        [ToolTipText(typeof(DranetiaCamera), "VxMulticastOrUnicastToolTip")]
        public bool VideoCamera_Multicast
        {
            // This is a direct unboxing cast, so it throws if the indexer holds anything other
            // than a bool; the same applies to the other two flags.
            get { return (bool)this[PersistMulticast]; }
            set { this[PersistMulticast] = value; }
        }

        [PersistentProperty(PersistHighBandwidth, DbType.Boolean, Nullable = false, IsIndex = false, DefaultValue = true)]
        [UserSelectable(UserSelectableParams.ReadWrite)]
        [UserInterfaceProperty(ControlType = "SoftwareHouse.CrossFire.Client.ClientComponentsFramework.ControlLibrary.CheckBox", QuickSearch = false)]
        [ToolTipText(typeof(DranetiaCamera), "VxHighOrLowBndwidthToolTip")]
        public bool VideoCamera_HighBandwidth
        {
            get { return (bool)this[PersistHighBandwidth]; }
            set { this[PersistHighBandwidth] = value; }
        }

        [PersistentProperty(PersistAudio, DbType.Boolean, Nullable = false, IsIndex = false, DefaultValue = false)]
        [UserSelectable(UserSelectableParams.ReadWrite)]
        [UserInterfaceProperty(ControlType = "SoftwareHouse.CrossFire.Client.ClientComponentsFramework.ControlLibrary.CheckBox", QuickSearch = false)]
        [ToolTipText(typeof(DranetiaCamera), "VxAudioToolTip")]
        public bool VideoCamera_Audio
        {
            get { return (bool)this[PersistAudio]; }
            set { this[PersistAudio] = value; }
        }

        public string CameraIp
        {
            get { return VideoCamera_Socket.Split(':')[0]; }
        }

        public String BriefInfo
        {
            get { return String.Format("#{0}: {1} {2}", Number, Name, VideoCamera_Socket); }
        }

        public bool IsInitialized
        {
            // A camera counts as set up once any socket text is stored; the column default is
            // empty, so new cameras report false.
            get { return !String.IsNullOrEmpty(VideoCamera_Socket); }
        }

        public bool CanDoPtz
        {
            // Type 0 means no PTZ; any other value, including 1 to 3 within the UI range, reports
            // PTZ support.
            get { return VideoCamera_Type != 0; }
        }

        /// <summary>
        /// These two flags have no PersistentProperty attribute and do not go through the indexer,
        /// so they live only on this instance.
        /// </summary>
        public bool ShowMotion { get; set; }
        public bool ShowAnalytics { get; set; }

        public static string ServiceUrl(string socket, string serviceName, string serviceId)
        {
            return "http://" + socket + "/control/" + serviceName + "-" + serviceId;
        }

        public string Persist()
        {
            // Returns null on success, otherwise the text of the exception or, if there is none,
            // of the fault; the exception is checked first, so it is the one reported when both
            // are set.
            ServerResult res = ClientServerConnection.Instance.PersistObject(this, null);

            if (res.Exception != null)
            {
                return res.Exception.ToString();
            }

            if (res.Fault != null)
            {
                return res.Fault.ToString();
            }

            return null;
        }

        public void Update(string[] propertyNames, object[] propertyValues)
        {
            // The name and value arrays are matched index by index against this object's key; the
            // server's returned result is not inspected, so this method reports nothing back to
            // the caller.
            ClientServerConnection.Instance.UpdateObject(ObjectKey, propertyNames, propertyValues);
        }

        public void Update(String propertyName, Object propertyValue)
        {
            // Wraps the single pair in one-element arrays and delegates to the array overload.
            string[] attributeNames = { propertyName };
            object[] attributeValues = { propertyValue };

            Update(attributeNames, attributeValues);
        }
    }
}
