/*
 * Wraps a recorded clip's time range and recording type, and finds the recorded coverage a camera
 * has for a target window. GetMatchingClip logs into the video server, picks the data source whose
 * Id matches the camera, and calls MediaQuery to fetch clips created within the target's UTC
 * bounds. The clips are ordered by CompareTo, and ranges chained by overlap from the first are
 * merged into one span. When nothing is found, an empty, invalid clip is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VxSdkNet;
using static VxSdkNet.Results;
using Dranetia.NextGenConnectedProgram.Video.Objects;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
    public class DranetiaClip: IComparable
    {
        public ClipTime TimeRange;
        public VxSdkNet.Clip.RecordingTypes RecordingType;
        public DranetiaClip() { }
        public DranetiaClip(ClipTime clip, VxSdkNet.Clip.RecordingTypes type) 
        {
            TimeRange = clip;
            RecordingType = type;
        }
        /// <summary>
        /// A clip counts as valid only when it has a time range and that range reports itself
        /// valid, so a parameterless instance is invalid.
        /// </summary>
        public bool IsValid() { return ( TimeRange != null && TimeRange.IsValid); }


        /// <summary>
        /// Returns null, not an empty list, when the query finds nothing or throws. Any exception
        /// is logged and swallowed.
        /// </summary>
        public static List<DranetiaClip> MediaQuery(DataSource camera, DateTime startTime, DateTime endTime)
        {
            List<DranetiaClip> clips = null;

            try
            {
                // Both bounds are sent as UTC timestamps with millisecond precision and a trailing
                // Z.
                List<Clip> vxClips = camera.GetClips(new Dictionary<VxSdkNet.Filters.Value, string>()
                {
                    {VxSdkNet.Filters.Value.ClipFromCreationTime, startTime.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'")},
                    {VxSdkNet.Filters.Value.ClipToCreationTime, endTime.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'")}
                });

                if (vxClips != null && vxClips.Count > 0)
                    clips = vxClips.Select(v => new DranetiaClip(new ClipTime(v.StartTime, v.EndTime, true), v.EventType)).ToList();
            }
            catch (Exception e)
            {
                Log.Exception(Log.Category.Error, e);
            }

            return clips;
        }
        public static DranetiaClip GetMatchingClip(
            ClipTime targetClip, DranetiaVideoServer server, DranetiaCamera camera)
        {
            DranetiaClip retVal = new DranetiaClip();

            DataSource dataSource = null;
            DranetiaLicenseKey attribute = System.Reflection.Assembly.GetExecutingAssembly()
                .GetCustomAttributes(typeof(DranetiaLicenseKey), false)
                .Cast<DranetiaLicenseKey>().FirstOrDefault();

            VXSystem VxVideoServer = new VXSystem(server.IPAddress,
                server.RemotePort, true, attribute?.LicenseKey);
            Value result = VxVideoServer.Login(server.UserID, server.DecodedPassword);
            // NoValue is accepted just like Success. Any other login result leaves dataSource
            // null.
            if (result == Value.Success || result == Value.NoValue)
            {
                dataSource = VxVideoServer.GetDataSources(new Dictionary<VxSdkNet.Filters.Value, string>())
                                .FirstOrDefault(ds => ds.Id == camera.VideoCamera_VxGuid);
            }
            List<DranetiaClip>clips = DranetiaClip.MediaQuery(
                                dataSource,
                                targetClip.StartUTC,
                                targetClip.EndUTC);


            if (clips != null && clips.Count > 0)
            {
                // Sorting uses CompareTo, so clips[0] has the earliest start.
                clips.Sort(); 

                // Start with the first: the earliest start and, among those, the longest one
                retVal = clips[0];
                foreach (DranetiaClip clip in clips)
                {
                    // Because the list is sorted by start, the first clip that starts after the
                    // merged end ends the chain. For example, 10:00–10:05, 10:03–10:10 and
                    // 10:20–10:25 merge to 10:00–10:10, and the loop stops at the third clip.
                    if (clip.TimeRange.StartUTC > retVal.TimeRange.EndUTC)
                        break; // leave

                    if (clip.TimeRange.EndUTC > retVal.TimeRange.EndUTC)
                        retVal.TimeRange.EndUTC = clip.TimeRange.EndUTC;
                }
                retVal.TimeRange.LimitTo(targetClip);
            }

            return retVal;
        }

        public int CompareTo(object obj)
        {
            DranetiaClip otherClip = obj as DranetiaClip;
            if (otherClip == null)
                throw new ArgumentException("Object is not a VideoClip");

            // Longuest or just first one will be selected, so result is negative
            int result = this.TimeRange.StartUTC.CompareTo(otherClip.TimeRange.StartUTC);
            if (result != 0)
                return result;

            result = this.TimeRange.EndUTC.CompareTo(otherClip.TimeRange.EndUTC);
            // Negating the end comparison puts the later-ending clip first when start times are
            // equal.
            return -result;
        }

    }

}
