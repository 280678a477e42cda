using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;

using Welririx.UI.Web;
using Welririx.UI.Web.ErrorHandling;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.Resources;
using Welririx.CDR.Use;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Summary description for UseReviewDeleteConfirm.
	/// </summary>
	public class UseReviewDeleteConfirm : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Designer fields for the delete confirmation page; the markup fills them in and this page
		/// has no code logic.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.TextButton tbUseDeleteConfirm;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the Load handler is wired up before
			// the base page starts its own setup.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "UseInspectionDeleteConfirm";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
