/*
 * Sets up the page that shows a use review and its application on tabs. The page declares its
 * navigation buttons and tab pages, and holds no logic of its own. During init it names the applet
 * that drives it, sets its header title and attaches an empty load handler.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Page of the use review viewer: the review and its application on tabs.
	/// </summary>
	public class UseReviewViewer : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar nbUseReviewViewer;
		protected Welririx.UI.Web.Controls.Button btPrevious;
		protected Welririx.UI.Web.Controls.Button btNext;
		protected Welririx.UI.Web.Controls.Button btEdit;
		protected Welririx.UI.Web.Controls.Button btSave;
		protected Welririx.UI.Web.Controls.Button btReports;
		/// <summary>
		/// Declared as a NavigationBar, not a Button, though its name starts like the buttons
		/// above.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar btAction;
		protected Welririx.UI.Web.Controls.Button mcPlanRecordResults;
		protected Welririx.UI.Web.Controls.TabPane tpReviewApplInfo;
		protected Welririx.UI.Web.Controls.TabPage tabPage1;
		protected Welririx.UI.Web.Controls.TabPage tabPage2;
		protected Welririx.UI.Web.Controls.TabPage tabPage3;
		protected Welririx.UI.Web.Controls.TabPage tabPage4;
		protected Welririx.UI.Web.Controls.TabPage tabPage5;
		protected Welririx.UI.Web.Controls.TabPage tabPage6;
		protected Welririx.UI.Web.Controls.TabPage tabPage7;
		protected Welririx.UI.Web.Controls.TabPage tpgPlanTracking;
		protected Welririx.UI.Web.Controls.TabPage tpgReviewDetailsPage;
		protected Welririx.UI.Web.Controls.TabPage tpgApplDetailsPage;
		protected Welririx.UI.Web.Controls.TabPage tabHistory;
		protected Welririx.UI.Web.Controls.TabPage tabPageHidden;

		/// <summary>
		/// InitializeComponent attaches this handler to Load, and its body is empty, so the page
		/// does no work of its own when it loads.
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
			this.Applet = "Welririx.CDR.Use.UseReviewViewerApplet";
			this.HeaderTitle = "Use Review";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
