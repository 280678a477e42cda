<%@ Control Language="C#" Inherits="Welririx.CDR.Use.NoUseReviewProblemGrid" %>
<w:Label ID="Label1" runat="server" Text="This review has no problems." />
