<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:GroupBox ID="gbReview" runat="server" Caption="Review">
  <w:EditBox ID="ebReviewKey" runat="server" Caption="Review #" Bind="ReviewKey" ReadOnly="true" />
  <w:EditBox ID="ebRevType" runat="server" Caption="Review Type" Bind="ReviewType.Code" ReadOnly="true" />
  <w:EditBox ID="ebRevTypeDesc" runat="server" Caption="Description" Bind="ReviewType.Description" ReadOnly="true" />
  <w:EditBox ID="ebRevTypeNo" runat="server" Caption="#" Bind="ReviewTypeNumber" ReadOnly="true" />
  <w:EditBox ID="ebAssignedTo" runat="server" Caption="Assigned To" Bind="AssignedTo.EmployeeID" />
  <w:EditBox ID="ebDepartment" runat="server" Caption="Department" Bind="Department.Code" />
  <w:EditBox ID="ebDueDate" runat="server" Caption="Due Date" Bind="DueDate" DataType="Date" />
  <w:EditBox ID="ebScheduled" runat="server" Caption="Scheduled" Bind="ScheduledDateTime" DataType="Date" />
  <w:EditBox ID="ebIssued" runat="server" Caption="Issued" Bind="IssuedDateTime" ReadOnly="true" />
  <w:HTMLComments ID="hcReviewComments" runat="server" Caption="Comments" Bind="Comments" />
</w:GroupBox>
