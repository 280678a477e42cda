namespace Welririx.CDR.Use
{
	#region Auto generated code

	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Configuration.Framework;
	using Welririx.Core.Data.Framework;
	using Welririx.Core.Framework;
	using Welririx.Core.Search;
	using Welririx.Core.Security;
	using Welririx.Core.UserServices;
	using Welririx.Core.UserServices.Framework;
	using Welririx.UI.Web.Navigation;
	using Welririx.Unity.Search;
	using Welririx.CDR;
	using Welririx.Resources;
	using Welririx.UI.SearchResultViewUserControl;
	using Welririx.UI.Web.Actions;
	using Welririx.UI.Web.Slots.Securable;
	using Welririx.UI.Web.PanelManager;
	using Welririx.Core.UI;
	using Welririx.Core.Utility;
	using Welririx.UI.Web.Slots;
	using Welririx.UI.Web.Slots.Containable;

	public abstract partial class useReviewProblemsTab : System.Web.UI.UserControl
	{
		private void Page_Load(object sender, EventArgs e)
		{
		}

		#region Web Form Designer generated code

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Required for Microsoft Designer support-do not use code editor to modify.
		/// </summary>
		protected UserControlContainer uccProbLogGrids;

		#endregion
	}

	#endregion
}
