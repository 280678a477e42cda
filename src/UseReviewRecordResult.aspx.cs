/*
 * Backs a page for recording a use review result. It declares the navigation bar, four buttons, a
 * tab pane and nine tab pages as protected fields. In OnInit it first sets the Applet name and
 * header title and hooks Page_Load, then hands off to the base initialization. It keeps no state
 * beyond these fields, and its own Load handler adds no work.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Page for recording the result of a use review, with the review on tabs.
	/// </summary>
	public class UseReviewRecordResult : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar nbUseReviewRecordResult;
		protected Welririx.UI.Web.Controls.Button btnAssignReview;
		protected Welririx.UI.Web.Controls.Button btnSaveClose;
		protected Welririx.UI.Web.Controls.Button btnCancel;
		protected Welririx.UI.Web.Controls.Button btnApplication;
		protected Welririx.UI.Web.Controls.TabPane tpResultInfo;
		protected Welririx.UI.Web.Controls.TabPage tpgResults;
		protected Welririx.UI.Web.Controls.TabPage tpgProblems;
		protected Welririx.UI.Web.Controls.TabPage tpgLog;
		protected Welririx.UI.Web.Controls.TabPage tpgConditions;
		protected Welririx.UI.Web.Controls.TabPage tpgComments;
		protected Welririx.UI.Web.Controls.TabPage tpgPlanTracking;
		protected Welririx.UI.Web.Controls.TabPage tpgReviewDetailsPage;
		protected Welririx.UI.Web.Controls.TabPage tpgApplDetailsPage;
		protected Welririx.UI.Web.Controls.TabPage tpgAttachments;

		/// <summary>
		/// Subscribed to Load in InitializeComponent, so it runs on every request, but its body is
		/// empty.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that Applet is set when the base
		/// initializes.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.Applet = "Welririx.CDR.Use.UseReviewRecordResultApplet";
			this.HeaderTitle = "Record Review Result";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
