<%@ Page Language="C#" Inherits="Welririx.CDR.Use.UseReReview" %>
<html>
<head><title>Schedule Re-Review</title></head>
<body>
<form id="form1" runat="server">
  <w:NavigationBar ID="nbReReview" runat="server">
    <w:Button ID="btOk" runat="server" Text="OK" Method="OnReReviewOkay" />
    <w:Button ID="btCancel" runat="server" Text="Cancel" Method="OnCancelClick" />
  </w:NavigationBar>
  <w:GroupBox ID="gbReReview" runat="server" Caption="Follow-up review">
    <w:EditBox ID="ebReReviewAssignedTo" runat="server" Caption="Assigned To" Bind="ReReview.AssignedTo.EmployeeID" />
    <w:EditBox ID="ebReReviewDueDate" runat="server" Caption="Due Date" Bind="ReReview.DueDate" Required="true" DataType="Date" />
  </w:GroupBox>
</form>
</body>
</html>
