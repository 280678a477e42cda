<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Code Violation Types</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="nbPopup" runat="server">
    <w:Button ID="btSelect" runat="server" Text="Select" Method="OnPopupSelect" />
    <w:Button ID="btClose" runat="server" Text="Close" Method="OnPopupClose" />
  </w:NavigationBar>
  <w:Grid ID="gItems" runat="server" Bind="Items" MultiSelect="false" Caption="Code Violation Types">
    <w:GridColumn ID="gcCode" runat="server" Caption="Code" Bind="CodeViolationType.Code" />
    <w:GridColumn ID="gcDescription" runat="server" Caption="Description" Bind="CodeViolationType.Description" />
  </w:Grid>
</form></body></html>
