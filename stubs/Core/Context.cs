// Stand-in for the maker's platform (Welririx.Core): the context an applet runs in.
using System;
using System.Collections;
using Welririx.Core.AccessControl;

namespace Welririx.Core
{
	/// <summary>The context of one applet instance: its id, the session and the signed-in user.</summary>
	public class Context
	{
		public string InstanceId { get; set; }
		public SessionBag Session { get; set; }
		public IAccessUser CurrentUser { get; set; }
	}
}

namespace Welririx.Core
{
	/// <summary>Values kept for the signed-in user across requests (a part of the ASP.NET session).</summary>
	[Serializable]
	public class SessionBag
	{
		private readonly Hashtable m_Values = new Hashtable();
		public object this[string key]
		{
			get { return m_Values[key]; }
			set { m_Values[key] = value; }
		}
		public void Remove(string key) { m_Values.Remove(key); }
	}
}
