<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:GroupBox ID="gbSite" runat="server" Caption="Site">
  <w:EditBox ID="ebAddress" runat="server" Caption="Address" Bind="UseApplication.Address.CompactAddress" ReadOnly="true" />
  <w:EditBox ID="ebParcel" runat="server" Caption="Parcel" Bind="UseApplication.Parcel.ParcelNumber" ReadOnly="true" />
  <w:EditBox ID="ebPropertyID" runat="server" Caption="Property" Bind="UseApplication.Property.PropertyID" ReadOnly="true" />
  <w:EditBox ID="ebAsset" runat="server" Caption="Asset" Bind="UseApplication.Asset.AssetID" ReadOnly="true" />
  <w:EditBox ID="ebApplLocation" runat="server" Caption="Location" Bind="UseApplication.Location" />
</w:GroupBox>
