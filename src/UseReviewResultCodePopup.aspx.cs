/*
 * Code-behind for a review result code popup with code and description boxes, an effective-only
 * check box, a result grid and a navigation bar; it only sets the header title.
 */
namespace Welririx.CDR.Use
{
    using System;
    using Welririx.Core.Data;
    using Welririx.Search;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using Welririx.Core.Business;

    public class UseReviewResultCodePopup : Page
    {
        protected UI.Web.Controls.EditBox ebResultCode;
        protected UI.Web.Controls.EditBox ebCodeDesc;
        protected UI.Web.Controls.CheckBox ckEffectiveOnly;
        protected UI.Web.Controls.Grid gReviewResult;
        protected UI.Web.Controls.NavigationBar NBUseReviewResultCodePopup;

        private void Page_Load(object sender, EventArgs e)
        {
            HeaderTitle = "UseApplicationReviewApplet";
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        /// <summary>
        /// The header title is set here during init and again in Page_Load.
        /// </summary>
        private void InitializeComponent()
        {
            HeaderTitle = "UseApplicationReviewApplet";
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
