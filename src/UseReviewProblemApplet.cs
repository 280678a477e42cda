using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Adds a problem to a review or changes one; closes with true when saved.
	/// </summary>
	public class UseReviewProblemApplet : ChildVisualApplet
	{
		#region Constants
		private const string m_PROBLEM = "ReviewProblem";
		private const string m_ADD = "Add";
		#endregion

		public UseReviewProblemApplet()
		{
		}

		/// <summary>
		/// Opens the problem page: for "Add" a new problem of the review, else the problem whose key
		/// is the first value.
		/// </summary>
		public Result InitView(object problemKey, int reviewKey, string mode)
		{
			Result result = Result.Success;
			ReviewProblem problem = NewComponent<ReviewProblem>();
			if (mode == m_ADD)
			{
				problem.Review.ReviewKey = reviewKey;
				problem.RecordedDateTime = ServerApplication.GetDateNow();
				problem.RecordedBy.EmployeeID = CurrentUser.Employee.EmployeeID;
			}
			else
			{
				problem.ReviewProblemKey = Converter.CastToInt(problemKey);
				result = problem.LoadByKey();
			}
			SaveStateValue("Mode", mode);
			CompList.Add(problem, m_PROBLEM);
			return result + OpenModalWindow(PagePath + "/Welririx/CDR/CDR_Problem_Review.aspx", 700, 500, "Review Problem");
		}

		/// <summary>
		/// Adds or updates the problem and closes with true.
		/// </summary>
		public Result OnSaveProblem()
		{
			if (!ValidatePageControls())
			{
				return Result.Success;
			}
			IReviewProblem problem = (IReviewProblem)CompList.GetByID(m_PROBLEM);
			Result result = (string)GetStateValue("Mode") == m_ADD ? problem.Add() : problem.Update();
			if (result.HasFailed)
			{
				return OpenMessageBox(result.Description, CmdShowMessageBox.MessageBoxType.Error);
			}
			return CloseView(true);
		}

		public Result OnCancel()
		{
			return CloseView(false);
		}

		/// <summary>
		/// Looks the problem code up among the code violation types of the review's type.
		/// </summary>
		public Result OnProblemCodePopup()
		{
			IReviewProblem problem = (IReviewProblem)CompList.GetByID(m_PROBLEM);
			return CallChildApplet("Welririx.CDR.Use.UseCodeViolationTypePopupApplet", new EventDelegate(SystemPopupClosed),
				true, m_PROBLEM, problem.Review.ReviewType.ReviewTypeKey);
		}

	}

	/// <summary>
	/// Lists the code violation types of a review type; hands back the grid state, keyed by code.
	/// </summary>
	public class UseCodeViolationTypePopupApplet : UsePopupApplet
	{
		public Result InitView(bool modal, string componentId, int reviewTypeKey)
		{
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("CDR.Use", "CodeViolationType.ReviewType", ComparisonOperator.Equal, reviewTypeKey));
			return OpenList(NewComponent<CodeViolationTypeCollection>(), ops, "/UseCodeViolationTypePopup.aspx", "Code Violation Types");
		}
	}
}
