using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.CDR.Use
{
	#region Interfaces

	/// <summary>
	/// A problem found by a review: the violated code, when and by whom it was recorded, and its
	/// resolution.
	/// </summary>
	public interface IReviewProblem : IComponent
	{
		int ReviewProblemKey { get; set; }
		IReview Review { get; }
		CodeViolationType Problem { get; }
		DateTime RecordedDateTime { get; set; }
		Employee RecordedBy { get; }
		string RecordedVersion { get; set; }
		ProblemResolution Resolution { get; }
		DateTime ResolutionDate { get; set; }
		Employee ResolvedBy { get; }
		string ResolutionVersion { get; set; }
		string Comments { get; set; }
	}

	/// <summary>
	/// The problems of a review.
	/// </summary>
	public interface IReviewProblemCollection : IComponentCollection
	{
		/// <summary>The key of the review whose problems Load reads.</summary>
		int Review { get; set; }
		Result ManageBulkUpdateReviewProblems();
	}

	#endregion

	/// <summary>
	/// A problem of a review (table USEREVIEWPROBLEM).
	/// </summary>
	public class ReviewProblem : BusinessComponent, IReviewProblem
	{
		static ReviewProblem()
		{
			new EntityMap(typeof(ReviewProblem), "ReviewProblem", "USEREVIEWPROBLEM")
				.Key<int>("ReviewProblemKey", "PROBLEMKEY").Ref<Review>("Review", "APUSEREVIEWKEY").Ref<CodeViolationType>("Problem", "PROBLEMCODE")
				.Field<DateTime>("RecordedDateTime", "RECORDEDDTTM").Ref<Employee>("RecordedBy", "RECORDEDBY").Field<string>("RecordedVersion", "RECORDEDVERSION")
				.Ref<ProblemResolution>("Resolution", "RESOLUTIONCODE").Field<DateTime>("ResolutionDate", "RESOLUTIONDTTM")
				.Ref<Employee>("ResolvedBy", "RESOLVEDBY").Field<string>("ResolutionVersion", "RESOLUTIONVERSION").Field<string>("Comments", "COMMENTS");
		}

		public int ReviewProblemKey { get { return Get<int>("ReviewProblemKey"); } set { Set("ReviewProblemKey", value); } }
		public IReview Review { get { return Ref<Review>("Review"); } }
		public CodeViolationType Problem { get { return Ref<CodeViolationType>("Problem"); } }
		public DateTime RecordedDateTime { get { return Get<DateTime>("RecordedDateTime"); } set { Set("RecordedDateTime", value); } }
		public Employee RecordedBy { get { return Ref<Employee>("RecordedBy"); } }
		public string RecordedVersion { get { return Get<string>("RecordedVersion"); } set { Set("RecordedVersion", value); } }
		public ProblemResolution Resolution { get { return Ref<ProblemResolution>("Resolution"); } }
		public DateTime ResolutionDate { get { return Get<DateTime>("ResolutionDate"); } set { Set("ResolutionDate", value); } }
		public Employee ResolvedBy { get { return Ref<Employee>("ResolvedBy"); } }
		public string ResolutionVersion { get { return Get<string>("ResolutionVersion"); } set { Set("ResolutionVersion", value); } }
		public string Comments { get { return Get<string>("Comments"); } set { Set("Comments", value); } }
	}

	/// <summary>
	/// Problems of reviews.
	/// </summary>
	public class ReviewProblemCollection : ComponentCollection<ReviewProblem>, IReviewProblemCollection
	{
		/// <summary>The key of the review whose problems Load reads.</summary>
		public int Review
		{
			get { return ParentKey; }
			set { ParentKey = value; ParentColumn = "APUSEREVIEWKEY"; }
		}

		/// <summary>
		/// Stores every problem of the collection in one transaction: all or none.
		/// </summary>
		public Result ManageBulkUpdateReviewProblems()
		{
			Result result = Result.Success;
			Db.Begin();
			try
			{
				foreach (IReviewProblem problem in this)
				{
					result += problem.Update();
					if (result.HasFailed)
					{
						break;
					}
				}
			}
			finally
			{
				Db.End(result.IsSuccess);
			}
			return result;
		}
	}

	/// <summary>
	/// A code that resolves problems (table PROBLEMRESOLUTION), keyed by its code.
	/// </summary>
	public class ProblemResolution : CodeComponent
	{
		static ProblemResolution()
		{
			new EntityMap(typeof(ProblemResolution), "ProblemResolution", "PROBLEMRESOLUTION").Key<string>("Code", "CODE").Field<string>("Description", "DESCRIPTION");
		}
	}

	/// <summary>
	/// A code violation type of a review type (table CODEVIOLATIONTYPE), keyed by its code.
	/// </summary>
	public class CodeViolationType : CodeComponent
	{
		static CodeViolationType()
		{
			new EntityMap(typeof(CodeViolationType), "CodeViolationType", "CODEVIOLATIONTYPE")
				.Key<string>("Code", "CODE").Field<string>("Description", "DESCRIPTION").Ref<ReviewType>("ReviewType", "REVIEWTYPEKEY");
		}

		public IReviewType ReviewType { get { return Ref<ReviewType>("ReviewType"); } }
	}

	/// <summary>
	/// Code violation types.
	/// </summary>
	public class CodeViolationTypeCollection : ComponentCollection<CodeViolationType>
	{
	}
}
