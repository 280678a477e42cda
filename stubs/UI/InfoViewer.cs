// Stand-in for the maker's web platform (Welririx.UI.Web): viewers of one record with next,
// previous and edit, and tabs filled on demand; and the search applet.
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
	/// <summary>
	/// An applet that shows one record of a list: next and previous step through the keys of the list
	/// it was opened from (a grid's rows, or the shell's list), edit switches its page to edit mode.
	/// </summary>
	public abstract class InfoViewerApplet : VisualApplet
	{
		private const string m_List = "InfoViewer.List";
		private const string m_Current = "InfoViewer.Current";
		internal const string EditMode = "InfoViewer.EditMode";

		/// <summary>Remembers the record shown and the list it was opened from.</summary>
		public virtual Result InitInfoViewer(object key, string componentName)
		{
			SaveStateValue(m_List, Desktop.ZoomList ?? new List<object>());
			SaveStateValue(m_Current, key);
			return Result.Success;
		}

		/// <summary>The key after (step 1) or before (step -1) the current one; a string when none.</summary>
		private object Step(int step)
		{
			List<object> list = (List<object>)GetStateValue(m_List) ?? new List<object>();
			object current = GetStateValue(m_Current);
			int index = list.FindIndex(k => Converter.CastToString(k) == Converter.CastToString(current));
			int next = index + step;
			if (index < 0 || next < 0 || next >= list.Count) return step > 0 ? "1" : "0";
			return Converter.CastToInt(list[next]);
		}

		/// <summary>The single value of a one-element array, or the value itself.</summary>
		protected static object UnwrapArray(object key)
		{
			Array array = key as Array;
			return array != null && array.Length == 1 ? array.GetValue(0) : key;
		}

		/// <summary>The next button.</summary>
		public Result OnInfoNext() { return InfoNextButtonClicked(Step(1), false); }

		/// <summary>The previous button.</summary>
		public Result OnInfoPrevious() { return InfoPreviousButtonClicked(Step(-1), false); }

		public virtual Result InfoNextButtonClicked(object val, bool windowClosed) { return Moved(val); }

		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed) { return Moved(val); }

		private Result Moved(object val)
		{
			if (val is string) return OpenMessageBox("There is no other record in the list.");
			SaveStateValue(m_Current, val);
			ClearStateValue(EditMode);
			return UpdateGridStates();
		}

		/// <summary>Puts the page in edit mode.</summary>
		public virtual Result InfoEditButtonClicked(string editID)
		{
			SaveStateValue(EditMode, true);
			return Result.Success;
		}

		internal bool IsEditing { get { return GetStateValue(EditMode) != null; } }
		internal void EndEditing() { ClearStateValue(EditMode); }

		/// <summary>Makes every grid of the window load its rows again.</summary>
		public Result UpdateGridStates()
		{
			Window w = Desktop.WindowOf(this);
			if (w != null)
			{
				foreach (object v in w.ControlValues.Values)
				{
					if (v is GridState) ((GridState)v).Refresh(true);
				}
			}
			return Result.Success;
		}

		/// <summary>Fills a tab page with a control; the content stays across requests.</summary>
		public Result FillTab(string paneId, string tabId, string path)
		{
			Window w = Desktop.WindowOf(this);
			if (w == null) return new Result(-1, ResultSeverity.Error, "No window.");
			w.TabContents[tabId] = path;
			if (paneId != null) w.ActiveTabs[paneId] = tabId;
			if (ViewPage != null)
			{
				TabPage tab = FindControl(tabId) as TabPage;
				if (tab != null) tab.LoadContent(path);
			}
			return Result.Success;
		}

		/// <summary>Makes a tab page the one shown.</summary>
		public Result SetCurrentTab(string paneId, string tabId)
		{
			Window w = Desktop.WindowOf(this);
			if (w != null) w.ActiveTabs[paneId] = tabId;
			return Result.Success;
		}
	}
}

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
	/// search range from-to), together with the conditions given at the start.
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
			if (GetStateValue("Search.HideCriteria") != null)
			{
				foreach (object key in VContext.ControlValues.Keys.Cast<object>().ToList())
				{
					if (key.ToString().StartsWith("gbSearchCriteria")) ShowControl(key.ToString(), false);
				}
			}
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
				if ((bool)value) ops.Add(new IDOperativeByCommonID("", path, ComparisonOperator.Equal, true));
				return;
			}
			object typed = Typed(map, path, value);
			if (typed == null) return;
			ops.Add(new IDOperativeByCommonID("", path, typed is string && !Binder.IsReferencePath(map, path) ? ComparisonOperator.BeginsWith : ComparisonOperator.Equal, typed));
		}

		private static object Typed(EntityMap map, string path, object value)
		{
			string text = Converter.CastToString(value).Trim();
			if (text.Length == 0) return null;
			return Binder.Convert(text, Binder.TypeAt(map, path));
		}
	}
}
