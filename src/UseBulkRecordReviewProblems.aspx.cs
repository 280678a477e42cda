/*
 * Declares the server controls of a page for recording review problems in bulk: a code violation
 * search area with a result grid, a group for the violated code's date, status and location, and
 * an HTML comments box. The class runs no logic of its own, since Page_Load has an empty body.
 */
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
	/// Page for recording review problems in bulk.
	/// </summary>
	public class UseBulkRecordReviewProblems : Welririx.UI.Web.Controls.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		/// <summary>
		/// Search criteria area: the effective-only check box and the code violation, group and
		/// description edit boxes declared after it.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupArea gbCodeViolationSearch;
		protected Welririx.UI.Web.Controls.CheckBox ckEffectiveOnly;
		protected Welririx.UI.Web.Controls.EditBox ebCodeViol;
		protected Welririx.UI.Web.Controls.EditBox ebCVGroup;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.GroupArea gbCodeViolationSearchGrid;
		/// <summary>
		/// Search result grid; the six GridColumn fields that follow, gcCodeViol through gcExpDate,
		/// are its columns.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gdSearch;
		protected Welririx.UI.Web.Controls.GridColumn gcCodeViol;
		protected Welririx.UI.Web.Controls.GridColumn gcCVGrp;
		protected Welririx.UI.Web.Controls.GridColumn gcDescription;
		protected Welririx.UI.Web.Controls.GridColumn gcCodeViolText;
		protected Welririx.UI.Web.Controls.GridColumn gcEffDate;
		protected Welririx.UI.Web.Controls.GridColumn gcExpDate;
		protected Welririx.UI.Web.Controls.GroupArea gbViolatedCode;
		protected Welririx.UI.Web.Controls.EditBox ebViolatedDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebViolatedStatus;
		protected Welririx.UI.Web.Controls.EditBox ebViolatedStatusDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebViolatedLocation;
		protected Welririx.UI.Web.Controls.GroupBox gbHtmlComments;
		protected Welririx.UI.Web.Controls.HTMLComments htmlCodeViolationComments;

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
