<%@ Page Language="C#" Inherits="Welririx.CDR.Use.UseReviewRecordResult" %>
<html><head><title>Record Review Result</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="nbUseReviewRecordResult" runat="server">
    <w:Button ID="btnAssignReview" runat="server" Text="Save" Method="OnRecordResultSave" />
    <w:Button ID="btnSaveClose" runat="server" Text="Save &amp; Close" Method="OnClickRecordCodeViolationSaveAndClose" />
    <w:Button ID="btnCancel" runat="server" Text="Cancel" Method="OnCancelClick" />
    <w:Button ID="btnResultCodes" runat="server" Text="Result Codes" Method="OnResultCodePopup" Source="ebReviewResult" />
    <w:Button ID="btnApplication" runat="server" Text="Application" Method="OnApplicationViewer" />
  </w:NavigationBar>
  <w:TabPane ID="tpResultInfo" runat="server">
    <w:TabPage ID="tpgResults" runat="server" Caption="Result" Moniker="Welririx.CDR.Use.UseReviewRecordResultApplet" Method="Rule_swpResults" />
    <w:TabPage ID="tpgProblems" runat="server" Caption="Problems" Moniker="Welririx.CDR.Use.UseReviewRecordResultApplet" Method="Rule_swpProblems" />
    <w:TabPage ID="tpgLog" runat="server" Caption="Log" Moniker="Welririx.CDR.Use.UseReviewRecordResultApplet" Method="Rule_swpLog" />
    <w:TabPage ID="tpgConditions" runat="server" Caption="Conditions" Moniker="Welririx.CDR.Use.UseReviewRecordResultApplet" Method="Rule_swpConditions" />
    <w:TabPage ID="tpgComments" runat="server" Caption="Comments" Moniker="Welririx.CDR.Use.UseReviewRecordResultApplet" Method="Rule_swpComments" />
    <w:TabPage ID="tpgPlanTracking" runat="server" Caption="Plan Tracking" Moniker="Welririx.CDR.Use.UseReviewRecordResultApplet" Method="Rule_swpPlanTracking" />
    <w:TabPage ID="tpgReviewDetailsPage" runat="server" Caption="Review Details" Moniker="Welririx.CDR.Use.UseReviewRecordResultApplet" Method="Rule_swpReviewDetails" />
    <w:TabPage ID="tpgApplDetailsPage" runat="server" Caption="Application Details" Moniker="Welririx.CDR.Use.UseReviewRecordResultApplet" Method="Rule_swpApplicationDetails" />
    <w:TabPage ID="tpgAttachments" runat="server" Caption="Attachments" Moniker="Welririx.CDR.Use.UseReviewRecordResultApplet" Method="Rule_swpAttachments" />
  </w:TabPane>
</form></body></html>
