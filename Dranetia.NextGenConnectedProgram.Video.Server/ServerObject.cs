/*
 * Links one DranetiaVideoServer database object to a live VideoXpert system and keeps its cameras
 * and alarms in step with it. The constructor logs in and indexes the server's DranetiaCamera
 * children by VxGuid, and UpdateDevices uses that index to refresh cameras from the system's live
 * device data sources. SubscribeEvents stores the processor and subscribes to six situation types.
 * SystemEventHandler then maps each unresolved event to a database camera, checks it against that
 * camera's configured alarms, and reports motion, alarm or video loss through the processor, so it
 * relies on SubscribeEvents having run first.
 */
using Dranetia.NextGenConnectedProgram.Video.Objects;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VxSdkNet;

namespace Dranetia.NextGenConnectedProgram.Video.Server
{
    public class ServerObject: IDisposable
    {
        public DranetiaVideoServer DranetiaVideoServer;
        public VXSystem VxSystem;

        /// <summary>
        /// Keyed by VideoCamera_VxGuid, which UpdateDevices matches against VideoXpert data source
        /// ids; filled by SetupCameraKeyMap and never cleared.
        /// </summary>
        readonly Dictionary<string, DranetiaCamera> _sdkCameraKeyMap = new Dictionary<string, DranetiaCamera>();

        VxVideoObjectProcessor _videoObjectProcessor;
        /// <summary>
        /// Set only after SubscribeToEventsByType returns OK, so a failed subscription leaves it
        /// false and the next SubscribeEvents call tries again; UnsubscribeEvents clears it.
        /// </summary>
        Boolean _subscriptionActive;

        /// <summary>
        /// Leaves VxSystem and DranetiaVideoServer null, so CanConnect and UpdateDevices throw
        /// unless those public fields are assigned first.
        /// </summary>
        public ServerObject()
        {
        }

        public ServerObject(DranetiaVideoServer server, VXSystem system)
        {
            Log.Verbose(Log.Category.Initialization, "ServerObject constructor. {0} ObjectID={1}", server.BriefInfo, server.ObjectID);
            DranetiaVideoServer = server;
            DranetiaVideoServer.PollPeriod = 30;
            VxSystem = system;
            try
            {
                // A failed login or a duplicate camera key is logged and swallowed here, so the
                // object is still built, possibly with an empty or partly filled key map.
                VxSystem.Login(server.UserID, server.DecodedPassword);
                SetupCameraKeyMap();
            }
            catch (Exception currentException)
            {
                Log.Exception(Log.Category.Initialization, currentException);
            }
        }

        public bool CanConnect()
        {
            // True only when Refresh reports OK; any other result code reads as not connected.
            return (VxSystem.Refresh() == Results.Value.OK);
        }

        public void SetupCameraKeyMap()
        {
            foreach (var obj in DranetiaVideoServer.Container)
            {
                DranetiaCamera camera = obj as DranetiaCamera;
                if (camera != null)
                {
                    // Dictionary.Add throws on a duplicate or null VxGuid, which stops the scan at
                    // that camera; calling this method a second time throws on the first camera
                    // already present.
                    _sdkCameraKeyMap.Add(camera.VideoCamera_VxGuid, camera);
                }
            }
        }

        /// <summary>
        /// Update DB object from server
        /// </summary>
        public void UpdateDevices()
        {
            // Fetch VideoXpert's cameras
            var cameras = VxSystem.GetDataSources(new Dictionary<VxSdkNet.Filters.Value, string>());

            foreach (var camera in cameras)
            {
                // Only update cameras that are present in the database (editor tool controls which cameras are present in the database)
                // and only consider Live devices (VxSdkNet.DataSource.Types.Device)
                if (camera.Type == DataSource.Types.Device && _sdkCameraKeyMap.ContainsKey(camera.Id))
                {
                    // Create a tool object for that camera type
                    CameraInfo serverCameraInfo = new CameraInfo(camera);

                    // Update the DranetiaCamera corresponding to this device
                    serverCameraInfo.UpdateDranetiaCamera(_sdkCameraKeyMap[serverCameraInfo.VxGuid]);
                }
            }
        }

        public void Dispose()
        {
            VxSystem?.Dispose();
        }

        /// <summary>
        /// Starts subscription of server SystemEvents
        /// </summary>
        /// <param name="processor"></param>
        public void SubscribeEvents(VxVideoObjectProcessor processor)
        {
            // Returns early while a subscription is active, which also keeps the first processor;
            // call UnsubscribeEvents before subscribing with another one.
            if (_subscriptionActive)
                return;

            // Stored before subscribing, even if the subscription then fails, because
            // SystemEventHandler reads it for every event.
            _videoObjectProcessor = processor;

            try
            {
                List<Situation> situationsToSubscribe = GetTrackingSituations();

                if (VxSystem.SubscribeToEventsByType(SystemEventHandler, situationsToSubscribe) == Results.Value.OK)
                {
                    _subscriptionActive = true;
                }
            }
            catch (Exception currentException)
            {
                Log.Exception(Log.Category.EventHandling, currentException);
            }
        }

        /// <summary>
        /// Cancels event subscription
        /// </summary>
        public void UnsubscribeEvents()
        {
            try
            {
                // Detaches the handler and clears the flag so a later SubscribeEvents call
                // subscribes afresh.
                VxSystem.SystemEvent -= SystemEventHandler;
                _subscriptionActive = false;
            }
            catch (Exception currentException)
            {
                Log.Exception(Log.Category.EventHandling, currentException);
            }
        }

        /// <summary>
        /// Processing server SystemEvent.
        /// Notifies there DriverContainer if needed
        /// </summary>
        /// <param name="systemEvent">SystemEvent object</param>
        public void SystemEventHandler(Event systemEvent)
        {
            try
            {
                // Events already resolved are ignored, so no alarm state is reported for them.
                if (systemEvent.AckState == Event.AckStates.Resolved)
                    return;

                // One event can concern several live data sources of its device; each is handled
                // on its own, and an unknown camera skips only its own entry.
                foreach (var ds in (from ds in systemEvent.SourceDevice.DataSources where ds.Type == DataSource.Types.Device select ds))
                {
                    // Validate camera exists in the local container hierarchy
                    var current = Utils.CameraForUdn(ds.Id, DranetiaVideoServer.ObjectID);
                    if (current == null)
                    {
                        Trace.WriteLine("Event received from VideoXpert, but ignored as Camera id is not found in DB");
                        Log.Verbose(Log.Category.EventHandling, " Event received from from VideoXpert, but ignored as Camera id is not found in DB");
                        continue;
                    }

                    // Log incoming event
                    Trace.WriteLine("----------------- Event received from " + current.Name + ", type: " + systemEvent.SituationType.Split('/').Last() + ", severity: " + systemEvent.Severity.ToString());
                    Log.Verbose(Log.Category.EventHandling, " Event received from {0}, type: {1}, severity: {2}", current.Name, systemEvent.SituationType.Split('/').Last(), systemEvent.Severity);

                    // Get configured alarms list in CrossFire tool
                    List<String> configuredAlarms;

                    // Normalize alarms between systems
                    string alarmName = systemEvent.SituationType.Split('/').Last();
                    // Reduces the last path segment of the situation type to the alarm names
                    // configured in CrossFire: "system/device_offline" yields "device_offline",
                    // which becomes "Videoloss", and "analytic/no_motion" becomes "Motion" through
                    // its "motion" substring. A name matching none of the three is compared as it
                    // stands.
                    if(alarmName.Contains("device_online") || alarmName.Contains("device_offline"))
                    {
                        alarmName = "Videoloss";
                    }
                    else if(alarmName.Contains("motion") || alarmName.Contains("no_motion"))
                    {
                        alarmName = "Motion";
                    }
                    else if (alarmName.Contains("alarm_active") || alarmName.Contains("alarm_inactive"))
                    {
                        alarmName = "Alarm";
                    }

                    // Validate alarm is configured for this camera on this server
                    if (!_videoObjectProcessor.AlarmExist(DranetiaVideoServer, current, out configuredAlarms))
                        continue;

                    // Validate current event corresponds to a configured alarm
                    if (!_IsThisAlarm(alarmName, configuredAlarms, current))
                        continue;

                    // Complete processing based on event type
                    switch (systemEvent.SituationType)
                    {
                        // SystemEvents coming from server
                        case "analytic/motion":
                            // The switch uses the full situation type, so both members of a pair
                            // pass the same configured-alarm check and differ only in the on/off
                            // flag: motion sets Motion true and no_motion sets it false.
                            _videoObjectProcessor.ReportVideoCameraAlarm(current, VideoCameraAlarm.Motion, true, "");
                            break;
                        case "analytic/no_motion":
                            _videoObjectProcessor.ReportVideoCameraAlarm(current, VideoCameraAlarm.Motion, false, "");
                            break;
                        case "system/device_online":
                            _videoObjectProcessor.ReportVideoLoss(current, false);
                            break;
                        case "system/device_offline":
                            _videoObjectProcessor.ReportVideoLoss(current, true);
                            break;
                        case "system/alarm_active":
                            _videoObjectProcessor.ReportVideoCameraAlarm(current, VideoCameraAlarm.Alarm, true, "");
                            break;
                        case "system/alarm_inactive":
                            _videoObjectProcessor.ReportVideoCameraAlarm(current, VideoCameraAlarm.Alarm, false, "");
                            break;
                    }
                }
            }
            catch (Exception currentException)
            {
                // Any failure while handling one event, including a null SourceDevice or an unset
                // processor, is logged here so it does not escape to the caller of the handler.
                Log.Exception(Log.Category.EventHandling, currentException);
            }
        }

        /// <summary>
        /// Selects, from the situations the system lists, exactly the six types that the handler's
        /// switch reports; a type the system does not list is left out of the subscription.
        /// </summary>
        private List<Situation> GetTrackingSituations()
        {
            return VxSystem.Situations
                .Where(p => (p.Type == "analytic/motion" || 
                             p.Type == "analytic/no_motion" ||
                             p.Type == "system/device_offline" ||
                             p.Type == "system/device_online" ||
                             p.Type == "system/alarm_active" ||
                             p.Type == "system/alarm_inactive"))
                .ToList();
        }

        /// <summary>
        /// Check if current alarm is in configured alarm list
        /// </summary>
        /// <param name="alarmName">Current alarm name</param>
        /// <param name="configuredAlarms">List of configured alarm names</param>
        /// <param name="camera">Camera - used just for logging</param>
        /// <returns></returns>
        private static Boolean _IsThisAlarm(string alarmName, IEnumerable<string> configuredAlarms, DranetiaCamera camera)
        {
            // Case-insensitive under the current culture, so a configured "motion" matches the
            // normalized "Motion"; a mismatch is logged with the camera's BriefInfo.
            if (configuredAlarms.Contains(alarmName, StringComparer.CurrentCultureIgnoreCase))
            {
                return true;
            }

            Log.Verbose(Log.Category.EventHandling, "Different event {0} \"{1}\"", alarmName, camera.BriefInfo);
            return false;
        }
    }
}
