<%@ Page Language="C#" Inherits="Welririx.CDR.Use.UseReviewDeleteConfirm" %>
<html><head><title>Delete Review</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="NavigationBar1" runat="server" />
  <w:GroupBox ID="GroupBox1" runat="server" Caption="Delete Review">
    <w:TextButton ID="tbUseDeleteConfirm" runat="server" Text="Delete this review?" />
  </w:GroupBox>
</form></body></html>
