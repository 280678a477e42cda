namespace Welririx.CDR.Use
{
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

	public abstract partial class UseReviewProbLogGrids : System.Web.UI.UserControl
	{
		/// <summary>
		/// Both grids are bound by field name to controls declared in the matching markup, so
		/// renaming either field breaks that binding.
		/// </summary>
		protected Grid gEventLog;
		protected Grid gReviewProblems;

		private void Page_Load(object sender, EventArgs e)
		{
		}

		#region Web Form Designer generated code

		/// <summary>
		/// InitializeComponent runs before base.OnInit so Page_Load is attached before the base
		/// class raises Init and the later Load event.
		/// </summary>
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

		#endregion
	}
}
