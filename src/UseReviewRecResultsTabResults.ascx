<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:GroupBox ID="gbRecordResult" runat="server" Caption="Result">
  <w:EditBox ID="ebReviewNumber" runat="server" Caption="Review #" Bind="ReviewKey" ReadOnly="true" />
  <w:EditBox ID="ebReviewTypeCode" runat="server" Caption="Review Type" Bind="ReviewType.Code" ReadOnly="true" />
  <w:EditBox ID="ebReviewResult" runat="server" Caption="Result" Bind="ReviewResult.Code" Required="true" Method="OnResultCodePopup" />
  <w:EditBox ID="ebResultBy" runat="server" Caption="Result By" Bind="ResultBy.EmployeeID" />
  <w:EditBox ID="ebResultDate" runat="server" Caption="Result Date" Bind="ResultDateTime" Required="true" DataType="Date" />
  <w:EditBox ID="ebActualTime" runat="server" Caption="Actual Time" Bind="ActualTime" DataType="Number" />
  <w:EditBox ID="ebStartDateTime" runat="server" Caption="Started" Bind="StartDateTime" DataType="Date" />
  <w:EditBox ID="ebCompletedDateTime" runat="server" Caption="Completed" Bind="CompletedDateTime" DataType="Date" />
</w:GroupBox>
