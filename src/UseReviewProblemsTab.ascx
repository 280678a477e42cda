<%@ Control Language="C#" Inherits="Welririx.CDR.Use.useReviewProblemsTab" %>
<w:UserControlContainer ID="uccProbLogGrids" runat="server" Moniker="Welririx.CDR.Use.UseReviewProblemGridApplet" KeyProperty="ReviewKey" />
