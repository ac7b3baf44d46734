// Stand-in for the C-CURE 9000 client/server connection and its object store (the host is not available here).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;
using SoftwareHouse.CrossFire.Common.Core;
using SoftwareHouse.CrossFire.Common.Shared.Exceptions;
using SoftwareHouse.CrossFire.Common.Shared.Utilities;

namespace SoftwareHouse.CrossFire.Common.Shared.Exceptions
{
    public class ObjectNotFoundException : DataServiceException
    {
        public ObjectNotFoundException(ObjectKey key) : base("Object not found: " + key, typeof(DataServiceObject))
        {
            ReasonCode = DataServiceLayerExceptionCode.ObjectNotFoundException;
        }
    }
}

namespace SoftwareHouse.CrossFire.Common.Shared.Utilities
{
    public static class FilterExpression
    {
        // Puts each value in place of the next '?' as a DataTable expression literal.
        public static string Bind(string filter, object[] values)
        {
            var parts = filter.Split('?');
            var text = parts[0];
            for (int i = 1; i < parts.Length; i++)
            {
                var v = values[i - 1];
                text += (v is string ? "'" + ((string)v).Replace("'", "''") + "'" : Convert.ToString(Value(v), CultureInfo.InvariantCulture)) + parts[i];
            }
            return text;
        }

        public static object Value(object v) { return v is Enum ? Convert.ToInt32(v) : v; }
    }
}

namespace SoftwareHouse.CrossFire.Common.ClientInterfaceLayer
{
    public class ServerResult
    {
        public Exception Exception { get; set; }
        public object Fault { get; set; }
    }

    public partial class ClientServerConnection
    {
        public static ClientServerConnection Instance { get; } = new ClientServerConnection();

        public object FindObject(Type type, int objectID)
        {
            var o = ObjectStore.Load().FirstOrDefault(x => x.ObjectID == objectID);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }

        public object FindObject(Type type, string filter, params object[] values)
        {
            return FindObject(type, filter, values, false);
        }

        public object FindObject(Type type, string filter, object[] values, bool includeTemplates)
        {
            return ((DataServiceCollection)FindCollection(type, filter, values)).FirstOrDefault();
        }

        public object FindCoreDSO(string typeFullName, string filter, object[] values, bool includeTemplates)
        {
            var all = ObjectStore.Load().Where(o => IsOfType(o.GetType(), typeFullName));
            return new DataServiceCollection(all).Find(filter, values).FirstOrDefault();
        }

        public object FindCollection(Type type, string filter, object[] values)
        {
            var all = new DataServiceCollection(ObjectStore.Load().Where(type.IsInstanceOfType));
            return filter == null ? all : new DataServiceCollection(all.Find(filter, values));
        }

        static bool IsOfType(Type t, string fullName)
        {
            if (t.GetInterfaces().Any(i => i.FullName == fullName))
                return true;
            for (; t != null; t = t.BaseType)
                if (t.FullName == fullName)
                    return true;
            return false;
        }

        // Runs the object's own validation (Create for a new object, Update with the changed
        // property names for a saved one), stores it and the objects in its container.
        public ServerResult PersistObject(object dataObject, object context = null)
        {
            try
            {
                ObjectStore.Persist((DataServiceObject)dataObject);
                return new ServerResult();
            }
            catch (Exception ex)
            {
                return new ServerResult { Exception = ex };
            }
        }

        public ServerResult UpdateObject(ObjectKey key, string[] propertyNames, object[] propertyValues)
        {
            var o = key == null ? null : FindObject(typeof(DataServiceObject), key.ObjectID) as DataServiceObject;
            if (o == null)
                return new ServerResult { Exception = new ObjectNotFoundException(key) };
            for (int i = 0; i < propertyNames.Length; i++)
                o[propertyNames[i]] = propertyValues[i];
            return PersistObject(o);
        }
    }

    public class DataServiceCollection : List<object>
    {
        public DataServiceCollection(IEnumerable<object> items) : base(items) { }

        // The filter is a DataTable expression over the objects' persistent properties and ObjectID;
        // each '?' takes the next value.
        public object[] Find(string filter, params object[] values)
        {
            if (Count == 0)
                return new object[0];
            var table = new DataTable { Locale = CultureInfo.InvariantCulture };
            table.Columns.Add("ObjectID", typeof(int));
            table.Columns.Add("#", typeof(int));
            var objects = this.Cast<DataServiceObject>().ToList();
            foreach (var o in objects)
                foreach (var name in DataServiceObject.PropertyMap(o.GetType()).Keys)
                    if (!table.Columns.Contains(name))
                        table.Columns.Add(name, ColumnType(o.PropertyType(name)));
            for (int i = 0; i < objects.Count; i++)
            {
                var row = table.NewRow();
                row["ObjectID"] = objects[i].ObjectID;
                row["#"] = i;
                foreach (var name in DataServiceObject.PropertyMap(objects[i].GetType()).Keys)
                    row[name] = FilterExpression.Value(objects[i][name]) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table.Select(FilterExpression.Bind(filter, values)).Select(r => (object)objects[(int)r["#"]]).ToArray();
        }

        static Type ColumnType(Type t) { return t.IsEnum ? typeof(int) : t; }
    }

    // All objects live in one XML file in the folder that CCURE_DATA names, shared by every process.
    internal static class ObjectStore
    {
        public static string Folder
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("CCURE_DATA") ?? Path.Combine(Path.GetTempPath(), "ccure");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        static string FilePath { get { return Path.Combine(Folder, "objects.xml"); } }

        static T WithFile<T>(bool write, Func<XDocument, T> action)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (var fs = new FileStream(FilePath, FileMode.OpenOrCreate, write ? FileAccess.ReadWrite : FileAccess.Read, write ? FileShare.None : FileShare.Read))
                    {
                        var doc = fs.Length == 0 ? new XDocument(new XElement("objects", new XAttribute("next", 1))) : XDocument.Load(fs);
                        var result = action(doc);
                        if (write)
                        {
                            fs.SetLength(0);
                            doc.Save(fs);
                        }
                        return result;
                    }
                }
                catch (IOException) when (attempt < 100)
                {
                    Thread.Sleep(50);
                }
            }
        }

        public static List<DataServiceObject> Load()
        {
            return WithFile(false, doc => doc.Root.Elements("o").Select(Materialize).Where(o => o != null).ToList());
        }

        public static IEnumerable<DataServiceObject> Children(int parentID)
        {
            return Load().Where(o => o.ParentID == parentID);
        }

        static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

        // A type not loaded yet is looked for again next time.
        static Type TypeOf(string fullName)
        {
            lock (Types)
            {
                Type type;
                if (!Types.TryGetValue(fullName, out type))
                {
                    type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
                    if (type != null)
                        Types[fullName] = type;
                }
                return type;
            }
        }

        static DataServiceObject Materialize(XElement e)
        {
            var type = TypeOf((string)e.Attribute("t"));
            if (type == null)
                return null;
            var o = (DataServiceObject)Activator.CreateInstance(type, true);
            foreach (var p in e.Elements("p"))
            {
                var name = (string)p.Attribute("n");
                var t = o.PropertyType(name);
                o.Values[name] = t.IsEnum ? Enum.Parse(t, p.Value) : Convert.ChangeType(p.Value, t, CultureInfo.InvariantCulture);
            }
            o.SetObjectID((int)e.Attribute("id"));
            o.ParentID = (int)e.Attribute("parent");
            o.State = ObjectState.Update;
            return o;
        }

        public static void Persist(DataServiceObject o)
        {
            o.RunValidate();
            WithFile(true, doc =>
            {
                if (o.ObjectID == 0)
                {
                    var next = (int)doc.Root.Attribute("next");
                    doc.Root.SetAttributeValue("next", next + 1);
                    o.SetObjectID(next);
                }
                doc.Root.Elements("o").Where(x => (int)x.Attribute("id") == o.ObjectID).Remove();
                var stored = DataServiceObject.PropertyMap(o.GetType()).Keys.Where(n => o.Values.ContainsKey(n) && o.Values[n] != null);
                doc.Root.Add(new XElement("o", new XAttribute("t", o.GetType().FullName), new XAttribute("id", o.ObjectID), new XAttribute("parent", o.ParentObjectID),
                    stored.Select(n => new XElement("p", new XAttribute("n", n), Convert.ToString(o.Values[n], CultureInfo.InvariantCulture)))));
                return 0;
            });
            o.State = ObjectState.Update;
            o.ChangedPropertyDictionary.Clear();
            foreach (var child in o.LoadedChildren.ToList())
                Persist(child);
        }

        public static void Delete(int objectID)
        {
            foreach (var child in Children(objectID))
                Delete(child.ObjectID);
            WithFile(true, doc => { doc.Root.Elements("o").Where(x => (int)x.Attribute("id") == objectID).Remove(); return 0; });
        }
    }
}
