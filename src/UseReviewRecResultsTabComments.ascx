<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:HTMLComments ID="hcResultComments" runat="server" Caption="Comments" Bind="Comments" />
