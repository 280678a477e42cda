/*
 * Checks the review business rules directly against a database of their own, without going through
 * any page. SeededDatabase builds that database before the first test of the class and deletes its
 * file after the last one, so every test here reads and changes the same data. For that reason
 * each test works on its own seeded keys: applications 2 and 3, reviews 2 and 4, problems 5 and 6.
 */
using System;
using System.IO;
using Welririx.Core;
using Welririx.Core.Data;
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	/// <summary>A database of its own made from the schema and seed, for the business rules.</summary>
	public sealed class SeededDatabase : IDisposable
	{
		public SeededDatabase()
		{
			Db.DataFolder = Path.Combine(Server.RepoRoot, "src", "App_Data");
			// A new GUID in the file name gives each fixture instance a path no earlier run has
			// used, and Dispose deletes that same path.
			Db.FilePath = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N") + ".db");
			Db.EnsureCreated();
		}

		public void Dispose() { File.Delete(Db.FilePath); }
	}

	/// <summary>
	/// xUnit creates one SeededDatabase for this class and shares it across all its tests, so
	/// writes made by one test are still there for the tests that run after it.
	/// </summary>
	public class BusinessRuleTests : IClassFixture<SeededDatabase>
	{
		/// <summary>
		/// A fresh object is built on each call, so the assertions read the stored row and not an
		/// instance the test has already changed.
		/// </summary>
		private static Review LoadReview(int key)
		{
			Review review = new Review();
			review.ReviewKey = key;
			review.LoadByKey();
			return review;
		}

		private static UseApplication Application(int key)
		{
			UseApplication app = new UseApplication();
			app.UseApplicationKey = key;
			app.LoadByKey();
			return app;
		}

		[Fact]
		public void AddReviewNumbersTheReviewOfItsTypeAndRefusesAnotherApplicationTypesType()
		{
			Review review = new Review();
			review.ReviewType.Code = "ZON";
			review.AssignedTo.EmployeeID = "JSMITH";
			Result added = Application(2).AddReview(review);
			Assert.True(added.IsSuccess);
			Review stored = LoadReview(review.ReviewKey);
			Assert.Equal(2, stored.UseApplication.UseApplicationKey);
			// Only a lower bound is checked, so the test does not depend on how many reviews of
			// this type the seed already holds.
			Assert.True(stored.ReviewTypeNumber > 2);
			Assert.True(stored.IsAssigned);
			Assert.NotEqual(DateTime.MinValue, stored.IssuedDateTime);

			Review fire = new Review();
			fire.ReviewType.Code = "FIR";
			// On the same application a FIR review must be refused. The exact result code is
			// compared, not just a failure flag.
			Assert.Equal(4238004, Application(2).AddReview(fire).Code);
		}

		[Fact]
		public void ReReviewResultAddsTheFollowUp()
		{
			Review review = LoadReview(4);
			review.ReviewResult.Code = "RERV";
			// The follow-up gets an assignee and a due date but no type. The query below still
			// expects BLG, so the type must come from RecordReviewResult.
			Review reReview = new Review();
			reReview.AssignedTo.EmployeeID = "TBROWN";
			reReview.DueDate = new DateTime(2028, 1, 2);
			Assert.True(review.RecordReviewResult(reReview, new ReviewProblem()).IsSuccess);
			ReviewCollection reviews = new ReviewCollection();
			DBOperativeCollection ops = new DBOperativeCollection();
			// Both conditions must hold, so a count of one shows that exactly one follow-up was
			// stored with this due date and type.
			ops.Add(new IDOperativeByCommonID("CDR.Use", "Review.DueDate", ComparisonOperator.Equal, new DateTime(2028, 1, 2)));
			ops.Add(new IDOperativeByCommonID("CDR.Use", "Review.ReviewType.Code", ComparisonOperator.Equal, "BLG"));
			reviews.Load(ops);
			Assert.Equal(1, reviews.Count);
			Assert.Equal("TBROWN", reviews[0].AssignedTo.EmployeeID);
		}

		[Fact]
		public void ResolutionResolvesTheOpenProblemsOnly()
		{
			Review review = LoadReview(2);
			// This precondition makes the final count of zero prove that the resolution closed
			// both open problems.
			Assert.Equal(2, review.GetOpenProblemCount());
			ReviewProblem resolution = new ReviewProblem();
			resolution.Resolution.Code = "WAIVED";
			resolution.ResolutionDate = new DateTime(2027, 4, 4);
			review.ReviewResult.Code = "RSLM";
			Assert.True(review.RecordReviewResult(null, resolution).IsSuccess);
			Assert.Equal(0, LoadReview(2).GetOpenProblemCount());
			// Problem 4 was already resolved, so it must still read FIXED and not be changed to
			// WAIVED.
			ReviewProblem resolvedBefore = new ReviewProblem();
			resolvedBefore.ReviewProblemKey = 4;
			Assert.Equal("FIXED", resolvedBefore.Resolution.Code);
		}

		[Fact]
		public void NextStateMovesTheApplicationAndItsStatus()
		{
			Assert.True(Application(3).ProcessNextState().IsSuccess);
			UseApplication moved = Application(3);
			Assert.Equal(4, moved.ProcessState.ProcessStateKey);
			Assert.Equal("APPROVED", moved.UseApplicationStatus.Code);
			// Application 3 has no state after 4, so a second call finds no data instead of
			// succeeding.
			Assert.True(moved.ProcessNextState().IsNoDataFound);
		}

		[Theory]
		[InlineData(2, "APPR", true)]
		[InlineData(2, "WDRN", false)]
		[InlineData(2, "OLD", false)]
		[InlineData(3, "WDRN", true)]
		[InlineData(5, "WDRN", true)]
		[InlineData(3, "NONE", false)]
		public void FilterCodeValidity(int reviewType, string code, bool valid)
		{
			Assert.Equal(valid, CDRUtils.ValidateFilterCode(CDRProductFamily.Use, CDRFilterCodeGroupType.ReviewResult, reviewType, code, null));
		}

		[Fact]
		public void BulkUpdateStoresEveryProblem()
		{
			ReviewProblemCollection problems = new ReviewProblemCollection();
			foreach (int key in new[] { 5, 6 })
			{
				ReviewProblem problem = new ReviewProblem();
				problem.ReviewProblemKey = key;
				// Only the key and the new version are set on each problem, so the load by "v9"
				// below counts exactly the rows the bulk call wrote.
				problem.ResolutionVersion = "v9";
				problems.Add(problem);
			}
			Assert.True(problems.ManageBulkUpdateReviewProblems().IsSuccess);
			ReviewProblemCollection stored = new ReviewProblemCollection();
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("CDR.Use", "ReviewProblem.ResolutionVersion", ComparisonOperator.Equal, "v9"));
			stored.Load(ops);
			Assert.Equal(2, stored.Count);
		}

		[Fact]
		public void JoinPathsAndFreeFormConditionsNarrowALoad()
		{
			ReviewCollection reviews = new ReviewCollection();
			DBOperativeCollection ops = new DBOperativeCollection();
			// The lambda condition reaches across to the review's application, and the free-form
			// text is added as a raw condition. Together they leave review 6 as the only match.
			ops.Add<IReview>(x => x.UseApplication.ExpireDateTime < new DateTime(2021, 1, 1));
			ops.Add(new IDOpFreeForm(" USEREVIEW.RESULT = ' '"));
			reviews.Load(ops);
			Assert.Equal(1, reviews.Count);
			Assert.Equal(6, reviews[0].ReviewKey);
		}
	}
}
