<%@ Page Language="C#" Inherits="Welririx.CDR.Use.UseReviewResultCodePopup" %>
<html><head><title>Result Codes</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="NBUseReviewResultCodePopup" runat="server">
    <w:Button ID="btSearch" runat="server" Text="Search" Method="OnReviewResultSearch" />
    <w:Button ID="btClear" runat="server" Text="Clear" Method="OnClearSearchCriteria" />
    <w:Button ID="btSelect" runat="server" Text="Select" Method="OnReviewResultSelect" />
    <w:Button ID="btClose" runat="server" Text="Close" Method="OnReviewResultClose" />
  </w:NavigationBar>
  <w:EditBox ID="ebResultCode" runat="server" Caption="Code" Bind="ReviewResult.Code" />
  <w:EditBox ID="ebCodeDesc" runat="server" Caption="Description" Bind="ReviewResult.Description" />
  <w:CheckBox ID="ckEffectiveOnly" runat="server" Text="Effective only" Checked="true" />
  <w:Grid ID="gReviewResult" runat="server" Bind="ReviewResults" KeyColumn="gcCode" MultiSelect="false" CanDelete="true" Caption="Result Codes">
    <w:GridColumn ID="gcCode" runat="server" Caption="Code" Bind="Code" />
    <w:GridColumn ID="gcDescription" runat="server" Caption="Description" Bind="Description" />
  </w:Grid>
</form></body></html>
