<%@ Page Language="C#" Inherits="Welririx.CDR.Use.UseReviewResolveInfo" %>
<html><head><title>Resolution Information</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="NBUseResolveInfo" runat="server">
    <w:Button ID="btOk" runat="server" Text="OK" Method="OnResolveOkay" />
    <w:Button ID="btCancel" runat="server" Text="Cancel" Method="OnCancelClick" />
  </w:NavigationBar>
  <w:TextTemplate ID="ttResolveInfo" runat="server" Text="The review has open problems: enter the resolution they get." />
  <w:EditBox ID="EBResolution" runat="server" Caption="Resolution" Bind="ReviewProblem.Resolution.Code" Required="true" />
  <w:EditBox ID="EBResolveDateTime" runat="server" Caption="Resolved" Bind="ReviewProblem.ResolutionDate" Required="true" DataType="Date" />
</form></body></html>
