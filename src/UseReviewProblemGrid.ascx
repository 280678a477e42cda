<%@ Control Language="C#" Inherits="Welririx.CDR.Use.UseReviewProblemGrid" %>
<w:Grid ID="gReviewProblems" runat="server" Bind="ReviewProblems" Caption="Problems" AddMethod="OnProblemAdd" EditMethod="OnProblemChange">
  <w:GridColumn ID="gcProblemKey" runat="server" Caption="#" Bind="ReviewProblemKey" />
  <w:GridColumn ID="gcProblemCode" runat="server" Caption="Problem" Bind="Problem.Code" />
  <w:GridColumn ID="gcProblemDesc" runat="server" Caption="Description" Bind="Problem.Description" />
  <w:GridColumn ID="gcResolution" runat="server" Caption="Resolution" Bind="Resolution.Code" />
  <w:GridColumn ID="gcResolutionDate" runat="server" Caption="Resolved" Bind="ResolutionDate" />
  <w:GridColumn ID="gcResolvedBy" runat="server" Caption="Resolved By" Bind="ResolvedBy.EmployeeID" />
  <w:GridColumn ID="gcComments" runat="server" Caption="Comments" Bind="Comments" />
</w:Grid>
<w:Button ID="btResolve" runat="server" Text="Resolve" Method="OnClickResolveProblems" />
<w:Label ID="lblUpdateStatus" runat="server" Text="Select open problems and resolve them together." />
