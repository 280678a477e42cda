<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:Grid ID="gridApplicationDetails" runat="server" Bind="UseApplication.ApplicationDetails" Caption="Application Details" AddMethod="OnAddApplicationDetail" CanAdd="true" CanDelete="true">
  <w:GridColumn ID="gcAppDetailKey" runat="server" Caption="#" Bind="ApplicationDetailKey" />
  <w:GridColumn ID="gcAppDetailType" runat="server" Caption="Type" Bind="ApplicationDetailType.Description" />
  <w:GridColumn ID="gcAppDetailText" runat="server" Caption="Detail" Bind="Description" />
</w:Grid>
<w:Button ID="btEditDetail" runat="server" Text="Edit Details" Method="OnEditDetail" />
<w:Button ID="btEditApplicationDetail" runat="server" Text="Edit Details" Method="OnEditApplicationDetail" />
