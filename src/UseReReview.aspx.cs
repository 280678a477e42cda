using System;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Page for scheduling the follow-up review of a re-review result: its assignee and due date.
	/// </summary>
	public class UseReReview : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar nbReReview;
		protected Welririx.UI.Web.Controls.GroupBox gbReReview;
		protected Welririx.UI.Web.Controls.EditBox ebReReviewAssignedTo;
		protected Welririx.UI.Web.Controls.EditBox ebReReviewDueDate;

		#region Web Form Designer generated code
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
			this.HeaderTitle = "Schedule Re-Review";
		}
		#endregion
	}
}
