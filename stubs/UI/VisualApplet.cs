// Stand-in for the maker's web platform (Welririx.UI.Web): applets, the server-side controllers
// behind the pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>How a page's controls are validated.</summary>
	public enum PageValidationMode { ValidationOff, ValidationOn }

	/// <summary>The context of an applet during an event: the control that raised it and the
	/// values of the window's controls.</summary>
	public class VisualContext : Context
	{
		public string SourceID { get; set; }
		public Hashtable ControlValues { get; set; }
		public System.Web.UI.Page Page { get; set; }
		public string AppletID { get; set; }
		public string Moniker { get; set; }

		public VisualContext() { ControlValues = new Hashtable(); }

		public VisualContext(string instanceId, System.Web.UI.Page page, string sourceId, string appletId, string moniker) : this()
		{
			InstanceId = instanceId; Page = page; SourceID = sourceId; AppletID = appletId; Moniker = moniker;
		}
	}

	/// <summary>A handle on a running applet, as its parent and children see it.</summary>
	public class VisualDelegate
	{
		internal VisualApplet Applet;
		public string Moniker { get { return Applet.Moniker; } }
		public string AppletID { get { return Applet.AppletID; } }
		internal VisualDelegate(VisualApplet applet) { Applet = applet; }
	}

	/// <summary>One page of an applet and the component it shows.</summary>
	public class BusObjPageItem
	{
		public string PageName { get; private set; }
		public string Moniker { get; private set; }
		public string ComponentId { get; private set; }
		public BusObjPageItem(string pageName, string moniker, string componentId)
		{
			PageName = pageName; Moniker = moniker; ComponentId = componentId;
		}
	}

	/// <summary>The pages of an applet and their components.</summary>
	public class BusObjPageCollection : List<BusObjPageItem> { }

	/// <summary>The components an applet holds, by id.</summary>
	public class AppletComponentList : IEnumerable
	{
		private readonly List<KeyValuePair<string, object>> m_Items = new List<KeyValuePair<string, object>>();
		private readonly VisualApplet m_Owner;

		internal AppletComponentList(VisualApplet owner) { m_Owner = owner; }

		public int Count { get { return m_Items.Count; } }

		/// <summary>Creates a component by moniker and adds it; fails when the moniker names no class.</summary>
		public Result Add(string moniker, string id)
		{
			object comp = ServerApplication.NewComponent(moniker, null, m_Owner.CurrentUser);
			if (comp == null) return new Result(-1, ResultSeverity.Error, "No component " + moniker + ".");
			return Add(comp, id);
		}

		public Result Add(object component, string id)
		{
			m_Items.Add(new KeyValuePair<string, object>(id, component));
			return Result.Success;
		}

		/// <summary>The first component added under the id, or null.</summary>
		public IComponent GetByID(string id)
		{
			foreach (KeyValuePair<string, object> p in m_Items)
			{
				if (string.Equals(p.Key, id, StringComparison.OrdinalIgnoreCase)) return p.Value as IComponent;
			}
			return null;
		}

		public T GetById<T>(string id) where T : class { return GetByID(id) as T; }

		public Result Clear() { m_Items.Clear(); return Result.Success; }

		public IEnumerator GetEnumerator() { return m_Items.Select(p => p.Value).GetEnumerator(); }
	}

	/// <summary>Where an applet's page commands go: the applet's window, shown at its next render.</summary>
	public class CommandSink
	{
		private readonly VisualApplet m_Applet;
		internal CommandSink(VisualApplet applet) { m_Applet = applet; }

		public Result AddCommand(object command)
		{
			Window w = m_Applet.Desktop.WindowOf(m_Applet);
			if (w == null) return new Result(-1, ResultSeverity.Error, "The applet has no window.");
			w.Commands.Add(command);
			return Result.Success;
		}
	}

	/// <summary>
	/// An applet: created by moniker, it holds components in CompList and state values, opens
	/// windows and child applets, and its public methods are called by the buttons of its pages.
	/// </summary>
	public abstract class VisualApplet
	{
		private readonly Dictionary<string, object> m_State = new Dictionary<string, object>();
		private EventDelegate m_CloseHandler;
		private VisualApplet m_Parent;
		private readonly List<VisualApplet> m_Children = new List<VisualApplet>();
		private AppletComponentList m_CompList;

		internal Desktop Desktop;
		internal VisualApplet ContainerApplet;
		/// <summary>The owner's key a contained applet was started with.</summary>
		internal object StartKey;
		internal bool Ended;

		public string Moniker { get; private set; }
		public string AppletID { get; private set; }
		public VisualContext VContext { get; private set; }
		public bool IsClean { get; set; }
		public bool PerformToWindow { get; set; }
		public PageValidationMode PageValidationMode { get; set; }

		protected VisualApplet()
		{
			VContext = new VisualContext();
			m_CompList = new AppletComponentList(this);
		}

		internal void Attach(Desktop desktop, string moniker, VisualApplet parent, EventDelegate closeHandler)
		{
			Desktop = desktop;
			Moniker = moniker;
			int id = desktop.NextId();
			AppletID = (parent != null ? parent.Moniker + "/" : "") + moniker + "_" + id;
			VContext.InstanceId = "A" + id;
			VContext.Session = desktop.Session;
			VContext.CurrentUser = desktop.User;
			VContext.AppletID = AppletID;
			VContext.Moniker = moniker;
			m_Parent = parent;
			m_CloseHandler = closeHandler;
			if (parent != null) parent.m_Children.Add(this);
			desktop.Applets.Add(this);
		}

		#region Properties
		public IAccessUser CurrentUser { get { return Desktop == null ? null : Desktop.User; } }
		public Context Context { get { return VContext; } }
		public AppletComponentList CompList { get { return m_CompList; } }
		public CommandSink Page { get { return new CommandSink(this); } }
		protected StringTable Strings { get { return ServerApplication.Strings; } }
		/// <summary>The folder of the pages (the web root).</summary>
		protected string PagePath { get { return "~"; } }
		protected virtual string PageUrl { get { return null; } }
		internal string PageUrlPath { get { return PageUrl; } }
		public int ModalDialogWidth { get { return 600; } }
		public int ModalDialogHeight { get { return 500; } }
		/// <summary>True while the applet's own page is the one being processed.</summary>
		protected bool InViewPage { get { return VContext.Page != null; } }
		public VisualDelegate ParentDelegate { get { return m_Parent == null ? null : new VisualDelegate(m_Parent); } }
		public IEnumerable<VisualDelegate> ChildDelegates { get { return m_Children.Where(c => !c.Ended).Select(c => new VisualDelegate(c)).ToList(); } }
		#endregion

		#region Life
		internal void RunSetDefaultValues() { SetDefaultValues(); }
		protected virtual Result SetDefaultValues() { return Result.Success; }
		public virtual Result InitView() { return PageUrl == null ? Result.Success : OpenWindow(PageUrl, 800, 600); }
		public virtual Result InitView(object key) { return InitView(); }
		internal Result RunInitialLoad() { return InitialLoad(); }
		internal Result RunInitialLoad(string id) { return InitialLoad(id); }
		/// <summary>Fills a tab page through its applet method, as a click on its header does.</summary>
		internal Result FillTabPage(TabPage tab) { return (Invoke(tab.Method, new object[] { tab.ID }) as Result ?? Result.Success) + InitialLoad(tab.ID); }
		protected virtual Result InitialLoad() { return Result.Success; }
		protected virtual Result InitialLoad(string id) { return Result.Success; }
		internal void RunRetrieve() { RetrieveStateSettings(); }
		internal void RunSave() { SaveStateSettings(true); }
		protected virtual Result RetrieveStateSettings() { return Result.Success; }
		protected virtual void SaveStateSettings() { }
		protected virtual void SaveStateSettings(bool final) { SaveStateSettings(); }
		protected virtual void CleanUpStateSettings() { }
		internal Result RunLoadPrimaryComponent() { return LoadPrimaryComponent(); }
		protected virtual Result LoadPrimaryComponent() { return Result.Success; }
		public virtual Result OnValidate() { return Result.Success; }

		public virtual Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			return Result.Success;
		}

		/// <summary>The component a page's controls bind to when their path names no other.</summary>
		internal object MainComponent(string pageName)
		{
			BusObjPageCollection pages;
			GetMainBusObjPageCollection(out pages);
			BusObjPageItem item = pages.FirstOrDefault(p => string.Equals(System.IO.Path.GetFileName(p.PageName), pageName, StringComparison.OrdinalIgnoreCase))
				?? pages.FirstOrDefault();
			object comp = item == null ? null : CompList.GetByID(item.ComponentId);
			if (comp != null) return comp;
			foreach (object c in CompList) return c;
			return null;
		}

		/// <summary>Deletes the components of the grid's deleted rows and reloads its rows.</summary>
		internal Result RunDeleteGridRows(GridState gs) { return DeleteGridRows(gs); }
		protected virtual Result DeleteGridRows(GridState gs)
		{
			Result result = Result.Success;
			IComponentCollection coll = gs.Source as IComponentCollection;
			if (coll == null) return new Result(-1, ResultSeverity.Error, "The grid " + gs.ID + " is not bound to a collection.");
			foreach (object key in gs.DeletedKeys)
			{
				IComponent item = (IComponent)ServerApplication.NewComponent(coll.ItemType.FullName, null, CurrentUser);
				item.PrimaryKey = key;
				result += item.Delete();
			}
			gs.Refresh(true);
			return result;
		}

		/// <summary>Calls a public method by name with the values given, choosing the overload that fits
		/// their run-time types; values that fit no overload go to one taking object[].</summary>
		internal object Invoke(string name, object[] args)
		{
			args = args ?? new object[0];
			MethodInfo[] methods = GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == name).ToArray();
			MethodInfo best = null;
			int bestScore = int.MaxValue;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != args.Length) continue;
				int score = 0;
				bool fits = true;
				for (int i = 0; i < ps.Length && fits; i++)
				{
					Type pt = ps[i].ParameterType;
					if (args[i] == null) { fits = !pt.IsValueType; score += 1; continue; }
					Type at = args[i].GetType();
					if (pt == at) continue;
					if (!pt.IsAssignableFrom(at)) { fits = false; continue; }
					score += pt == typeof(object) ? 3 : pt.IsInterface ? 2 : 1;
				}
				if (ps.Length == 1 && ps[0].IsDefined(typeof(ParamArrayAttribute), false)) score += 4;
				if (fits && score < bestScore) { best = m; bestScore = score; }
			}
			object[] callArgs = args;
			if (best == null)
			{
				best = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(object[]));
				callArgs = new object[] { args };
			}
			if (best == null) throw new MissingMethodException(GetType().FullName, name);
			try
			{
				return best.Invoke(this, callArgs);
			}
			catch (TargetInvocationException ex)
			{
				throw new ApplicationException(ex.InnerException.Message, ex.InnerException);
			}
		}

		/// <summary>Runs an event on this applet: state is restored, the method called, state saved.</summary>
		internal object RunEvent(string method, object[] args)
		{
			RetrieveStateSettings();
			try
			{
				return Invoke(method, args);
			}
			finally
			{
				EndEvent();
			}
		}

		internal void EndEvent()
		{
			if (!Ended) SaveStateSettings(true);
		}
		#endregion

		#region State values
		protected void SaveStateValue(string key, object value) { m_State[key] = value; }
		protected object GetStateValue(string key) { object v; return m_State.TryGetValue(key, out v) ? v : null; }
		protected void ClearStateValue(string key) { m_State.Remove(key); }
		#endregion

		#region Components
		public object NewComponent(string moniker) { return ServerApplication.NewComponent(moniker, null, CurrentUser); }
		public object NewComponent(string moniker, object user) { return ServerApplication.NewComponent(moniker, null, user ?? CurrentUser); }
		public T NewComponent<T>() where T : class { return ServerApplication.NewComponent<T>(CurrentUser); }
		#endregion

		#region Windows and children
		private Result PushWindow(string path, bool modal, string title)
		{
			Window w = new Window { Id = Desktop.NextId(), Applet = ContainerApplet ?? this, Path = path, Modal = modal, Title = title };
			Desktop.Windows.Add(w);
			return Result.Success;
		}

		public Result OpenWindow(string path, int width, int height) { return PushWindow(path, false, null); }
		public Result OpenModalWindow(string path, int width, int height, string title) { return PushWindow(path, true, title); }

		/// <summary>Shows the page in the applet's window, opening one when it has none.</summary>
		public Result SetViewPage(string path)
		{
			Window w = Desktop.Windows.LastOrDefault(x => x.Applet == this);
			if (w == null) return PushWindow(path, false, null);
			w.Path = path;
			w.Loaded = false;
			return Result.Success;
		}

		/// <summary>Leaves the applet's pages for the home page; the applet itself runs on.</summary>
		public Result ReturnToHomePage()
		{
			Desktop.Windows.RemoveAll(w => w.Applet == this);
			return Result.Success;
		}

		/// <summary>Starts a child applet by moniker; its CloseView calls the handler with its values.</summary>
		public Result CallChildApplet(string moniker, EventDelegate handler, params object[] args)
		{
			try
			{
				Desktop.Start(moniker, this, handler, args);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return OpenErrorBox(ex);
			}
		}

		/// <summary>Calls a method of a running child applet.</summary>
		public Result CallChildApplet(VisualDelegate child, string method, params object[] args)
		{
			object r = child.Applet.RunEvent(method, args);
			return r as Result ?? Result.Success;
		}

		public VisualDelegate FindChild(string moniker)
		{
			VisualApplet child = m_Children.LastOrDefault(c => !c.Ended && c.Moniker == moniker);
			return child == null ? null : new VisualDelegate(child);
		}

		/// <summary>Reads a public property of another applet.</summary>
		public object GetDelegateProperty(VisualDelegate target, string property)
		{
			PropertyInfo p = target.Applet.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance);
			return p == null ? null : p.GetValue(target.Applet, null);
		}

		/// <summary>Calls a public method of the parent applet.</summary>
		public Result CallParentDelegate(string method, params object[] args)
		{
			if (m_Parent == null) return new Result(-1, ResultSeverity.Error, "No parent applet.");
			return m_Parent.RunEvent(method, args) as Result ?? Result.Success;
		}

		/// <summary>Ends the applet and hands the values to the parent's close handler.</summary>
		public Result CloseView(params object[] values)
		{
			if (Ended) return Result.Success;
			Ended = true;
			Desktop.Windows.RemoveAll(w => w.Applet == this);
			foreach (VisualApplet child in m_Children.ToList())
			{
				if (!child.Ended) child.CloseView();
			}
			CleanUpStateSettings();
			Desktop.Applets.Remove(this);
			if (m_Parent != null && m_CloseHandler != null && !m_Parent.Ended)
			{
				VisualApplet parent = m_Parent;
				EventDelegate handler = m_CloseHandler;
				parent.VContext.Page = null;
				Window pw = Desktop.WindowOf(parent);
				if (pw != null) parent.VContext.ControlValues = pw.ControlValues;
				parent.RetrieveStateSettings();
				handler(values ?? new object[0]);
				parent.EndEvent();
			}
			return Result.Success;
		}

		/// <summary>
		/// Closes the applet's top window. With a method name first, that method of the applet runs
		/// with the other values after the current event; with no window left the applet ends with
		/// the values, as CloseView.
		/// </summary>
		public Result CloseModalView(params object[] values)
		{
			values = values ?? new object[0];
			Window top = Desktop.Windows.LastOrDefault(w => w.Applet == this);
			if (top != null) Desktop.Windows.Remove(top);
			string method = values.Length > 0 ? values[0] as string : null;
			if (method != null && GetType().GetMethods().Any(m => m.Name == method))
			{
				object[] rest = values.Skip(1).ToArray();
				Desktop.Deferred.Enqueue(() =>
				{
					Window w = Desktop.WindowOf(this);
					VContext.Page = null;
					if (w != null) VContext.ControlValues = w.ControlValues;
					RunEvent(method, rest);
				});
				return Result.Success;
			}
			if (!Desktop.Windows.Any(w => w.Applet == this)) return CloseView(values);
			return Result.Success;
		}
		#endregion

		#region Controls
		internal Controls.Page ViewPage { get { return VContext.Page as Controls.Page; } }

		public Control FindControl(string id)
		{
			return ViewPage == null ? null : Controls.Page.FindDeep(ViewPage, id);
		}

		public T FindControl<T>(string id) where T : Control { return FindControl(id) as T; }

		/// <summary>The name under which a control's value is kept: its ID.</summary>
		public string GetDecoratedName(string id) { return id; }

		public object GetControlValue(string id) { return VContext.ControlValues[id]; }

		private string KeyContaining(string part)
		{
			foreach (object key in VContext.ControlValues.Keys)
			{
				if (key.ToString() == part) return part;
			}
			foreach (object key in VContext.ControlValues.Keys)
			{
				if (key.ToString().Contains(part)) return key.ToString();
			}
			return null;
		}

		public object GetControlValueContaining(string part)
		{
			string key = KeyContaining(part);
			return key == null ? null : VContext.ControlValues[key];
		}

		public T GetControlValueContaining<T>(string part) where T : class { return GetControlValueContaining(part) as T; }
		public object GetControlValContaining(string part) { return GetControlValueContaining(part); }
		public T GetControlValContaining<T>(string part) where T : class { return GetControlValueContaining(part) as T; }

		/// <summary>Sets a control's value; it shows when the control's window is next rendered.</summary>
		public Result SetControlValue(string id, object value)
		{
			if (id == null) return new Result(-1, ResultSeverity.Error, "No control.");
			VContext.ControlValues[id] = value;
			Window w = Desktop.WindowOf(this);
			if (w != null)
			{
				w.ControlValues[id] = value;
				w.PendingValues[id] = value;
			}
			return Result.Success;
		}

		public Result SetControlValueContaining(string part, object value)
		{
			return SetControlValue(KeyContaining(part) ?? part, value);
		}

		public Result ShowControl(string id, bool visible) { return SetControlAttribute(id, "Visible", visible); }

		public Result SetControlAttribute(string id, string attribute, object value)
		{
			return Page.AddCommand(new CmdSetControlAttribute(id, attribute, value));
		}

		public Result SetValidationMessage(string id, string message)
		{
			return Page.AddCommand(new CmdSetValidationMsg(id, message));
		}

		/// <summary>Checks the required and typed fields of the page in view; false shows messages.</summary>
		public bool ValidatePageControls()
		{
			return ViewPage == null || ViewPage.ValidateControls(this);
		}

		public Result OpenMessageBox(string message) { return OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.Information); }

		public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type)
		{
			return Page.AddCommand(new CmdShowMessageBox(message, type));
		}

		/// <summary>Writes what a popup hands back (a grid's selected key, or a value) into the control
		/// that opened it.</summary>
		public Result SystemPopupClosed(params object[] values)
		{
			if (values == null || values.Length == 0 || values[0] == null) return Result.Success;
			GridState gs = values[0] as GridState;
			object value = gs != null ? gs.SelectedKey : values[0];
			return value == null ? Result.Success : SetControlValue(VContext.SourceID, Converter.CastToString(value));
		}

		public Result OpenErrorBox(Exception ex)
		{
			Result r = new Result(-1, ResultSeverity.Exception, ex.Message, ex);
			if (Desktop.WindowOf(this) != null) OpenMessageBox(ex.Message, CmdShowMessageBox.MessageBoxType.Error);
			else Desktop.Session["Welririx.Error"] = ex.Message;
			return r;
		}
		#endregion

		#region Strings
		public string LoadLocalString(string id) { return LoadLocalString(id, id); }

		public string LoadLocalString(string id, string defaultText)
		{
			string text = defaultText;
			ServerApplication.Strings.LoadLocalString(ref text, this, id);
			return text;
		}

		public Result LoadLocalString(ref string text, string id) { return ServerApplication.Strings.LoadLocalString(ref text, this, id); }

		public Result LoadLocalString(ref string text, string id, string[] args) { return ServerApplication.Strings.LoadLocalString(ref text, this, id, args); }
		#endregion

		/// <summary>Calls a method of an applet addressed by a context (its AppletID).</summary>
		public static Result CallEventProc(VisualContext context, string method, object[] args, bool refresh)
		{
			Desktop d = Desktop.Current;
			VisualApplet target = d.Applets.FirstOrDefault(a => a.AppletID == context.AppletID);
			if (target == null) return new Result(-1, ResultSeverity.Error, "No applet " + context.AppletID + ".");
			Window w = d.WindowOf(target);
			if (w != null) target.VContext.ControlValues = w.ControlValues;
			return target.RunEvent(method, args ?? new object[0]) as Result ?? Result.Success;
		}
	}

	/// <summary>An applet started by another, as a child.</summary>
	public abstract class ChildVisualApplet : VisualApplet { }

	/// <summary>An applet that lives in a container of another applet's page.</summary>
	public abstract class ContainedVisualApplet : VisualApplet
	{
		/// <summary>Loads the applet's control into the container.</summary>
		public virtual Result InitViewEx(object key, UserControlContainer container)
		{
			if (PageUrl != null && container.Page != null)
			{
				container.Controls.Clear();
				Control content = container.Page.LoadControl(PageUrl);
				content.ID = container.ID + "_content";
				container.Controls.Add(content);
			}
			return Result.Success;
		}
	}
}
