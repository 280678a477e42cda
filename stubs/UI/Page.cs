// Stand-in for the maker's web platform (Welririx.UI.Web.Controls): the page base class that runs
// the applet behind a page: binding, events, windows and commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A page of an applet, shown as the window ?w=id. Controls with Bind show and take the values of
	/// the applet's components; on a postback the values go into the components and the window's
	/// control values, then the clicked control's applet method runs. When the event opened or closed
	/// a window, the browser is sent to the top window; otherwise the page is rendered again with the
	/// applet's commands applied.
	/// </summary>
	public class Page : System.Web.UI.Page
	{
		private Window m_Window;
		private bool m_Resolved;
		private bool m_Redirected;
		private readonly List<string> m_Invalid = new List<string>();
		private readonly List<CmdShowMessageBox> m_Messages = new List<CmdShowMessageBox>();
		private string m_Header = "";

		/// <summary>The moniker of the applet behind the page.</summary>
		public string Applet { get; set; }
		public string HeaderTitle { get; set; }

		internal Desktop Desktop { get { return Desktop.Current; } }

		/// <summary>The window this request shows, or null for a page opened without an applet.</summary>
		public Window Window
		{
			get
			{
				if (!m_Resolved)
				{
					m_Resolved = true;
					m_Window = Desktop.FindWindow(Request.QueryString["w"]);
				}
				return m_Window;
			}
		}

		public Result AddCommand(object command)
		{
			if (Window == null) return new Result(-1, ResultSeverity.Error, "No window.");
			Window.Commands.Add(command);
			return Result.Success;
		}

		#region Tree helpers
		internal static Control FindDeep(Control root, string id)
		{
			if (root.ID == id) return root;
			foreach (Control c in root.Controls)
			{
				Control found = FindDeep(c, id);
				if (found != null) return found;
			}
			return null;
		}

		internal static IEnumerable<Control> All(Control root)
		{
			foreach (Control c in root.Controls)
			{
				yield return c;
				foreach (Control d in All(c)) yield return d;
			}
		}

		private IEnumerable<VisualApplet> WindowApplets
		{
			get { return new[] { Window.Applet }.Concat(Window.Contained.Values); }
		}

		/// <summary>The applet a control belongs to: that of its container or tab page, else the window's.</summary>
		internal VisualApplet OwnerApplet(Control c)
		{
			for (Control p = c; p != null; p = p.Parent)
			{
				VisualApplet a;
				if (p is UserControlContainer && Window.Contained.TryGetValue(p.UniqueID, out a)) return a;
				TabPage tab = p as TabPage;
				if (tab != null && tab.AppletId != null)
				{
					a = Desktop.Applets.FirstOrDefault(x => x.VContext.InstanceId == tab.AppletId);
					if (a != null) return a;
				}
			}
			return Window.Applet;
		}

		private void Prepare(VisualApplet a)
		{
			a.VContext.Page = this;
			a.VContext.ControlValues = Window.ControlValues;
		}

		/// <summary>The component and member path a Bind path names for a control of an applet.</summary>
		private static object Resolve(VisualApplet applet, Control c, string bind, out string path)
		{
			string[] segs = bind.Split('.');
			object named = applet.CompList.GetByID(segs[0]);
			if (named != null)
			{
				path = string.Join(".", segs.Skip(1));
				return named;
			}
			path = bind;
			string file = c.TemplateControl == null ? "" : VirtualPathUtility.GetFileName(c.TemplateControl.AppRelativeVirtualPath ?? "");
			return applet.MainComponent(file);
		}
		#endregion

		#region Life of the request
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (Window == null) return;
			foreach (VisualApplet a in Desktop.Applets) a.VContext.Page = null;
			foreach (VisualApplet a in WindowApplets) Prepare(a);
			foreach (TabPage tab in All(this).OfType<TabPage>().ToList())
			{
				string path;
				if (Window.TabContents.TryGetValue(tab.ID, out path)) tab.LoadContent(path);
			}
		}

		/// <summary>Starts the contained applet of a container, or loads its control again.</summary>
		internal void StartContained(UserControlContainer container)
		{
			if (Window == null || container.Moniker == null) return;
			VisualApplet applet;
			if (Window.Contained.TryGetValue(container.UniqueID, out applet))
			{
				Prepare(applet);
				Control content = LoadControl(applet.PageUrlPath);
				content.ID = container.ID + "_content";
				container.Controls.Add(content);
				return;
			}
			VisualApplet owner = OwnerApplet(container.Parent);
			applet = (VisualApplet)Activator.CreateInstance(ServerApplication.FindType(container.Moniker));
			applet.Attach(Desktop, container.Moniker, owner, null);
			applet.ContainerApplet = owner;
			Window.Contained[container.UniqueID] = applet;
			Prepare(applet);
			applet.RunSetDefaultValues();
			object key = applet.StartKey = KeyOf(container);
			applet.RunRetrieve();
			((ContainedVisualApplet)applet).InitViewEx(key, container);
			applet.RunInitialLoad();
			applet.EndEvent();
		}

		/// <summary>The value of the container's KeyProperty on the applet that owns it.</summary>
		private object KeyOf(UserControlContainer container)
		{
			VisualApplet owner = OwnerApplet(container.Parent);
			PropertyInfo p = container.KeyProperty == null ? null : owner.GetType().GetProperty(container.KeyProperty);
			return p == null ? null : p.GetValue(owner, null);
		}

		/// <summary>Starts again the contained applets whose owner has moved to another key (a viewer's
		/// next or previous record) since they started.</summary>
		private void RestartMovedContainers()
		{
			foreach (UserControlContainer container in All(this).OfType<UserControlContainer>().ToList())
			{
				VisualApplet applet;
				if (!Window.Contained.TryGetValue(container.UniqueID, out applet) || Equals(applet.StartKey, KeyOf(container))) continue;
				Window.Contained.Remove(container.UniqueID);
				applet.CloseView();
				StartContained(container);
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!string.IsNullOrEmpty(HeaderTitle)) Title = HeaderTitle;
			if (Window == null) return;
			if (IsPostBack)
			{
				Collect(true);
				LoadPrimary();
				return;
			}
			Show();
			if (!Window.Loaded)
			{
				Window.Loaded = true;
				VisualApplet a = Window.Applet;
				a.RunRetrieve();
				try { a.RunInitialLoad(); }
				catch (Exception ex) { a.OpenErrorBox(ex); }
				a.EndEvent();
				Show();
			}
			LoadPrimary();
			Desktop.RunDeferred();
			RedirectIfMoved();
		}

		private void Show()
		{
			RestartMovedContainers();
			BindAll();
			ApplyPending();
			Collect(false);
		}

		private void LoadPrimary()
		{
			foreach (VisualApplet a in WindowApplets.ToList())
			{
				a.RunRetrieve();
				a.RunLoadPrimaryComponent();
				a.EndEvent();
			}
		}

		/// <summary>Sends the browser to the top window when the event left another one on top.</summary>
		private bool RedirectIfMoved(bool reload = false)
		{
			Window top = Desktop.Top;
			if (top == Window && Desktop.Windows.Contains(Window) && !reload) return false;
			m_Redirected = true;
			Response.Redirect(top != null ? top.Url : VirtualPathUtility.ToAbsolute("~/Shell.axd"), false);
			Context.ApplicationInstance.CompleteRequest();
			return true;
		}

		/// <summary>True for the page of a viewer with an edit button that is not in edit mode.</summary>
		internal bool ViewOnly
		{
			get
			{
				InfoViewerApplet viewer = Window == null ? null : Window.Applet as InfoViewerApplet;
				return viewer != null && !viewer.IsEditing && All(this).OfType<Button>().Any(b => b.Method == "InfoEditButtonClicked");
			}
		}

		/// <summary>True for a page built from its applet's state, shown again after each event.</summary>
		protected virtual bool ReloadAfterEvent { get { return false; } }

		private void AfterEvent()
		{
			Desktop.RunDeferred();
			if (!RedirectIfMoved(ReloadAfterEvent)) Show();
		}
		#endregion

		#region Binding
		private bool Posted(Control c)
		{
			if (c is CheckBox) return Request.Form[c.UniqueID + "$present"] != null;
			if (c is SearchRange) return Request.Form[c.UniqueID + "$from"] != null;
			return Request.Form[c.UniqueID] != null;
		}

		/// <summary>Shows the components' values in the bound controls.</summary>
		private void BindAll()
		{
			foreach (Control c in All(this).ToList())
			{
				IBindable b = c as IBindable;
				if (b == null || string.IsNullOrEmpty(b.Bind)) continue;
				string path;
				object comp = Resolve(OwnerApplet(c), c, b.Bind, out path);
				if (comp != null) b.Value = path.Length == 0 ? comp : Binder.Get(comp, path);
			}
		}

		/// <summary>Shows the values the applet set with SetControlValue.</summary>
		private void ApplyPending()
		{
			foreach (string id in Window.PendingValues.Keys.Cast<string>().ToList())
			{
				IBindable b = FindDeep(this, id) as IBindable;
				if (b == null) continue;
				b.Value = Window.PendingValues[id];
				Window.PendingValues.Remove(id);
			}
		}

		/// <summary>Takes the controls' values into the window (and, when posted, into the components).</summary>
		private void Collect(bool fromPost)
		{
			foreach (Control c in All(this).ToList())
			{
				if (c.ID == null) continue;
				VisualApplet owner = OwnerApplet(c);
				Grid grid = c as Grid;
				if (grid != null)
				{
					GridState gs = grid.Attach(Window.ControlValues);
					if (grid.Bind != null)
					{
						string path;
						object comp = Resolve(owner, c, grid.Bind, out path);
						if (comp != null) gs.Source = path.Length == 0 ? comp : Binder.Get(comp, path);
					}
					if (fromPost && Request.Form["__EVENTTARGET"] != null) grid.ReadSelection(Request);
					if (owner is Welririx.Search.SearchApplet && Window.ControlValues["SearchGridName"] == null) Window.ControlValues["SearchGridName"] = grid.ID;
					continue;
				}
				AttachmentsCtl att = c as AttachmentsCtl;
				if (att != null && att.Bind != null)
				{
					string path;
					object comp = Resolve(owner, c, att.Bind, out path);
					att.Items = comp == null ? null : (Binder.Get(comp, path) as System.Collections.IEnumerable ?? new object[0]).Cast<object>();
				}
				IBindable b = c as IBindable;
				if (b == null) continue;
				if (fromPost && !string.IsNullOrEmpty(b.Bind) && Posted(c) && !(c is EditBox && ((EditBox)c).ReadOnly))
				{
					string path;
					object comp = Resolve(owner, c, b.Bind, out path);
					try
					{
						if (comp != null && path.Length > 0) Binder.Set(comp, path, b.Value);
					}
					catch (FormatException)
					{
						m_Invalid.Add(c.ID);
					}
				}
				Window.ControlValues[c.ID] = b.Value;
				if (owner is Welririx.Search.SearchApplet && !string.IsNullOrEmpty(b.Bind)) Window.Criteria[c.ID] = b.Bind;
			}
		}

		/// <summary>Checks required and typed edit boxes; false shows the messages on them.</summary>
		internal bool ValidateControls(VisualApplet applet)
		{
			bool ok = true;
			foreach (EditBox box in All(this).OfType<EditBox>())
			{
				if (!box.Visible || !box.Enabled || box.ReadOnly) continue;
				string text = box.Text.Trim();
				string message = null;
				DateTime d;
				double n;
				if (m_Invalid.Contains(box.ID)) message = "The value is not valid.";
				else if (box.Required && text.Length == 0) message = "A value is required.";
				else if (text.Length > 0 && box.DataType == "Date" && !DateTime.TryParse(text, out d)) message = "The value is not a date.";
				else if (text.Length > 0 && box.DataType == "Number" && !double.TryParse(text, out n)) message = "The value is not a number.";
				if (message != null)
				{
					ok = false;
					applet.SetValidationMessage(box.ID, message);
				}
			}
			return ok;
		}
		#endregion

		#region Events
		/// <summary>Runs an applet method for a control's event.</summary>
		internal void Dispatch(Control source, string method, object[] args)
		{
			if (Window == null || method == null) return;
			VisualApplet a = OwnerApplet(source);
			Button button = source as Button;
			RunEvent(a, button != null && button.Source != null ? button.Source : source.ID, () =>
			{
				MethodInfo[] ms = a.GetType().GetMethods().Where(m => m.Name == method).ToArray();
				if (args.Length == 0 && !ms.Any(m => m.GetParameters().Length == 0) &&
					ms.Any(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string)))
				{
					args = new object[] { source.ID };
				}
				a.Invoke(method, args);
			});
		}

		private void RunEvent(VisualApplet a, string sourceId, Action body)
		{
			a.VContext.SourceID = sourceId;
			a.RunRetrieve();
			try
			{
				body();
			}
			catch (Exception ex)
			{
				a.OpenErrorBox(ex.InnerException ?? ex);
			}
			a.EndEvent();
			AfterEvent();
		}

		internal void TabClicked(TabPane pane, string tabId)
		{
			Window.ActiveTabs[pane.ID] = tabId;
			TabPage tab = pane.Controls.OfType<TabPage>().FirstOrDefault(t => t.ID == tabId);
			if (tab == null || tab.HasContent || tab.Method == null)
			{
				Show();
				return;
			}
			VisualApplet a = OwnerApplet(tab);
			RunEvent(a, pane.ID, () => a.FillTabPage(tab));
		}

		internal void DeleteRows(Grid grid)
		{
			VisualApplet a = OwnerApplet(grid);
			GridState gs = grid.State;
			List<object> keys = gs.SelectedRows.Select(r => r.Key).ToList();
			if (keys.Count == 0) { Show(); return; }
			// The applet deletes the rows one at a time: DeletedKeys holds the row in hand, so an
			// override that checks each key lets only the allowed rows go.
			RunEvent(a, grid.ID, () =>
			{
				foreach (object key in keys)
				{
					gs.DeletedKeys.Clear();
					gs.DeletedKeys.Add(key);
					a.RunDeleteGridRows(gs);
				}
				gs.DeletedKeys.Clear();
			});
		}

		internal void Zoom(Grid grid, string moniker, object key)
		{
			Desktop.ZoomList = grid.State.RenderedKeys.ToList();
			VisualApplet a = OwnerApplet(grid);
			RunEvent(a, grid.ID, () => a.CallChildApplet(moniker, null, key));
		}
		#endregion

		#region Rendering
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			ClientScript.GetPostBackEventReference(this, "");
			if (Window == null || m_Redirected) return;
			foreach (object cmd in Window.Commands.ToList())
			{
				Apply(cmd);
				if (!(cmd is ILastingCommand)) Window.Commands.Remove(cmd);
			}
			foreach (Button b in All(this).OfType<Button>().Where(b => b.Method != null).ToList())
			{
				if (!OwnerApplet(b).GetType().GetMethods().Any(m => m.Name == b.Method)) b.Visible = false;
			}
			bool viewOnly = ViewOnly;
			foreach (Button b in All(this).OfType<Button>()) if (b.EditOnly) b.Enabled = !viewOnly;
			if (viewOnly)
			{
				foreach (EditBox box in All(this).OfType<EditBox>()) if (!string.IsNullOrEmpty(box.Bind)) box.ViewOnly = true;
			}
			foreach (TabPane pane in All(this).OfType<TabPane>())
			{
				List<TabPage> shown = pane.Controls.OfType<TabPage>().Where(t => t.Visible).ToList();
				string active;
				Window.ActiveTabs.TryGetValue(pane.ID, out active);
				if (!shown.Any(t => t.ID == active))
				{
					TabPage first = shown.FirstOrDefault(t => t.HasContent) ?? shown.FirstOrDefault();
					active = first == null ? null : first.ID;
				}
				pane.Active = active;
			}
			string html = string.IsNullOrEmpty(HeaderTitle) ? "" : "<h1>" + HttpUtility.HtmlEncode(HeaderTitle) + "</h1>";
			foreach (CmdShowMessageBox m in m_Messages)
			{
				html += "<div class=\"msgbox " + m.Type.ToString().ToLowerInvariant() + "\">" + HttpUtility.HtmlEncode(m.Message) + "</div>";
			}
			m_Header = html;
		}

		private void Apply(object cmd)
		{
			if (cmd is CmdShowMessageBox) { m_Messages.Add((CmdShowMessageBox)cmd); return; }
			if (cmd is CmdUpdateRecordSuccess)
			{
				InfoViewerApplet viewer = Window.Applet as InfoViewerApplet;
				if (viewer != null) viewer.EndEditing();
				m_Messages.Add(new CmdShowMessageBox("The record was saved.", CmdShowMessageBox.MessageBoxType.Information));
				return;
			}
			CmdSetValidationMsg val = cmd as CmdSetValidationMsg;
			if (val != null)
			{
				EditBox box = FindDeep(this, val.ControlId) as EditBox;
				if (box != null) box.Message = val.Message;
				else m_Messages.Add(new CmdShowMessageBox(val.ControlId + ": " + val.Message, CmdShowMessageBox.MessageBoxType.Warning));
				return;
			}
			CmdShowTab tab = cmd as CmdShowTab;
			if (tab != null)
			{
				Control t = FindDeep(this, tab.TabId);
				if (t != null) t.Visible = tab.Show;
				return;
			}
			CmdSetInternalButtonDisabled dis = cmd as CmdSetInternalButtonDisabled;
			if (dis != null)
			{
				Button b = FindDeep(this, dis.ButtonId) as Button;
				if (b != null) b.Enabled = !dis.Disabled;
				return;
			}
			CmdSetActionButtonCommandsVisibility act = cmd as CmdSetActionButtonCommandsVisibility;
			if (act != null)
			{
				Control b = FindDeep(this, act.ButtonId);
				if (b != null) b.Visible = act.ButtonVisible;
				Control m = FindDeep(this, act.CommandId);
				if (m != null) m.Visible = act.CommandVisible;
				return;
			}
			CmdSetControlAttribute attr = cmd as CmdSetControlAttribute;
			if (attr != null)
			{
				string id = attr.ControlId.EndsWith("_Outer") ? attr.ControlId.Substring(0, attr.ControlId.Length - 6) : attr.ControlId;
				Control c = FindDeep(this, id);
				PropertyInfo p = c == null ? null : c.GetType().GetProperty(attr.Attribute);
				if (p != null && p.CanWrite) p.SetValue(c, Binder.Convert(attr.Value, p.PropertyType), null);
				return;
			}
			CmdInvokeMethod inv = cmd as CmdInvokeMethod;
			if (inv != null)
			{
				Control c = FindDeep(this, inv.ControlId);
				MethodInfo m = c == null ? null : c.GetType().GetMethod(inv.Method, Type.EmptyTypes);
				if (m != null) m.Invoke(c, null);
			}
		}

		/// <summary>Renders the page with the title and the message boxes at the top of its form.</summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (m_Redirected) return;
			System.IO.StringWriter text = new System.IO.StringWriter();
			base.Render(new HtmlTextWriter(text));
			string html = text.ToString();
			System.Text.RegularExpressions.Match form = System.Text.RegularExpressions.Regex.Match(html, "<form[^>]*>");
			writer.Write(form.Success ? html.Insert(form.Index + form.Length, m_Header) : m_Header + html);
		}
		#endregion
	}
}
