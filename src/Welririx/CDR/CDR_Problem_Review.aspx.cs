/*
 * Declares the edit boxes and layout controls for a problem's recorded and resolution details, and
 * during initialization subscribes an empty load handler, so the page adds no logic of its own.
 */
using System;
using Welririx.Security.Authentication;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR
{
	public class UseReviewProblem : Welririx.UI.Web.Controls.Page
	{
		#region web controls

		protected Welririx.UI.Web.Controls.EditBox ebProblem;
		protected Welririx.UI.Web.Controls.EditBox ebRecordedDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebRecordedBy;
		protected Welririx.UI.Web.Controls.EditBox ebRecordedVersion;
		protected Welririx.UI.Web.Controls.EditBox ebResolveCode;
		protected Welririx.UI.Web.Controls.EditBox ebResolutionDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebResolvedBy;
		protected Welririx.UI.Web.Controls.EditBox ebResolvedVersion;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox5;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments2;
		protected Welririx.UI.Web.Controls.NavigationBar NBUseConditions;

		#endregion

		/// <summary>
		/// Subscribed in InitializeComponent; the body is empty, so loading the page fills none of
		/// the edit boxes from code.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			// The handler is attached here, during initialization, because the Load event fires
			// later in the page lifecycle; attached after Load, Page_Load would never run.
			InitializeComponent();
			base.OnInit(e);

		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
