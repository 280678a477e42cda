<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:Grid ID="gridReviewDetails" runat="server" Bind="ReviewDetails" Caption="Review Details" AddMethod="OnAddReviewDetail" CanAdd="true" CanDelete="true">
  <w:GridColumn ID="gcReviewDetailKey" runat="server" Caption="#" Bind="ReviewDetailKey" Zoom="Welririx.CDR.Use.UseReviewDetailLogApplet" />
  <w:GridColumn ID="gcReviewDetailType" runat="server" Caption="Type" Bind="ReviewDetailType.Description" />
  <w:GridColumn ID="gcReviewDetailText" runat="server" Caption="Detail" Bind="Description" />
</w:Grid>
