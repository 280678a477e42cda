<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:Label ID="lblPlanTracking" runat="server" Text="No plan copies are assigned to this review." />
