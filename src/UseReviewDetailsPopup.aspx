<%@ Page Language="C#" Inherits="Welririx.CDR.Use.UseReviewDetailsPopup" %>
<html><head><title>Review Detail Types</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="PageNavBar" runat="server">
    <w:Button ID="button1" runat="server" Text="Select" Method="OnPopupSelect" />
    <w:Button ID="button2" runat="server" Text="Close" Method="OnPopupClose" />
  </w:NavigationBar>
  <w:Grid ID="ReviewDetailTypeGrid" runat="server" Bind="Items" MultiSelect="false" Caption="Review Detail Types">
    <w:GridColumn ID="gridColumn1" runat="server" Caption="#" Bind="ReviewDetailType.ReviewDetailTypeKey" />
    <w:GridColumn ID="intName" runat="server" Caption="Description" Bind="ReviewDetailType.Description" />
  </w:Grid>
</form></body></html>
