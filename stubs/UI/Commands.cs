// Stand-in for the maker's web platform (Welririx.UI.Web.Controls): commands an applet sends to
// its page; they take effect when the page is rendered.
using System;

namespace Welririx.UI.Web.Controls
{
	/// <summary>A command that stays in force at every later render of the window.</summary>
	public interface ILastingCommand { }

	public class CmdShowMessageBox
	{
		public enum MessageBoxType { Information, Warning, Error }
		public string Message { get; private set; }
		public MessageBoxType Type { get; private set; }
		public CmdShowMessageBox(string message, MessageBoxType type) { Message = message; Type = type; }
	}

	public class CmdSetValidationMsg
	{
		public string ControlId { get; private set; }
		public string Message { get; private set; }
		public CmdSetValidationMsg(string controlId, string message) { ControlId = controlId; Message = message; }
	}

	public class CmdShowTab : ILastingCommand
	{
		public string PaneId { get; private set; }
		public string TabId { get; private set; }
		public bool Show { get; private set; }
		public CmdShowTab(string paneId, string tabId, bool show) { PaneId = paneId; TabId = tabId; Show = show; }
	}

	public class CmdSetControlAttribute : ILastingCommand
	{
		public string ControlId { get; private set; }
		public string Attribute { get; private set; }
		public object Value { get; private set; }
		public CmdSetControlAttribute(string controlId, string attribute, object value) { ControlId = controlId; Attribute = attribute; Value = value; }
	}

	public class CmdSetInternalButtonDisabled : ILastingCommand
	{
		public string BarId { get; private set; }
		public string ButtonId { get; private set; }
		public bool Disabled { get; private set; }
		public CmdSetInternalButtonDisabled(string buttonId, bool disabled) : this(null, buttonId, disabled) { }
		public CmdSetInternalButtonDisabled(string barId, string buttonId, bool disabled) { BarId = barId; ButtonId = buttonId; Disabled = disabled; }
	}

	public class CmdSetActionButtonCommandsVisibility : ILastingCommand
	{
		public string ButtonId { get; private set; }
		public bool ButtonVisible { get; private set; }
		public string CommandId { get; private set; }
		public bool CommandVisible { get; private set; }
		public CmdSetActionButtonCommandsVisibility(string buttonId, bool buttonVisible, string commandId, bool commandVisible)
		{
			ButtonId = buttonId; ButtonVisible = buttonVisible; CommandId = commandId; CommandVisible = commandVisible;
		}
	}

	/// <summary>Calls a public method without arguments of a control of the page.</summary>
	public class CmdInvokeMethod
	{
		public string ControlId { get; private set; }
		public string Method { get; private set; }
		public CmdInvokeMethod(string controlId, string method) { ControlId = controlId; Method = method; }
	}

	/// <summary>Tells the page that the record was saved: it leaves edit mode and says so.</summary>
	public class CmdUpdateRecordSuccess { }
}
