<%@ Control Language="C#" Inherits="Welririx.CDR.Use.SearchUseAssetReviews" %>
<h1>Search Use Asset Reviews</h1>
<w:GroupBox ID="gbSearchCriteria" runat="server" Caption="Search">
  <w:EditBox ID="ebApNumber" runat="server" Caption="Application #" Bind="Review.UseApplication.ApplicationNumber" />
  <w:EditBox ID="ebApplType" runat="server" Caption="Application Type" Bind="Review.UseApplication.ApplicationType.ApplicationType" />
  <w:EditBox ID="ebApplName" runat="server" Caption="Application Name" Bind="Review.UseApplication.ApplicationName" />
  <w:EditBox ID="ebPriority" runat="server" Caption="Priority" Bind="Review.UseApplication.Priority" />
  <w:EditBox ID="ebReviewType" runat="server" Caption="Review Type" Bind="Review.ReviewType.Code" />
  <w:EditBox ID="ebDepartment" runat="server" Caption="Department" Bind="Review.Department.Code" />
  <w:EditBox ID="ebAssignedTo" runat="server" Caption="Assigned To" Bind="Review.AssignedTo.EmployeeID" />
  <w:EditBox ID="ebCompBy" runat="server" Caption="Completed By" Bind="Review.ResultBy.EmployeeID" />
  <w:EditBox ID="ebResult" runat="server" Caption="Result" Bind="Review.ReviewResult.Code" />
  <w:SearchRange ID="srReviewNo" runat="server" Caption="Review #" Bind="Review.ReviewKey" />
  <w:SearchRange ID="srIssuedDate" runat="server" Caption="Issued" Bind="Review.IssuedDateTime" />
  <w:SearchRange ID="srStartedDate" runat="server" Caption="Started" Bind="Review.StartDateTime" />
  <w:SearchRange ID="srCompletedDate" runat="server" Caption="Completed" Bind="Review.CompletedDateTime" />
  <w:SearchRange ID="srDueDate" runat="server" Caption="Due" Bind="Review.DueDate" />
  <w:CheckBox ID="cbUnassignedOnly" runat="server" Text="Unassigned only" Bind="Review.AssignedTo.EmployeeID" />
  <w:CheckBox ID="cbNoResultRecorded" runat="server" Text="No result recorded" Bind="Review.ReviewResult.Code" />
  <w:Label ID="lblAddress" runat="server" Text="Address" />
  <w:UserControlContainer ID="uccAddress" runat="server" />
  <w:MapDrawer ID="MapDrawer1" runat="server" />
</w:GroupBox>
<w:NavigationBar ID="nbSearchUseReview" runat="server">
  <w:Button ID="button1" runat="server" Text="Search" Method="PerformSearch" />
</w:NavigationBar>
<w:Grid ID="gUseReviews" runat="server" Caption="Reviews">
  <w:GridColumn ID="gridColumn1" runat="server" Caption="Review #" Bind="Review.ReviewKey" Zoom="Welririx.CDR.Use.UseReviewViewerApplet" />
  <w:GridColumn ID="gridColumn2" runat="server" Caption="Type" Bind="Review.ReviewType.Code" />
  <w:GridColumn ID="gridColumn3" runat="server" Caption="Assigned To" Bind="Review.AssignedTo.EmployeeID" />
  <w:GridColumn ID="gcDueDate" runat="server" Caption="Due" Bind="Review.DueDate" />
  <w:GridColumn ID="gridColumn4" runat="server" Caption="Result" Bind="Review.ReviewResult.Code" />
  <w:GridColumn ID="gridColumn5" runat="server" Caption="Application #" Bind="Review.UseApplication.ApplicationNumber" />
  <w:GridColumn ID="gridColumn6" runat="server" Caption="Application Type" Bind="Review.UseApplication.ApplicationType.ApplicationType" />
  <w:GridColumn ID="gridColumn10" runat="server" Caption="Asset" Bind="Review.UseApplication.Asset.AssetID" />
  <w:GridColumn ID="gcReviewApplKey" runat="server" Bind="Review.UseApplication.UseApplicationKey" HideAlways="true" />
</w:Grid>
