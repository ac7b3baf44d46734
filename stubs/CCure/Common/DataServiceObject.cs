// Stand-in for the C-CURE 9000 data object layer (the host is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.Core;
using SoftwareHouse.CrossFire.Common.ObjectDefinitions;
using SoftwareHouse.CrossFire.Common.Shared;

namespace SoftwareHouse.CrossFire.Common.Core
{
    public enum ObjectState { Create, Update, Delete }

    public class ObjectKey
    {
        public ObjectKey(string typeFullName, int objectID) { TypeFullName = typeFullName; ObjectID = objectID; }
        public string TypeFullName { get; }
        public int ObjectID { get; }
        public override string ToString() { return TypeFullName + ":" + ObjectID; }
    }
}

namespace SoftwareHouse.CrossFire.Common.ObjectDefinitions
{
    public interface IObject
    {
        int ObjectID { get; }
        string Name { get; set; }
    }
}

namespace SoftwareHouse.CrossFire.Common.DataServiceLayer
{
    public interface IDataServiceObject : IDisposable
    {
        ObjectKey ObjectKey { get; }
        ObjectState State { get; }
    }

    public enum DataServiceLayerExceptionCode { ConstraintViolationException, NotNullReferenceException, ObjectNotFoundException }

    public class DataServiceException : Exception
    {
        public DataServiceException(string message, Type objectType) : base(message) { ObjectType = objectType; }
        public Type ObjectType { get; }
        public DataServiceLayerExceptionCode ReasonCode { get; set; }
        public override string ToString() { return ObjectType.Name + ": " + Message; }
    }

    /// Objects keep their values by persistent property name; unset values read as the
    /// [PersistentProperty] default of the most derived property.
    public abstract class DataServiceObject : IDataServiceObject, IObject, IDisposable
    {
        static readonly Dictionary<Type, Dictionary<string, PersistentPropertyAttribute>> Maps = new Dictionary<Type, Dictionary<string, PersistentPropertyAttribute>>();
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        internal int ParentID;
        int _objectID;
        DataServiceObject _aggregate;
        ObjectContainer _container;

        protected DataServiceObject()
        {
            Initialize(false);
        }

        protected virtual void Initialize(bool loadContainer)
        {
        }

        protected virtual void Validate()
        {
        }

        protected virtual void Validate(IDataServiceObject currentOperator)
        {
            Validate();
        }

        internal void RunValidate() { Validate(null); }

        internal int ParentObjectID { get { return _aggregate?.ObjectID ?? ParentID; } }

        internal IEnumerable<DataServiceObject> LoadedChildren { get { return _container == null ? Enumerable.Empty<DataServiceObject>() : _container.Items; } }

        internal static Dictionary<string, PersistentPropertyAttribute> PropertyMap(Type type)
        {
            lock (Maps)
            {
                Dictionary<string, PersistentPropertyAttribute> map;
                if (Maps.TryGetValue(type, out map))
                    return map;
                map = new Dictionary<string, PersistentPropertyAttribute>();
                for (var t = type; t != null; t = t.BaseType)
                    foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        var a = p.GetCustomAttribute<PersistentPropertyAttribute>(false);
                        if (a != null && !map.ContainsKey(a.Name))
                            map[a.Name] = a;
                    }
                return Maps[type] = map;
            }
        }

        // Persistent names are the names of their properties.
        internal Type PropertyType(string name)
        {
            return PropertyMap(GetType()).ContainsKey(name) ? GetType().GetProperty(name).PropertyType : typeof(string);
        }

        public object this[string name]
        {
            get
            {
                object v;
                if (Values.TryGetValue(name, out v))
                    return v;
                PersistentPropertyAttribute a;
                return PropertyMap(GetType()).TryGetValue(name, out a) ? a.DefaultValue : null;
            }
            set
            {
                Values[name] = value;
                if (State == ObjectState.Update)
                    ChangedPropertyDictionary[name] = value;
            }
        }

        public virtual int ObjectID { get { return _objectID; } }

        internal void SetObjectID(int id) { _objectID = id; }

        public ObjectKey ObjectKey { get { return _objectID == 0 ? null : new ObjectKey(GetType().FullName, _objectID); } }

        public ObjectState State { get; internal set; }

        public Dictionary<string, object> ChangedPropertyDictionary { get; } = new Dictionary<string, object>();

        public DataServiceObject Aggregate
        {
            get
            {
                if (_aggregate == null && ParentID != 0)
                    _aggregate = ClientServerConnection.Instance.FindObject(typeof(DataServiceObject), ParentID) as DataServiceObject;
                return _aggregate;
            }
            set { _aggregate = value; ParentID = value == null ? 0 : value.ObjectID; }
        }

        public ObjectContainer Container
        {
            get
            {
                if (_container == null)
                {
                    _container = new ObjectContainer(this);
                    if (_objectID != 0)
                        foreach (var child in ObjectStore.Children(_objectID))
                            _container.Add(child);
                }
                return _container;
            }
        }

        [PersistentProperty("Name", DbType.String, DefaultValue = "")]
        public virtual string Name
        {
            get { return (string)this["Name"]; }
            set { this["Name"] = value; }
        }

        [PersistentProperty("Description", DbType.String, DefaultValue = "")]
        public string Description
        {
            get { return (string)this["Description"]; }
            set { this["Description"] = value; }
        }

        [PersistentProperty("Template", DbType.Boolean, DefaultValue = false)]
        public bool Template
        {
            get { return (bool)this["Template"]; }
            set { this["Template"] = value; }
        }

        [PersistentProperty("Enabled", DbType.Boolean, DefaultValue = true)]
        public bool Enabled
        {
            get { return (bool)this["Enabled"]; }
            set { this["Enabled"] = value; }
        }

        [PersistentProperty("PartitionID", DbType.Int32, DefaultValue = 1)]
        public int PartitionID
        {
            get { return (int)this["PartitionID"]; }
            set { this["PartitionID"] = value; }
        }

        public virtual void Dispose()
        {
        }
    }

    public class ObjectContainer : IEnumerable<object>
    {
        readonly DataServiceObject _owner;
        readonly List<DataServiceObject> _items = new List<DataServiceObject>();

        internal ObjectContainer(DataServiceObject owner) { _owner = owner; }

        public int Count { get { return _items.Count; } }

        public void Add(object item)
        {
            var o = (DataServiceObject)item;
            o.Aggregate = _owner;
            _items.Add(o);
        }

        public bool Remove(object item) { return _items.Remove((DataServiceObject)item); }

        public IEnumerator<object> GetEnumerator() { return _items.Cast<object>().GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal List<DataServiceObject> Items { get { return _items; } }
    }
}
