// Stand-in for the maker's platform (Welririx.Core.AccessControl) and its sign-in service: the
// signed-in user and the rights granted to him, read from the database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.Core.AccessControl
{
	/// <summary>The signed-in user.</summary>
	public interface IAccessUser
	{
		Employee Employee { get; }
		string UserID { get; }
		object UserInfo { get; }
		bool HasAccess(params string[] path);
		bool HaveAccRight(string path, string statusPath);
		int GetAccessId(string[] path, out Result result);
		Result GetAccPath(int accessId, out string path);
		DataProvider GetProvider();
		bool HasPurchasedServerLicense(string product);
	}

	/// <summary>An access item: a right's id and its path.</summary>
	public class AccessItem : BusinessComponent
	{
		static AccessItem()
		{
			new EntityMap(typeof(AccessItem), "AccessItem", "ACCESSITEM").Key<int>("AccessId", "ACCESSID").Field<string>("Path", "PATH");
		}
		public int AccessId { get { return Get<int>("AccessId"); } set { Set("AccessId", value); } }
		public string Path { get { return Get<string>("Path"); } set { Set("Path", value); } }
	}

	/// <summary>
	/// A user of the APPUSER table. Rights are paths in USERRIGHT; a right covers its own path and
	/// every path beneath it, segments compared without regard to case.
	/// </summary>
	public class AccessUser : IAccessUser
	{
		private readonly List<string[]> m_Rights = new List<string[]>();
		private readonly Employee m_Employee = new Employee();

		public string UserID { get; private set; }
		public Employee Employee { get { return m_Employee; } }
		public object UserInfo { get { return this; } }

		private AccessUser() { }

		/// <summary>Reads a user and his rights; null when the user does not exist.</summary>
		public static AccessUser Load(string userId)
		{
			DataTable t = Db.Query("SELECT USERID, EMPLOYEEID FROM APPUSER WHERE UPPER(USERID) = UPPER(@p0)", new List<object> { userId });
			if (t.Rows.Count == 0) return null;
			AccessUser user = new AccessUser();
			user.UserID = Convert.ToString(t.Rows[0][0]);
			user.m_Employee.EmployeeID = Convert.ToString(t.Rows[0][1]);
			foreach (DataRow r in Db.Query("SELECT PATH FROM USERRIGHT WHERE USERID = @p0", new List<object> { user.UserID }).Rows)
			{
				user.m_Rights.Add(Split(Convert.ToString(r[0])));
			}
			return user;
		}

		private static string[] Split(string path)
		{
			return path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
		}

		/// <summary>True when a right of the user covers the path, given as segments or as one path.</summary>
		public bool HasAccess(params string[] path)
		{
			string[] segs = path.Length == 1 ? Split(path[0]) : path.SelectMany(Split).ToArray();
			return m_Rights.Any(r => r.Length <= segs.Length &&
				r.Select((s, i) => string.Equals(s, segs[i], StringComparison.OrdinalIgnoreCase)).All(b => b));
		}

		/// <summary>True when the user has both rights.</summary>
		public bool HaveAccRight(string path, string statusPath)
		{
			return HasAccess(path) && HasAccess(statusPath);
		}

		/// <summary>The id of the access item of a path; fails when the path has no item.</summary>
		public int GetAccessId(string[] path, out Result result)
		{
			string joined = string.Join("/", path.SelectMany(Split));
			DataTable t = Db.Query("SELECT ACCESSID FROM ACCESSITEM WHERE UPPER(PATH) = UPPER(@p0)", new List<object> { joined });
			if (t.Rows.Count == 0)
			{
				result = new Result(-1, ResultSeverity.Error, "No access item for " + joined + ".");
				return 0;
			}
			result = Result.Success;
			return Convert.ToInt32(t.Rows[0][0]);
		}

		/// <summary>The path of an access item.</summary>
		public Result GetAccPath(int accessId, out string path)
		{
			AccessItem item = new AccessItem();
			item.AccessId = accessId;
			Result r = item.LoadByKey();
			path = item.IsLoaded ? item.Path : "";
			return item.IsLoaded ? r : new Result(-1, ResultSeverity.Error, "No access item " + accessId + ".");
		}

		public DataProvider GetProvider() { return new DataProvider(); }

		/// <summary>Server licences cannot be bought here: always false.</summary>
		public bool HasPurchasedServerLicense(string product) { return false; }
	}
}

namespace Welririx.Resources
{
	/// <summary>An employee (stand-in of the resources product's component).</summary>
	public class Employee : BusinessComponent
	{
		static Employee()
		{
			new EntityMap(typeof(Employee), "Employee", "EMPLOYEE").Key<string>("EmployeeID", "EMPLOYEEID").Field<string>("Name", "NAME");
		}
		public string EmployeeID { get { return Get<string>("EmployeeID"); } set { Set("EmployeeID", value); } }
		public string Name { get { return Get<string>("Name"); } set { Set("Name", value); } }
	}
}
