<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<w:GroupBox ID="gbInfo" runat="server" Caption="Application">
  <w:EditBox ID="ebApplicationNumber" runat="server" Caption="Application #" Bind="UseApplication.ApplicationNumber" ReadOnly="true" />
  <w:EditBox ID="ebApplicationName" runat="server" Caption="Name" Bind="UseApplication.ApplicationName" />
  <w:EditBox ID="ebApplicationType" runat="server" Caption="Type" Bind="UseApplication.ApplicationType.ApplicationType" ReadOnly="true" />
  <w:EditBox ID="ebStatus" runat="server" Caption="Status" Bind="UseApplication.UseApplicationStatus.Description" ReadOnly="true" />
  <w:EditBox ID="ebCalculatedValuation" runat="server" Caption="Calculated Valuation" Bind="UseApplication.CalculatedValuation" DataType="Number" />
  <w:EditBox ID="ebDeclaredValuation" runat="server" Caption="Declared Valuation" Bind="UseApplication.DeclaredValuation" DataType="Number" />
  <w:EditBox ID="ebUseArea" runat="server" Caption="Use Area" Bind="UseApplication.UseArea" DataType="Number" />
  <w:EditBox ID="ebNoOfPlans" runat="server" Caption="Plans" Bind="UseApplication.NoOfPlans" DataType="Number" />
  <w:EditBox ID="ebNoOfPages" runat="server" Caption="Pages" Bind="UseApplication.NoOfPages" DataType="Number" />
  <w:EditBox ID="ebPriority" runat="server" Caption="Priority" Bind="UseApplication.Priority" />
  <w:EditBox ID="ebPriorityDesc" runat="server" Caption="Priority Description" />
  <w:EditBox ID="ebOccupancyType" runat="server" Caption="Occupancy" Bind="UseApplication.OccupancyType" />
  <w:EditBox ID="ebOccupancyTypeDesc" runat="server" Caption="Occupancy Description" />
  <w:EditBox ID="ebWorkType" runat="server" Caption="Work Type" Bind="UseApplication.WorkType" />
  <w:EditBox ID="ebWorkTypeDesc" runat="server" Caption="Work Type Description" />
  <w:EditBox ID="ebStartDate" runat="server" Caption="Start" Bind="UseApplication.StartDate" DataType="Date" />
  <w:EditBox ID="ebEndDate" runat="server" Caption="End" Bind="UseApplication.EndDate" DataType="Date" />
  <w:HTMLComments ID="ebComments" runat="server" Caption="Comments" Bind="UseApplication.Comments" />
</w:GroupBox>
