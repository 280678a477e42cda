<%@ Control Language="C#" Inherits="Welririx.CDR.Use.UseReviewRecordResultSearch" %>
<h1>Reviews Awaiting a Result</h1>
<w:GroupBox ID="gbSearchCriteria" runat="server" Caption="Search">
  <w:EditBox ID="ebReviewer" runat="server" Caption="Reviewer" Bind="Review.AssignedTo.EmployeeID" />
  <w:EditBox ID="ebReviewTypeCode" runat="server" Caption="Review Type" Bind="Review.ReviewType.Code" />
  <w:EditBox ID="ebApNumber" runat="server" Caption="Application #" Bind="Review.UseApplication.ApplicationNumber" Method="UseApplicationsPopup" />
  <w:SearchRange ID="srDue" runat="server" Caption="Due" Bind="Review.DueDate" />
  <w:EditBox ID="ebGroupName" runat="server" Caption="Application Group" Bind="Review.UseApplication.ApplicationGroup.ApplicationGroupName" Method="OnGroupNamePopup" />
</w:GroupBox>
<w:NavigationBar ID="NavigationBar1" runat="server">
  <w:Button ID="button1" runat="server" Text="Search" Method="PerformSearch" />
  <w:Button ID="button2" runat="server" Text="Record Result" Method="OnRecordResult" />
  <w:Button ID="button3" runat="server" Text="Group" Method="OnGroupNamePopup" Source="ebGroupName" />
  <w:Button ID="button4" runat="server" Text="Applications" Method="UseApplicationsPopup" Source="ebApNumber" />
  <w:Button ID="button5" runat="server" Text="Clear" Method="OnClearCriteria" />
</w:NavigationBar>
<w:Grid ID="gUseReviews" runat="server" Caption="Reviews">
  <w:GridColumn ID="gcReviewKey" runat="server" Caption="Review #" Bind="Review.ReviewKey" Zoom="Welririx.CDR.Use.UseReviewViewerApplet" />
  <w:GridColumn ID="gcReviewType" runat="server" Caption="Type" Bind="Review.ReviewType.Code" />
  <w:GridColumn ID="gcReviewTypeNo" runat="server" Caption="#" Bind="Review.ReviewTypeNumber" />
  <w:GridColumn ID="gcReviewer" runat="server" Caption="Reviewer" Bind="Review.AssignedTo.EmployeeID" />
  <w:GridColumn ID="gcReviewDueDate" runat="server" Caption="Due" Bind="Review.DueDate" />
  <w:GridColumn ID="gcApNumber" runat="server" Caption="Application #" Bind="Review.UseApplication.ApplicationNumber" />
</w:Grid>
