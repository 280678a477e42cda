using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Shows a use application with its details and reviews.
	/// </summary>
	public class UseApplicationViewerApplet : ChildVisualApplet
	{
		private const string m_APP = "UseApplication";

		public UseApplicationViewerApplet()
		{
		}

		/// <summary>
		/// Opens the application with the key.
		/// </summary>
		public Result InitView(int applicationKey)
		{
			UseApplication app = NewComponent<UseApplication>();
			app.UseApplicationKey = applicationKey;
			Result result = app.LoadByKey();
			CompList.Add(app, m_APP);
			return result + OpenWindow(PagePath + "/UseApplicationViewer.aspx", 800, 600);
		}

		public Result OnClose()
		{
			return CloseView();
		}
	}

	/// <summary>
	/// Edits the descriptions of an application's details.
	/// </summary>
	public class UseApplicationDetailApplet : ChildVisualApplet
	{
		private const string m_APP = "UseApplication";
		private const string m_GRID = "gDetails";

		public UseApplicationDetailApplet()
		{
		}

		/// <summary>
		/// Opens the details of the application.
		/// </summary>
		public Result InitView(IUseApplication application)
		{
			UseApplication app = NewComponent<UseApplication>();
			app.UseApplicationKey = application.UseApplicationKey;
			Result result = app.LoadByKey();
			CompList.Add(app, m_APP);
			return result + OpenModalWindow(PagePath + "/UseApplicationDetail.aspx", 600, 400, "Application Details");
		}

		/// <summary>
		/// Stores the description entered for the selected detail.
		/// </summary>
		public Result OnSaveDetail()
		{
			GridState gs = GetControlValue(m_GRID) as GridState;
			if (gs == null || gs.SelectedKey == null)
			{
				return SetValidationMessage(m_GRID, LoadLocalString("GridEntryMustBeSelected"));
			}
			IApplicationDetail detail = NewComponent<IApplicationDetail>();
			detail.ApplicationDetailKey = Converter.CastToInt(gs.SelectedKey);
			Result result = detail.LoadByKey();
			if (result.IsSuccess && !result.IsNoDataFound)
			{
				detail.Description = Converter.CastToString(GetControlValue("ebDetailDescription"));
				result = detail.Update();
				gs.Refresh(true);
			}
			return result;
		}

		public Result OnClose()
		{
			return CloseView(true);
		}
	}
}
