// Stand-in for the maker's web platform (Welririx.UI.Web.Controls): the grid and its state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI.Web.Controls
{
	/// <summary>The kinds of values a grid column shows.</summary>
	public enum DataType { Text, Number, Date, DateTime, Boolean }

	/// <summary>A column of a grid: caption, the path it shows, and the applet its values zoom to.</summary>
	public class GridColumn : Control
	{
		public GridColumn() { }
		public GridColumn(string id, string caption, string bind) { ID = id; Caption = caption; Bind = bind; }

		public string Caption { get; set; }
		public string Bind { get; set; }
		public DataType DataType { get; set; }
		public int DecimalPlaces { get; set; }
		public int Width { get; set; }
		public string Moniker { get; set; }
		/// <summary>The applet a click on the value opens.</summary>
		public string Zoom { get; set; }
		/// <summary>The ID of the column whose value the zoom hands on; the row key when not set.</summary>
		public string ZoomColumn { get; set; }
		public string SourceMoniker { get; set; }
		public string SourceMode { get; set; }
		public bool HideAlways { get; set; }
	}

	/// <summary>
	/// The state of a grid between requests: its columns, the rows of its bound collection or of the
	/// table given to AddData, the selected rows (by key) and the keys of deleted rows.
	/// </summary>
	public class GridState
	{
		private GridRowCollection m_Rows;
		private readonly List<object> m_Selected = new List<object>();

		public string ID { get; set; }
		public List<GridColumn> Columns = new List<GridColumn>();
		public string KeyColumn { get; set; }
		public string SortColumn { get; set; }
		public object Source { get; set; }
		public DataTable Table { get; private set; }
		public bool CanAdd { get; set; }
		public bool CanEdit { get; set; }
		public bool CanDelete { get; set; }
		public ArrayList DeletedKeys { get; private set; }
		public GridRowCollection AddedRows { get; private set; }
		public GridRowCollection UpdatedRows { get; private set; }
		/// <summary>The keys of the rows in the order they were last shown.</summary>
		public List<object> RenderedKeys = new List<object>();

		public GridState(string id)
		{
			ID = id;
			DeletedKeys = new ArrayList();
			AddedRows = new GridRowCollection();
			UpdatedRows = new GridRowCollection();
		}

		public GridRowCollection Rows
		{
			get
			{
				if (m_Rows == null) Rebuild();
				return m_Rows;
			}
		}

		/// <summary>Makes the grid read its rows again; to reload, a collection that a component owns is
		/// first read again from the database.</summary>
		public Result Refresh(bool reload)
		{
			m_Rows = null;
			ComponentCollectionBase coll = Source as ComponentCollectionBase;
			Result result = reload && Table == null && coll != null && coll.ParentKey > 1 ? coll.LoadByKey() : Result.Success;
			return result.IsSuccess ? Result.Success : result;
		}

		public Result AddData(DataTable table) { return AddData(table, true); }

		public Result AddData(DataTable table, bool clearSelection)
		{
			Table = table;
			if (clearSelection) m_Selected.Clear();
			return Refresh(true);
		}

		public Result ClearSelections()
		{
			m_Selected.Clear();
			return Result.Success;
		}

		internal void Select(IEnumerable<object> keys)
		{
			m_Selected.Clear();
			m_Selected.AddRange(keys);
		}

		private static object Normal(object value)
		{
			if (value is DBNull) return null;
			if (value is long && (long)value <= int.MaxValue && (long)value >= int.MinValue) return (int)(long)value;
			return value;
		}

		private static string Relative(object item, string bind)
		{
			EntityMap map = item is BusinessComponent ? ((BusinessComponent)item).Map : null;
			if (map != null && bind.StartsWith(map.Name + ".", StringComparison.OrdinalIgnoreCase) && !map.Fields.ContainsKey(map.Name))
			{
				return bind.Substring(map.Name.Length + 1);
			}
			return bind;
		}

		private void Rebuild()
		{
			GridRowCollection rows = new GridRowCollection();
			if (Table != null)
			{
				foreach (DataRow r in Table.Rows)
				{
					GridRow row = new GridRow();
					foreach (GridColumn c in Columns)
					{
						string name = c.Bind != null && Table.Columns.Contains(c.Bind) ? c.Bind : c.ID;
						object v = name != null && Table.Columns.Contains(name) ? Normal(r[name]) : null;
						row.Cells.Add(new GridCell(c, v));
					}
					rows.Add(row);
				}
			}
			else if (Source is IEnumerable)
			{
				foreach (object item in (IEnumerable)Source)
				{
					GridRow row = new GridRow();
					foreach (GridColumn c in Columns)
					{
						row.Cells.Add(new GridCell(c, string.IsNullOrEmpty(c.Bind) ? null : Binder.Get(item, Relative(item, c.Bind))));
					}
					row.Key = item is IComponent ? ((IComponent)item).PrimaryKey : null;
					rows.Add(row);
				}
			}
			foreach (GridRow row in rows)
			{
				GridCell keyCell = KeyColumn != null ? row.Cells.FirstOrDefault(c => c.Column.ID == KeyColumn) : null;
				if (keyCell != null || row.Key == null) row.Key = keyCell != null ? keyCell.Value : row.Cells.Count > 0 ? row.Cells[0].Value : null;
			}
			if (SortColumn != null)
			{
				List<GridRow> sorted = rows.OrderBy(r => r.Cells.Where(c => c.Column.ID == SortColumn).Select(c => Binder.Format(c.Value)).FirstOrDefault(), StringComparer.Ordinal).ToList();
				rows = new GridRowCollection();
				rows.AddRange(sorted);
			}
			m_Rows = rows;
		}

		private bool IsSelected(GridRow row)
		{
			return m_Selected.Any(k => Converter.CastToString(k) == Converter.CastToString(row.Key));
		}

		public GridRowCollection SelectedRows
		{
			get
			{
				GridRowCollection rows = new GridRowCollection();
				rows.AddRange(Rows.Where(IsSelected));
				return rows;
			}
		}

		public object SelectedKey
		{
			get
			{
				GridRow row = SelectedRows.FirstOrDefault();
				return row == null ? null : row.Key;
			}
		}

		public int[] SelectedKeys { get { return SelectedRows.Select(r => Converter.CastToInt(r.Key)).ToArray(); } }

		public class GridRow
		{
			public object Key { get; set; }
			public GridCellCollection Cells { get; private set; }
			public GridRow() { Cells = new GridCellCollection(); }
		}

		public class GridCell
		{
			public GridColumn Column { get; private set; }
			public object Value { get; set; }
			public GridCell(GridColumn column, object value) { Column = column; Value = value; }
		}

		public class GridRowCollection : List<GridRow> { }

		public class GridCellCollection : List<GridCell>
		{
			/// <summary>The cell of the column with this Bind or ID (or whose Bind ends with it).</summary>
			public GridCell this[string name]
			{
				get
				{
					return this.FirstOrDefault(c => c.Column.Bind == name) ?? this.FirstOrDefault(c => c.Column.ID == name)
						?? this.FirstOrDefault(c => c.Column.Bind != null && c.Column.Bind.EndsWith("." + name));
				}
			}
		}
	}

	/// <summary>
	/// A grid: the rows of its bound collection (Bind) or of a table (AddData), with row selection,
	/// zoom links, and add, change and delete actions as its rights allow.
	/// </summary>
	[ParseChildren(false)]
	public class Grid : System.Web.UI.WebControls.WebControl, IPostBackEventHandler
	{
		private GridState m_State;
		private bool m_CanAdd, m_CanEdit, m_CanDelete;

		public Grid() : base(HtmlTextWriterTag.Div) { Columns = new List<GridColumn>(); MultiSelect = true; }

		public List<GridColumn> Columns { get; private set; }
		public string Bind { get; set; }
		public string Caption { get; set; }
		public string KeyColumn { get; set; }
		public string SortColumn { get; set; }
		public bool MultiSelect { get; set; }
		public bool UseBindForId { get; set; }
		/// <summary>The applet methods of the add and change actions.</summary>
		public string AddMethod { get; set; }
		public string EditMethod { get; set; }

		public bool CanAdd { get { return m_State != null ? m_State.CanAdd : m_CanAdd; } set { m_CanAdd = value; if (m_State != null) m_State.CanAdd = value; } }
		public bool CanEdit { get { return m_State != null ? m_State.CanEdit : m_CanEdit; } set { m_CanEdit = value; if (m_State != null) m_State.CanEdit = value; } }
		public bool CanDelete { get { return m_State != null ? m_State.CanDelete : m_CanDelete; } set { m_CanDelete = value; if (m_State != null) m_State.CanDelete = value; } }
		/// <summary>Access ids: 0 grants, -1 refuses.</summary>
		public int ViewAccessID { set { Visible = value == 0; } }
		public int AddAccessID { set { CanAdd = value == 0; } }
		public int DeleteAccessID { set { CanDelete = value == 0; } }

		public GridState State { get { return m_State; } }

		protected override void AddParsedSubObject(object obj)
		{
			if (obj is GridColumn) Columns.Add((GridColumn)obj);
		}

		/// <summary>Takes the grid's state from the window, making it at the first request.</summary>
		internal GridState Attach(Hashtable values)
		{
			GridState gs = values[ID] as GridState;
			if (gs == null)
			{
				gs = new GridState(ID) { CanAdd = m_CanAdd, CanEdit = m_CanEdit, CanDelete = m_CanDelete };
				values[ID] = gs;
			}
			gs.Columns = Columns;
			gs.KeyColumn = KeyColumn;
			gs.SortColumn = SortColumn;
			m_State = gs;
			return gs;
		}

		public Result AddData(DataTable table)
		{
			if (m_State == null) Attach(new Hashtable());
			return m_State.AddData(table);
		}

		/// <summary>Takes the rows selected in the form.</summary>
		internal void ReadSelection(HttpRequest request)
		{
			string[] posted = request.Form.GetValues(UniqueID + "$sel") ?? new string[0];
			m_State.Select(posted.Select(int.Parse).Where(i => i >= 0 && i < m_State.RenderedKeys.Count).Select(i => m_State.RenderedKeys[i]));
		}

		private string PostBack(string arg) { return Page.ClientScript.GetPostBackClientHyperlink(this, arg); }

		protected override void Render(HtmlTextWriter w)
		{
			if (m_State == null) return;
			List<GridColumn> shown = Columns.Where(c => !c.HideAlways).ToList();
			w.Write("<div id=\"" + ClientID + "_Outer\" class=\"grid\">");
			if (Caption != null) w.Write("<div class=\"caption\">" + HttpUtility.HtmlEncode(Caption) + "</div>");
			w.Write("<table id=\"" + ClientID + "\" border=\"1\"><tr><th></th>");
			foreach (GridColumn c in shown) w.Write("<th>" + HttpUtility.HtmlEncode(c.Caption ?? c.ID) + "</th>");
			w.Write("</tr>");
			m_State.RenderedKeys = new List<object>();
			List<object> selected = m_State.SelectedRows.Select(r => r.Key).ToList();
			int i = 0;
			foreach (GridState.GridRow row in m_State.Rows)
			{
				m_State.RenderedKeys.Add(row.Key);
				bool on = selected.Any(k => Converter.CastToString(k) == Converter.CastToString(row.Key));
				w.Write("<tr data-key=\"" + HttpUtility.HtmlAttributeEncode(Converter.CastToString(row.Key)) + "\"><td><input type=\"" + (MultiSelect ? "checkbox" : "radio") +
					"\" name=\"" + UniqueID + "$sel\" value=\"" + i + "\"" + (on ? " checked=\"checked\"" : "") + " /></td>");
				for (int c = 0; c < Columns.Count; c++)
				{
					if (Columns[c].HideAlways) continue;
					string text = HttpUtility.HtmlEncode(Binder.Format(row.Cells[c].Value));
					if (Columns[c].Zoom != null && text.Length > 0) text = "<a href=\"" + PostBack("zoom:" + i + ":" + c) + "\">" + text + "</a>";
					w.Write("<td>" + text + "</td>");
				}
				w.Write("</tr>");
				i++;
			}
			w.Write("</table>");
			if (AddMethod != null && CanAdd) w.Write("<a class=\"gridaction\" href=\"" + PostBack("add") + "\">Add</a> ");
			if (EditMethod != null && CanEdit) w.Write("<a class=\"gridaction\" href=\"" + PostBack("edit") + "\">Change</a> ");
			if (CanDelete) w.Write("<a class=\"gridaction\" href=\"" + PostBack("delete") + "\">Delete</a>");
			w.Write("</div>");
		}

		public void RaisePostBackEvent(string argument)
		{
			Page page = (Page)Page;
			if (argument == "add") page.Dispatch(this, AddMethod, new object[0]);
			else if (argument == "edit") page.Dispatch(this, EditMethod, new object[] { m_State.SelectedKey });
			else if (argument == "delete") page.DeleteRows(this);
			else if (argument.StartsWith("zoom:"))
			{
				string[] parts = argument.Split(':');
				GridState.GridRow row = m_State.Rows.FirstOrDefault(r => Converter.CastToString(r.Key) == Converter.CastToString(m_State.RenderedKeys[int.Parse(parts[1])]));
				GridColumn col = Columns[int.Parse(parts[2])];
				if (row == null) return;
				GridState.GridCell keyCell = col.ZoomColumn == null ? null : row.Cells.FirstOrDefault(c => c.Column.ID == col.ZoomColumn);
				page.Zoom(this, col.Zoom, keyCell != null ? keyCell.Value : row.Key);
			}
		}
	}
}
