using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.CDR.Use
{
	#region Interfaces

	/// <summary>
	/// A review of a use application.
	/// </summary>
	public interface IReview : IComponent
	{
		int ReviewKey { get; set; }
		int ReviewTypeNumber { get; set; }
		IUseApplication UseApplication { get; }
		IReviewType ReviewType { get; }
		IReviewResult ReviewResult { get; set; }
		Employee AssignedTo { get; set; }
		Employee ResultBy { get; set; }
		Employee ScheduledBy { get; set; }
		Department Department { get; set; }
		DateTime ScheduledDateTime { get; set; }
		DateTime DueDate { get; set; }
		DateTime IssuedDateTime { get; set; }
		DateTime ResultDateTime { get; set; }
		DateTime StartDateTime { get; set; }
		DateTime CompletedDateTime { get; set; }
		DateTime LastModifiedDateTime { get; set; }
		double ActualTime { get; set; }
		string Comments { get; set; }
		bool IsAssigned { get; set; }
		IReviewProblemCollection ReviewProblems { get; }
		IReviewDetailCollection ReviewDetails { get; }
		ReviewAttachmentCollection ReviewAttachments { get; }
		ReviewLogCollection Log { get; }
		int GetOpenProblemCount();
		Result RecordReviewResult();
		Result RecordReviewResult(IReview reReview, IReviewProblem problem);
	}

	/// <summary>
	/// Reviews.
	/// </summary>
	public interface IReviewCollection : IComponentCollection
	{
		Result FindByKey<TI>(object key, ref TI found) where TI : class;
	}

	#endregion

	/// <summary>
	/// A review (table USEREVIEW). Its RESULT column holds the result code; a blank code or employee
	/// is stored as a single space.
	/// </summary>
	public class Review : BusinessComponent, IReview
	{
		static Review()
		{
			new EntityMap(typeof(Review), "Review", "USEREVIEW")
				.Key<int>("ReviewKey", "APUSEREVIEWKEY").Ref<UseApplication>("UseApplication", "APUSEKEY")
				.Ref<ReviewType>("ReviewType", "REVIEWTYPEKEY").Field<int>("ReviewTypeNumber", "REVIEWTYPENO")
				.Ref<ReviewResult>("ReviewResult", "RESULT").Ref<Employee>("AssignedTo", "ASSIGNEDTO")
				.Ref<Employee>("ResultBy", "RESULTBY").Ref<Employee>("ScheduledBy", "SCHEDULEDBY").Ref<Department>("Department", "DEPTCODE")
				.Field<DateTime>("ScheduledDateTime", "SCHEDULEDDTTM").Field<DateTime>("DueDate", "DUEDATE")
				.Field<DateTime>("IssuedDateTime", "ISSDTTM").Field<DateTime>("ResultDateTime", "RESULTDTTM")
				.Field<DateTime>("StartDateTime", "STARTDTTM").Field<DateTime>("CompletedDateTime", "COMPLETEDDTTM")
				.Field<DateTime>("LastModifiedDateTime", "LASTMODDTTM").Field<double>("ActualTime", "ACTUALTIME")
				.Field<string>("Comments", "COMMENTS").Field<bool>("IsAssigned", "ISASSIGNED")
				.Children<ReviewProblemCollection>("ReviewProblems", "APUSEREVIEWKEY").Children<ReviewDetailCollection>("ReviewDetails", "APUSEREVIEWKEY")
				.Children<ReviewAttachmentCollection>("ReviewAttachments", "APUSEREVIEWKEY").Children<ReviewLogCollection>("Log", "APUSEREVIEWKEY");
		}

		#region Properties
		public int ReviewKey { get { return Get<int>("ReviewKey"); } set { Set("ReviewKey", value); } }
		public int ReviewTypeNumber { get { return Get<int>("ReviewTypeNumber"); } set { Set("ReviewTypeNumber", value); } }
		public IUseApplication UseApplication { get { return Ref<UseApplication>("UseApplication"); } set { SetRef("UseApplication", value); } }
		public IReviewType ReviewType { get { return Ref<ReviewType>("ReviewType"); } set { SetRef("ReviewType", value); } }
		public IReviewResult ReviewResult { get { return Ref<ReviewResult>("ReviewResult"); } set { SetRef("ReviewResult", value); } }
		public Employee AssignedTo { get { return Ref<Employee>("AssignedTo"); } set { SetRef("AssignedTo", value); } }
		public Employee ResultBy { get { return Ref<Employee>("ResultBy"); } set { SetRef("ResultBy", value); } }
		public Employee ScheduledBy { get { return Ref<Employee>("ScheduledBy"); } set { SetRef("ScheduledBy", value); } }
		public Department Department { get { return Ref<Department>("Department"); } set { SetRef("Department", value); } }

		/// <summary>
		/// The date the review is scheduled; a review not yet scheduled is scheduled for today.
		/// </summary>
		public DateTime ScheduledDateTime
		{
			get
			{
				if (Get<DateTime>("ScheduledDateTime") == DateTime.MinValue)
				{
					Set("ScheduledDateTime", DateTime.Today);
				}
				return Get<DateTime>("ScheduledDateTime");
			}
			set { Set("ScheduledDateTime", value); }
		}

		public DateTime DueDate { get { return Get<DateTime>("DueDate"); } set { Set("DueDate", value); } }
		public DateTime IssuedDateTime { get { return Get<DateTime>("IssuedDateTime"); } set { Set("IssuedDateTime", value); } }
		public DateTime ResultDateTime { get { return Get<DateTime>("ResultDateTime"); } set { Set("ResultDateTime", value); } }
		public DateTime StartDateTime { get { return Get<DateTime>("StartDateTime"); } set { Set("StartDateTime", value); } }
		public DateTime CompletedDateTime { get { return Get<DateTime>("CompletedDateTime"); } set { Set("CompletedDateTime", value); } }
		public DateTime LastModifiedDateTime { get { return Get<DateTime>("LastModifiedDateTime"); } set { Set("LastModifiedDateTime", value); } }
		public double ActualTime { get { return Get<double>("ActualTime"); } set { Set("ActualTime", value); } }
		public string Comments { get { return Get<string>("Comments"); } set { Set("Comments", value); } }
		public bool IsAssigned { get { return Get<bool>("IsAssigned"); } set { Set("IsAssigned", value); } }
		public IReviewProblemCollection ReviewProblems { get { return Children<ReviewProblemCollection>("ReviewProblems"); } }
		public IReviewDetailCollection ReviewDetails { get { return Children<ReviewDetailCollection>("ReviewDetails"); } }
		public ReviewAttachmentCollection ReviewAttachments { get { return Children<ReviewAttachmentCollection>("ReviewAttachments"); } }
		public ReviewLogCollection Log { get { return Children<ReviewLogCollection>("Log"); } }
		#endregion

		#region Methods

		/// <summary>
		/// Stores the review with its last modification time.
		/// </summary>
		public override Result Update()
		{
			LastModifiedDateTime = DateTime.Now;
			return base.Update();
		}

		/// <summary>
		/// The number of the review's problems that have no resolution.
		/// </summary>
		public int GetOpenProblemCount()
		{
			int count = 0;
			ReviewProblems.Load();
			foreach (IReviewProblem problem in ReviewProblems)
			{
				if (problem.Resolution.Code.Trim().Length == 0)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Stores the result fields of the review; a result without a date is dated now.
		/// </summary>
		public Result RecordReviewResult()
		{
			if (ResultDateTime == DateTime.MinValue)
			{
				ResultDateTime = DateTime.Now;
			}
			if (CompletedDateTime == DateTime.MinValue)
			{
				CompletedDateTime = DateTime.Now;
			}
			return Update();
		}

		/// <summary>
		/// Stores the result. When the result's action is ReReview, adds the follow-up review of the
		/// same type and application with the re-review's assignee and due date. When the problem
		/// carries a resolution code, resolves the review's open problems with it and its date.
		/// </summary>
		/// <param name="reReview">The follow-up review's assignee and due date, or null.</param>
		/// <param name="problem">The resolution for the open problems, or null.</param>
		public Result RecordReviewResult(IReview reReview, IReviewProblem problem)
		{
			Result result = RecordReviewResult();
			if (result.HasFailed)
			{
				return result;
			}

			if (reReview != null && ReviewResult.ResultAction == UseReviewResultAction.ReReview)
			{
				Review follow = new Review();
				follow.User = User;
				follow.ReviewType = ReviewType;
				follow.AssignedTo = reReview.AssignedTo;
				follow.DueDate = reReview.DueDate;
				follow.Department = Department;
				follow.ScheduledBy = ResultBy;
				result += UseApplication.AddReview(follow);
			}

			if (problem != null && problem.Resolution.Code.Trim().Length > 0)
			{
				DateTime resolved = problem.ResolutionDate == DateTime.MinValue ? DateTime.Now : problem.ResolutionDate;
				ReviewProblems.Load();
				foreach (IReviewProblem open in ReviewProblems)
				{
					if (open.Resolution.Code.Trim().Length == 0)
					{
						open.Resolution.Code = problem.Resolution.Code;
						open.ResolutionDate = resolved;
						open.ResolvedBy.EmployeeID = problem.ResolvedBy.EmployeeID.Trim().Length > 0 ? problem.ResolvedBy.EmployeeID : ResultBy.EmployeeID;
						result += open.Update();
					}
				}
			}
			return result;
		}

		#endregion
	}

	/// <summary>
	/// Reviews.
	/// </summary>
	public class ReviewCollection : ComponentCollection<Review>, IReviewCollection
	{
	}

	/// <summary>
	/// A department (table DEPARTMENT), keyed by its code.
	/// </summary>
	public class Department : CodeComponent
	{
		static Department()
		{
			new EntityMap(typeof(Department), "Department", "DEPARTMENT").Key<string>("Code", "DEPTCODE").Field<string>("Description", "DESCRIPTION");
		}
	}

	/// <summary>
	/// A file attached to a review (table USEREVIEWATTACH).
	/// </summary>
	public class ReviewAttachment : BusinessComponent
	{
		static ReviewAttachment()
		{
			new EntityMap(typeof(ReviewAttachment), "ReviewAttachment", "USEREVIEWATTACH")
				.Key<int>("AttachmentKey", "ATTACHKEY").Field<int>("Review", "APUSEREVIEWKEY").Field<string>("FileName", "FILENAME");
		}

		public int AttachmentKey { get { return Get<int>("AttachmentKey"); } set { Set("AttachmentKey", value); } }
		public string FileName { get { return Get<string>("FileName"); } set { Set("FileName", value); } }
	}

	/// <summary>
	/// The files attached to a review.
	/// </summary>
	public class ReviewAttachmentCollection : ComponentCollection<ReviewAttachment>
	{
	}

	/// <summary>
	/// An entry of a review's log (table USEREVIEWLOG).
	/// </summary>
	public class ReviewLog : BusinessComponent
	{
		static ReviewLog()
		{
			new EntityMap(typeof(ReviewLog), "ReviewLog", "USEREVIEWLOG")
				.Key<int>("LogKey", "LOGKEY").Field<int>("Review", "APUSEREVIEWKEY").Field<DateTime>("LogDateTime", "LOGDTTM")
				.Field<string>("Description", "DESCRIPTION").Ref<Employee>("ChangedBy", "CHANGEDBY");
		}

		public int LogKey { get { return Get<int>("LogKey"); } set { Set("LogKey", value); } }
		public DateTime LogDateTime { get { return Get<DateTime>("LogDateTime"); } set { Set("LogDateTime", value); } }
		public string Description { get { return Get<string>("Description"); } set { Set("Description", value); } }
		public Employee ChangedBy { get { return Ref<Employee>("ChangedBy"); } set { SetRef("ChangedBy", value); } }
	}

	/// <summary>
	/// The log of a review.
	/// </summary>
	public class ReviewLogCollection : ComponentCollection<ReviewLog>
	{
	}
}
