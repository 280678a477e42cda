// Stand-in for the maker's platform (Welririx.Core): the server application's services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Core
{
	/// <summary>Creates components by moniker or interface, tells the date, gives the string table.</summary>
	public static class ServerApplication
	{
		private static readonly StringTable s_Strings = new StringTable();

		public static StringTable Strings { get { return s_Strings; } }

		/// <summary>The type a moniker (a full class name) names, or null.</summary>
		public static Type FindType(string moniker)
		{
			return string.IsNullOrEmpty(moniker) ? null : typeof(ServerApplication).Assembly.GetType(moniker, false);
		}

		/// <summary>A new component by moniker; null when the moniker names no class.</summary>
		public static object NewComponent(string moniker, object owner, object user)
		{
			Type t = FindType(moniker);
			if (t == null) return null;
			object comp = Activator.CreateInstance(t);
			SetUser(comp, user as IAccessUser);
			return comp;
		}

		/// <summary>A new component of the class that implements the interface.</summary>
		public static T NewComponent<T>(object user) where T : class
		{
			Type t = typeof(T).IsInterface
				? typeof(ServerApplication).Assembly.GetTypes().FirstOrDefault(c => !c.IsAbstract && !c.IsInterface && typeof(T).IsAssignableFrom(c) && c.Name == typeof(T).Name.Substring(1))
				: typeof(T);
			if (t == null) return null;
			T comp = (T)Activator.CreateInstance(t);
			SetUser(comp, user as IAccessUser);
			return comp;
		}

		private static void SetUser(object comp, IAccessUser user)
		{
			if (comp is BusinessComponent) ((BusinessComponent)comp).User = user;
			if (comp is ComponentCollectionBase) ((ComponentCollectionBase)comp).User = user;
		}

		public static DateTime GetDateToday() { return DateTime.Today; }
		public static DateTime GetDateNow() { return DateTime.Now; }
		public static SchemaLoader GetSchemaLoader(DataProvider provider) { return new SchemaLoader(); }
	}

	/// <summary>Local strings from App_Data/strings.txt ("id=text" lines; {0} takes an argument).</summary>
	public class StringTable
	{
		private Dictionary<string, string> m_Strings;

		private Dictionary<string, string> Strings
		{
			get
			{
				if (m_Strings == null)
				{
					Dictionary<string, string> d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					foreach (string line in File.ReadAllLines(Path.Combine(Db.DataFolder, "strings.txt")))
					{
						int eq = line.IndexOf('=');
						if (eq > 0 && !line.StartsWith("#")) d[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
					}
					m_Strings = d;
				}
				return m_Strings;
			}
		}

		/// <summary>The string of an id, formatted with the arguments; fails when the id is unknown.</summary>
		public Result LoadLocalString(ref string text, object owner, string id, params string[] args)
		{
			string found;
			if (!Strings.TryGetValue(id, out found))
			{
				return new Result(-1, ResultSeverity.Error, "No local string " + id + ".");
			}
			text = args != null && args.Length > 0 ? string.Format(CultureInfo.InvariantCulture, found, args) : found;
			return Result.Success;
		}
	}
}
