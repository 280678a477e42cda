// Stand-in for the maker's platform (Welririx.Core.Data): conditions on component paths, made into
// parameterized SQL for SQLite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Welririx.Core.Business;
using Welririx.Core.Data.Paging;

namespace Welririx.Core.Data
{
	/// <summary>How a path is compared with a value.</summary>
	public enum ComparisonOperator
	{
		Equal, Equals = Equal, EqualsTo = Equal, NotEqual, In, IsNull, Contains, BeginsWith,
		GreaterThan, GreaterThanEqual, LessThan, LessThanEqual, LessThanOrEqual = LessThanEqual
	}

	/// <summary>How conditions are joined.</summary>
	public enum Concatinator { And, Or, AND = And, OR = Or }

	/// <summary>One part of a query: a condition, a nest of conditions, free SQL or a table.</summary>
	public abstract class DBOperative
	{
		internal abstract string ToSql(QueryBuilder q);
		internal virtual Concatinator Joiner { get { return Concatinator.And; } }
	}

	/// <summary>A path such as "Review.ReviewType.Code" compared with a value; without an operator it
	/// names a column to select or to order by.</summary>
	public class IDOperativeByCommonID : DBOperative
	{
		public string Area { get; private set; }
		public string CommonID { get; private set; }
		public ComparisonOperator? Operator { get; private set; }
		public object Value { get; private set; }
		/// <summary>The name of the selected column; the path when not set.</summary>
		public string Alias { get; set; }

		public IDOperativeByCommonID(string area, string commonId) { Area = area; CommonID = commonId; }
		public IDOperativeByCommonID(string area, string commonId, ComparisonOperator op) : this(area, commonId) { Operator = op; }
		public IDOperativeByCommonID(string area, string commonId, ComparisonOperator op, object value) : this(area, commonId, op) { Value = value; }

		internal override string ToSql(QueryBuilder q)
		{
			string col = q.Column(CommonID);
			object v = Value is IComponent ? ((IComponent)Value).PrimaryKey : Value;
			switch (Operator ?? ComparisonOperator.Equal)
			{
				case ComparisonOperator.IsNull: return col + " IS NULL";
				case ComparisonOperator.Equal: return v == null ? col + " IS NULL" : col + " = " + q.Param(v);
				case ComparisonOperator.NotEqual: return v == null ? col + " IS NOT NULL" : col + " <> " + q.Param(v);
				case ComparisonOperator.Contains: return col + " LIKE '%' || " + q.Param(v) + " || '%'";
				case ComparisonOperator.BeginsWith: return col + " LIKE " + q.Param(v) + " || '%'";
				case ComparisonOperator.GreaterThan: return col + " > " + q.Param(v);
				case ComparisonOperator.GreaterThanEqual: return col + " >= " + q.Param(v);
				case ComparisonOperator.LessThan: return col + " < " + q.Param(v);
				case ComparisonOperator.LessThanEqual: return col + " <= " + q.Param(v);
				case ComparisonOperator.In:
					List<string> items = new List<string>();
					foreach (object item in (IEnumerable)v) items.Add(q.Param(item));
					return items.Count == 0 ? "1 = 0" : col + " IN (" + string.Join(", ", items) + ")";
			}
			throw new NotSupportedException(Operator.ToString());
		}
	}

	/// <summary>Conditions in brackets, joined by the inner concatenator; the nest is joined to the
	/// conditions before it by the outer one.</summary>
	public class IDOpNestCollection : DBOperative
	{
		public DBOperativeCollection Operatives { get; private set; }
		public Concatinator Inner { get; private set; }
		public Concatinator Outer { get; private set; }

		public IDOpNestCollection(DBOperativeCollection ops, Concatinator inner, Concatinator outer)
		{
			Operatives = ops; Inner = inner; Outer = outer;
		}

		internal override Concatinator Joiner { get { return Outer; } }

		internal override string ToSql(QueryBuilder q)
		{
			List<string> parts = Operatives.Select(op => op.ToSql(q)).ToList();
			return parts.Count == 0 ? "1 = 1" : "(" + string.Join(Inner == Concatinator.Or ? " OR " : " AND ", parts) + ")";
		}
	}

	/// <summary>SQL text that goes into the WHERE clause as it is given.</summary>
	public class IDOpFreeForm : DBOperative
	{
		public string Text { get; private set; }
		public IDOpFreeForm(string text) { Text = text; }
		internal override string ToSql(QueryBuilder q) { return "(" + Text + ")"; }
	}

	/// <summary>Names the table a load reads.</summary>
	public class IDOperative : DBOperative
	{
		public string Area { get; private set; }
		public string Table { get; private set; }
		public IDOperative(string area, string table) { Area = area; Table = table; }
		internal override string ToSql(QueryBuilder q) { return "1 = 1"; }
	}

	/// <summary>A list of query parts.</summary>
	public class DBOperativeCollection : IEnumerable<DBOperative>
	{
		private readonly List<DBOperative> m_Items = new List<DBOperative>();

		public int Count { get { return m_Items.Count; } }
		public void Add(DBOperative op) { m_Items.Add(op); }

		/// <summary>Adds a condition written as a lambda, e.g. x => x.UseApplication.ExpireDateTime == null.</summary>
		public void Add<T>(Expression<Func<T, bool>> condition)
		{
			BinaryExpression b = (BinaryExpression)condition.Body;
			string path = EntityMap.For(typeof(T)).Name + "." + PathOf(b.Left);
			object value = Expression.Lambda(b.Right).Compile().DynamicInvoke();
			ComparisonOperator op;
			switch (b.NodeType)
			{
				case ExpressionType.Equal: op = value == null ? ComparisonOperator.IsNull : ComparisonOperator.Equal; break;
				case ExpressionType.NotEqual: op = ComparisonOperator.NotEqual; break;
				case ExpressionType.GreaterThan: op = ComparisonOperator.GreaterThan; break;
				case ExpressionType.GreaterThanOrEqual: op = ComparisonOperator.GreaterThanEqual; break;
				case ExpressionType.LessThan: op = ComparisonOperator.LessThan; break;
				case ExpressionType.LessThanOrEqual: op = ComparisonOperator.LessThanEqual; break;
				default: throw new NotSupportedException(b.NodeType.ToString());
			}
			m_Items.Add(new IDOperativeByCommonID("", path, op, value));
		}

		private static string PathOf(Expression e)
		{
			while (e is UnaryExpression) e = ((UnaryExpression)e).Operand;
			MemberExpression m = e as MemberExpression;
			if (m == null) return "";
			string head = PathOf(m.Expression);
			return head.Length == 0 ? m.Member.Name : head + "." + m.Member.Name;
		}

		public IEnumerator<DBOperative> GetEnumerator() { return m_Items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return m_Items.GetEnumerator(); }
	}

	/// <summary>
	/// Makes SQL for one root component: a path becomes a column, with a LEFT JOIN for each reference
	/// or child collection it passes through. A path ending at a reference, or at the key of one,
	/// compares the reference column itself.
	/// </summary>
	public class QueryBuilder
	{
		public EntityMap Root { get; private set; }
		public List<object> Args { get; private set; }
		private readonly List<string> m_Joins = new List<string>();
		private readonly Dictionary<string, string> m_Aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public QueryBuilder(EntityMap root)
		{
			Root = root;
			Args = new List<object>();
		}

		public string Param(object value)
		{
			Args.Add(value);
			return "@p" + (Args.Count - 1);
		}

		public string Column(string path)
		{
			List<string> segs = path.Split('.').ToList();
			if (segs.Count > 1 && string.Equals(segs[0], Root.Name, StringComparison.OrdinalIgnoreCase) && !Root.Fields.ContainsKey(segs[0]))
			{
				segs.RemoveAt(0);
			}
			EntityMap map = Root;
			string alias = Root.Table;
			string walked = "";
			for (int i = 0; i < segs.Count; i++)
			{
				FieldMap f;
				if (!map.Fields.TryGetValue(segs[i], out f)) throw new ArgumentException("The path " + path + " names no member " + segs[i] + " of " + map.Name + ".");
				bool last = i == segs.Count - 1;
				if (f.Kind == FieldKind.Value)
				{
					if (!last) throw new ArgumentException("The path " + path + " goes on past " + f.Name + ".");
					return alias + "." + f.Column;
				}
				EntityMap next = EntityMap.For(f.Kind == FieldKind.Reference ? f.Type : EntityMap.ItemTypeOf(f.Type));
				if (f.Kind == FieldKind.Reference && (last || i == segs.Count - 2 && string.Equals(segs[i + 1], next.KeyField.Name, StringComparison.OrdinalIgnoreCase)))
				{
					return alias + "." + f.Column;
				}
				walked += "." + f.Name;
				string joined;
				if (!m_Aliases.TryGetValue(walked, out joined))
				{
					joined = "j" + (m_Aliases.Count + 1);
					m_Aliases[walked] = joined;
					m_Joins.Add(f.Kind == FieldKind.Reference
						? " LEFT JOIN " + next.Table + " " + joined + " ON " + joined + "." + next.KeyField.Column + " = " + alias + "." + f.Column
						: " LEFT JOIN " + next.Table + " " + joined + " ON " + joined + "." + f.ChildColumn + " = " + alias + "." + map.KeyField.Column);
				}
				alias = joined;
				map = next;
				if (last) return alias + "." + map.KeyField.Column;
			}
			return alias + "." + map.KeyField.Column;
		}

		public string Where(DBOperativeCollection ops)
		{
			string sql = "";
			if (ops == null) return sql;
			foreach (DBOperative op in ops)
			{
				if (op is IDOperative) continue;
				string part = op.ToSql(this);
				sql = sql.Length == 0 ? part : sql + (op.Joiner == Concatinator.Or ? " OR " : " AND ") + part;
			}
			return sql;
		}

		public string OrderBy(DBOperativeCollection ops)
		{
			if (ops == null || ops.Count == 0) return "";
			return " ORDER BY " + string.Join(", ", ops.OfType<IDOperativeByCommonID>().Select(o => Column(o.CommonID)));
		}

		/// <summary>SELECT of the root table's rows that meet the condition (made with Where first).</summary>
		public string SelectRows(string where, DBOperativeCollection orderBy)
		{
			string order = OrderBy(orderBy);
			return "SELECT DISTINCT " + Root.Table + ".* FROM " + Root.Table + string.Concat(m_Joins) +
				(where.Length > 0 ? " WHERE " + where : "") + order;
		}

		/// <summary>SELECT of the given paths as columns named by their paths.</summary>
		public string SelectColumns(DBOperativeCollection select, string where, DBOperativeCollection orderBy)
		{
			List<string> cols = select.OfType<IDOperativeByCommonID>()
				.Select(o => Column(o.CommonID) + " AS \"" + (o.Alias ?? o.CommonID) + "\"").ToList();
			string order = OrderBy(orderBy);
			return "SELECT DISTINCT " + string.Join(", ", cols) + " FROM " + Root.Table + string.Concat(m_Joins) +
				(where.Length > 0 ? " WHERE " + where : "") + order;
		}
	}

	/// <summary>The tables a query may read: a root component and the paths joined to it.</summary>
	public class CDBSchema
	{
		public string Root { get; set; }
		public List<string> Paths { get; private set; }
		public CDBSchema() { Paths = new List<string>(); }
	}

	/// <summary>Builds schemas from component paths; a path that names nothing fails.</summary>
	public class SchemaLoader
	{
		public Result GenerateSchemaByCommonID(string area, string path, ref CDBSchema schema)
		{
			schema = new CDBSchema();
			schema.Root = path.Split('.')[0];
			return AddToSchemaByCommonID(area, path, ref schema);
		}

		public Result AddToSchemaByCommonID(string area, string path, ref CDBSchema schema)
		{
			EntityMap root = EntityMap.ForName(schema.Root ?? "");
			if (root == null || !path.StartsWith(schema.Root, StringComparison.OrdinalIgnoreCase))
			{
				return new Result(-1, ResultSeverity.Error, "The path " + path + " is not under the schema's root.");
			}
			try
			{
				if (path.Contains(".")) new QueryBuilder(root).Column(path);
			}
			catch (ArgumentException ex)
			{
				return new Result(-1, ResultSeverity.Error, ex.Message);
			}
			schema.Paths.Add(path);
			return Result.Success;
		}
	}

	/// <summary>The provider of the signed-in user's data: the module's SQLite database.</summary>
	public class DataProvider
	{
		public string Name { get { return "SQLite"; } }
	}

	/// <summary>Reads rows of a schema as one flat table.</summary>
	public class DataSource
	{
		private CDBSchema m_Schema;

		public Result Init(CDBSchema schema, DataProvider provider)
		{
			m_Schema = schema;
			return schema == null ? new Result(-1, ResultSeverity.Error, "No schema.") : Result.Success;
		}

		/// <summary>Selects the given paths of the rows that meet the conditions into one table.</summary>
		public Result Select_AsSingleTable(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection orderBy, ref DataSetPager data)
		{
			DataSetPager result = null;
			Result outcome = Db.Guard(() =>
			{
				QueryBuilder q = new QueryBuilder(EntityMap.ForName(m_Schema.Root));
				string cond = q.Where(where);
				DataTable rows = Db.Query(q.SelectColumns(select, cond, orderBy), q.Args);
				DataTablePager table = new DataTablePager();
				foreach (DataColumn c in rows.Columns) table.Columns.Add(c.ColumnName, typeof(object));
				foreach (DataRow r in rows.Rows) table.Rows.Add(r.ItemArray);
				result = new DataSetPager();
				result.Tables.Add(table);
				return rows.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
			});
			data = result ?? data;
			return outcome;
		}
	}
}

namespace Welririx.Core.Data.Paging
{
	/// <summary>A data set of query results.</summary>
	public class DataSetPager : DataSet { }

	/// <summary>A table of query results.</summary>
	public class DataTablePager : DataTable { }
}
