// Stand-in for the maker's web platform: events, the to-do list and calendar contracts, and the
// namespaces that the module's files name only in using lines.
using System;
using System.Collections.Generic;
using Welririx.Core;

namespace Welririx.UI.Web.Events
{
	/// <summary>A handler that an applet hands to a child, called with the values the child closes with.</summary>
	public delegate Result EventDelegate(params object[] values);
}

namespace Welririx.UI.Web
{
	using System.Collections.Specialized;
	using Welririx.Core.AccessControl;
	using Welririx.UI.Web.Controls;

	/// <summary>A command of a to-do list's action menu: its caption and the applet method it calls.</summary>
	public class MenuCommand
	{
		public string Caption { get; private set; }
		public string Method { get; private set; }
		public MenuCommand(string caption, string method) { Caption = caption; Method = method; }
	}

	/// <summary>The commands of a to-do list.</summary>
	public class MenuCommandCollection : List<MenuCommand> { }

	/// <summary>An applet that fills a to-do list of the home page.</summary>
	public interface IToDoList
	{
		Result SetToDoListGridId(string gridId);
		Result InitializeToDoListGrid(Grid grid, IAccessUser user, StringDictionary parameters);
		Result UpdateToDoListGrid(string gridId, GridState gstate, IAccessUser user, StringDictionary parameters);
		Result PopulateToDoListActionCommands(MenuCommandCollection commands);
	}
}

namespace Welririx.Core.Calendar
{
	using System.Collections;

	/// <summary>What a day of the month view shows.</summary>
	public class SummaryCalendarItem
	{
		public DateTime Date { get; private set; }
		public string Text { get; private set; }
		public SummaryCalendarItem(DateTime date, string text) { Date = date; Text = text; }
	}

	/// <summary>One item of a day: its key, time, type, employee, description and record.</summary>
	public class DetailCalendarItem
	{
		public string Key { get; private set; }
		public DateTime Start { get; private set; }
		public DateTime End { get; private set; }
		public string Type { get; private set; }
		public string EmployeeID { get; private set; }
		public string Description { get; private set; }
		public object Record { get; private set; }
		public bool CanReschedule { get; set; }
		public DetailCalendarItem(string key, DateTime start, DateTime end, string type, string employeeId, string description, object record)
		{
			Key = key; Start = start; End = end; Type = type; EmployeeID = employeeId; Description = description; Record = record;
		}
	}

	/// <summary>The month's summary items asked of a populator.</summary>
	public interface ISummaryCalendarItemCollection : IEnumerable
	{
		DateTime BeginRange { get; }
		DateTime EndRange { get; }
		void Add(SummaryCalendarItem item);
	}

	/// <summary>A day's detail items asked of a populator.</summary>
	public interface IDetailCalendarItemCollection : IEnumerable
	{
		DateTime BeginRange { get; }
		DateTime EndRange { get; }
		void Add(DetailCalendarItem item);
		void SetCanReschedule(bool canReschedule, string type);
	}

	/// <summary>An applet that fills the calendar.</summary>
	public interface ICalendarPopulator
	{
		Result GetSummaryCalendarItems(ISummaryCalendarItemCollection items, string[] employeeIds, bool showCompleted, bool showUnassigned);
		Result GetDetailCalendarItems(IDetailCalendarItemCollection items, string[] employeeIds, bool showCompleted, bool showUnassigned);
		Result OnZoom(string key);
		Result OnRescheduleItem(string key, string employeeId, DateTime startDate, IDetailCalendarItemCollection items);
	}
}

namespace Welririx.Core.Configuration.Framework { }
namespace Welririx.Core.Data.Framework { }
namespace Welririx.Core.Data.Json { }
namespace Welririx.Core.Collection.Framework { }
namespace Welririx.Core.Framework { }
namespace Welririx.Core.Search { }
namespace Welririx.Core.Search.Clauses { }
namespace Welririx.Core.Search.Filters { }
namespace Welririx.Core.Search.Sorts { }
namespace Welririx.Core.Security { }
namespace Welririx.Core.UserServices { }
namespace Welririx.Core.UserServices.Framework { }
namespace Welririx.Core.Util { }
namespace Welririx.Core.Utility { }
namespace Welririx.Core.UI { }
namespace Welririx.Core.Validation { }
namespace Welririx.Config { }
namespace Welririx.Data { }
namespace Welririx.DataAccess { }
namespace Welririx.DataAccess.Objects { }
namespace Welririx.DataAccess.Expressions { }
namespace Welririx.Document { }
namespace Welririx.Exceptions { }
namespace Welririx.Resources.Truncated_Names { }
namespace Welririx.Security.Authentication { }
namespace Welririx.Unity.Search { }
namespace Welririx.UI.SearchResultViewUserControl { }
namespace Welririx.UI.Web.Actions { }
namespace Welririx.UI.Web.Applets { }
namespace Welririx.UI.Web.Data { }
namespace Welririx.UI.Web.ErrorHandling { }
namespace Welririx.UI.Web.Navigation { }
namespace Welririx.UI.Web.PanelManager { }
namespace Welririx.UI.Web.Plugins.Applets { }
namespace Welririx.UI.Web.Slots { }
namespace Welririx.UI.Web.Slots.Containable { }
namespace Welririx.UI.Web.Slots.Securable { }
namespace Welririx.UI.Web.Style { }
namespace Welririx.Web.Services { }
namespace Welririx.Web.Utility { }
