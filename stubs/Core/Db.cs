// Stand-in for the maker's platform (Welririx.Core.Data): the SQLite database in place of SQL Server.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;
using Welririx.Core;

namespace Welririx.Core.Data
{
	/// <summary>
	/// Opens the module's SQLite database, making it from App_Data/schema.sql and seed.sql when the
	/// file is missing. A transaction begun on a thread is used by every statement on that thread.
	/// </summary>
	public static class Db
	{
		private static readonly object s_Lock = new object();
		[ThreadStatic] private static SqliteConnection t_Connection;
		[ThreadStatic] private static SqliteTransaction t_Transaction;
		private static string s_Path;
		private static string s_Folder;

		/// <summary>The folder that holds schema.sql and seed.sql (App_Data of the web root).</summary>
		public static string DataFolder
		{
			get
			{
				if (s_Folder != null) return s_Folder;
				string root = System.Web.HttpRuntime.AppDomainAppPath;
				if (string.IsNullOrEmpty(root)) root = AppDomain.CurrentDomain.BaseDirectory;
				return Path.Combine(root, "App_Data");
			}
			set { s_Folder = value; }
		}

		/// <summary>The database file under App_Data: the WELRIRIX_DB environment variable, else the
		/// Database app setting, else use.db.</summary>
		public static string FilePath
		{
			get
			{
				if (s_Path == null)
				{
					string name = Environment.GetEnvironmentVariable("WELRIRIX_DB") ?? ConfigurationManager.AppSettings["Database"];
					s_Path = Path.Combine(DataFolder, string.IsNullOrEmpty(name) ? "use.db" : name);
				}
				return s_Path;
			}
			set { s_Path = value; }
		}

		/// <summary>Makes the database from the SQL files when the file is missing.</summary>
		public static void EnsureCreated()
		{
			lock (s_Lock)
			{
				if (File.Exists(FilePath)) return;
				string temp = FilePath + ".new";
				if (File.Exists(temp)) File.Delete(temp);
				using (SqliteConnection cn = new SqliteConnection("Data Source=" + temp + ";Version=3;"))
				{
					cn.Open();
					foreach (string file in new[] { "schema.sql", "seed.sql" })
					{
						using (SqliteCommand cmd = cn.CreateCommand())
						{
							cmd.CommandText = File.ReadAllText(Path.Combine(DataFolder, file));
							cmd.ExecuteNonQuery();
						}
					}
				}
				File.Move(temp, FilePath);
			}
		}

		private static SqliteConnection Open()
		{
			EnsureCreated();
			SqliteConnection cn = new SqliteConnection("Data Source=" + FilePath + ";Version=3;");
			cn.Open();
			using (SqliteCommand cmd = cn.CreateCommand())
			{
				cmd.CommandText = "PRAGMA busy_timeout = 5000;";
				cmd.ExecuteNonQuery();
			}
			return cn;
		}

		public static bool InTransaction { get { return t_Transaction != null; } }

		public static void Begin()
		{
			if (t_Transaction != null) return;
			t_Connection = Open();
			t_Transaction = t_Connection.BeginTransaction();
		}

		public static void End(bool commit)
		{
			if (t_Transaction == null) return;
			if (commit) t_Transaction.Commit(); else t_Transaction.Rollback();
			t_Transaction.Dispose();
			t_Connection.Dispose();
			t_Transaction = null;
			t_Connection = null;
		}

		private static T Run<T>(string sql, IList<object> args, Func<SqliteCommand, T> body)
		{
			SqliteConnection cn = t_Connection ?? Open();
			try
			{
				using (SqliteCommand cmd = cn.CreateCommand())
				{
					cmd.CommandText = sql;
					if (t_Transaction != null) cmd.Transaction = t_Transaction;
					for (int i = 0; args != null && i < args.Count; i++)
					{
						cmd.Parameters.Add(new SqliteParameter("@p" + i, ToDb(args[i])));
					}
					return body(cmd);
				}
			}
			finally
			{
				if (cn != t_Connection) cn.Dispose();
			}
		}

		/// <summary>Runs a query and returns its rows as a table.</summary>
		public static DataTable Query(string sql, IList<object> args)
		{
			return Run(sql, args, cmd =>
			{
				DataTable table = new DataTable();
				using (IDataReader reader = cmd.ExecuteReader())
				{
					for (int i = 0; i < reader.FieldCount; i++)
					{
						table.Columns.Add(reader.GetName(i), typeof(object));
					}
					while (reader.Read())
					{
						object[] values = new object[reader.FieldCount];
						reader.GetValues(values);
						table.Rows.Add(values);
					}
				}
				return table;
			});
		}

		/// <summary>Runs a statement and returns the rows it changed.</summary>
		public static int Execute(string sql, IList<object> args)
		{
			return Run(sql, args, cmd => cmd.ExecuteNonQuery());
		}

		/// <summary>Runs an insert and returns the new row's id.</summary>
		public static long Insert(string sql, IList<object> args)
		{
			return Run(sql, args, cmd =>
			{
				cmd.ExecuteNonQuery();
				cmd.CommandText = "SELECT last_insert_rowid()";
				cmd.Parameters.Clear();
				return Convert.ToInt64(cmd.ExecuteScalar());
			});
		}

		/// <summary>Runs a database step; an exception becomes a failed result.</summary>
		public static Result Guard(Func<Result> step)
		{
			try
			{
				return step();
			}
			catch (Exception ex)
			{
				return new Result(-1, ResultSeverity.Exception, ex.Message, ex);
			}
		}

		/// <summary>The form a value is stored in: dates as sortable text, enums and flags as numbers.</summary>
		public static object ToDb(object value)
		{
			if (value == null) return DBNull.Value;
			if (value is DateTime)
			{
				DateTime d = (DateTime)value;
				return d == DateTime.MinValue ? (object)DBNull.Value : d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			}
			if (value is Enum) return Convert.ToInt32(value);
			if (value is bool) return (bool)value ? 1 : 0;
			if (value is Welririx.Core.Business.IComponent) return ((Welririx.Core.Business.IComponent)value).PrimaryKey;
			return value;
		}

		/// <summary>A stored value as the given type.</summary>
		public static object FromDb(object value, Type type)
		{
			Type inner = Nullable.GetUnderlyingType(type);
			if (value == null || value is DBNull)
			{
				if (inner != null) return null;
				if (type == typeof(string)) return "";
				if (type == typeof(DateTime)) return DateTime.MinValue;
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			Type target = inner ?? type;
			if (target.IsInstanceOfType(value)) return value;
			if (target == typeof(DateTime)) return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
			if (target.IsEnum) return Enum.ToObject(target, Convert.ToInt32(value));
			if (target == typeof(bool)) return Convert.ToInt64(value) != 0;
			if (target == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
			if (target == typeof(object)) return value;
			return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
		}
	}
}
