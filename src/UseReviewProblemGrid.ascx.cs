namespace Welririx.CDR.Use
{
	#region Auto generated code
	
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Xml.Serialization;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Configuration.Framework;
	using Welririx.Core.Data.Framework;
	using Welririx.Core.Collection.Framework;
	using Welririx.Core.Framework;
	using Welririx.Core.Search;
	using Welririx.Core.Security;
	using Welririx.Core.UserServices;
	using Welririx.Core.UserServices.Framework;
	using Welririx.Config;
	using Welririx.Resources;
	using Welririx.UI.Web.PanelManager;
	using Welririx.UI.Web.Slots;
	using Welririx.Core.Utility;
	using Welririx.UI.Web.Applets;
	using Welririx.UI.Web.Slots.Securable;
	using Welririx.UI.Web.Slots.Containable;

	public abstract partial class UseReviewProblemGrid : System.Web.UI.UserControl
	{
		/// <summary>
		/// Empty handler kept only so InitializeComponent has a target to wire to Load.
		/// </summary>
		private void Page_Load(object sender, EventArgs e)
		{
		}

		#region Web Form Designer generated code

		/// <summary>
		/// Page_Load must be wired before base.OnInit runs, or the control's Load handler would not
		/// be attached for this request.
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

		/// <summary>
		/// Required for Microsoft Designer support-do not use code editor to modify.
		/// </summary>
		protected Grid gReviewProblems;
		#endregion
	}
	
	#endregion
}
