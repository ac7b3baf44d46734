// Stand-in for the C-CURE 9000 system variable, action and schedule objects (the host is not available here).
using System;
using System.Data;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;
using SoftwareHouse.CrossFire.Common.ObjectDefinitions;
using SoftwareHouse.CrossFire.Common.Shared;

namespace SoftwareHouse.CrossFire.Common.Objects
{
    public class SystemVariables : DataServiceObject
    {
        [PersistentProperty("BoolValue", DbType.Boolean, DefaultValue = false)]
        public bool BoolValue { get { return (bool)this["BoolValue"]; } set { this["BoolValue"] = value; } }
    }

    // An action held in a camera's container: the camera property it sets and the schedule it runs under.
    public class ActionItem : DataServiceObject, IActionItem
    {
        [PersistentProperty("PropertyName", DbType.String, DefaultValue = "")]
        public string PropertyName { get { return (string)this["PropertyName"]; } set { this["PropertyName"] = value; } }

        [PersistentProperty("PropertyValue", DbType.String, DefaultValue = "")]
        public string PropertyValue { get { return (string)this["PropertyValue"]; } set { this["PropertyValue"] = value; } }

        [PersistentProperty("ScheduleID", DbType.Int32, DefaultValue = 0)]
        public int ScheduleID { get { return (int)this["ScheduleID"]; } set { this["ScheduleID"] = value; } }
    }

    // A daily schedule, active from StartSeconds to EndSeconds (seconds of the local day).
    public class ScheduleItem : DataServiceObject, IScheduleItem
    {
        [PersistentProperty("StartSeconds", DbType.Int32, DefaultValue = 0)]
        public int StartSeconds { get { return (int)this["StartSeconds"]; } set { this["StartSeconds"] = value; } }

        [PersistentProperty("EndSeconds", DbType.Int32, DefaultValue = 86400)]
        public int EndSeconds { get { return (int)this["EndSeconds"]; } set { this["EndSeconds"] = value; } }

        public bool Active
        {
            get
            {
                var now = DateTime.Now.TimeOfDay.TotalSeconds;
                return Enabled && now >= StartSeconds && now < EndSeconds;
            }
        }
    }
}

namespace SoftwareHouse.CrossFire.Common.ObjectDefinitions
{
    public interface IActionItem : IObject
    {
        string PropertyName { get; }
        string PropertyValue { get; }
        int ScheduleID { get; }
    }

    public interface IScheduleItem : IObject
    {
        bool Active { get; }
    }
}
