// Stand-in for the maker's web platform (Welririx.UI.Web): viewers of one record with next,
// previous and edit, and tabs filled on demand.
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

		/// <summary>Makes a tab page the one shown, filling it as a click on its header would.</summary>
		public Result SetCurrentTab(string paneId, string tabId)
		{
			Window w = Desktop.WindowOf(this);
			if (w != null) w.ActiveTabs[paneId] = tabId;
			TabPage tab = FindControl(tabId) as TabPage;
			return w == null || tab == null || tab.HasContent || tab.Method == null ? Result.Success : FillTabPage(tab);
		}
	}
}
