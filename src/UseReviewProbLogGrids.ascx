<%@ Control Language="C#" Inherits="Welririx.CDR.Use.UseReviewProbLogGrids" %>
<w:Grid ID="gReviewProblems" runat="server" Caption="Problems">
  <w:GridColumn ID="gcProblem" runat="server" Caption="Problem" />
  <w:GridColumn ID="gcResolution" runat="server" Caption="Resolution" />
</w:Grid>
<w:Grid ID="gEventLog" runat="server" Caption="Event Log">
  <w:GridColumn ID="gcEventDate" runat="server" Caption="Date" />
  <w:GridColumn ID="gcEvent" runat="server" Caption="Event" />
</w:Grid>
