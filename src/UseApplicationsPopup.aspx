<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Applications</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="nbPopup" runat="server">
    <w:Button ID="btSelect" runat="server" Text="Select" Method="OnPopupSelect" />
    <w:Button ID="btClose" runat="server" Text="Close" Method="OnPopupClose" />
  </w:NavigationBar>
  <w:Grid ID="gItems" runat="server" Bind="Items" MultiSelect="false" Caption="Applications" KeyColumn="gcNumber">
    <w:GridColumn ID="gcNumber" runat="server" Caption="Application #" Bind="UseApplication.ApplicationNumber" />
    <w:GridColumn ID="gcName" runat="server" Caption="Name" Bind="UseApplication.ApplicationName" />
    <w:GridColumn ID="gcType" runat="server" Caption="Type" Bind="UseApplication.ApplicationType.ApplicationType" />
  </w:Grid>
</form></body></html>
