// Stand-in for the maker's platform (Welririx.Core.Business): business components mapped to tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	/// <summary>What a business component offers to the platform.</summary>
	public interface IComponent
	{
		object PrimaryKey { get; set; }
		bool IsLoaded { get; }
		bool ProcessCollectionsRecursively { get; set; }
		Result LoadByKey();
		Result Load(DBOperativeCollection ops);
		Result Add();
		Result Update();
		Result Delete();
		Result Clear();
		Result BeginTransaction();
		Result CommitTransaction();
		Result RollBackTransaction();
	}

	/// <summary>What a collection of business components offers to the platform.</summary>
	public interface IComponentCollection : IEnumerable
	{
		int Count { get; }
		Result Load();
		Result Load(DBOperativeCollection ops);
		Result Load(DBOperativeCollection tables, DBOperativeCollection where);
		Result Load(DBOperativeCollection tables, DBOperativeCollection where, DBOperativeCollection orderBy);
		Result Add(object component);
		Result Clear();
		Type ItemType { get; }
	}

	/// <summary>The kinds of mapped members.</summary>
	public enum FieldKind { Value, Reference, Collection }

	/// <summary>One mapped member of a component.</summary>
	public class FieldMap
	{
		public string Name;
		public string Column;
		public Type Type;
		public FieldKind Kind;
		/// <summary>For a collection: the column of the child table that holds this component's key.</summary>
		public string ChildColumn;
	}

	/// <summary>
	/// How a component type maps to its table: its common name (the first segment of a path such as
	/// "Review.ReviewType.Code"), key, ID, plain columns, references (a column holding the other
	/// component's key) and child collections.
	/// </summary>
	public class EntityMap
	{
		private static readonly Dictionary<string, EntityMap> s_ByName = new Dictionary<string, EntityMap>(StringComparer.OrdinalIgnoreCase);
		private static readonly Dictionary<Type, EntityMap> s_ByType = new Dictionary<Type, EntityMap>();
		private static bool s_Scanned;
		private static readonly object s_ScanLock = new object();

		public string Name { get; private set; }
		public string Table { get; private set; }
		public Type Type { get; private set; }
		public FieldMap KeyField { get; private set; }
		public string IdProperty { get; private set; }
		public readonly Dictionary<string, FieldMap> Fields = new Dictionary<string, FieldMap>(StringComparer.OrdinalIgnoreCase);

		public EntityMap(Type type, string name, string table)
		{
			Type = type; Name = name; Table = table;
			lock (s_ByName) { s_ByName[name] = this; s_ByType[type] = this; }
		}

		public EntityMap Key<T>(string name, string column)
		{
			KeyField = Field<T>(name, column).Fields[name];
			return this;
		}

		public EntityMap Field<T>(string name, string column)
		{
			Fields[name] = new FieldMap { Name = name, Column = column, Type = typeof(T), Kind = FieldKind.Value };
			return this;
		}

		public EntityMap Id(string name) { IdProperty = name; return this; }

		public EntityMap Ref<T>(string name, string column)
		{
			Fields[name] = new FieldMap { Name = name, Column = column, Type = typeof(T), Kind = FieldKind.Reference };
			return this;
		}

		public EntityMap Children<T>(string name, string childColumn)
		{
			Fields[name] = new FieldMap { Name = name, Type = typeof(T), Kind = FieldKind.Collection, ChildColumn = childColumn };
			return this;
		}

		/// <summary>Runs the static constructors of every component so that all maps are known.</summary>
		private static void Scan()
		{
			lock (s_ScanLock)
			{
				if (s_Scanned) return;
				foreach (Type t in typeof(EntityMap).Assembly.GetTypes())
				{
					if (typeof(BusinessComponent).IsAssignableFrom(t) && !t.IsAbstract)
					{
						System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					}
				}
				s_Scanned = true;
			}
		}

		public static EntityMap ForName(string name)
		{
			Scan();
			EntityMap map;
			return s_ByName.TryGetValue(name, out map) ? map : null;
		}

		public static EntityMap ForTable(string table)
		{
			Scan();
			return s_ByName.Values.FirstOrDefault(m => string.Equals(m.Table, table, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The map of a component type, or of the component type that implements an interface.</summary>
		public static EntityMap For(Type type)
		{
			Scan();
			EntityMap map;
			if (s_ByType.TryGetValue(type, out map)) return map;
			return s_ByType.Values.FirstOrDefault(m => type.IsAssignableFrom(m.Type));
		}

		private static FieldMap FieldAt(EntityMap map, string path)
		{
			string[] segs = path.Split('.');
			FieldMap f = null;
			for (int i = string.Equals(segs[0], map.Name, StringComparison.OrdinalIgnoreCase) ? 1 : 0; i < segs.Length; i++)
			{
				if (map == null || !map.Fields.TryGetValue(segs[i], out f)) return null;
				map = f.Kind == FieldKind.Value ? null : For(f.Kind == FieldKind.Reference ? f.Type : ItemTypeOf(f.Type));
			}
			return f;
		}

		/// <summary>The type of the member a path ends at (a reference's key type for a reference).</summary>
		public Type TypeAt(string path)
		{
			FieldMap f = FieldAt(this, path);
			if (f == null) return typeof(string);
			return f.Kind == FieldKind.Reference ? For(f.Type).KeyField.Type : f.Type;
		}

		/// <summary>True when a path ends at a reference or at a reference's key.</summary>
		public bool IsReferencePath(string path)
		{
			FieldMap f = FieldAt(this, path);
			if (f == null) return false;
			if (f.Kind == FieldKind.Reference) return true;
			int dot = path.LastIndexOf('.');
			FieldMap owner = dot < 0 ? null : FieldAt(this, path.Substring(0, dot));
			return owner != null && owner.Kind == FieldKind.Reference && For(owner.Type).KeyField == f;
		}

		/// <summary>The item type of a collection type.</summary>
		public static Type ItemTypeOf(Type collectionType)
		{
			for (Type t = collectionType; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ComponentCollection<>)) return t.GetGenericArguments()[0];
			}
			return null;
		}
	}

	/// <summary>
	/// A business component: the values of one row of its table, its references (loaded when first
	/// read) and its child collections. Reading or writing a member of a component whose key is set
	/// loads it first, so that an update keeps the columns that were not changed.
	/// </summary>
	[Serializable]
	public abstract class BusinessComponent : IComponent
	{
		private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		private readonly Dictionary<string, object> m_Children = new Dictionary<string, object>();
		private bool m_Loading;
		/// <summary>A member of the loaded component was given another value since it was read or stored.</summary>
		private bool m_Changed;

		public IAccessUser User { get; set; }
		public bool IsLoaded { get; private set; }
		public bool ProcessCollectionsRecursively { get; set; }
		public EntityMap Map { get { return EntityMap.For(GetType()); } }

		public object PrimaryKey
		{
			get { return Get<object>(Map.KeyField.Name); }
			set { SetKey(Db.FromDb(value, Map.KeyField.Type)); }
		}

		/// <summary>True when the key names a record: a number above 1, or a code that is not blank.</summary>
		public bool HasKey
		{
			get
			{
				object key;
				m_Values.TryGetValue(Map.KeyField.Name, out key);
				if (key is string) return ((string)key).Trim().Length > 0;
				return key != null && Convert.ToInt64(key) > 1;
			}
		}

		private void SetKey(object key)
		{
			object old;
			m_Values.TryGetValue(Map.KeyField.Name, out old);
			if (IsLoaded && Equals(old, key)) return;
			m_Values.Clear();
			m_Children.Clear();
			IsLoaded = m_Changed = false;
			m_Values[Map.KeyField.Name] = key;
		}

		private void EnsureLoaded(string name)
		{
			if (!IsLoaded && !m_Loading && HasKey && !string.Equals(name, Map.KeyField.Name, StringComparison.OrdinalIgnoreCase))
			{
				LoadByKey();
			}
		}

		protected T Get<T>(string name)
		{
			EnsureLoaded(name);
			object value;
			if (m_Values.TryGetValue(name, out value) && value != null) return (T)value;
			if (typeof(T) == typeof(object)) return (T)Db.FromDb(null, Map.Fields[name].Type);
			return (T)Db.FromDb(null, typeof(T));
		}

		protected void Set(string name, object value)
		{
			if (string.Equals(name, Map.KeyField.Name, StringComparison.OrdinalIgnoreCase)) { SetKey(value); return; }
			EnsureLoaded(name);
			object old;
			if (IsLoaded && !(m_Values.TryGetValue(name, out old) && Equals(old, value))) m_Changed = true;
			m_Values[name] = value;
		}

		protected T Ref<T>(string name) where T : BusinessComponent, new()
		{
			EnsureLoaded(name);
			object child;
			if (!m_Children.TryGetValue(name, out child) || child == null)
			{
				T created = new T();
				created.User = User;
				m_Children[name] = child = created;
			}
			return (T)child;
		}

		protected void SetRef(string name, object component)
		{
			EnsureLoaded(name);
			m_Children[name] = component;
		}

		protected T Children<T>(string name) where T : ComponentCollectionBase, new()
		{
			object child;
			if (!m_Children.TryGetValue(name, out child))
			{
				T created = new T();
				created.User = User;
				m_Children[name] = child = created;
			}
			T coll = (T)child;
			coll.ParentKey = HasKey ? Converter.CastToInt(m_Values[Map.KeyField.Name]) : 0;
			coll.ParentColumn = Map.Fields[name].ChildColumn;
			return coll;
		}

		/// <summary>Takes the values of a row of the component's table.</summary>
		public void Fill(DataRow row)
		{
			m_Values.Clear();
			m_Children.Clear();
			foreach (FieldMap f in Map.Fields.Values)
			{
				if (f.Kind == FieldKind.Value)
				{
					m_Values[f.Name] = Db.FromDb(row[f.Column], f.Type);
				}
				else if (f.Kind == FieldKind.Reference)
				{
					BusinessComponent child = (BusinessComponent)Activator.CreateInstance(f.Type);
					child.User = User;
					child.m_Values[child.Map.KeyField.Name] = Db.FromDb(row[f.Column], child.Map.KeyField.Type);
					m_Children[f.Name] = child;
				}
			}
			IsLoaded = true;
			m_Changed = false;
		}

		/// <summary>Fills the component from the first row of a query; a miss leaves it not loaded.</summary>
		private Result LoadFirst(string sql, List<object> args)
		{
			m_Loading = true;
			try
			{
				return Db.Guard(() =>
				{
					DataTable t = Db.Query(sql + " LIMIT 1", args);
					IsLoaded = m_Changed = false;
					if (t.Rows.Count == 0) return Result.NoDataFound;
					Fill(t.Rows[0]);
					return Result.Success;
				});
			}
			finally
			{
				m_Loading = false;
			}
		}

		private Result LoadWhere(string where, List<object> args)
		{
			return LoadFirst("SELECT * FROM " + Map.Table + " WHERE " + where, args);
		}

		public virtual Result LoadByKey()
		{
			object key;
			m_Values.TryGetValue(Map.KeyField.Name, out key);
			return LoadWhere(Map.KeyField.Column + " = @p0", new List<object> { key });
		}

		/// <summary>Loads the component by its ID (such as an application number).</summary>
		public virtual Result LoadByID()
		{
			object id;
			m_Values.TryGetValue(Map.IdProperty, out id);
			return LoadWhere(Map.Fields[Map.IdProperty].Column + " = @p0", new List<object> { id });
		}

		/// <summary>
		/// Makes the component the one with the ID that was set (as when a page's box names a record
		/// by its code): loaded when it exists, else empty but for the ID.
		/// </summary>
		public void ResolveID()
		{
			object id;
			m_Values.TryGetValue(Map.IdProperty, out id);
			Clear();
			m_Values[Map.IdProperty] = id;
			if (Converter.CastToString(id).Trim().Length > 0 && LoadByID().IsNoDataFound)
			{
				Clear();
				m_Values[Map.IdProperty] = id;
			}
		}

		/// <summary>Loads the first component that meets the conditions.</summary>
		public virtual Result Load(DBOperativeCollection ops)
		{
			QueryBuilder q = new QueryBuilder(Map);
			string where = q.Where(ops);
			return LoadFirst(q.SelectRows(where, null), q.Args);
		}

		/// <summary>The columns and values to store: blank codes of references are stored as a space.</summary>
		private List<KeyValuePair<string, object>> ColumnValues(bool withKey)
		{
			List<KeyValuePair<string, object>> cols = new List<KeyValuePair<string, object>>();
			foreach (FieldMap f in Map.Fields.Values)
			{
				if (f == Map.KeyField && !withKey) continue;
				if (f.Kind == FieldKind.Value)
				{
					object v;
					m_Values.TryGetValue(f.Name, out v);
					cols.Add(new KeyValuePair<string, object>(f.Column, v));
				}
				else if (f.Kind == FieldKind.Reference)
				{
					object child;
					m_Children.TryGetValue(f.Name, out child);
					object key = child == null ? null : ((BusinessComponent)child).PeekKey();
					if (key == null || key is string && ((string)key).Trim().Length == 0)
					{
						key = EntityMap.For(f.Type).KeyField.Type == typeof(string) ? (object)" " : null;
					}
					cols.Add(new KeyValuePair<string, object>(f.Column, key));
				}
			}
			return cols;
		}

		private object PeekKey()
		{
			object key;
			m_Values.TryGetValue(Map.KeyField.Name, out key);
			return key;
		}

		public virtual Result Add()
		{
			return Db.Guard(() =>
			{
				bool generated = Map.KeyField.Type == typeof(int) && !HasKey;
				List<KeyValuePair<string, object>> cols = ColumnValues(!generated);
				string sql = "INSERT INTO " + Map.Table + " (" + string.Join(", ", cols.Select(c => c.Key)) + ") VALUES (" +
					string.Join(", ", cols.Select((c, i) => "@p" + i)) + ")";
				long id = Db.Insert(sql, cols.Select(c => c.Value).ToList());
				if (generated) m_Values[Map.KeyField.Name] = (int)id;
				IsLoaded = true;
				return Result.Success;
			});
		}

		/// <summary>Stores the component, and the components it refers to whose members were changed
		/// through it (a page's boxes bound to a path such as UseApplication.Location).</summary>
		public virtual Result Update()
		{
			Result result = Db.Guard(() =>
			{
				List<KeyValuePair<string, object>> cols = ColumnValues(false);
				List<object> args = cols.Select(c => c.Value).ToList();
				args.Add(PeekKey());
				string sql = "UPDATE " + Map.Table + " SET " + string.Join(", ", cols.Select((c, i) => c.Key + " = @p" + i)) +
					" WHERE " + Map.KeyField.Column + " = @p" + cols.Count;
				m_Changed = false;
				return Db.Execute(sql, args) == 0 ? Result.NoDataFound : Result.Success;
			});
			foreach (BusinessComponent changed in m_Children.Values.OfType<BusinessComponent>().Where(c => c.m_Changed).ToList())
			{
				result += changed.Update();
			}
			return result;
		}

		public virtual Result Delete()
		{
			return Db.Guard(() =>
			{
				Db.Execute("DELETE FROM " + Map.Table + " WHERE " + Map.KeyField.Column + " = @p0", new List<object> { PeekKey() });
				return Result.Success;
			});
		}

		public virtual Result Clear()
		{
			m_Values.Clear();
			m_Children.Clear();
			IsLoaded = m_Changed = false;
			return Result.Success;
		}

		public Result BeginTransaction() { Db.Begin(); return Result.Success; }
		public Result CommitTransaction() { Db.End(true); return Result.Success; }
		public Result RollBackTransaction() { Db.End(false); return Result.Success; }
	}

	/// <summary>The part of a component collection that does not depend on the item type.</summary>
	[Serializable]
	public abstract class ComponentCollectionBase : IComponent
	{
		public abstract object PrimaryKey { get; set; }
		public abstract bool IsLoaded { get; }
		public bool ProcessCollectionsRecursively { get; set; }
		public abstract Result LoadByKey();
		public abstract Result Load(DBOperativeCollection ops);
		public abstract Result Add();
		public abstract Result Update();
		public abstract Result Delete();
		public abstract Result Clear();
		public Result BeginTransaction() { Db.Begin(); return Result.Success; }
		public Result CommitTransaction() { Db.End(true); return Result.Success; }
		public Result RollBackTransaction() { Db.End(false); return Result.Success; }

		public IAccessUser User { get; set; }
		/// <summary>The key of the component that owns this collection, or 0.</summary>
		public int ParentKey { get; set; }
		/// <summary>The column of the item table that holds the owner's key.</summary>
		public string ParentColumn { get; set; }
	}

	/// <summary>
	/// A collection of components. One owned by a component loads its items when first read;
	/// others are loaded by conditions, or filled by Add.
	/// </summary>
	[Serializable]
	public class ComponentCollection<T> : ComponentCollectionBase, IComponentCollection where T : BusinessComponent, new()
	{
		private readonly List<T> m_Items = new List<T>();
		private bool m_Loaded;

		public Type ItemType { get { return typeof(T); } }

		/// <summary>As a component, a collection is keyed by its owner's key.</summary>
		public override object PrimaryKey { get { return ParentKey; } set { ParentKey = Converter.CastToInt(value); m_Loaded = false; } }
		public override bool IsLoaded { get { return m_Loaded; } }
		public override Result LoadByKey() { return Load(); }

		/// <summary>Adds every item to the database.</summary>
		public override Result Add() { return Each(i => i.Add()); }

		/// <summary>Stores every item.</summary>
		public override Result Update() { return Each(i => i.Update()); }

		/// <summary>Deletes every item from the database.</summary>
		public override Result Delete() { return Each(i => i.Delete()); }

		private Result Each(Func<T, Result> action)
		{
			Result result = Result.Success;
			foreach (T item in Items.ToList()) result += action(item);
			return result;
		}

		private List<T> Items
		{
			get
			{
				if (!m_Loaded && ParentKey > 1 && ParentColumn != null) Load();
				return m_Items;
			}
		}

		public int Count { get { return Items.Count; } }
		public T this[int index] { get { return Items[index]; } }
		public IEnumerator GetEnumerator() { return Items.ToList().GetEnumerator(); }

		public Result Load()
		{
			DBOperativeCollection ops = new DBOperativeCollection();
			return LoadRows(ops, null, ParentColumn != null ? ParentKey : (int?)null);
		}

		public override Result Load(DBOperativeCollection ops) { return LoadRows(ops, null, null); }

		public Result Load(DBOperativeCollection tables, DBOperativeCollection where) { return Load(tables, where, null); }

		public Result Load(DBOperativeCollection tables, DBOperativeCollection where, DBOperativeCollection orderBy)
		{
			EntityMap map = EntityMap.For(typeof(T));
			foreach (DBOperative op in tables)
			{
				IDOperative table = op as IDOperative;
				if (table != null && !string.Equals(table.Table, map.Table, StringComparison.OrdinalIgnoreCase))
				{
					return new Result(-1, ResultSeverity.Error, "The table " + table.Table + " does not hold " + map.Name + ".");
				}
			}
			return LoadRows(where, orderBy, null);
		}

		private Result LoadRows(DBOperativeCollection where, DBOperativeCollection orderBy, int? parentKey)
		{
			m_Items.Clear();
			m_Loaded = true;
			return Db.Guard(() =>
			{
				QueryBuilder q = new QueryBuilder(EntityMap.For(typeof(T)));
				string cond = q.Where(where);
				if (parentKey.HasValue)
				{
					string own = q.Root.Table + "." + ParentColumn + " = " + q.Param(parentKey.Value);
					cond = cond.Length > 0 ? own + " AND (" + cond + ")" : own;
				}
				DataTable t = Db.Query(q.SelectRows(cond, orderBy), q.Args);
				foreach (DataRow row in t.Rows)
				{
					T item = new T();
					item.User = User;
					item.Fill(row);
					m_Items.Add(item);
				}
				return m_Items.Count == 0 ? Result.NoDataFound : Result.Success;
			});
		}

		public Result Add(object component)
		{
			Items.Add((T)component);
			return Result.Success;
		}

		public override Result Clear()
		{
			m_Items.Clear();
			m_Loaded = true;
			return Result.Success;
		}

		/// <summary>Finds the item with the given key; found is null when there is none.</summary>
		public Result FindByKey<TI>(object key, ref TI found) where TI : class
		{
			found = null;
			foreach (T item in Items)
			{
				if (string.Equals(Converter.CastToString(item.PrimaryKey).Trim(), Converter.CastToString(key).Trim(), StringComparison.OrdinalIgnoreCase))
				{
					found = item as TI;
					break;
				}
			}
			return found == null ? Result.NoDataFound : Result.Success;
		}
	}

	/// <summary>A list of components handed between parts of the platform (e.g. from the map).</summary>
	public class ComponentList : List<object>
	{
	}
}
