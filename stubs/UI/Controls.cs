// Stand-in for the maker's web platform (Welririx.UI.Web.Controls): the controls of the pages, as
// subclasses of ASP.NET Web Forms controls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using WC = System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
	/// <summary>A control whose value binds to a component path.</summary>
	public interface IBindable
	{
		string Bind { get; }
		object Value { get; set; }
	}

	/// <summary>An edit box: bound text, a caption, required and typed checks, and an optional lookup
	/// button that calls an applet method with the box as the source.</summary>
	public class EditBox : WC.TextBox, IBindable, IPostBackEventHandler
	{
		public string Bind { get; set; }
		public string Caption { get; set; }
		public bool Required { get; set; }
		/// <summary>Text, Date or Number: a value that is not of the type fails validation.</summary>
		public string DataType { get; set; }
		/// <summary>The applet method of the lookup button.</summary>
		public string Method { get; set; }
		internal string Message;
		/// <summary>Shown read-only for this render only (a viewer's page out of edit mode).</summary>
		internal bool ViewOnly;

		public object Value { get { return Text; } set { Text = value is string ? (string)value : Binder.Format(value); } }

		protected override void Render(HtmlTextWriter w)
		{
			if (ViewOnly) ReadOnly = true;
			w.Write("<span class=\"field\">");
			if (Caption != null) w.Write("<label for=\"" + ClientID + "\">" + HttpUtility.HtmlEncode(Caption) + (Required ? " *" : "") + "</label> ");
			// A multi-line box is written without indenting, so its text starts right after the line
			// break that the browser drops: what it posts back is the text as it was.
			base.Render(TextMode == WC.TextBoxMode.MultiLine ? new HtmlTextWriter(w.InnerWriter, "") : w);
			if (Method != null && Enabled && !ReadOnly) w.Write(" <a class=\"lookup\" href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, "lookup") + "\">...</a>");
			if (Message != null) w.Write(" <span class=\"validation\" id=\"" + ClientID + "_msg\">" + HttpUtility.HtmlEncode(Message) + "</span>");
			w.Write("</span>");
		}

		public void RaisePostBackEvent(string argument)
		{
			((Page)Page).Dispatch(this, Method, new object[0]);
		}
	}

	/// <summary>Multi-line comments.</summary>
	public class HTMLComments : EditBox
	{
		public HTMLComments() { TextMode = WC.TextBoxMode.MultiLine; Rows = 4; }
	}

	/// <summary>A label, optionally bound.</summary>
	public class Label : WC.Label, IBindable
	{
		public string Bind { get; set; }
		public object Value { get { return Text; } set { Text = Binder.Format(value); } }
		public bool IsVisible { get { return Visible; } set { Visible = value; } }
	}

	/// <summary>A check box, optionally bound.</summary>
	public class CheckBox : WC.CheckBox, IBindable
	{
		public string Bind { get; set; }
		public object Value { get { return Checked; } set { Checked = value is bool ? (bool)value : Binder.Format(value) == "true"; } }

		protected override void Render(HtmlTextWriter w)
		{
			base.Render(w);
			w.Write("<input type=\"hidden\" name=\"" + UniqueID + "$present\" value=\"1\" />");
		}
	}

	/// <summary>A button that calls the applet method named by Method.</summary>
	public class Button : WC.Button
	{
		public Button() { UseSubmitBehavior = false; CausesValidation = false; }
		public string Method { get; set; }
		/// <summary>The ID of the box a lookup button acts for: the method sees it as the source.</summary>
		public string Source { get; set; }
		/// <summary>Offered only while the viewer's page is in edit mode (the viewer's Save).</summary>
		public bool EditOnly { get; set; }
		/// <summary>The values the method is called with.</summary>
		internal object[] Args;

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (Method != null && !(EditOnly && ((Page)Page).ViewOnly)) ((Page)Page).Dispatch(this, Method, Args ?? new object[0]);
		}
	}

	/// <summary>A button shown as text.</summary>
	public class TextButton : Button { }

	/// <summary>A framed group of controls.</summary>
	public class GroupBox : WC.Panel
	{
		public string Caption { get { return GroupingText; } set { GroupingText = value; } }
	}

	/// <summary>An area of controls.</summary>
	public class GroupArea : GroupBox { }

	/// <summary>A bar of buttons.</summary>
	public class NavigationBar : WC.Panel
	{
		public NavigationBar() { CssClass = "navbar"; }
	}

	/// <summary>A map area (the map itself is another product's and is not drawn here).</summary>
	public class MapDrawer : WC.Panel { }

	/// <summary>Fixed text.</summary>
	public class TextTemplate : WC.Literal { }

	/// <summary>A from-to range of search criteria; its value is { from, to }.</summary>
	public class SearchRange : WC.WebControl, IBindable, IPostBackDataHandler
	{
		private string m_From = "", m_To = "";
		public string Bind { get; set; }
		public string Caption { get; set; }

		public object Value
		{
			get { return new object[] { m_From, m_To }; }
			set
			{
				object[] range = value as object[];
				m_From = range == null ? "" : Converter.CastToString(range[0]);
				m_To = range == null ? "" : Converter.CastToString(range[1]);
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			Page.RegisterRequiresPostBack(this);
		}

		public bool LoadPostData(string key, System.Collections.Specialized.NameValueCollection values)
		{
			m_From = values[UniqueID + "$from"] ?? "";
			m_To = values[UniqueID + "$to"] ?? "";
			return false;
		}

		public void RaisePostDataChangedEvent() { }

		protected override void Render(HtmlTextWriter w)
		{
			w.Write("<span class=\"field\">" + HttpUtility.HtmlEncode(Caption ?? ID) + " <input name=\"" + UniqueID + "$from\" value=\"" + HttpUtility.HtmlAttributeEncode(m_From) +
				"\" /> to <input name=\"" + UniqueID + "$to\" value=\"" + HttpUtility.HtmlAttributeEncode(m_To) + "\" /></span>");
		}
	}

	/// <summary>Attachments of the bound collection, with view, add and delete rights.</summary>
	public class AttachmentsCtl : WC.WebControl
	{
		public AttachmentsCtl() { CanView = true; }
		public string Bind { get; set; }
		public int ViewAccessId { set { CanView = value == 0; } }
		public int AddAccessId { set { CanAdd = value == 0; } }
		public int DeleteAccessId { set { CanDelete = value == 0; } }
		public bool CanView { get; set; }
		public bool CanAdd { get; set; }
		public bool CanDelete { get; set; }
		internal IEnumerable<object> Items;

		/// <summary>Applies the rights set by attribute commands: without the view right nothing shows.</summary>
		public void RefreshButtonAccess() { Visible = CanView; }

		protected override void Render(HtmlTextWriter w)
		{
			w.Write("<div id=\"" + ClientID + "\" class=\"attachments\">");
			if (CanView && Items != null)
			{
				foreach (object item in Items) w.Write("<div>" + HttpUtility.HtmlEncode(Binder.Format(Binder.Get(item, "FileName"))) + "</div>");
			}
			w.Write("</div>");
		}
	}

	/// <summary>A set of tab pages; a tab's header fills it through its applet method.</summary>
	public class TabPane : WC.Panel, IPostBackEventHandler
	{
		internal string Active;

		/// <summary>Only tab pages are children of a tab pane.</summary>
		protected override void AddParsedSubObject(object obj)
		{
			if (obj is TabPage) base.AddParsedSubObject(obj);
		}

		protected override void Render(HtmlTextWriter w)
		{
			List<TabPage> tabs = Controls.OfType<TabPage>().Where(t => t.Visible).ToList();
			w.Write("<div class=\"tabpane\" id=\"" + ClientID + "\"><div class=\"tabs\">");
			foreach (TabPage t in tabs)
			{
				w.Write("<a id=\"" + t.ClientID + "_tab\" class=\"" + (t.ID == Active ? "tab active" : "tab") + "\" href=\"" +
					Page.ClientScript.GetPostBackClientHyperlink(this, t.ID) + "\">" + HttpUtility.HtmlEncode(t.Caption ?? t.ID) + "</a> ");
			}
			w.Write("</div>");
			foreach (TabPage t in tabs)
			{
				t.Style["display"] = t.ID == Active ? "block" : "none";
				t.RenderControl(w);
			}
			w.Write("</div>");
		}

		public void RaisePostBackEvent(string argument)
		{
			((Page)Page).TabClicked(this, argument);
		}
	}

	/// <summary>A tab page; the content it is filled with stays across requests.</summary>
	public class TabPage : WC.Panel
	{
		public string Caption { get; set; }
		public string Moniker { get; set; }
		public string Method { get; set; }
		public string AppletId { get; set; }
		internal bool HasContent;

		/// <summary>Loads a user control into the tab page.</summary>
		public Result LoadContent(string path)
		{
			Controls.Clear();
			Control content = Page.LoadControl(path);
			content.ID = ID + "_content";
			Controls.Add(content);
			HasContent = true;
			Window w = ((Page)Page).Window;
			if (w != null) w.TabContents[ID] = path;
			return Result.Success;
		}
	}

	/// <summary>Hosts a contained applet (Moniker), started with the owner applet's KeyProperty.</summary>
	public class UserControlContainer : WC.Panel
	{
		public string Moniker { get; set; }
		public string KeyProperty { get; set; }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			Page page = Page as Page;
			if (page != null) page.StartContained(this);
		}
	}
}
