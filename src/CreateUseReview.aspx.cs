using System;
using System.ComponentModel;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Web.Services;
using Welririx.Web.Utility;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Page for creating a use review.
	/// </summary> 
	public class CreateUseReview : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar nbCreateUseReview;
		protected Welririx.UI.Web.Controls.EditBox ebApplicationNumber;
		protected Welririx.UI.Web.Controls.EditBox ebReviewType;
		protected Welririx.UI.Web.Controls.EditBox ebDepartment;
		protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
		protected Welririx.UI.Web.Controls.EditBox ebDueDate;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.GroupBox Groupbox2;
		protected Welririx.UI.Web.Controls.EditBox ebIssuedDate;
		protected Welririx.UI.Web.Controls.AttachmentsCtl AttachmentsCtl1;
		protected Welririx.UI.Web.Controls.HTMLComments hcComments;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that Applet and the handlers are set
		/// when the base initializes.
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
			this.ebApplicationNumber.TextChanged += new System.EventHandler(this.EditBox1_TextChanged);
			this.Applet = "Welririx.CDR.Use.CreateUseReviewApplet";
			this.HeaderTitle = "Create Use Review";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void EditBox1_TextChanged(object sender, System.EventArgs e)
		{

		}

	}
}
