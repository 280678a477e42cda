/*
 * Declares the controls of a search form as protected fields of an abstract user control: criteria
 * edit boxes, search ranges, check boxes, a grid with columns, a navigation bar, a map drawer and
 * an address container. OnInit runs InitializeComponent before the base Init handling, subscribing
 * Page_Load and the TextChanged handlers of ebPriority, ebReviewType and ebAssignedTo. Each
 * handler has an empty body, so the class only declares controls and wires events.
 */
#region Namespaces
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.CDR;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
#endregion
 

namespace Welririx.CDR.Use
{
	/// <summary>
	///		Summary description for SearchUseReviews.
	/// </summary>
	public abstract class SearchUseReviews : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.EditBox ebApplType;
		/// <summary>
		/// ebPriority, ebReviewType and ebAssignedTo must be non-null by the time OnInit runs.
		/// InitializeComponent adds TextChanged handlers to them, and subscribing on a null field
		/// throws a NullReferenceException.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebPriority;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn10;
		protected Welririx.UI.Web.Controls.Grid gUseReviews;
		protected Welririx.UI.Web.Controls.GridColumn gcReviewApplKey;
		protected Welririx.UI.Web.Controls.NavigationBar nbSearchUseReview;
		protected Welririx.UI.Web.Controls.GroupBox gbSearchCriteria;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.SearchRange srIssuedDate;
		protected Welririx.UI.Web.Controls.EditBox ebDepartment;
		protected Welririx.UI.Web.Controls.EditBox ebReviewType;
		protected Welririx.UI.Web.Controls.EditBox ebApplName;
		protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
		protected Welririx.UI.Web.Controls.EditBox ebCompBy;
		protected Welririx.UI.Web.Controls.SearchRange srStartedDate;
		protected Welririx.UI.Web.Controls.SearchRange srCompletedDate;
		protected Welririx.UI.Web.Controls.SearchRange srDueDate;
		protected Welririx.UI.Web.Controls.EditBox ebResult;
		protected Welririx.UI.Web.Controls.CheckBox cbUnassignedOnly;
		protected Welririx.UI.Web.Controls.SearchRange srReviewNo;
		protected Welririx.UI.Web.Controls.EditBox ebApNumber;
		protected Welririx.UI.Web.Controls.MapDrawer MapDrawer1;
		protected Welririx.UI.Web.Controls.CheckBox cbNoResultRecorded;
		protected Welririx.UI.Web.Controls.GridColumn gcDueDate;
		protected Welririx.UI.Web.Controls.Label lblAddress;
		protected Welririx.UI.Web.Controls.UserControlContainer uccAddress;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn6;

		#region Page_Load

		/// <summary>
		/// Hooked to Load by InitializeComponent and run on every request that reaches load,
		/// including postbacks. It does nothing, so any field setup would have to be added here or
		/// elsewhere.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#endregion
		
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so Page_Load is subscribed before the
		/// Load event is raised later in the page lifecycle.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ebPriority.TextChanged += new System.EventHandler(this.ebPriority_TextChanged);
			this.ebReviewType.TextChanged += new System.EventHandler(this.ebReviewType_TextChanged);
			this.ebAssignedTo.TextChanged += new System.EventHandler(this.ebAssignedTo_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);



		}
		#endregion

		/// <summary>
		/// Empty handler of ebAssignedTo's TextChanged. ebSuffix_TextChanged is never attached.
		/// </summary>
		private void ebAssignedTo_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void ebSuffix_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Attached to ebReviewType.TextChanged. With an empty body, edits to that box cause no
		/// work in this class.
		/// </summary>
		private void ebReviewType_TextChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Attached to ebPriority.TextChanged. Its body is empty, so the event has no effect here.
		/// </summary>
		private void ebPriority_TextChanged(object sender, System.EventArgs e)
		{
		}


	}
}
