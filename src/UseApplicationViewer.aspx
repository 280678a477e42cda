<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Use Application</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="nbApplication" runat="server">
    <w:Button ID="btClose" runat="server" Text="Close" Method="OnClose" />
  </w:NavigationBar>
  <w:GroupBox ID="gbApplication" runat="server" Caption="Application">
    <w:EditBox ID="ebApplicationNumber" runat="server" Caption="Application #" Bind="ApplicationNumber" ReadOnly="true" />
    <w:EditBox ID="ebApplicationName" runat="server" Caption="Name" Bind="ApplicationName" ReadOnly="true" />
    <w:EditBox ID="ebApplicationType" runat="server" Caption="Type" Bind="ApplicationType.ApplicationType" ReadOnly="true" />
    <w:EditBox ID="ebStatus" runat="server" Caption="Status" Bind="UseApplicationStatus.Description" ReadOnly="true" />
    <w:EditBox ID="ebAddress" runat="server" Caption="Address" Bind="Address.CompactAddress" ReadOnly="true" />
    <w:EditBox ID="ebExpires" runat="server" Caption="Expires" Bind="ExpireDateTime" ReadOnly="true" />
  </w:GroupBox>
  <w:Grid ID="gReviews" runat="server" Bind="Reviews" Caption="Reviews">
    <w:GridColumn ID="gcReviewKey" runat="server" Caption="Review #" Bind="ReviewKey" Zoom="Welririx.CDR.Use.UseReviewViewerApplet" />
    <w:GridColumn ID="gcReviewType" runat="server" Caption="Type" Bind="ReviewType.Code" />
    <w:GridColumn ID="gcReviewResult" runat="server" Caption="Result" Bind="ReviewResult.Code" />
  </w:Grid>
</form></body></html>
