/*
 * Drives the record-result applet. Save posts a result code and a fixed date through
 * btnAssignReview. Stored joins RESULT, RESULTBY and RESULTDTTM with '|', so one string comparison
 * checks all three. Some codes open a follow-up page, either the re-review or the resolve info
 * page, and that page must be completed before the stored rows are checked.
 */
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	[Collection("server")]
	public class RecordResultTests
	{
		private readonly Server m_Server;
		public RecordResultTests(Server server) { m_Server = server; }

		private Page Open(string key, string user = "JSMITH")
		{
			return new Browser(m_Server).Start("UseReviewRecordResultApplet", key, user);
		}

		private static Page Save(Page page, string code)
		{
			// page.Name turns a control ID into its posted field name. The date is always the
			// same, so Stored can expect it with midnight appended.
			return page.Post("btnAssignReview", "", Form.Values(page.Name("ebReviewResult"), code, page.Name("ebResultDate"), "2027-03-01"));
		}

		private string Stored(string review)
		{
			return m_Server.Scalar("SELECT RESULT || '|' || RESULTBY || '|' || RESULTDTTM FROM USEREVIEW WHERE APUSEREVIEWKEY = " + review);
		}

		[Fact]
		public void ValidResultIsStoredWithTheUserAndDate()
		{
			Page page = Save(Open("4"), "APPR");
			Assert.Contains("The review result was recorded.", page.Messages());
			Assert.Equal("APPR|JSMITH|2027-03-01 00:00:00", Stored("4"));
		}

		[Fact]
		public void CodeNotValidForTheReviewTypeIsRefused()
		{
			Page page = Save(Open("2"), "DENY");
			Assert.Contains("Invalid Review Result", page.Messages());
			// The refused save leaves RESULT at the single space the seeded review 2 holds.
			Assert.Equal(" ", m_Server.Scalar("SELECT RESULT FROM USEREVIEW WHERE APUSEREVIEWKEY = 2"));
		}

		[Fact]
		public void ReReviewAddsTheFollowUpReview()
		{
			// RERV redirects to UseReReview.aspx instead of saving in place and returning a
			// message.
			Page reReview = Save(Open("7"), "RERV");
			Assert.Contains("UseReReview.aspx", reReview.Url.AbsolutePath);
			reReview.Post("btOk", "", Form.Values("ebReReviewAssignedTo", "MJONES", "ebReReviewDueDate", "2027-09-09"));
			Assert.StartsWith("RERV|", Stored("7"));
			// The follow-up review is found by its assignee, due date and review type 3, since its
			// key is only given on insert.
			Assert.Equal("1", m_Server.Scalar("SELECT COUNT(*) FROM USEREVIEW WHERE ASSIGNEDTO = 'MJONES' AND DUEDATE = '2027-09-09 00:00:00' AND REVIEWTYPEKEY = 3"));
		}

		[Fact]
		public void ResolveWithAutoResolveCodeResolvesOpenProblems()
		{
			// RSLV resolves open problem 5 with FIXED directly, while RSLM below first asks for
			// the resolution.
			Save(Open("3"), "RSLV");
			Assert.Equal("FIXED", m_Server.Scalar("SELECT RESOLUTIONCODE FROM USEREVIEWPROBLEM WHERE PROBLEMKEY = 5"));
		}

		[Fact]
		public void ResolveWithoutCodeAsksForTheResolution()
		{
			Page info = Save(Open("6"), "RSLM");
			Assert.Contains("UseReviewResolveInfo.aspx", info.Url.AbsolutePath);
			info.Post("btOk", "", Form.Values("EBResolution", "WAIVED", "EBResolveDateTime", "2027-03-02"));
			Assert.Equal("WAIVED|2027-03-02 00:00:00", m_Server.Scalar("SELECT RESOLUTIONCODE || '|' || RESOLUTIONDTTM FROM USEREVIEWPROBLEM WHERE PROBLEMKEY = 6"));
			Assert.StartsWith("RSLM|", Stored("6"));
		}

		[Fact]
		public void SecondUserCannotSave()
		{
			Page page = Open("2", "MJONES");
			// The regex isolates the btnAssignReview input tag so "disabled" is matched only
			// inside it. Repeating the check for the default user shows the difference comes from
			// the user alone.
			Assert.Contains("disabled", System.Text.RegularExpressions.Regex.Match(page.Html, "<input[^>]*id=\"btnAssignReview\"[^>]*>").Value);
			Assert.DoesNotContain("disabled", System.Text.RegularExpressions.Regex.Match(Open("2").Html, "<input[^>]*id=\"btnAssignReview\"[^>]*>").Value);
		}
	}
}
