<%@ Page Language="C#" Inherits="Welririx.CDR.Use.UseReviewDetailLog" %>
<html>
<head><title>Review Detail Log</title></head>
<body>
<form id="form1" runat="server">
  <w:NavigationBar ID="nbDetail" runat="server">
    <w:Button ID="button1" runat="server" Text="Close" Method="CloseView" />
  </w:NavigationBar>
  <w:GroupBox ID="GroupBox1" runat="server" Caption="Review Detail">
    <w:EditBox ID="ebDescription" runat="server" Caption="Description" Bind="ReviewDetail.Description" ReadOnly="true" />
  </w:GroupBox>
  <w:Grid ID="gDetailsLog" runat="server" Bind="ReviewDetailLog" Caption="Log">
    <w:GridColumn ID="gridColumn1" runat="server" Caption="Date" Bind="LogDateTime" />
    <w:GridColumn ID="gridColumn2" runat="server" Caption="Changed By" Bind="ChangedBy.EmployeeID" />
    <w:GridColumn ID="gridColumn3" runat="server" Caption="Change" Bind="Description" />
  </w:Grid>
</form>
</body>
</html>
