<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:Grid ID="historyGrid" runat="server" Bind="UseApplication.Reviews" Caption="Reviews of the application">
  <w:GridColumn ID="gcHistoryKey" runat="server" Caption="Review #" Bind="ReviewKey" Zoom="Welririx.CDR.Use.UseReviewViewerApplet" />
  <w:GridColumn ID="gcHistoryType" runat="server" Caption="Type" Bind="ReviewType.Code" />
  <w:GridColumn ID="gcHistoryResult" runat="server" Caption="Result" Bind="ReviewResult.Code" />
  <w:GridColumn ID="gcHistoryDue" runat="server" Caption="Due" Bind="DueDate" />
</w:Grid>
<w:Button ID="recordResultsLink" runat="server" Text="Record Results" Method="OnRecordResult" />
