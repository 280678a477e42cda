// Stand-in for the maker's web platform: the shell (Shell.axd) that signs the user in and starts
// applets by moniker, and the platform's own pages: the home page, the host of applet controls, the
// record view of other products, the to-do panel, the calendar and the map's record-result call.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Calendar;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// The shell: /Shell.axd?applet=moniker&amp;key=k&amp;user=u starts an applet and sends the browser to
	/// its window; ?w=id shows a window that has no page of its own; ?todo=1 the to-do panel;
	/// ?calendar=moniker the calendar; ?map=moniker&amp;keys=a,b the map's record-result call; no
	/// argument the home page.
	/// </summary>
	public class Shell : IHttpHandler, IRequiresSessionState
	{
		public bool IsReusable { get { return false; } }

		public void ProcessRequest(HttpContext context)
		{
			HttpRequest q = context.Request;
			Desktop desktop = Desktop.Current;
			string userId = q.QueryString["user"] ?? (desktop.User == null ? System.Configuration.ConfigurationManager.AppSettings["DefaultUser"] : null);
			if (userId != null && (desktop.User == null || !string.Equals(desktop.User.UserID, userId, StringComparison.OrdinalIgnoreCase)))
			{
				AccessUser user = AccessUser.Load(userId);
				if (user == null)
				{
					context.Response.StatusCode = 403;
					context.Response.Write("Unknown user " + HttpUtility.HtmlEncode(userId) + ".");
					return;
				}
				desktop.Windows.Clear();
				desktop.Applets.Clear();
				desktop.User = user;
			}

			if (q.QueryString["w"] != null)
			{
				new HostPage().ProcessRequest(context);
				return;
			}
			try
			{
				if (q.QueryString["applet"] != null) StartApplet(desktop, q);
				else if (q.QueryString["todo"] != null) OpenHost(desktop, "Welririx.CDR.Use.UseReviewCheckToDoListApplet", HostPage.ToDo);
				else if (q.QueryString["calendar"] != null) OpenCalendar(desktop, q);
				else if (q.QueryString["map"] != null) CallFromMap(desktop, q);
				else
				{
					Home(context, desktop);
					return;
				}
			}
			catch (Exception ex)
			{
				desktop.Session["Welririx.Error"] = ex.Message;
			}
			desktop.RunDeferred();
			Window top = desktop.Top;
			context.Response.Redirect(top != null ? top.Url : VirtualPathUtility.ToAbsolute("~/Shell.axd"), false);
		}

		/// <summary>The key of the URL: a number when it is all digits, else the text.</summary>
		internal static object Key(string text)
		{
			int n;
			return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out n) ? (object)n : text;
		}

		private static void StartApplet(Desktop desktop, HttpRequest q)
		{
			string list = q.QueryString["list"];
			desktop.ZoomList = list == null ? null : list.Split(',').Select(k => Key(k)).ToList();
			string key = q.QueryString["key"];
			desktop.Start(q.QueryString["applet"], null, null, key == null ? new object[0] : new object[] { Key(key) });
		}

		private static VisualApplet OpenHost(Desktop desktop, string moniker, string path)
		{
			VisualApplet applet = desktop.Start(moniker, null, null, new object[] { null });
			desktop.Windows.Add(new Window { Id = desktop.NextId(), Applet = applet, Path = path });
			return applet;
		}

		private static void OpenCalendar(Desktop desktop, HttpRequest q)
		{
			CalendarHostApplet host = (CalendarHostApplet)desktop.Start(typeof(CalendarHostApplet).FullName, null, null, new object[0]);
			host.Populator = desktop.Start(q.QueryString["calendar"], host, null, new object[0]);
			host.Month = q.QueryString["month"] == null ? DateTime.Today : DateTime.ParseExact(q.QueryString["month"], "yyyy-MM", CultureInfo.InvariantCulture);
			host.Employees = (q.QueryString["employees"] ?? desktop.User.Employee.EmployeeID).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			host.ShowCompleted = q.QueryString["completed"] == "1";
			host.ShowUnassigned = q.QueryString["unassigned"] == "1";
			host.RefreshForChild();
			desktop.Windows.Add(new Window { Id = desktop.NextId(), Applet = host, Path = HostPage.Calendar });
		}

		private static void CallFromMap(Desktop desktop, HttpRequest q)
		{
			VisualApplet applet = desktop.Start(q.QueryString["map"], null, null, null);
			ComponentList list = new ComponentList();
			foreach (string k in (q.QueryString["keys"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				IComponent review = (IComponent)ServerApplication.NewComponent("Welririx.CDR.Use.Review", null, desktop.User);
				review.PrimaryKey = Key(k);
				review.LoadByKey();
				list.Add(review);
			}
			applet.RunEvent("OnRecordResultFromGIS", new object[] { list });
		}

		private static void Home(HttpContext context, Desktop desktop)
		{
			StringBuilder html = new StringBuilder("<html><head><title>Home</title></head><body><h1>Home</h1>");
			object error = desktop.Session["Welririx.Error"];
			if (error != null)
			{
				html.Append("<div class=\"msgbox error\">" + HttpUtility.HtmlEncode(error.ToString()) + "</div>");
				desktop.Session.Remove("Welririx.Error");
			}
			html.Append("<p>Signed in: " + HttpUtility.HtmlEncode(desktop.User == null ? "" : desktop.User.UserID) + "</p><ul>");
			foreach (Window w in desktop.Windows)
			{
				html.Append("<li><a href=\"" + w.Url + "\">" + HttpUtility.HtmlEncode(w.Applet.Moniker) + "</a></li>");
			}
			html.Append("</ul></body></html>");
			context.Response.Write(html.ToString());
		}
	}

	/// <summary>
	/// The platform's calendar: asks its populator applet for the month's summary and a day's items,
	/// zooms into an item and reschedules it.
	/// </summary>
	public class CalendarHostApplet : VisualApplet
	{
		internal VisualApplet Populator;
		internal DateTime Month;
		internal string[] Employees = new string[0];
		internal bool ShowCompleted;
		internal bool ShowUnassigned;
		internal DateTime? Day;
		internal ItemCollection<SummaryCalendarItem> Summary;
		internal ItemCollection<DetailCalendarItem> Details;

		public override Result InitView() { return Result.Success; }

		private ICalendarPopulator Calendar { get { return (ICalendarPopulator)Populator; } }

		/// <summary>Asks the populator again for the month and the chosen day.</summary>
		public Result RefreshForChild(params object[] values)
		{
			DateTime first = new DateTime(Month.Year, Month.Month, 1);
			Summary = new ItemCollection<SummaryCalendarItem>(first, first.AddMonths(1).AddDays(-1));
			Result r = Calendar.GetSummaryCalendarItems(Summary, Employees, ShowCompleted, ShowUnassigned);
			Details = null;
			if (Day.HasValue)
			{
				Details = new ItemCollection<DetailCalendarItem>(Day.Value, Day.Value);
				r += Calendar.GetDetailCalendarItems(Details, Employees, ShowCompleted, ShowUnassigned);
			}
			return r;
		}

		public Result OnShowDay(string day)
		{
			Day = DateTime.ParseExact(day, "yyyy-MM-dd", CultureInfo.InvariantCulture);
			return RefreshForChild();
		}

		public Result OnZoomItem(string key)
		{
			return Populator.RunEvent("OnZoom", new object[] { key }) as Result;
		}

		public Result OnReschedule(string key)
		{
			string date = Converter.CastToString(GetControlValue("ebNewDate")).Trim();
			string employee = Converter.CastToString(GetControlValue("ebNewEmployee")).Trim();
			DateTime start;
			if (!DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out start) || employee.Length == 0)
			{
				return OpenMessageBox("Enter the new date and employee.");
			}
			ItemCollection<DetailCalendarItem> moved = new ItemCollection<DetailCalendarItem>(start, start);
			Result r = Calendar.OnRescheduleItem(key, employee, start, moved);
			Day = start.Date;
			return r + RefreshForChild();
		}
	}

	/// <summary>Items asked of a calendar populator for a range of days.</summary>
	public class ItemCollection<T> : List<T>, ISummaryCalendarItemCollection, IDetailCalendarItemCollection
	{
		public DateTime BeginRange { get; private set; }
		public DateTime EndRange { get; private set; }
		public bool CanReschedule { get; private set; }
		public ItemCollection(DateTime begin, DateTime end) { BeginRange = begin; EndRange = end; }
		public void Add(SummaryCalendarItem item) { base.Add((T)(object)item); }
		public void Add(DetailCalendarItem item) { base.Add((T)(object)item); }
		public void SetCanReschedule(bool canReschedule, string type) { CanReschedule = canReschedule; }
	}

	/// <summary>
	/// The page of a window that has no page file: an applet's user control, another product's record,
	/// the to-do panel or the calendar, built in code.
	/// </summary>
	public class HostPage : Controls.Page
	{
		internal const string ToDo = "todo:";
		internal const string Calendar = "calendar:";
		private const string m_GridId = "gToDoReviews";

		private HtmlForm m_Form;

		protected override bool ReloadAfterEvent { get { return Window != null && Window.Path == Calendar; } }

		private T Add<T>(T control) where T : Control
		{
			m_Form.Controls.Add(control);
			return control;
		}

		private void Text(string html) { m_Form.Controls.Add(new LiteralControl(html)); }

		private Controls.Button NewButton(string id, string text, string method, params object[] args)
		{
			return Add(new Controls.Button { ID = id, Text = text, Method = method, Args = args });
		}

		protected override void OnInit(EventArgs e)
		{
			m_Form = new HtmlForm { ID = "form1" };
			Controls.Add(new LiteralControl("<html><head><title>" + (Window == null ? "" : HttpUtility.HtmlEncode(Window.Applet.Moniker)) + "</title></head><body>"));
			Controls.Add(m_Form);
			Controls.Add(new LiteralControl("</body></html>"));
			if (Window != null)
			{
				if (Window.Path.EndsWith(".ascx", StringComparison.OrdinalIgnoreCase))
				{
					Control content = LoadControl(Window.Path);
					content.ID = "content";
					m_Form.Controls.Add(content);
				}
				else if (Window.Path == ToDo) BuildToDo();
				else if (Window.Path == Calendar) BuildCalendar();
				else BuildRecord();
			}
			base.OnInit(e);
		}

		private void BuildRecord()
		{
			IComponent record = Window.Applet.CompList.GetByID("Record");
			Text("<h1>" + HttpUtility.HtmlEncode(record == null ? "" : record.GetType().Name) + "</h1><table>");
			if (record != null)
			{
				foreach (System.Reflection.PropertyInfo p in record.GetType().GetProperties().Where(p => p.DeclaringType == record.GetType()))
				{
					Text("<tr><th>" + p.Name + "</th><td>" + HttpUtility.HtmlEncode(Binder.Format(p.GetValue(record, null))) + "</td></tr>");
				}
			}
			Text("</table>");
			NewButton("btClose", "Close", "OnClose");
		}

		private void BuildToDo()
		{
			IToDoList list = (IToDoList)Window.Applet;
			Text("<h1>To Do: Reviews</h1>");
			Grid grid = Add(new Grid { ID = m_GridId, MultiSelect = false });
			GridState state = Window.ControlValues[m_GridId] as GridState;
			if (state == null)
			{
				list.SetToDoListGridId(m_GridId);
				list.InitializeToDoListGrid(grid, Desktop.User, new StringDictionary());
				System.Data.DataTable rows = grid.State == null ? null : grid.State.Table;
				state = grid.Attach(Window.ControlValues);
				state.AddData(rows ?? new System.Data.DataTable());
			}
			else
			{
				grid.Columns.AddRange(state.Columns);
				grid.KeyColumn = state.KeyColumn;
				grid.SortColumn = state.SortColumn;
			}
			MenuCommandCollection commands = new MenuCommandCollection();
			list.PopulateToDoListActionCommands(commands);
			int i = 0;
			foreach (MenuCommand c in commands) NewButton("cmd" + i++, c.Caption, c.Method, m_GridId);
			NewButton("btRefresh", "Refresh", "UpdateToDoListGrid", m_GridId, state, Desktop.User, new StringDictionary());
		}

		private void BuildCalendar()
		{
			CalendarHostApplet host = (CalendarHostApplet)Window.Applet;
			DateTime first = new DateTime(host.Month.Year, host.Month.Month, 1);
			Text("<h1>Calendar " + first.ToString("yyyy-MM", CultureInfo.InvariantCulture) + "</h1><p>Employees: " +
				HttpUtility.HtmlEncode(string.Join(",", host.Employees)) + "; completed " + (host.ShowCompleted ? "shown" : "not shown") +
				"; unassigned " + (host.ShowUnassigned ? "shown" : "not shown") + "</p><table class=\"month\" border=\"1\">");
			for (DateTime d = first; d.Month == first.Month; d = d.AddDays(1))
			{
				string day = d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
				Text("<tr id=\"day-" + day + "\"><td>");
				NewButton("day" + d.Day, day, "OnShowDay", day);
				Text("</td><td class=\"summary\">" + HttpUtility.HtmlEncode(string.Join("; ", host.Summary.Where(s => s.Date.Date == d).Select(s => s.Text))) + "</td></tr>");
			}
			Text("</table>");
			if (host.Details != null)
			{
				Text("<h2>" + host.Day.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "</h2>");
				Add(new EditBox { ID = "ebNewDate", Caption = "New date" });
				Add(new EditBox { ID = "ebNewEmployee", Caption = "New employee" });
				Text("<table class=\"items\" border=\"1\">");
				foreach (DetailCalendarItem item in host.Details)
				{
					Text("<tr class=\"item\" data-key=\"" + item.Key + "\"><td>" + HttpUtility.HtmlEncode(item.Type) + "</td><td>" + HttpUtility.HtmlEncode(item.EmployeeID) +
						"</td><td>" + HttpUtility.HtmlEncode(item.Description) + "</td><td>");
					NewButton("zoom" + item.Key, "Zoom", "OnZoomItem", item.Key);
					if (host.Details.CanReschedule || item.CanReschedule) NewButton("move" + item.Key, "Reschedule", "OnReschedule", item.Key);
					Text("</td></tr>");
				}
				Text("</table>");
			}
		}
	}
}
