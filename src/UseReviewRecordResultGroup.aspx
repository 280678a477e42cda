<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Record Results</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="nbGroup" runat="server">
    <w:Button ID="btSave" runat="server" Text="Save" Method="OnSaveGroupResult" />
    <w:Button ID="btCancel" runat="server" Text="Cancel" Method="OnCancel" />
  </w:NavigationBar>
  <w:GroupBox ID="gbGroupResult" runat="server" Caption="Result of every review">
    <w:EditBox ID="ebGroupResult" runat="server" Caption="Result" Bind="Review.ReviewResult.Code" Required="true" Method="OnResultCodePopup" />
    <w:EditBox ID="ebGroupResultBy" runat="server" Caption="Result By" Bind="Review.ResultBy.EmployeeID" />
    <w:EditBox ID="ebGroupResultDate" runat="server" Caption="Result Date" Bind="Review.ResultDateTime" Required="true" DataType="Date" />
  </w:GroupBox>
  <w:Grid ID="gGroupReviews" runat="server" Bind="Reviews" Caption="Reviews">
    <w:GridColumn ID="gcKey" runat="server" Caption="Review #" Bind="ReviewKey" />
    <w:GridColumn ID="gcType" runat="server" Caption="Type" Bind="ReviewType.Code" />
    <w:GridColumn ID="gcResult" runat="server" Caption="Result" Bind="ReviewResult.Code" />
  </w:Grid>
</form></body></html>
