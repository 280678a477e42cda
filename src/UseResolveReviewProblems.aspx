<%@ Page Language="C#" Inherits="Welririx.CDR.Use.UseResolveReviewProblems" %>
<html><head><title>Resolve Problems</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="nbResolve" runat="server">
    <w:Button ID="btSave" runat="server" Text="Save" Method="OnClickSave" />
    <w:Button ID="btCancel" runat="server" Text="Cancel" Method="CloseView" />
  </w:NavigationBar>
  <w:GroupArea ID="gbViolatedCode" runat="server" Caption="Resolution">
    <w:EditBox ID="ebResolveCode" runat="server" Caption="Resolution" Bind="ReviewProblem.Resolution.Code" />
    <w:EditBox ID="ebResolutionDateTime" runat="server" Caption="Resolved" Bind="ReviewProblem.ResolutionDate" DataType="Date" />
    <w:EditBox ID="ebResolvedBy" runat="server" Caption="Resolved By" Bind="ReviewProblem.ResolvedBy.EmployeeID" />
    <w:EditBox ID="ebResolvedVersion" runat="server" Caption="Version" Bind="ReviewProblem.ResolutionVersion" />
  </w:GroupArea>
  <w:GroupBox ID="gbHtmlComments" runat="server" Caption="Comments">
    <w:HTMLComments ID="htmlReviewProblemsComments" runat="server" Bind="ReviewProblem.Comments" />
  </w:GroupBox>
</form></body></html>
