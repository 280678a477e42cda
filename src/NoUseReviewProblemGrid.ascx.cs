using System;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Web.Services;
using Welririx.Web.Utility;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// User control shown when there are no use review problems.
	/// </summary>
	public abstract class NoUseReviewProblemGrid : System.Web.UI.UserControl
	{
		/// <summary>
		/// Label shown in place of the problem grid when there are no review problems.
		/// </summary>
		protected Welririx.UI.Web.Controls.Label Label1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that the Load handler is attached
		/// before the page lifecycle raises Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
		
			this.Load += new System.EventHandler(this.Page_Load);
		}


		#endregion
	}
}
