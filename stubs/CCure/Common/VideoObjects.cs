// Stand-in for the C-CURE 9000 video server and camera objects (the host is not available here).
using System;
using System.Data;
using SoftwareHouse.CrossFire.Common.Core;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;
using SoftwareHouse.CrossFire.Common.ObjectDefinitions;
using SoftwareHouse.CrossFire.Common.Shared;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;

namespace SoftwareHouse.CrossFire.Common.VideoObjectDefinitions
{
    // Fixed and Domed are one value: the camera rules take only 0 and 1.
    public enum VideoCameraType { Fixed = 0, Domed = 0, PTZ = 1 }

    public enum VideoCameraAlarm { Alarmoff = 0, Localmotion = 1, Localinput1 = 2, Localinput2 = 3, Motion = 4, Alarm = 5 }

    public enum VideoProtocolType { Unknown = 0, DranetiaVideoServer = 100 }

    public enum AdjustFrameRateEnum { None = 0, One = 1, Two = 2, Three = 3, Four = 4, Five = 5, Six = 6 }

    public enum ServerAlarmType { None = 0 }

    public interface IVideoServer : IObject, IDataServiceObject
    {
        string IPAddress { get; set; }
        int RemotePort { get; set; }
        bool Online { get; set; }
    }

    public interface IVideoCamera : IObject, IDataServiceObject
    {
        int Number { get; set; }
        int ServerID { get; set; }
        bool Recording { get; set; }
        bool Videoloss { get; set; }
    }
}

namespace SoftwareHouse.CrossFire.Common.VideoObjects
{
    public class VideoServer : DataServiceObject, IVideoServer
    {
        [PersistentProperty("IPAddress", DbType.String, DefaultValue = "")]
        public virtual string IPAddress { get { return (string)this["IPAddress"]; } set { this["IPAddress"] = value; } }

        [PersistentProperty("RemotePort", DbType.Int32, DefaultValue = 80)]
        public virtual int RemotePort { get { return (int)this["RemotePort"]; } set { this["RemotePort"] = value; } }

        [PersistentProperty("LivePort", DbType.Int32, DefaultValue = 443)]
        public virtual int LivePort { get { return (int)this["LivePort"]; } set { this["LivePort"] = value; } }

        [PersistentProperty("AlarmPort", DbType.Int32, DefaultValue = 443)]
        public virtual int AlarmPort { get { return (int)this["AlarmPort"]; } set { this["AlarmPort"] = value; } }

        [PersistentProperty("UserID", DbType.String, DefaultValue = "")]
        public string UserID { get { return (string)this["UserID"]; } set { this["UserID"] = value; } }

        [PersistentProperty("Password", DbType.String, DefaultValue = "")]
        public string Password { get { return (string)this["Password"]; } set { this["Password"] = value; } }

        // This stand-in keeps the password as typed, so decoding gives it back unchanged.
        public string DecodedPassword { get { return Password; } }

        [PersistentProperty("PollPeriod", DbType.Int32, DefaultValue = 30)]
        public virtual int PollPeriod { get { return (int)this["PollPeriod"]; } set { this["PollPeriod"] = value; } }

        [PersistentProperty("CommFailDelay", DbType.Int32, DefaultValue = 10)]
        public virtual int CommFailDelay { get { return (int)this["CommFailDelay"]; } set { this["CommFailDelay"] = value; } }

        [PersistentProperty("Online", DbType.Boolean, DefaultValue = false)]
        public bool Online { get { return (bool)this["Online"]; } set { this["Online"] = value; } }

        [PersistentProperty("TimeSync", DbType.Boolean, DefaultValue = false)]
        public virtual bool TimeSync { get { return (bool)this["TimeSync"]; } set { this["TimeSync"] = value; } }

        [PersistentProperty("TimeSyncAt", DbType.Int32, DefaultValue = 0)]
        public virtual int TimeSyncAt { get { return (int)this["TimeSyncAt"]; } set { this["TimeSyncAt"] = value; } }

        public virtual TimeSpan TimeSyncAtTimeSpan { get { return TimeSpan.FromSeconds(TimeSyncAt); } }

        [PersistentProperty("AdjustFrameRate", DbType.Int32, DefaultValue = AdjustFrameRateEnum.None)]
        public virtual AdjustFrameRateEnum AdjustFrameRate { get { return (AdjustFrameRateEnum)this["AdjustFrameRate"]; } set { this["AdjustFrameRate"] = value; } }

        [PersistentProperty("IsAdjustFrameRate", DbType.Boolean, DefaultValue = false)]
        public virtual bool IsAdjustFrameRate { get { return (bool)this["IsAdjustFrameRate"]; } set { this["IsAdjustFrameRate"] = value; } }

        [PersistentProperty("AlarmRecordRate", DbType.Int32, DefaultValue = 0)]
        public virtual int AlarmRecordRate { get { return (int)this["AlarmRecordRate"]; } set { this["AlarmRecordRate"] = value; } }

        [PersistentProperty("AlarmType", DbType.Int32, DefaultValue = ServerAlarmType.None)]
        public virtual ServerAlarmType AlarmType { get { return (ServerAlarmType)this["AlarmType"]; } set { this["AlarmType"] = value; } }

        [PersistentProperty("CodecType", DbType.Int32, DefaultValue = 0)]
        public virtual int CodecType { get { return (int)this["CodecType"]; } set { this["CodecType"] = value; } }

        [PersistentProperty("TimeZoneID", DbType.Int32, DefaultValue = 0)]
        public virtual int TimeZoneID { get { return (int)this["TimeZoneID"]; } set { this["TimeZoneID"] = value; } }

        public virtual ObjectKey TimeZoneKey { get; set; }

        [PersistentProperty("VideoProtocol", DbType.Int32, DefaultValue = 0)]
        public virtual int VideoProtocol { get { return (int)this["VideoProtocol"]; } set { this["VideoProtocol"] = value; } }

        public VideoProtocolType VideoProtocolEnum { get { return (VideoProtocolType)VideoProtocol; } set { VideoProtocol = (int)value; } }
    }

    public class VideoCamera : DataServiceObject, IVideoCamera
    {
        protected int totalCameras;

        [PersistentProperty("Number", DbType.Int32, DefaultValue = 0)]
        public int Number { get { return (int)this["Number"]; } set { this["Number"] = value; } }

        [PersistentProperty("ServerID", DbType.Int32, DefaultValue = 0)]
        public virtual int ServerID { get { return (int)this["ServerID"]; } set { this["ServerID"] = value; } }

        [PersistentProperty("IPAddress", DbType.String, DefaultValue = "")]
        public virtual string IPAddress { get { return (string)this["IPAddress"]; } set { this["IPAddress"] = value; } }

        [PersistentProperty("CameraType", DbType.Int32, DefaultValue = VideoCameraType.Fixed)]
        public virtual VideoCameraType CameraType { get { return (VideoCameraType)this["CameraType"]; } set { this["CameraType"] = value; } }

        [PersistentProperty("Videoloss", DbType.Boolean, DefaultValue = false)]
        public bool Videoloss { get { return (bool)this["Videoloss"]; } set { this["Videoloss"] = value; } }

        [PersistentProperty("Recording", DbType.Boolean, DefaultValue = false)]
        public bool Recording { get { return (bool)this["Recording"]; } set { this["Recording"] = value; } }

        [PersistentProperty("VideoCameraAlarm", DbType.Int32, DefaultValue = VideoCameraAlarm.Alarmoff)]
        public VideoCameraAlarm VideoCameraAlarm { get { return (VideoCameraAlarm)this["VideoCameraAlarm"]; } set { this["VideoCameraAlarm"] = value; } }

        [PersistentProperty("CurrentPreset", DbType.Int32, DefaultValue = 0)]
        public int CurrentPreset { get { return (int)this["CurrentPreset"]; } set { this["CurrentPreset"] = value; } }

        [PersistentProperty("CurrentPattern", DbType.Int32, DefaultValue = 0)]
        public int CurrentPattern { get { return (int)this["CurrentPattern"]; } set { this["CurrentPattern"] = value; } }

        [PersistentProperty("Museum", DbType.Boolean, DefaultValue = false)]
        public virtual bool Museum { get { return (bool)this["Museum"]; } set { this["Museum"] = value; } }

        [PersistentProperty("Override", DbType.Boolean, DefaultValue = false)]
        public virtual bool Override { get { return (bool)this["Override"]; } set { this["Override"] = value; } }

        [PersistentProperty("Light", DbType.Boolean, DefaultValue = false)]
        public virtual bool Light { get { return (bool)this["Light"]; } set { this["Light"] = value; } }

        [PersistentProperty("Perimeter", DbType.Boolean, DefaultValue = false)]
        public virtual bool Perimeter { get { return (bool)this["Perimeter"]; } set { this["Perimeter"] = value; } }

        [PersistentProperty("FullScreen", DbType.Boolean, DefaultValue = false)]
        public virtual bool FullScreen { get { return (bool)this["FullScreen"]; } set { this["FullScreen"] = value; } }
    }
}
