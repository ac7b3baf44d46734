/*
 * Extends the framework's video server object for this protocol. It sets the protocol type during
 * initialization, adds a persisted system identifier, narrows user access on many inherited
 * settings, and checks the address, port and timing values before save. Validate checks every
 * field on create and only changed fields on update, raising a constraint-violation
 * DataServiceException for any out-of-range number. Persist and Update send the object or one
 * property through the shared client-server connection and turn the server result into a string or
 * a bool instead of throwing. Cameras in the sibling class copy this server's ID, address and
 * partition during their own validation.
 */
using System;
using System.Data;
using System.Net;
using System.Runtime.Serialization;
using SoftwareHouse.CrossFire.Common.Core;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;
using SoftwareHouse.CrossFire.Common.ObjectDefinitions;
using SoftwareHouse.CrossFire.Common.Shared;
using SoftwareHouse.CrossFire.Common.Shared.Utilities;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using SoftwareHouse.CrossFire.Common.VideoObjects;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.Shared.Exceptions;

namespace Dranetia.NextGenConnectedProgram.Video.Objects
{
    [PersistentClass("DranetiaVideoServer", false)]
    [DataContract(Namespace = "Dranetia.NextGenConnectedProgram.Video.Objects")]
    [ClassDescription(typeof(DranetiaVideoServer), "DranetiaVideoServerDescription")]
    [UserSelectable(UserSelectableParams.None)]
    public class DranetiaVideoServer : VideoServer, IDranetiaVideoServer
    {
        public const string PersistSystemId = "VideoServer_SystemId";
        /// <summary>
        /// VxPortDefault is the column default for RemotePort. The remote, live and alarm ports
        /// must all lie between the min and max below, both ends inclusive (80 to 65534).
        /// </summary>
        public const int VxPortDefault = 443;
      
        public const int VxRemotePortMax = 65534;
        public const int VxRemotePortMin = 80;

        protected override void Initialize(bool loadContainer)
        {
            // The protocol type is assigned before base initialization so that the base already
            // sees this protocol while it initializes.
            VideoProtocolEnum = VideoProtocolType.DranetiaVideoServer;
            base.Initialize(loadContainer);        
        }

        protected override void Validate(IDataServiceObject currentOperator)
        {
            // Templates skip all range checks and only get the local-only check.
            if (Template)
            {
                AppServerValidationHelper.ValidateLocalOnlyObject(this);
                return;
            }

            switch (State)
            {
                case ObjectState.Create:

                    // Template is already known to be false here, so the IP address is always
                    // validated on create.
                    if (!Template)
                    {
                        ValidateIPAddress();
                    }

                    if (RemotePort < VxRemotePortMin || RemotePort > VxRemotePortMax)
                    {
                        ThrowNumericRangeException();
                    }

                    if (LivePort < VxRemotePortMin || LivePort > VxRemotePortMax)
                    {
                        ThrowNumericRangeException();
                    }

                    if (AlarmPort < VxRemotePortMin || AlarmPort > VxRemotePortMax)
                    {
                        ThrowNumericRangeException();
                    }

                    // Poll period must be 30 to 1800 and no shorter than the comm-fail delay; for
                    // example, PollPeriod 60 with CommFailDelay 90 fails, while 90 with 90 passes.
                    if (PollPeriod < 30 || PollPeriod > 1800 || PollPeriod < CommFailDelay)
                    {
                        ThrowNumericRangeException();
                    }

                    // On create, both the period rule above and this 5 to 1800 range apply to the
                    // delay.
                    if (CommFailDelay < 5 || CommFailDelay > 1800)
                    {
                        ThrowNumericRangeException();
                    }

                    // The range 0 to 86399 spans the seconds in one day, from the first second
                    // through the last.
                    if (TimeSyncAt < 0 || TimeSyncAt > 86399)
                    {
                        ThrowNumericRangeException();
                    }

                    // The enum is cast to int so that any value outside the seven accepted codes 0
                    // to 6 is rejected, including undefined ones.
                    if ((int)AdjustFrameRate < 0 || (int)AdjustFrameRate > 6)
                    {
                        ThrowNumericRangeException();
                    }

                    break;

                case ObjectState.Update:

                    // On update each check runs only when its property changed; the address is
                    // re-parsed only if IPAddress itself was edited.
                    if (ChangedPropertyDictionary.ContainsKey("IPAddress") && !Template)
                    {
                            ValidateIPAddress();
                    }
                    if (ChangedPropertyDictionary.ContainsKey("PollPeriod") )
                    {
                        // Changing only PollPeriod still compares it against the stored
                        // CommFailDelay.
                        if (PollPeriod < 30 || PollPeriod > 1800 || PollPeriod < CommFailDelay)
                        {
                            ThrowNumericRangeException();
                        }
                    }

                    if (ChangedPropertyDictionary.ContainsKey("CommFailDelay") )
                    {
                        // The period-versus-delay rule is repeated from the delay side, so raising
                        // the delay alone can trip it; for example, setting CommFailDelay to 120
                        // while PollPeriod stays 60 fails.
                        if (CommFailDelay < 5 || CommFailDelay > 1800 || PollPeriod < CommFailDelay)
                        {
                            ThrowNumericRangeException();
                        }
                    }

                    if (ChangedPropertyDictionary.ContainsKey("RemotePort"))
                    {
                        if (RemotePort < VxRemotePortMin || RemotePort > VxRemotePortMax)
                        {
                            ThrowNumericRangeException();
                        }
                    }

                    if (ChangedPropertyDictionary.ContainsKey("AlarmPort"))
                    {
                        if (AlarmPort < VxRemotePortMin || AlarmPort > VxRemotePortMax)
                        {
                            ThrowNumericRangeException();
                        }
                    }

                    if (ChangedPropertyDictionary.ContainsKey("LivePort"))
                    {
                        if (LivePort < VxRemotePortMin || LivePort > VxRemotePortMax)
                        {
                            ThrowNumericRangeException();
                        }
                    }

                    if (ChangedPropertyDictionary.ContainsKey("TimeSyncAt"))
                    {
                        if (TimeSyncAt < 0 || TimeSyncAt > 86399)
                        {
                            ThrowNumericRangeException();
                        }
                    }

                    if (ChangedPropertyDictionary.ContainsKey("AdjustFrameRate"))
                    {
                        if ((int)AdjustFrameRate < 0 
                            || (int)AdjustFrameRate > 6)
                        {
                            ThrowNumericRangeException();
                        }
                    }

                    break;
            }

            // The switch has no default, so for any other state this local-only check is the only
            // validation that runs.
            AppServerValidationHelper.ValidateLocalOnlyObject(this);
        }

        /// <summary>
        /// These overrides keep the base behavior and only set UserSelectable access; among those
        /// carrying the attribute, TimeZoneID is the only one left read-write.
        /// </summary>
        [UserSelectable(UserSelectableParams.Read)]
        public override int LivePort
        {
            get { return base.LivePort; }
            set { base.LivePort = value; }
        }

        /// <summary>
        /// RemotePort's column is redeclared with the 443 default and the UI range 80 to 65534,
        /// matching the checks in Validate.
        /// </summary>
        [PersistentProperty("RemotePort", DbType.Int32, Nullable = true, IsIndex = false, DefaultValue = VxPortDefault)]
        [ToolTipText(typeof(DranetiaVideoServer), "RemotePortToolTip")]
        [ControlIntegerRangeValidation(VxRemotePortMin, VxRemotePortMax)]
        public override int RemotePort
        {
            get { return base.RemotePort; }
            set { base.RemotePort = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override int AlarmPort
        {
            get { return base.AlarmPort; }
            set { base.AlarmPort = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override AdjustFrameRateEnum AdjustFrameRate
        {
            get { return base.AdjustFrameRate; }
            set { base.AdjustFrameRate = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override int CommFailDelay
        {
            get { return base.CommFailDelay; }
            set { base.CommFailDelay = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override int AlarmRecordRate
        {
            get { return base.AlarmRecordRate; }
            set { base.AlarmRecordRate = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override ServerAlarmType AlarmType
        {
            get { return base.AlarmType; }
            set { base.AlarmType = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override int CodecType
        {
            get { return base.CodecType; }
            set { base.CodecType = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override bool IsAdjustFrameRate
        {
            get { return base.IsAdjustFrameRate; }
            set { base.IsAdjustFrameRate = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override int PollPeriod
        {
            get { return base.PollPeriod; }
            set { base.PollPeriod = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override bool TimeSync
        {
            get { return base.TimeSync; }
            set { base.TimeSync = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override int TimeSyncAt
        {
            get { return base.TimeSyncAt; }
            set { base.TimeSyncAt = value; }
        }

        /// <summary>
        /// There is no setter, so this time span comes only from the base.
        /// </summary>
        [UserSelectable(UserSelectableParams.Read)]
        public override TimeSpan TimeSyncAtTimeSpan
        {
            get { return base.TimeSyncAtTimeSpan; }
        }

        [UserSelectable(UserSelectableParams.ReadWrite)]
        public override int TimeZoneID
        {
            get { return base.TimeZoneID; }
            set { base.TimeZoneID = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override ObjectKey TimeZoneKey
        {
            get { return base.TimeZoneKey; }
            set { base.TimeZoneKey = value; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override int ObjectID
        {
            get { return base.ObjectID; }
        }

        [UserSelectable(UserSelectableParams.Read)]
        public override int VideoProtocol
        {
            get { return base.VideoProtocol; }
            set { base.VideoProtocol = value; }
        }

        [PersistentProperty(PersistSystemId, DbType.String, Size = 100, Nullable = false, IsIndex = false, DefaultValue = "")]
        [UserSelectable(UserSelectableParams.ReadWrite)]
        [NoAuditDetail(NoAuditDetailAttributeOptions.ExcludeAuditing)]
        public string VideoServer_SystemId
        {
            // The value is stored as a string column with an empty default and is read back
            // through ToString on the indexer value.
            get { return this[PersistSystemId].ToString(); }
            set { this[PersistSystemId] = value; }
        }

        public String BriefInfo
        {
            get { return Name + " " + IPAddress + ":" + RemotePort.ToString(); }
        }

        public string Persist()
        {
            // Returns null on success, otherwise the exception text or, if there is none, the
            // fault text; the exception takes precedence when both are set.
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

        private static void ThrowNumericRangeException()
        {
            // Every numeric range failure shares this one message key and reason code, so the
            // exception does not say which field was out of range.
            throw new DataServiceException("NumberNotValid", typeof(VideoServer))
            {
                ReasonCode = DataServiceLayerExceptionCode.ConstraintViolationException
            };
        }

        public bool Update(String propertyName, Object propertyValue)
        {
            // An object without a key has nothing to update, so false is returned without calling
            // the server.
            if (ObjectKey == null)
            {
                return false;
            }

            string[] attributeNames = { propertyName };
            object[] attributeValues = { propertyValue };

            // Returns true only when the server reports neither an exception nor a fault.
            ServerResult res = ClientServerConnection.Instance.UpdateObject(ObjectKey, attributeNames, attributeValues);

            if (res.Exception != null)
            {
                return false;
            }

            return res.Fault == null;
        }

        private void ValidateIPAddress()
        {
            System.Net.IPAddress ipAddress;
            // IPAddress.TryParse accepts only IPv4 and IPv6 literals, so host names fail here, as
            // do null and empty strings.
            if (!String.IsNullOrEmpty(IPAddress) && System.Net.IPAddress.TryParse(IPAddress, out ipAddress))
            {
                return;
            }

            // Thrown with the constraint-violation reason code, including when the address is
            // empty, unlike the not-null code the camera class uses for a missing address.
            throw new DataServiceException(@"Invalid IP address", typeof(VideoServer))
            {
                ReasonCode = DataServiceLayerExceptionCode.ConstraintViolationException
            };
        }
    }
}
