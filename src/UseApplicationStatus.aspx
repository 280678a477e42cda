<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Application Status</title></head><body><form id="form1" runat="server">
  <w:Label ID="lblMessage" runat="server" CssClass="status" />
  <w:EditBox ID="ebApplicationNumber" runat="server" Caption="Application #" Bind="ApplicationNumber" ReadOnly="true" />
  <w:EditBox ID="ebStatus" runat="server" Caption="Status" Bind="UseApplicationStatus.Description" ReadOnly="true" />
  <w:NavigationBar ID="nbStatus" runat="server">
    <w:Button ID="btLink" runat="server" Text="Open the review" Method="OnOpenLink" />
    <w:Button ID="btClose" runat="server" Text="Close" Method="OnClose" />
  </w:NavigationBar>
</form></body></html>
