<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:GroupBox ID="gbResults" runat="server" Caption="Result">
  <w:EditBox ID="ebResultCode" runat="server" Caption="Result" Bind="ReviewResult.Code" ReadOnly="true" />
  <w:EditBox ID="ebResultDesc" runat="server" Caption="Description" Bind="ReviewResult.Description" ReadOnly="true" />
  <w:EditBox ID="ebResultByID" runat="server" Caption="Result By" Bind="ResultBy.EmployeeID" ReadOnly="true" />
  <w:EditBox ID="ebResultDateTime" runat="server" Caption="Result Date" Bind="ResultDateTime" ReadOnly="true" />
  <w:EditBox ID="ebCompleted" runat="server" Caption="Completed" Bind="CompletedDateTime" ReadOnly="true" />
  <w:EditBox ID="ebActualTimeSpent" runat="server" Caption="Actual Time" Bind="ActualTime" ReadOnly="true" />
</w:GroupBox>
