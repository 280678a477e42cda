<%@ Page Language="C#" Inherits="Welririx.CDR.Use.UseBulkRecordReviewProblems" %>
<html><head><title>Record Review Problems</title></head><body><form id="Form1" runat="server">
  <w:NavigationBar ID="NavigationBar1" runat="server" />
  <w:GroupArea ID="gbCodeViolationSearch" runat="server" Caption="Code Violations">
    <w:CheckBox ID="ckEffectiveOnly" runat="server" Text="Effective only" Checked="true" />
    <w:EditBox ID="ebCodeViol" runat="server" Caption="Code" />
    <w:EditBox ID="ebCVGroup" runat="server" Caption="Group" />
    <w:EditBox ID="ebDescription" runat="server" Caption="Description" />
  </w:GroupArea>
  <w:GroupArea ID="gbCodeViolationSearchGrid" runat="server">
    <w:Grid ID="gdSearch" runat="server" Caption="Code Violations">
      <w:GridColumn ID="gcCodeViol" runat="server" Caption="Code" />
      <w:GridColumn ID="gcCVGrp" runat="server" Caption="Group" />
      <w:GridColumn ID="gcDescription" runat="server" Caption="Description" />
      <w:GridColumn ID="gcCodeViolText" runat="server" Caption="Text" />
      <w:GridColumn ID="gcEffDate" runat="server" Caption="Effective" />
      <w:GridColumn ID="gcExpDate" runat="server" Caption="Expires" />
    </w:Grid>
  </w:GroupArea>
  <w:GroupArea ID="gbViolatedCode" runat="server" Caption="Violated Code">
    <w:EditBox ID="ebViolatedDateTime" runat="server" Caption="Violated" DataType="Date" />
    <w:EditBox ID="ebViolatedStatus" runat="server" Caption="Status" />
    <w:EditBox ID="ebViolatedStatusDateTime" runat="server" Caption="Status Date" DataType="Date" />
    <w:EditBox ID="ebViolatedLocation" runat="server" Caption="Location" />
  </w:GroupArea>
  <w:GroupBox ID="gbHtmlComments" runat="server" Caption="Comments">
    <w:HTMLComments ID="htmlCodeViolationComments" runat="server" />
  </w:GroupBox>
</form></body></html>
