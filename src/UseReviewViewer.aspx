<%@ Page Language="C#" Inherits="Welririx.CDR.Use.UseReviewViewer" %>
<html><head><title>Use Review</title></head><body><form id="form1" runat="server">
  <w:NavigationBar ID="nbUseReviewViewer" runat="server">
    <w:Button ID="btPrevious" runat="server" Text="Previous" Method="OnInfoPrevious" />
    <w:Button ID="btNext" runat="server" Text="Next" Method="OnInfoNext" />
    <w:Button ID="btEdit" runat="server" Text="Edit" Method="InfoEditButtonClicked" />
    <w:Button ID="btSave" runat="server" Text="Save" Method="UpdateRule" EditOnly="true" />
    <w:Button ID="btReports" runat="server" Text="Reports" />
    <w:Button ID="btClose" runat="server" Text="Close" Method="CloseView" />
    <w:Button ID="btApplication" runat="server" Text="Application" Method="OnApplicationViewer" />
    <w:Button ID="btAddress" runat="server" Text="Address" Method="OnAddressInfoViewer" />
    <w:Button ID="btParcel" runat="server" Text="Parcel" Method="OnParcelInfoViewer" />
    <w:Button ID="btProperty" runat="server" Text="Property" Method="OnPropertyInfoViewer" />
    <w:Button ID="btAsset" runat="server" Text="Asset" Method="OnAssetInfoViewer" />
  </w:NavigationBar>
  <w:NavigationBar ID="btAction" runat="server">
    <w:Button ID="mcPlanRecordResults" runat="server" Text="Record Results" Method="OnPlanRecordResults" />
  </w:NavigationBar>
  <w:TabPane ID="tpReviewApplInfo" runat="server">
    <w:TabPage ID="tabPage1" runat="server" Caption="Review" Moniker="Welririx.CDR.Use.UseReviewViewerApplet" Method="Rule_swpReview" />
    <w:TabPage ID="tabPage2" runat="server" Caption="Application" Moniker="Welririx.CDR.Use.UseReviewViewerApplet" Method="Rule_swpInfo" />
    <w:TabPage ID="tabPage3" runat="server" Caption="Site" Moniker="Welririx.CDR.Use.UseReviewViewerApplet" Method="Rule_swpSite" />
    <w:TabPage ID="tabPage4" runat="server" Caption="Results" Moniker="Welririx.CDR.Use.UseReviewViewerApplet" Method="Rule_swpResults" />
    <w:TabPage ID="tabPage5" runat="server" Caption="Problems" Moniker="Welririx.CDR.Use.UseReviewViewerApplet" Method="Rule_swpProblems" />
    <w:TabPage ID="tabPage6" runat="server" Caption="Attachments" Moniker="Welririx.CDR.Use.UseReviewViewerApplet" Method="Rule_swpAttachments" />
    <w:TabPage ID="tabPage7" runat="server" Caption="Log" Moniker="Welririx.CDR.Use.UseReviewViewerApplet" Method="Rule_swpLog" />
    <w:TabPage ID="tpgPlanTracking" runat="server" Caption="Plan Tracking" Moniker="Welririx.CDR.Use.UseReviewViewerApplet" Method="Rule_swpPlanTracking" />
    <w:TabPage ID="tpgReviewDetailsPage" runat="server" Caption="Review Details" Moniker="Welririx.CDR.Use.UseReviewViewerApplet" Method="Rule_swpReviewDetails" />
    <w:TabPage ID="tpgApplDetailsPage" runat="server" Caption="Application Details" Moniker="Welririx.CDR.Use.UseReviewViewerApplet" Method="Rule_swpApplicationDetails" />
    <w:TabPage ID="tabHistory" runat="server" Caption="History" Moniker="Welririx.CDR.Use.UseReviewViewerApplet" Method="Rule_swHistory" />
    <w:TabPage ID="tabPageHidden" runat="server" Caption="No Access" Moniker="Welririx.CDR.Use.UseReviewViewerApplet" Method="Rule_swpPermission" />
  </w:TabPane>
</form></body></html>
