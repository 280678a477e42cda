<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:Grid ID="gLog" runat="server" Bind="Log" Caption="Log">
  <w:GridColumn ID="gcLogDate" runat="server" Caption="Date" Bind="LogDateTime" />
  <w:GridColumn ID="gcLogBy" runat="server" Caption="By" Bind="ChangedBy.EmployeeID" />
  <w:GridColumn ID="gcLogText" runat="server" Caption="Change" Bind="Description" />
</w:Grid>
