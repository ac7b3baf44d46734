/*
 * Drives Dranetia VX systems on behalf of C-CURE: for each configured video server it logs in
 * through the VX SDK, caches the resulting ServerObject by the server's ObjectID and reuses it for
 * polling, PTZ presets and patterns, and manual recording. Polling keeps the online state, device
 * list and event subscription of each system in step, and writes online and offline changes to the
 * journal. Manual recording is done by creating a named VX schedule linked to one camera and
 * ending it by deleting that schedule by the same name. Alarm and video-loss reports, and all
 * camera flag changes, update the camera, write a journal entry and persist the camera under one
 * shared lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using VxSdkNet;
using static VxSdkNet.Filters;
using Dranetia.NextGenConnectedProgram.Video.Objects;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.Core;
using SoftwareHouse.CrossFire.Common.Shared;
using SoftwareHouse.CrossFire.Common.VideoObjects;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using SoftwareHouse.CrossFire.Server.VideoServerComponent;

namespace Dranetia.NextGenConnectedProgram.Video.Server
{
    /// <summary>
    /// Connects to a Dranetia VX Server
    /// </summary>
    public class VxVideoObjectProcessor : VideoObjectProcessor
    {
        #region Variables

        /// <summary>
        /// Static, so every processor instance in the process shares one connection per C-CURE
        /// server ObjectID; every read and write of it is done under a lock on the dictionary
        /// itself.
        /// </summary>
        private static readonly Dictionary<int, ServerObject> DranetiaCollection = new Dictionary<int, ServerObject>();

        /// <summary>
        /// Per-instance lock that keeps a camera's flag changes, journal writes and PersistObject
        /// calls together, so recording, alarm and video-loss updates from different threads do not
        /// interleave.
        /// </summary>
        private readonly object _eventSync = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// Public constructor for the processor class.
        /// </summary>
        public VxVideoObjectProcessor()
            : base(typeof(DranetiaVideoServer), typeof(DranetiaCamera))
        {

        }

        #endregion

        #region Private Methods
        /// <summary>
        /// A camera that is not a DranetiaCamera gets only the trace at the end. The server cast
        /// sits outside the try, so a server of another type throws to the caller instead of being
        /// logged.
        /// </summary>
        protected override void DoCameraPreset(VideoServer server, VideoCamera camera)
        {
            var dranetiaCamera = camera as DranetiaCamera;
            if (dranetiaCamera != null)
            {
                var currentPreset = dranetiaCamera.CurrentPreset;
                var dranetiaServer = (DranetiaVideoServer)server;
                try
                {
                    // This may log in to the VX system on first use, so the first preset on an
                    // unconnected server can be slow or fail here.
                    var serverObject = GetServerObject(dranetiaServer);
                    if (serverObject == null || serverObject.VxSystem == null)
                    {
                        Log.Error(Log.Category.Ptz, "DoCameraPreset: Server object is null");
                        return;
                    }
                    // The empty filter asks the SDK for all data sources, which are then scanned
                    // for the one whose Id equals the GUID stored on the C-CURE camera.
                    var sdkCamera = serverObject.VxSystem.GetDataSources(new Dictionary<Value, string> { }).FirstOrDefault(ds => ds.Id == dranetiaCamera.VideoCamera_VxGuid);
                    if (sdkCamera == null)
                    {
                        Log.Error(Log.Category.Ptz, "DoCameraPreset: Camera object is null");
                        return;
                    }

                    // A camera without PTZ only logs a warning and skips triggering, rather than
                    // returning early, so the trace below still runs.
                    var ptz = sdkCamera.PTZController;
                    if (ptz == null)
                    {
                        Log.Warning(Log.Category.Ptz, "DoCameraPrest: PTZController object is null");
                    }

                    if (ptz != null)
                    {
                        // Presets are matched by the number in their name, not next to other
                        // digits, so preset 1 does not match "Preset 10" or "Preset 12"; the first
                        // one in SDK order wins. When nothing matches, nothing is triggered and
                        // nothing is logged.
                        var preset = ptz.Presets.FirstOrDefault(p => Utils.NameHasNumber(p.Name, currentPreset));
                        if (preset != null)
                        {
                            ptz.TriggerPreset(preset);
                            Log.Info(Log.Category.Ptz, "Triggered preset on camera {0} with preset:{1}", sdkCamera.Name, preset.Name);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every SDK or lookup failure is logged here and not rethrown, so C-CURE sees
                    // the call as completed.
                    Log.Error(Log.Category.Ptz, "Preset failed on {0} server, camera {1} with preset number of {2} with {3}", server.IPAddress, camera.Number, camera.CurrentPreset, ex.Message);
                }
            }
            // This trace is skipped by the early returns inside the try but still runs after a
            // caught exception or a successful trigger.
            Trace.WriteIf(VxVideoDriverService.DranetiaServerTraceSwitch.TraceVerbose, string.Format(CultureInfo.InvariantCulture, "Preset called on {0} server, camera {1} with preset number of {2}", server.IPAddress, camera.Number, camera.CurrentPreset));
        }

        /// <summary>
        /// Mirrors DoCameraPreset step for step, but reads CurrentPattern and searches and triggers
        /// the SDK's pattern list.
        /// </summary>
        protected override void DoCameraPattern(VideoServer server, VideoCamera camera)
        {
            var dranetiaCamera = camera as DranetiaCamera;
            if (dranetiaCamera != null)
            {
                var pattern = dranetiaCamera.CurrentPattern;
                var dranetiaServer = (DranetiaVideoServer)server;
                try
                {
                    var serverObject = GetServerObject(dranetiaServer);
                    if (serverObject == null || serverObject.VxSystem == null)
                    {
                        Log.Error(Log.Category.Ptz, "DoCameraPattern: Server object is null");
                        return;
                    }
                    var sdkCamera = serverObject.VxSystem.GetDataSources(new Dictionary<Value, string> { }).FirstOrDefault(ds => ds.Id == dranetiaCamera.VideoCamera_VxGuid);
                    if (sdkCamera == null)
                    {
                        Log.Error(Log.Category.Ptz, "DoCameraPattern: Camera object is null");
                        return;
                    }

                    var ptz = sdkCamera.PTZController;
                    if (ptz == null)
                    {
                        Log.Warning(Log.Category.Ptz, "DoCameraPattern: PTZController object is null");
                    }

                    if (ptz != null)
                    {
                        // Uses the same number match as presets, so pattern 2 does not match
                        // "Pattern 12", and only the first match is triggered.
                        var patt = ptz.Patterns.FirstOrDefault(p => Utils.NameHasNumber(p.Name, pattern));
                        if (patt != null)
                        {
                            ptz.TriggerPattern(patt);
                            Log.Info(Log.Category.Ptz, "Triggered pattern on camera {0} with preset:{1}", sdkCamera.Name, patt.Name);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(Log.Category.Ptz, "Pattern failed on {0} server, camera {1} with preset number of {2} with {3}", server.IPAddress, camera.Number, camera.CurrentPreset, ex.Message);
                }
            }
            Trace.WriteIf(VxVideoDriverService.DranetiaServerTraceSwitch.TraceVerbose, string.Format(CultureInfo.InvariantCulture, "Pattern called on {0} server, camera {1} with preset number of {2}", server.IPAddress, camera.Number, camera.CurrentPattern));
        }

        /// <summary>
        /// Retrieves server object from server.
        /// </summary>
        /// <param name="dranetiaServer">Dranetia video server object.</param>
        /// <param name="attemptConnection">Wheter or not, we need to do an active connections to the server.</param>
        /// <returns>ServerObject object.</returns>
        private ServerObject GetServerObject(DranetiaVideoServer dranetiaServer, bool attemptConnection = true)
        {
            // A cached entry is returned as is, without checking that its connection is still
            // alive; CanConnect during polling is what detects a dead link.
            ServerObject retVal = null;
            lock (DranetiaCollection)
            {
                if (DranetiaCollection.ContainsKey(dranetiaServer.ObjectID))
                {
                    retVal = DranetiaCollection[dranetiaServer.ObjectID];
                }
            }

            if (retVal != null)
            {
                return retVal;
            }

            // With attemptConnection false, as on deletion, an uncached server gives null and no
            // login is made.
            if (attemptConnection)
            {
                // The license key comes from a DranetiaLicenseKey attribute on this assembly; when
                // there is none, null is passed to the SDK.
                var key = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(DranetiaLicenseKey), false).Cast<DranetiaLicenseKey>().FirstOrDefault();
                var sdkSystem = new VXSystem(dranetiaServer.IPAddress, dranetiaServer.RemotePort, true, key?.LicenseKey);
    
                // A LicenseWarning result is still accepted as a working login, and the
                // grace-period end is logged below in universal sortable form.
                Results.Value result = sdkSystem.Login(dranetiaServer.UserID, dranetiaServer.DecodedPassword);
                if (result == Results.Value.Success || result == Results.Value.LicenseWarning)
                {
                    retVal = new ServerObject(dranetiaServer, sdkSystem);
                    Log.Info(Log.Category.Generic, "Starting Dranetia system {0}, {1}", dranetiaServer.Name, dranetiaServer.IPAddress);
                    if (result == Results.Value.LicenseWarning)
                        Log.Warning(Log.Category.Generic, "No license found on system.  Grace period active until {0}", sdkSystem.GraceLicenseExpirationTime.ToString("u"));
                    // The dictionary lock is released during the login above, so it is taken again
                    // just for the insert.
                    lock (DranetiaCollection)
                    {
                        DranetiaCollection.Add(dranetiaServer.ObjectID, retVal);
                    }
                    // Events are subscribed once the connection is cached, so this processor
                    // begins receiving alarm and video-loss reports from that system.
                    retVal.SubscribeEvents(this);
                }
                else
                {
                    Log.Error(Log.Category.Generic, "Failed connecting to Vx:{0} User:{1}", dranetiaServer.IPAddress,
                        dranetiaServer.UserID);
                    // A failed login disposes the SDK object and caches nothing, so the next call
                    // that allows connecting tries a fresh login.
                    sdkSystem.Dispose();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Remove the server when it has been deleted from a CCURE client.
        /// </summary>
        /// <param name="sender">Video server object.</param>
        /// <param name="e">Event arguments.</param>
        private void DranetiaVideoServerDeleted(object sender, EventArgs e)
        {
            // Called back by C-CURE when a DranetiaVideoServer is deleted, as registered in Start;
            // it unsubscribes and removes the cached connection and disposes it. Exceptions are
            // only logged.
            try
            {
                var server = sender as DranetiaVideoServer;
                // Monitor locks are re-entrant, so calling GetServerObject, which locks the same
                // dictionary, while holding this lock does not deadlock; the lookup and the
                // removal happen as one step.
                lock (DranetiaCollection)
                {
                    var serverObj = GetServerObject(server, false);
                    if (serverObj == null)
                    {
                        return;
                    }
                    if (server != null)
                    {
                        Log.Info(Log.Category.Generic, "Video Server: {0} removed from C-CURE", server.Name);
                        serverObj.UnsubscribeEvents();
                        DranetiaCollection.Remove(server.ObjectID);
                    }
                    // Disposal runs after the entry has been removed, so no later lookup can hand
                    // out the disposed connection.
                    serverObj.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.Generic, ex);
            }
        }
        #endregion

        #region Overrides of VideoObjectProcessor

        /// <summary>
        /// Starts background activities for the processor.
        /// </summary>
        public override void Start()
        {
            //register for server deletion.
            ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectDeletedEventArgs), new[] { typeof(DranetiaVideoServer).FullName }, DranetiaVideoServerDeleted);
            //Start polling
            base.Start();
            // The deletion callback is registered before base.Start begins polling, so a server
            // deleted while polls run is still removed from the cache.
            Trace.WriteIf(VxVideoDriverService.DranetiaServerTraceSwitch.TraceVerbose, string.Format(CultureInfo.InvariantCulture, "Vx video driver is started"));
        }

        /// <summary>
        /// Stops back ground activities for the processor.
        /// </summary>
        public override void Shutdown()
        {
            // Only base shutdown runs here; cached connections in the static dictionary are not
            // touched.
            base.Shutdown();
            Trace.WriteIf(VxVideoDriverService.DranetiaServerTraceSwitch.TraceVerbose, string.Format(CultureInfo.InvariantCulture, "Vx video driver is stopped"));
        }

        /// <summary>
        /// Polls single server for its devices.
        /// </summary>
        /// <param name="server">The server that we need to poll.</param>
        /// <returns>True if server is online, false if the server is offline.</returns>
        protected override bool DoServerPoll(VideoServer server)
        {
            try
            {
                var dranetiaServer = server as DranetiaVideoServer;
                Log.Info(Log.Category.Generic, "Poll server -> {0}", server.Name);
                // Holding the dictionary lock across the whole poll, including any login,
                // serializes polls of all servers with each other and with server deletion.
                lock (DranetiaCollection)
                {
                    var serverObj = GetServerObject(dranetiaServer);
                    // When login fails there is no connection, so false goes back to the base
                    // class without any online status change being written to the journal here.
                    if (serverObj == null)
                    {
                        return false;
                    }
                    // Devices are refreshed only while the system answers, so an offline system
                    // keeps its last known device list.
                    var isOnline = serverObj.CanConnect();
                    if (isOnline)
                    {
                        serverObj.UpdateDevices();
                    }
                    // Comparing with the stored Online flag makes the journal get one entry per
                    // transition, not one per poll.
                    if (isOnline != server.Online)
                    {
                        Log.Info(Log.Category.Generic, "Online status for system {0} changed to {1}.", server.Name,
                                  isOnline ? "online" : "offline");
                        //Report to journal.
                        ReportSystemOnlineStatus(dranetiaServer, isOnline);
                    }
                    // Subscribing on every online poll and unsubscribing when offline lets events
                    // resume after an outage without waiting for a new login.
                    if (isOnline)
                    {
                        serverObj.SubscribeEvents(this);
                    }
                    else
                    {
                        serverObj.UnsubscribeEvents();
                    }
                    return isOnline;
                }
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.Generic, ex);
            }
            return false;
        }

        /// <summary>
        /// Sync server time.
        /// </summary>
        /// <param name="server">The server that we need to poll.</param>
        protected override void DoServerTimeSync(VideoServer server)
        {
            // The as cast passes null to the base class for a server that is not a
            // DranetiaVideoServer.
            base.DoServerTimeSync(server as DranetiaVideoServer);
            Trace.WriteIf(VxVideoDriverService.DranetiaServerTraceSwitch.TraceVerbose,
                string.Format(CultureInfo.InvariantCulture, "Server Time Sync of server {0}", server.IPAddress));
        }

        /// <summary>
        /// Start the camera recording.
        /// </summary>
        /// <param name="camera">The camera to start recording.</param>
        /// <param name="server">The server of the camera.</param>
        /// <param name="postAlarmTime">Post record time.</param>
        /// <param name="preAlarmTime">Pre record time.</param>
        protected override void DoCameraRecord(VideoCamera camera, VideoServer server, int postAlarmTime, int preAlarmTime)
        {
            Trace.WriteIf(VxVideoDriverService.DranetiaServerTraceSwitch.TraceVerbose,
                string.Format(CultureInfo.InvariantCulture, "Camera Recording on {0} server, camera {1} with preAlarmTime of {2} and postAlarmTime of {3}", server.IPAddress, camera.Number, preAlarmTime, postAlarmTime));

            // Direct casts here sit outside the try, so a camera or server of another type throws
            // to the caller.
            var cam = (DranetiaCamera)camera;
            var dranetiaServer = (DranetiaVideoServer) server;
            Log.Verbose(Log.Category.Manual, "Manual record requested: camera {0} pre/post: {1}, {2}",
                cam.VideoCamera_Socket, preAlarmTime,
                postAlarmTime);
            var serverObject = GetServerObject(dranetiaServer);
            if (serverObject == null || serverObject.VxSystem == null)
            {
                Log.Error(Log.Category.Manual, "Server object cannot be created.");
                // Clearing and persisting the Recording flag keeps C-CURE from showing a recording
                // that was never started.
                WriteRecordEndData(camera);
                return;
            }
            try
            {
                var sdkCamera = serverObject.VxSystem.GetDataSources(new Dictionary<Value, string> { }).FirstOrDefault(ds => ds.Id == cam.VideoCamera_VxGuid);
                if (sdkCamera == null)
                {
                    Log.Error(Log.Category.Manual, "Camera returned null from SDK for id {0}", cam.VideoCamera_VxGuid);
                    return;
                }

                // Any schedule left from an earlier record request on this camera is removed
                // first, so one record request yields one schedule per camera.
                DeleteScheduleFromVx(sdkCamera, serverObject.VxSystem);

                // The name is how the schedule is found again for linking and for deleting in
                // DeleteScheduleFromVx; for camera number 7 it is "CCure schedule: Camera #7".
                // UseAllDataSources false keeps it from recording on every camera.
                var newSchedule = new NewSchedule
                {
                    Name = "CCure schedule: Camera #" + sdkCamera.Number,
                    UseAllDataSources = false,
                    Action = Schedule.Actions.Record,
                };
                var trigger = new NewScheduleTrigger
                {
                    Framerate = Clip.RecordingFramerates.HighFramerate
                };
                newSchedule.ScheduleTriggers.Add(trigger);
                // The new schedule has no data source yet; the camera is linked afterwards by
                // finding the schedule by name in the system's list.
                var scheduleResult = serverObject.VxSystem.AddSchedule(newSchedule);
                if (scheduleResult == Results.Value.Success)
                {
                    // Have to add after creation
                    foreach (var schedule in serverObject.VxSystem.Schedules)
                    {
                        // Every schedule with this exact name is linked to the camera, which after
                        // the delete above is normally the one just created.
                        if (schedule.Name.Equals(newSchedule.Name))
                        {
                            var list = new List<DataSource> { sdkCamera };
                            schedule.Link(list);
                        }
                    }    
                }
                else
                {
                    // A schedule the system refused records nothing, so the camera is not marked.
                    WriteRecordEndData(camera);
                    return;
                }
                Log.Verbose(Log.Category.Manual, "Recording started on {0}, camera {1} pre/post: {2}, {3}", dranetiaServer.BriefInfo, cam.VideoCamera_Socket, preAlarmTime, postAlarmTime);

                // The flag, the base class's record handling and persistence run together under
                // the event lock so alarm or video-loss updates cannot interleave with them.
                lock (_eventSync)
                {
                    camera.Recording = true;
                    base.DoCameraRecord(camera, server, postAlarmTime, preAlarmTime);
                    ClientServerConnection.Instance.PersistObject(camera);
                }

                Log.Verbose(Log.Category.Generic, "Base class DoCameraRecord executed successfully");
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.Generic, ex);
                // Any SDK failure during schedule setup ends with the camera marked as not
                // recording.
                WriteRecordEndData(camera);
            }
        }

        /// <summary>
        /// Stop the recording on the given camera.
        /// </summary>
        /// <param name="camera">The camera to end recording for.</param>
        protected override bool DoEndCameraRecord(VideoCamera camera)
        {
            Trace.WriteIf(VxVideoDriverService.DranetiaServerTraceSwitch.TraceVerbose,
                string.Format(CultureInfo.InvariantCulture, "Camera Recording ended on {0}", camera.Number));
            bool retVal;
            // C-CURE's recording state is cleared and persisted first, so it ends even when the VX
            // system cannot be reached below.
            lock (_eventSync)
            {
                camera.Recording = false;
                retVal = base.DoEndCameraRecord(camera);
                ClientServerConnection.Instance.PersistObject(camera);
            }
            try
            {
                var cam = (DranetiaCamera)camera;
                // The camera's own server's system is used; if it is not connected yet, for
                // example after a restart, GetServerObject logs in.
                var dranetiaServer =
                    ClientServerConnection.Instance.FindObject(typeof(DranetiaVideoServer), camera.ServerID) as
                    DranetiaVideoServer;
                // If the server object is not found, or login fails, vxSystem stays null and the
                // VX schedule is left in place.
                var vxSystem = dranetiaServer == null ? null : GetServerObject(dranetiaServer)?.VxSystem;

                if (vxSystem != null)
                {
                    var sdkCamera = vxSystem.GetDataSources(new Dictionary<Value, string> { }).FirstOrDefault(ds => ds.Id == cam.VideoCamera_VxGuid);
                    if (sdkCamera != null)
                    {
                        // Deletes the schedule by its camera-number name, which stops the VX
                        // recording that DoCameraRecord set up.
                        DeleteScheduleFromVx(sdkCamera, vxSystem);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.Manual, ex);
            }

            return retVal;
        }

        /// <summary>
        /// Check whether a camera or server is enabled, if it has any connected alarms.
        /// </summary>
        /// <param name="server">Server object.</param>
        /// <param name="camera">Camera object.</param>
        /// <param name="configuredAlarmNames">List of configured alarm names from camera container.</param>
        /// <returns>True on successful operation, false otherwise.</returns>
        protected bool CheckCameraContainer(VideoServer server, VideoCamera camera,
            out List<string> configuredAlarmNames)
        {
            // The list is created before the try so the out value is never null, even when false
            // is returned.
            configuredAlarmNames = new List<string>();
            try
            {
                // A disabled server or camera, or a camera with no container items, returns false
                // with an empty list.
                if (!server.Enabled || !camera.Enabled || camera.Container.Count == 0)
                {
                    return false;
                }

                foreach (var camAct in camera.Container)
                {
                    var actionItem = camAct as SoftwareHouse.CrossFire.Common.ObjectDefinitions.IActionItem;
                    if (actionItem != null)
                    {
                        // Only action items whose schedule entry exists and is active add an alarm
                        // name; others are skipped.
                        var actionEntry = ClientServerConnection.Instance.FindObject(typeof(SoftwareHouse.CrossFire.Common.ObjectDefinitions.IScheduleItem),
                            "ObjectID = ?",
                            new object[] { actionItem.ScheduleID },
                             false) as SoftwareHouse.CrossFire.Common.ObjectDefinitions.IScheduleItem;

                        if (actionEntry != null && actionEntry.Active)
                        {
                            string alarmName;
                            // PropertyName is compared in lower case; a video camera alarm item
                            // stores the alarm as an integer in PropertyValue.
                            if (
                                string.Compare(actionItem.PropertyName.ToLower(), "videocameraalarm", StringComparison.Ordinal) == 0)
                            {
                                int alarmIndex;

                                // A value that does not parse as an integer skips just this item,
                                // not the whole check.
                                if (!int.TryParse(actionItem.PropertyValue, out alarmIndex))
                                {
                                    continue;
                                }

                                // Enum.GetName returns null for an integer with no matching
                                // VideoCameraAlarm member, and that null is still added to the
                                // list.
                                alarmName = Enum.GetName(typeof(VideoCameraAlarm), alarmIndex);
                            }
                            else
                            {
                                alarmName = actionItem.PropertyName;
                            }
                            Log.Verbose(Log.Category.Generic, "VideoCameraAlarm is set to {0}", alarmName);
                            // Any other property name is added as the alarm name unchanged.
                            configuredAlarmNames.Add(alarmName);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Category.Generic, ex);
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Removes at most one schedule: the first whose name equals the one DoCameraRecord builds
        /// from the camera number. Null input or no match does nothing.
        /// </summary>
        private static void DeleteScheduleFromVx(DataSource sdkCamera, VXSystem vxSystem)
        {
            if (vxSystem == null || sdkCamera == null)
            {
                return;
            }

            // This must stay identical to the name built in DoCameraRecord, or old schedules would
            // not be found and would keep recording.
            var schedName = "CCure schedule: Camera #" + sdkCamera.Number;
            var sched = vxSystem.Schedules.FirstOrDefault(sh => sh.Name.Equals(schedName));
            if (sched == null)
            {
                return;
            }
            vxSystem.DeleteSchedule(sched);
        }

        /// <summary>
        /// Marks a camera as not recording in C-CURE, used wherever starting a recording fails; the
        /// VX system is not touched.
        /// </summary>
        private void WriteRecordEndData(IVideoCamera camera)
        {
            lock (_eventSync)
            {
                camera.Recording = false;
                ClientServerConnection.Instance.PersistObject(camera);
            }
        }

        /// <summary>
        /// Maps the online flag to the server online or offline journal code.
        /// </summary>
        private void ReportSystemOnlineStatus(VideoServer server, bool online)
        {
            WriteServerCommStatusToJournal(server, online
                    ? JournalLogNetVideoActivityCode.NetvideoServerOnline
                    : JournalLogNetVideoActivityCode.NetvideoServerOffline);
        }

        /// <summary>
        /// Called with alarms for a camera; it sets the camera's alarm state, writes the matching
        /// journal entry and persists the camera, all under the event lock.
        /// </summary>
        public void ReportVideoCameraAlarm(VideoCamera camera, VideoCameraAlarm alarmType, bool on, string alarmDescription)
        {
            // This starting value is replaced in every case that does not return, so it is never
            // written to the journal.
            var errorCode = JournalLogNetVideoActivityCode.NetvideoCameraAlarm;
            // Motion goes to the journal as local motion and Alarm as local input 1. Any other
            // alarm type returns before the camera state changes.
            switch (alarmType)
            {
                case VideoCameraAlarm.Localmotion:
                case VideoCameraAlarm.Motion:
                    errorCode = on
                        ? JournalLogNetVideoActivityCode.NetvideoCameraLocalMotionDetectionAlarmMotionStarted
                        : JournalLogNetVideoActivityCode.NetvideoCameraLocalMotionDetectionAlarmMotionEnded;
                    break;
                case VideoCameraAlarm.Localinput1:
                case VideoCameraAlarm.Alarm:
                    errorCode = on
                        ? JournalLogNetVideoActivityCode.NetvideoCameraLocalAlarmInput1Active
                        : JournalLogNetVideoActivityCode.NetvideoCameraLocalAlarmInput1Inactive;
                    break;
                case VideoCameraAlarm.Localinput2:
                    errorCode = on
                        ? JournalLogNetVideoActivityCode.NetvideoCameraLocalAlarmInput2Active
                        : JournalLogNetVideoActivityCode.NetvideoCameraLocalAlarmInput2Inactive;
                    break;
                default:
                    return;
            }

            Log.Verbose(Log.Category.Events, "{0} {1} {2}", alarmType, on ? "start" : "end", camera.Description);
            // On, the camera holds the reported alarm type, for example Motion; off, it goes back
            // to Alarmoff whatever type was reported.
            lock (_eventSync)
            {
                //Set camera's alarm status
                camera.VideoCameraAlarm = on ? alarmType : VideoCameraAlarm.Alarmoff;
                //Write to journal.
                WriteToCameraOverrideAlarmJournalLog(camera, errorCode.ToString(), (int)errorCode, alarmDescription);
                ClientServerConnection.Instance.PersistObject(camera);
            }
        }

        /// <summary>
        /// Public access to CheckCameraContainer, so callers can ask whether a camera has active
        /// alarm actions and which alarm names they use.
        /// </summary>
        public bool AlarmExist(DranetiaVideoServer server, DranetiaCamera camera, out List<string> configuredAlarmNames)
        {
            return CheckCameraContainer(server, camera, out configuredAlarmNames);
        }

        /// <summary>
        /// Records the start or end of video loss on a camera, journals it and persists it under
        /// the event lock.
        /// </summary>
        public void ReportVideoLoss(DranetiaCamera camera, bool videoloss)
        {
            lock (_eventSync)
            {
                camera.Videoloss = videoloss;
                // Loss of video also clears the alarm and the recording flag in C-CURE; a VX
                // record schedule, if any, is not deleted here.
                if (videoloss)
                {
                    camera.VideoCameraAlarm = VideoCameraAlarm.Alarmoff;
                    camera.Recording = false;
                }
                // The journal code is read from the flag just set, so true gives VideoLossStarted
                // and false gives VideoLossEnded.
                var errorCode = camera.Videoloss
                    ? JournalLogNetVideoActivityCode.NetvideoVideoLossStarted
                    : JournalLogNetVideoActivityCode.NetvideoVideoLossEnded;

                WriteToCameraOverrideAlarmJournalLog(camera, errorCode.ToString(), (int)errorCode, string.Empty);
                ClientServerConnection.Instance.PersistObject(camera);
            }
            // This log line is written after the lock is released and reads the camera's flag
            // again.
            Log.Verbose(Log.Category.Events, "Videoloss {0} {1}", camera.Videoloss ? "start" : "end", camera.BriefInfo);
        }
    }
}
