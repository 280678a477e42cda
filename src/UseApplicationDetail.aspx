<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Application Details</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="nbDetails" runat="server">
    <w:Button ID="btSaveDetail" runat="server" Text="Save" Method="OnSaveDetail" />
    <w:Button ID="btClose" runat="server" Text="Close" Method="OnClose" />
  </w:NavigationBar>
  <w:Grid ID="gDetails" runat="server" Bind="ApplicationDetails" MultiSelect="false" Caption="Details">
    <w:GridColumn ID="gcType" runat="server" Caption="Type" Bind="ApplicationDetailType.Description" />
    <w:GridColumn ID="gcText" runat="server" Caption="Detail" Bind="Description" />
  </w:Grid>
  <w:EditBox ID="ebDetailDescription" runat="server" Caption="New text of the selected detail" />
</form></body></html>
