<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:UserControlContainer ID="uccProbLogGrids" runat="server" Moniker="Welririx.CDR.Use.UseReviewProblemGridApplet" KeyProperty="ReviewKey" />
