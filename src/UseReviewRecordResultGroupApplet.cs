using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Records one result (code, by, date) on several reviews; closes with true when saved.
	/// </summary>
	public class UseReviewRecordResultGroupApplet : ChildVisualApplet
	{
		#region Constants
		/// <summary>Comp list key of the review that holds the result entered.</summary>
		private const string m_Review = "Review";
		/// <summary>Comp list key of the reviews that get the result.</summary>
		private const string m_Reviews = "Reviews";
		#endregion

		public UseReviewRecordResultGroupApplet()
		{
		}

		/// <summary>
		/// Opens the page for the reviews with the keys.
		/// </summary>
		public Result InitView(int[] reviewKeys)
		{
			List<object> keys = new List<object>();
			foreach (int key in reviewKeys)
			{
				keys.Add(key);
			}
			ReviewCollection reviews = NewComponent<ReviewCollection>();
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("CDR.Use", "Review.ReviewKey", ComparisonOperator.In, keys));
			Result result = reviews.Load(ops);
			CompList.Add(NewComponent<Review>(), m_Review);
			CompList.Add(reviews, m_Reviews);
			return result + OpenWindow(PagePath + "/UseReviewRecordResultGroup.aspx", 800, 500);
		}

		/// <summary>
		/// Looks the result code up among the codes valid for the reviews.
		/// </summary>
		public Result OnResultCodePopup()
		{
			IReview entered = (IReview)CompList.GetByID(m_Review);
			IReviewResult result = NewComponent<IReviewResult>();
			result.Code = entered.ReviewResult.Code;
			return CallChildApplet("Welririx.CDR.Use.UseReviewResultCodePopupApplet", new EventDelegate(SystemPopupClosed),
				result, (IReviewCollection)CompList.GetByID(m_Reviews));
		}

		/// <summary>
		/// Records the result on every review, when the code is valid for each review's type, and
		/// closes with true.
		/// </summary>
		public Result OnSaveGroupResult()
		{
			if (!ValidatePageControls())
			{
				return Result.Success;
			}
			IReview entered = (IReview)CompList.GetByID(m_Review);
			IReviewCollection reviews = (IReviewCollection)CompList.GetByID(m_Reviews);
			string code = entered.ReviewResult.Code.Trim();
			foreach (IReview review in reviews)
			{
				if (!CDRUtils.ValidateFilterCode(CDRProductFamily.Use, CDRFilterCodeGroupType.UseReviewResult, review.ReviewType.ReviewTypeKey, code, CurrentUser))
				{
					return SetValidationMessage("ebGroupResult", LoadLocalString("InvalidResult"));
				}
			}
			string resultBy = entered.ResultBy.EmployeeID.Trim().Length > 0 ? entered.ResultBy.EmployeeID : CurrentUser.Employee.EmployeeID;
			Result result = Result.Success;
			Db.Begin();
			foreach (IReview review in reviews)
			{
				review.ReviewResult.Code = code;
				review.ResultBy.EmployeeID = resultBy;
				review.ResultDateTime = entered.ResultDateTime;
				result += review.RecordReviewResult();
			}
			Db.End(result.IsSuccess);
			return result.IsSuccess ? CloseView(true) : OpenMessageBox(result.Description, CmdShowMessageBox.MessageBoxType.Error);
		}

		public Result OnCancel()
		{
			return CloseView(false);
		}
	}
}

namespace Welririx.CDR
{
	using Welririx.CDR.Use;

	/// <summary>
	/// Lists the application groups of a product family whose name contains the typed text; hands
	/// back the grid state of the chosen row.
	/// </summary>
	public class ApplicationGroupPopupApplet : UsePopupApplet
	{
		public Result InitView(bool modal, CDRProductFamily family, string name)
		{
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("CDR.Use", "ApplicationGroup.ProductFamily", ComparisonOperator.Equal, family));
			ops.Add(new IDOperativeByCommonID("CDR.Use", "ApplicationGroup.ApplicationGroupName", ComparisonOperator.Contains, (name ?? "").Trim()));
			return OpenList(NewComponent<ApplicationGroupCollection>(), ops, "/ApplicationGroupPopup.aspx", "Application Groups");
		}
	}
}
