/*
 * Declares the controls of the popup page that UseResolveReviewProblemApplet opens at PagePath
 * plus "/UseResolveReviewProblems.aspx" in an 800 by 600 window; the page itself runs no code on
 * load.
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
	/// Page for resolving a review problem.
	/// </summary>
	public class UseResolveReviewProblems : Welririx.UI.Web.Controls.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected Welririx.UI.Web.Controls.GroupArea gbViolatedCode;
		/// <summary>
		/// These names match the five values the applet's OnClickSave returns: code, date,
		/// resolved-by ID, version and comments.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebResolveCode;
		protected Welririx.UI.Web.Controls.EditBox ebResolutionDateTime;
		protected Welririx.UI.Web.Controls.EditBox ebResolvedBy;
		protected Welririx.UI.Web.Controls.EditBox ebResolvedVersion;
		protected Welririx.UI.Web.Controls.GroupBox gbHtmlComments;
		protected Welririx.UI.Web.Controls.HTMLComments htmlReviewProblemsComments;

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
