<%@ Page Language="C#" Inherits="Welririx.CDR.UseReviewProblem" %>
<html><head><title>Review Problem</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="NBUseConditions" runat="server">
    <w:Button ID="btSave" runat="server" Text="Save" Method="OnSaveProblem" />
    <w:Button ID="btCancel" runat="server" Text="Cancel" Method="OnCancel" />
  </w:NavigationBar>
  <w:GroupBox ID="GroupBox5" runat="server" Caption="Problem">
    <w:EditBox ID="ebProblem" runat="server" Caption="Problem" Bind="ReviewProblem.Problem.Code" Required="true" Method="OnProblemCodePopup" />
    <w:EditBox ID="ebRecordedDateTime" runat="server" Caption="Recorded" Bind="ReviewProblem.RecordedDateTime" DataType="Date" />
    <w:EditBox ID="ebRecordedBy" runat="server" Caption="Recorded By" Bind="ReviewProblem.RecordedBy.EmployeeID" />
    <w:EditBox ID="ebRecordedVersion" runat="server" Caption="Version" Bind="ReviewProblem.RecordedVersion" />
    <w:EditBox ID="ebResolveCode" runat="server" Caption="Resolution" Bind="ReviewProblem.Resolution.Code" />
    <w:EditBox ID="ebResolutionDateTime" runat="server" Caption="Resolved" Bind="ReviewProblem.ResolutionDate" DataType="Date" />
    <w:EditBox ID="ebResolvedBy" runat="server" Caption="Resolved By" Bind="ReviewProblem.ResolvedBy.EmployeeID" />
    <w:EditBox ID="ebResolvedVersion" runat="server" Caption="Resolution Version" Bind="ReviewProblem.ResolutionVersion" />
    <w:HTMLComments ID="HTMLComments2" runat="server" Caption="Comments" Bind="ReviewProblem.Comments" />
  </w:GroupBox>
</form></body></html>
