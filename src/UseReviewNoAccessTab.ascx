<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:Label ID="lblNoAccess" runat="server" Text="You do not have access to any part of this review." />
