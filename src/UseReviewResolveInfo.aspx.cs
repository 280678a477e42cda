/*
 * Code-behind for the resolution information page: it declares the navigation bar, text template
 * and two edit boxes bound from markup. It sets the header title to "Resolution Information"
 * during OnInit and again in Page_Load.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Summary description for UseReviewResolveInfo.
	/// </summary>
	public class UseReviewResolveInfo : Welririx.UI.Web.Controls.Page
	{
        protected Welririx.UI.Web.Controls.NavigationBar NBUseResolveInfo;
        protected Welririx.UI.Web.Controls.TextTemplate ttResolveInfo;
        protected Welririx.UI.Web.Controls.EditBox EBResolution;
        protected Welririx.UI.Web.Controls.EditBox EBResolveDateTime;

		private void Page_Load(object sender, System.EventArgs e)
        {
            HeaderTitle = "Resolution Information";
		}

		protected override void OnInit(EventArgs e)
		{
		    // The title is assigned in InitializeComponent before base.OnInit runs, then assigned
		    // once more when Load fires.
		    InitializeComponent();
		    base.OnInit(e);
		}

        private void InitializeComponent()
        {
            HeaderTitle = "Resolution Information";
            this.Load += new System.EventHandler(this.Page_Load);
        }

	}
}
