// Stand-in for the C-CURE 9000 object attributes and validation helper (the host is not available here).
using System;
using System.Data;

namespace SoftwareHouse.CrossFire.Common.Shared
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PersistentPropertyAttribute : Attribute
    {
        public PersistentPropertyAttribute(string name, DbType dbType) { Name = name; DbType = dbType; }
        public string Name { get; }
        public DbType DbType { get; }
        public int Size { get; set; }
        public bool Nullable { get; set; }
        public bool IsIndex { get; set; }
        public object DefaultValue { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PersistentClassAttribute : Attribute
    {
        public PersistentClassAttribute(string tableName, bool isAbstract) { TableName = tableName; }
        public string TableName { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ClassDescriptionAttribute : Attribute
    {
        public ClassDescriptionAttribute(Type resourceType, string resourceName) { }
    }

    public enum UserSelectableParams { None, Read, ReadWrite }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class UserSelectableAttribute : Attribute
    {
        public UserSelectableAttribute(UserSelectableParams access) { Access = access; }
        public UserSelectableParams Access { get; }
    }

    public enum NoAuditDetailAttributeOptions { ExcludeAuditing }

    [AttributeUsage(AttributeTargets.Property)]
    public class NoAuditDetailAttribute : Attribute
    {
        public NoAuditDetailAttribute(NoAuditDetailAttributeOptions options) { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ToolTipTextAttribute : Attribute
    {
        public ToolTipTextAttribute(Type resourceType, string resourceName) { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ControlIntegerRangeValidationAttribute : Attribute
    {
        public ControlIntegerRangeValidationAttribute(long min, long max) { Min = min; Max = max; }
        public long Min { get; }
        public long Max { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class UserInterfacePropertyAttribute : Attribute
    {
        public string ControlType { get; set; }
        public bool QuickSearch { get; set; }
    }

    public static class AppServerValidationHelper
    {
        // This stand-in has a single application server, so every object is local to it.
        public static void ValidateLocalOnlyObject(object dataObject)
        {
        }
    }
}
