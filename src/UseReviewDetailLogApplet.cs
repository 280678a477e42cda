/*
 * Loads one review detail and its log entries by the key it is given. Both are registered under
 * fixed names in CompList, and the UseReviewDetailLog.aspx popup opens at 673 by 536 to show them.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Resources;
using System.Data.SqlClient;
using Welririx.Core.Business;
using Welririx.Core.Data.Paging;
using Welririx.Core.Validation;
using Welririx.CDR.Use;
using Welririx.Core.Search.Clauses;
using Welririx.DataAccess.Expressions;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Summary description for UseReviewDetailLogApplet.
	/// </summary>
	public class UseReviewDetailLogApplet : ChildVisualApplet
	{
		private const string m_REVIEWDETAIL = "ReviewDetail";
		private const string m_REVIEWDETAILLOG = "ReviewDetailLog";
		private const string ReviewDetailLogCollectionMoniker = "Welririx.CDR.Use.ReviewDetailLogCollection";
		private const string ReviewDetailMoniker = "Welririx.CDR.Use.ReviewDetail";
		#region Initializing

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try
			{
				result = base.SetDefaultValues();
			}
			catch(Exception excp)
			{
				OpenErrorBox(excp);
			}

			return result;
		}

		public override Result InitView(object oKey)
		{
			Result result = Result.Success;

			try
			{
				// A null key throws here and goes to the error box. An empty key registers both
				// components unloaded and still opens the window.
				string strReviewDetailKey = oKey.ToString();
                IReviewDetail userReviewDetail = (IReviewDetail)NewComponent(ReviewDetailMoniker);
				IReviewDetailLogCollection reviewDetailLogDetail = (IReviewDetailLogCollection)NewComponent(ReviewDetailLogCollectionMoniker);
				if (userReviewDetail != null && reviewDetailLogDetail != null)
				{
					CompList.Add(userReviewDetail, m_REVIEWDETAIL);
					CompList.Add(reviewDetailLogDetail, m_REVIEWDETAILLOG);
					if (strReviewDetailKey.Length > 0)
					{	
						// A non-numeric key makes int.Parse throw, so the window does not open.
						userReviewDetail.ReviewDetailKey=int.Parse(strReviewDetailKey);
						reviewDetailLogDetail.ReviewDetail=int.Parse(strReviewDetailKey);
						result=userReviewDetail.LoadByKey();
						// The log collection loads only after the detail itself has loaded.
						if (result.IsSuccess)
							result=reviewDetailLogDetail.Load();
					}
					// Opens even when a load failed; that failure is what gets returned.
					OpenWindow(PagePath + "/UseReviewDetailLog.aspx",673,536);
				}
										
			}
			catch(Exception excp)
			{		
				OpenErrorBox(excp);
			}

			return result;
		}
		
		#endregion
	}
}
