// Stand-in for DevExpress XPO (a licensed object-relational layer that no registry serves). Its
// data store is one XML file, the stand-in for the database server: one element per object, named
// after its class; the attributes hold the persistent properties (invariant culture, dates in ISO
// 8601, binary data in Base64, a reference as the referenced object's key). A collection marked
// [Association] holds the objects whose reference of the same association points back. A Session
// saves an object at once, a UnitOfWork when its changes are committed; only the properties that
// changed are written, and the file is written after each commit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class KeyAttribute : Attribute
    {
        public KeyAttribute(bool autoGenerate)
        {
            AutoGenerate = autoGenerate;
        }

        public bool AutoGenerate { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AssociationAttribute : Attribute
    {
        public AssociationAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public abstract class PersistentBase
    {
        private readonly Dictionary<string, object> collections = new Dictionary<string, object>();

        protected PersistentBase(Session session)
        {
            Session = session ?? XpoDefault.Session;
            Session.Register(this);
        }

        public Session Session { get; }

        public void Save()
        {
            Session.Save(this);
        }

        /// <summary>Reads the stored values again; changes not yet saved are lost.</summary>
        public void Reload()
        {
            Session.Reload(this);
        }

        /// <summary>The objects of type T whose reference of the same association points to this one.</summary>
        protected XPCollection<T> GetCollection<T>(string propertyName) where T : PersistentBase
        {
            if (!collections.TryGetValue(propertyName, out object collection))
            {
                string association = GetType().GetProperty(propertyName).GetCustomAttribute<AssociationAttribute>().Name;
                PropertyInfo back = typeof(T).GetProperties().First(p => p.GetCustomAttribute<AssociationAttribute>()?.Name == association && p.PropertyType.IsInstanceOfType(this));
                collection = new XPCollection<T>(Session, o => back.GetValue(o) == this);
                collections[propertyName] = collection;
            }
            return (XPCollection<T>)collection;
        }
    }

    public abstract class XPLiteObject : PersistentBase
    {
        protected XPLiteObject(Session session) : base(session)
        {
        }
    }

    public abstract class XPObject : XPLiteObject
    {
        protected XPObject(Session session) : base(session)
        {
        }

        [Key(true)]
        public int Oid { get; set; }
    }

    public interface IDataLayer
    {
    }

    /// <summary>The XML file and the records read from it.</summary>
    internal class XmlDataLayer : IDataLayer
    {
        private readonly string path;

        public XmlDataLayer(string path)
        {
            this.path = path;
            Document = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("Daten"));
        }

        public XDocument Document { get; }

        public IEnumerable<XElement> Records(Type type)
        {
            return Document.Root.Elements(type.Name);
        }

        public void Write()
        {
            Document.Save(path);
        }
    }

    /// <summary>Key and persistent properties of a persistent class.</summary>
    internal class ClassInfo
    {
        private static readonly Dictionary<Type, ClassInfo> known = new Dictionary<Type, ClassInfo>();

        private ClassInfo(Type type)
        {
            Properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                .ToList();
            Key = Properties.First(p => p.GetCustomAttribute<KeyAttribute>() != null);
            AutoKey = Key.GetCustomAttribute<KeyAttribute>().AutoGenerate;
        }

        public List<PropertyInfo> Properties { get; }
        public PropertyInfo Key { get; }
        public bool AutoKey { get; }

        public static ClassInfo Get(Type type)
        {
            if (!known.TryGetValue(type, out ClassInfo info)) known[type] = info = new ClassInfo(type);
            return info;
        }
    }

    public class Session : IDisposable
    {
        private readonly XmlDataLayer dataLayer;
        private readonly Dictionary<PersistentBase, XElement> records = new Dictionary<PersistentBase, XElement>();
        private readonly Dictionary<XElement, PersistentBase> objects = new Dictionary<XElement, PersistentBase>();
        private readonly Dictionary<PersistentBase, Dictionary<string, string>> stored = new Dictionary<PersistentBase, Dictionary<string, string>>();
        private readonly HashSet<PersistentBase> filling = new HashSet<PersistentBase>();

        public Session() : this(XpoDefault.DataLayer)
        {
        }

        public Session(IDataLayer dataLayer)
        {
            this.dataLayer = (XmlDataLayer)dataLayer ?? throw new InvalidOperationException("Es ist keine Datenbankverbindung geöffnet (XpoDefault.DataLayer).");
        }

        internal void Register(PersistentBase obj)
        {
            records[obj] = null;
        }

        public T GetObjectByKey<T>(object key)
        {
            return (T)GetObjectByKey(typeof(T), key);
        }

        public object GetObjectByKey(Type type, object key)
        {
            string text = ToText(key);
            string name = ClassInfo.Get(type).Key.Name;
            XElement record = dataLayer.Records(type).FirstOrDefault(r => (string)r.Attribute(name) == text);
            return record == null ? null : Materialize(type, record);
        }

        internal List<PersistentBase> GetObjects(Type type)
        {
            // Only records named exactly after the given class are read, so objects of derived
            // classes are left out, whereas XPO's collections and queries over a base class also
            // return objects of derived classes.
            return dataLayer.Records(type).ToList().Select(r => Materialize(type, r)).ToList();
        }

        /// <summary>The object of a record; one this session holds unchanged takes the stored values again.</summary>
        private PersistentBase Materialize(Type type, XElement record)
        {
            if (objects.TryGetValue(record, out PersistentBase obj))
            {
                if (!filling.Contains(obj) && !IsModified(obj)) Fill(obj, record);
                return obj;
            }
            obj = (PersistentBase)Activator.CreateInstance(type, this);
            records[obj] = record;
            objects[record] = obj;
            Fill(obj, record);
            return obj;
        }

        private void Fill(PersistentBase obj, XElement record)
        {
            filling.Add(obj);
            try
            {
                foreach (PropertyInfo p in ClassInfo.Get(obj.GetType()).Properties)
                    p.SetValue(obj, FromText((string)record.Attribute(p.Name), p.PropertyType));
                stored[obj] = Values(obj);
            }
            finally
            {
                filling.Remove(obj);
            }
        }

        private bool IsModified(PersistentBase obj)
        {
            var now = Values(obj);
            return stored[obj].Any(v => now[v.Key] != v.Value);
        }

        internal void Reload(PersistentBase obj)
        {
            if (records.TryGetValue(obj, out XElement record) && record != null) Fill(obj, record);
        }

        internal virtual void Save(PersistentBase obj)
        {
            Commit(new[] { obj });
        }

        /// <summary>Writes new objects and changed properties to the data store and the file.</summary>
        internal void Commit(IEnumerable<PersistentBase> toCommit)
        {
            var list = toCommit.ToList();
            foreach (var obj in list.Where(o => records[o] == null))
            {
                var info = ClassInfo.Get(obj.GetType());
                if (info.AutoKey && Convert.ToInt32(info.Key.GetValue(obj)) == 0)
                    info.Key.SetValue(obj, dataLayer.Records(obj.GetType()).Select(r => (int?)r.Attribute(info.Key.Name) ?? 0).DefaultIfEmpty(0).Max() + 1);
            }
            bool changed = false;
            foreach (var obj in list)
            {
                var values = Values(obj);
                XElement record = records[obj];
                stored.TryGetValue(obj, out Dictionary<string, string> before);
                if (record == null)
                {
                    record = new XElement(obj.GetType().Name);
                    dataLayer.Document.Root.Add(record);
                    records[obj] = record;
                    objects[record] = obj;
                }
                foreach (var value in values.Where(v => before == null || before[v.Key] != v.Value))
                {
                    record.SetAttributeValue(value.Key, value.Value);
                    changed = true;
                }
                stored[obj] = values;
            }
            if (changed) dataLayer.Write();
        }

        internal IEnumerable<PersistentBase> Objects => records.Keys.ToList();

        private static Dictionary<string, string> Values(PersistentBase obj)
        {
            return ClassInfo.Get(obj.GetType()).Properties.ToDictionary(p => p.Name, p => ToText(p.GetValue(obj)));
        }

        /// <summary>The stored text of a value; a default value is not stored.</summary>
        private static string ToText(object value)
        {
            switch (value)
            {
                case null: return null;
                case PersistentBase reference: return ToText(ClassInfo.Get(reference.GetType()).Key.GetValue(reference));
                case string text: return text;
                case DateTime date: return date == DateTime.MinValue ? null : date.ToString("s", CultureInfo.InvariantCulture);
                case byte[] bytes: return Convert.ToBase64String(bytes);
                case bool flag: return flag ? "true" : null;
            }
            if (value.Equals(Activator.CreateInstance(value.GetType()))) return null;
            return value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        private object FromText(string text, Type type)
        {
            if (text == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(PersistentBase).IsAssignableFrom(type)) return GetObjectByKey(type, text);
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Guid)) return Guid.Parse(text);
            if (type == typeof(byte[])) return Convert.FromBase64String(text);
            if (type == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Disposing does nothing in this stub, so the session keeps its cached objects and
        /// records, unlike XPO, where disposing a session releases them.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class UnitOfWork : Session
    {
        public UnitOfWork()
        {
        }

        public UnitOfWork(IDataLayer dataLayer) : base(dataLayer)
        {
        }

        /// <summary>Saving waits for CommitChanges.</summary>
        internal override void Save(PersistentBase obj)
        {
        }

        public void CommitChanges()
        {
            Commit(Objects);
        }
    }

    public static class XpoDefault
    {
        private static Session session;

        public static IDataLayer DataLayer { get; set; }

        public static Session Session
        {
            get { return session ?? (session = new Session()); }
            set { session = value; }
        }

        /// <summary>
        /// A data layer for "XpoProvider=XmlDataSet;Data Source=file"; a relative file name is
        /// taken from the application's folder.
        /// </summary>
        public static IDataLayer GetDataLayer(string connectionString)
        {
            var builder = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = connectionString };
            string file = Convert.ToString(builder["Data Source"]);
            return new XmlDataLayer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file));
        }
    }

    public abstract class XPBaseCollection : IEnumerable, IDisposable
    {
        private CriteriaOperator criteria;

        public CriteriaOperator Criteria
        {
            get { return criteria; }
            set { criteria = value; IsLoaded = false; }
        }

        /// <summary>Applied to the loaded objects, not to the data store.</summary>
        public CriteriaOperator Filter { get; set; }

        protected bool IsLoaded { get; set; }

        public abstract int Count { get; }

        public void Load()
        {
            if (!IsLoaded) Reload();
        }

        public abstract void Reload();

        protected abstract IEnumerator GetItems();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetItems();
        }

        public void Dispose()
        {
        }
    }

    public class XPCollection<T> : XPBaseCollection, IEnumerable<T>
    {
        private readonly Session session;
        private readonly Func<T, bool> scope;
        private List<T> items = new List<T>();

        public XPCollection() : this(XpoDefault.Session)
        {
        }

        public XPCollection(Session session) : this(session, null)
        {
        }

        internal XPCollection(Session session, Func<T, bool> scope)
        {
            this.session = session;
            this.scope = scope;
        }

        public override int Count => View().Count;

        public T this[int index] => View()[index];

        public void Add(T item)
        {
            Load();
            // Adding only appends the item to the loaded list and does not set the item's back
            // reference, unlike XPO, where adding to an association collection sets that
            // reference; here, the item stays in an association collection after its next Reload
            // only if its reference already points to the owner.
            items.Add(item);
        }

        public override void Reload()
        {
            items = session.GetObjects(typeof(T)).Cast<T>()
                .Where(o => (scope == null || scope(o)) && (Criteria == null || Criteria.Fit(o))).ToList();
            IsLoaded = true;
        }

        private List<T> View()
        {
            Load();
            return Filter == null ? items : items.Where(o => Filter.Fit(o)).ToList();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return View().GetEnumerator();
        }

        protected override IEnumerator GetItems()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The designer's untyped collection component; the program reads nothing from it.</summary>
    public class XPCollection : Component, ISupportInitialize
    {
        public XPCollection(IContainer container)
        {
            container?.Add(this);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>LINQ over the stored objects of one class, read anew at each enumeration.</summary>
    public class XPQuery<T> : IOrderedQueryable<T>
    {
        private readonly IQueryable<T> query;

        public XPQuery(Session session)
        {
            query = new StoredObjects(session).AsQueryable();
        }

        public Type ElementType => query.ElementType;
        public Expression Expression => query.Expression;
        public IQueryProvider Provider => query.Provider;

        public IEnumerator<T> GetEnumerator()
        {
            return query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private class StoredObjects : IEnumerable<T>
        {
            private readonly Session session;

            public StoredObjects(Session session)
            {
                this.session = session;
            }

            public IEnumerator<T> GetEnumerator()
            {
                return session.GetObjects(typeof(T)).Cast<T>().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
