// Stand-in for the maker's web platform (Welririx.UI.Web): the applets and windows of one session.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Welririx.Core;
using Welririx.Core.AccessControl;

namespace Welririx.UI.Web
{
	/// <summary>
	/// One open window: the page an applet opened, the values its controls hold between requests,
	/// the commands that take effect when it is rendered, and the tab contents filled in it.
	/// </summary>
	[Serializable]
	public class Window
	{
		public int Id;
		public VisualApplet Applet;
		public string Path;
		public bool Modal;
		public string Title;
		public bool Loaded;
		public readonly Hashtable ControlValues = new Hashtable();
		public readonly Hashtable PendingValues = new Hashtable();
		public readonly List<object> Commands = new List<object>();
		public readonly Dictionary<string, string> TabContents = new Dictionary<string, string>();
		public readonly Dictionary<string, string> ActiveTabs = new Dictionary<string, string>();
		/// <summary>Search criteria of the page: control ID to Bind path.</summary>
		public readonly Dictionary<string, string> Criteria = new Dictionary<string, string>();
		/// <summary>Contained applets by the unique id of their container.</summary>
		public readonly Dictionary<string, VisualApplet> Contained = new Dictionary<string, VisualApplet>();

		/// <summary>The address of the window's page; the shell hosts windows without a page file.</summary>
		public string Url
		{
			get
			{
				string page = Path.EndsWith(".aspx", StringComparison.OrdinalIgnoreCase) ? Path : "~/Shell.axd";
				return VirtualPathUtility.ToAbsolute(page) + "?w=" + Id;
			}
		}
	}

	/// <summary>
	/// The session's desktop: the signed-in user, the running applets and the stack of open windows
	/// (the top one is shown). Work left for after an event (CloseModalView with a method) waits in
	/// Deferred.
	/// </summary>
	[Serializable]
	public class Desktop
	{
		private const string m_SessionKey = "Welririx.Desktop";
		private int m_NextId = 1;

		public IAccessUser User;
		public readonly SessionBag Session = new SessionBag();
		public readonly List<Window> Windows = new List<Window>();
		public readonly List<VisualApplet> Applets = new List<VisualApplet>();
		public readonly Queue<Action> Deferred = new Queue<Action>();
		/// <summary>The keys of the list the last viewer was opened from (a grid's rows).</summary>
		public List<object> ZoomList;

		/// <summary>The desktop of the current request's session.</summary>
		public static Desktop Current
		{
			get
			{
				HttpContext ctx = HttpContext.Current;
				Desktop d = (Desktop)ctx.Session[m_SessionKey];
				if (d == null)
				{
					d = new Desktop();
					ctx.Session[m_SessionKey] = d;
				}
				return d;
			}
		}

		public int NextId() { return m_NextId++; }

		public Window Top { get { return Windows.Count == 0 ? null : Windows[Windows.Count - 1]; } }

		public Window FindWindow(string id)
		{
			return Windows.FirstOrDefault(w => w.Id.ToString() == id);
		}

		/// <summary>The top window of an applet, or of the applet that contains it.</summary>
		public Window WindowOf(VisualApplet applet)
		{
			for (VisualApplet a = applet; a != null; a = a.ContainerApplet)
			{
				Window w = Windows.LastOrDefault(x => x.Applet == a);
				if (w != null) return w;
				w = Windows.LastOrDefault(x => x.Contained.ContainsValue(a));
				if (w != null) return w;
			}
			return null;
		}

		/// <summary>Creates an applet by moniker and starts it: SetDefaultValues, then InitView.</summary>
		public VisualApplet Start(string moniker, VisualApplet parent, Welririx.UI.Web.Events.EventDelegate closeHandler, object[] args)
		{
			Type t = ServerApplication.FindType(moniker);
			if (t == null || !typeof(VisualApplet).IsAssignableFrom(t))
			{
				throw new ArgumentException("No applet " + moniker + ".");
			}
			VisualApplet applet = (VisualApplet)Activator.CreateInstance(t);
			applet.Attach(this, moniker, parent, closeHandler);
			applet.RunSetDefaultValues();
			applet.Invoke("InitView", args);
			applet.EndEvent();
			return applet;
		}

		/// <summary>Runs the work left for after the event.</summary>
		public void RunDeferred()
		{
			while (Deferred.Count > 0) Deferred.Dequeue()();
		}
	}
}
