<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:Label ID="lblConditions" runat="server" Text="No conditions are recorded for this review." />
