<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Application Groups</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="nbPopup" runat="server">
    <w:Button ID="btSelect" runat="server" Text="Select" Method="OnPopupSelect" />
    <w:Button ID="btClose" runat="server" Text="Close" Method="OnPopupClose" />
  </w:NavigationBar>
  <w:Grid ID="gItems" runat="server" Bind="Items" MultiSelect="false" Caption="Application Groups">
    <w:GridColumn ID="gcCode" runat="server" Caption="#" Bind="ApplicationGroup.ApplicationGroupKey" />
    <w:GridColumn ID="gcDescription" runat="server" Caption="Name" Bind="ApplicationGroup.ApplicationGroupName" />
  </w:Grid>
</form></body></html>
