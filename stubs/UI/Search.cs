// Stand-in for the maker's web platform (Welririx.Search, Welririx.UI.Web): the search applet, and
// the host of pages opened by path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>Shows a page or user control by path, with no applet logic of its own.</summary>
	public class PageHostApplet : VisualApplet
	{
		public Result InitView(string path) { return OpenWindow(path, 800, 600); }
	}
}

namespace Welririx.Search
{
	using Welririx.UI.Web;

	/// <summary>
	/// An applet whose control holds search criteria and a grid: the criteria controls narrow the
	/// search by their Bind paths (an edit box by "begins with" for text and "equals" otherwise, a
	/// search range from-to, a ticked check box by yes or blank), together with the conditions given
	/// at the start.
	/// </summary>
	public class SearchApplet : VisualApplet
	{
		private const string m_Ops = "Search.Ops";
		internal const string SearchOnOpen = "Search.OnOpen";

		/// <summary>The control value that holds the ID of the results grid.</summary>
		public string EditBoxGridName { get { return "SearchGridName"; } }

		/// <summary>Opens a search control with no starting conditions.</summary>
		public Result InitView(string path) { return InitView(false, path, null); }

		public Result InitView(bool searchOnOpen, string path, DBOperativeCollection ops)
		{
			return InitView(true, searchOnOpen, path, ops);
		}

		public Result InitView(bool showCriteria, bool searchOnOpen, string path, DBOperativeCollection ops)
		{
			SaveStateValue(m_Ops, ops ?? new DBOperativeCollection());
			if (searchOnOpen) SaveStateValue(SearchOnOpen, true);
			if (!showCriteria) SaveStateValue("Search.HideCriteria", true);
			return OpenWindow(path, 800, 600);
		}

		protected override Result InitialLoad()
		{
			Result r = base.InitialLoad();
			if (GetStateValue(SearchOnOpen) != null) r += PerformSearch();
			if (GetStateValue("Search.HideCriteria") != null) r += ShowControl("gbSearchCriteria", false);
			return r;
		}

		public virtual Result PerformSearch() { return PerformSearchAddingWhereOps(new DBOperativeCollection()); }

		/// <summary>Empties the criteria controls.</summary>
		public Result OnClearCriteria()
		{
			Result r = Result.Success;
			foreach (string id in Desktop.WindowOf(this).Criteria.Keys.ToList()) r += SetControlValue(id, "");
			return r;
		}

		/// <summary>Searches with the starting conditions, the criteria and the given conditions.</summary>
		public Result PerformSearchAddingWhereOps(DBOperativeCollection where)
		{
			string gridName = VContext.ControlValues[EditBoxGridName] as string;
			GridState grid = gridName == null ? null : GetControlValue(gridName) as GridState;
			if (grid == null) return new Result(-1, ResultSeverity.Error, "The search has no grid.");
			string root = grid.Columns.Select(c => c.Bind).FirstOrDefault(b => !string.IsNullOrEmpty(b)) ?? "";
			root = root.Split('.')[0];
			EntityMap map = EntityMap.ForName(root);
			Type collType = map == null ? null : map.Type.Assembly.GetType(map.Type.FullName + "Collection");
			if (collType == null) return new Result(-1, ResultSeverity.Error, "Nothing to search for " + root + ".");

			DBOperativeCollection ops = new DBOperativeCollection();
			foreach (DBOperative op in (DBOperativeCollection)GetStateValue(m_Ops) ?? new DBOperativeCollection()) ops.Add(op);
			Window w = Desktop.WindowOf(this);
			foreach (KeyValuePair<string, string> c in w.Criteria)
			{
				AddCriterion(ops, map, c.Value, w.ControlValues[c.Key]);
			}
			foreach (DBOperative op in where) ops.Add(op);

			IComponentCollection coll = (IComponentCollection)ServerApplication.NewComponent(collType.FullName, null, CurrentUser);
			Result r = coll.Load(ops);
			grid.Source = coll;
			grid.Refresh(true);
			return r.HasFailed ? r : Result.Success;
		}

		private static void AddCriterion(DBOperativeCollection ops, EntityMap map, string path, object value)
		{
			object[] range = value as object[];
			if (range != null)
			{
				object from = Typed(map, path, range[0]);
				object to = Typed(map, path, range[1]);
				if (from != null) ops.Add(new IDOperativeByCommonID("", path, ComparisonOperator.GreaterThanEqual, from));
				if (to is DateTime && ((DateTime)to).TimeOfDay == TimeSpan.Zero) to = ((DateTime)to).AddDays(1).AddSeconds(-1);
				if (to != null) ops.Add(new IDOperativeByCommonID("", path, ComparisonOperator.LessThanEqual, to));
				return;
			}
			if (value is bool)
			{
				// A ticked box keeps the records whose yes/no member is yes, or whose member of another
				// type is blank (a code or employee stored as a space).
				if ((bool)value) ops.Add(new IDOperativeByCommonID("", path, ComparisonOperator.Equal, map.TypeAt(path) == typeof(bool) ? (object)true : " "));
				return;
			}
			object typed = Typed(map, path, value);
			if (typed == null) return;
			ops.Add(new IDOperativeByCommonID("", path, typed is string && !map.IsReferencePath(path) ? ComparisonOperator.BeginsWith : ComparisonOperator.Equal, typed));
		}

		private static object Typed(EntityMap map, string path, object value)
		{
			string text = Converter.CastToString(value).Trim();
			if (text.Length == 0) return null;
			return Binder.Convert(text, map.TypeAt(path));
		}
	}
}
