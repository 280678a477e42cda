<%@ Page Language="C#" Inherits="Welririx.CDR.Use.CreateUseReview" %>
<html>
<head><title>Create Use Review</title></head>
<body>
<form id="form1" runat="server">
  <w:NavigationBar ID="nbCreateUseReview" runat="server">
    <w:Button ID="btSave" runat="server" Text="Save" Method="SaveUseReview" />
    <w:Button ID="btApplications" runat="server" Text="Applications" Method="UseApplicationsPopup" Source="ebApplicationNumber" />
    <w:Button ID="btReviewTypes" runat="server" Text="Review Types" Method="UseReviewTypePopup" Source="ebReviewType" />
    <w:Button ID="btResultCodes" runat="server" Text="Result Codes" Method="OnResultCodePopup" Source="ebReviewResult" />
  </w:NavigationBar>
  <w:GroupBox ID="GroupBox1" runat="server" Caption="Review">
    <w:EditBox ID="ebApplicationNumber" runat="server" Caption="Application #" Bind="UseApplication.ApplicationNumber" Required="true" Method="UseApplicationsPopup" />
    <w:EditBox ID="ebReviewType" runat="server" Caption="Review Type" Bind="ReviewType.Code" Required="true" Method="UseReviewTypePopup" />
    <w:EditBox ID="ebReviewDescription" runat="server" Caption="Description" />
    <w:EditBox ID="ebDepartment" runat="server" Caption="Department" Bind="Department.Code" />
    <w:EditBox ID="ebAssignedTo" runat="server" Caption="Assigned To" Bind="AssignedTo.EmployeeID" />
    <w:EditBox ID="ebDueDate" runat="server" Caption="Due Date" Bind="DueDate" DataType="Date" />
    <w:EditBox ID="ebIssuedDate" runat="server" Caption="Issued" Bind="IssuedDateTime" ReadOnly="true" />
  </w:GroupBox>
  <w:GroupBox ID="Groupbox2" runat="server" Caption="Result">
    <w:EditBox ID="ebReviewResult" runat="server" Caption="Result" Bind="ReviewResult.Code" Method="OnResultCodePopup" />
    <w:EditBox ID="ebResultBy" runat="server" Caption="Result By" Bind="ResultBy.EmployeeID" />
    <w:EditBox ID="ebReviewActualTime" runat="server" Caption="Actual Time" Bind="ActualTime" />
  </w:GroupBox>
  <w:HTMLComments ID="hcComments" runat="server" Caption="Comments" Bind="Comments" />
  <w:AttachmentsCtl ID="AttachmentsCtl1" runat="server" Bind="ReviewAttachments" />
</form>
</body>
</html>
