/*
 * Reaches the result-code lookup through the search applet. Lookup selects reviews in the search
 * grid, posts button2 to open the group applet for them, and posts the lookup command on
 * ebGroupResult. The codes offered depend on which reviews are picked, so each test passes its own
 * review keys.
 */
using System.Collections.Generic;
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	[Collection("server")]
	public class ResultCodePopupTests
	{
		private readonly Server m_Server;
		public ResultCodePopupTests(Server server) { m_Server = server; }

		/// <summary>Opens the result-code lookup of the group applet for the reviews with the keys.</summary>
		private Page Lookup(params string[] reviews)
		{
			Page search = new Browser(m_Server).Start("UseReviewRecordResultSearchApplet", "2");
			KeyValuePair<string, string> rows = search.Select("gUseReviews", reviews);
			Page group = search.Post(search.Name("button2"), "", Form.Values(rows.Key, rows.Value));
			return group.Post("ebGroupResult", "lookup");
		}

		[Fact]
		public void ReviewsOfOneTypeWithFilterGroupsGetItsCodesAndTheChoiceGoesBack()
		{
			// Reviews 9 and 11 offer WDRN, which the list for 2 and 18 lacks, so the lookup
			// follows the selected reviews.
			Assert.Contains("WDRN", Lookup("9", "11").Rows("gReviewResult"));
			Page popup = Lookup("2", "18");
			// Content and order are compared exactly, so an extra or reordered code fails here.
			Assert.Equal(new[] { "APPR", "RERV", "RSLV", "RSLM" }, popup.Rows("gReviewResult"));
			KeyValuePair<string, string> row = popup.Select("gReviewResult", "RSLV");
			Page group = popup.Post("btSelect", "", Form.Values(row.Key, row.Value));
			Assert.Equal("RSLV", group.Value("ebGroupResult"));
		}

		[Fact]
		public void EffectiveOnlyOffShowsExpiredCodes()
		{
			Page popup = Lookup("2", "18");
			// A null ckEffectiveOnly value posts the box cleared, so the search also returns codes
			// past their effective range.
			Page all = popup.Post("btSearch", "", Form.Values("ckEffectiveOnly", null));
			Assert.Contains("OLD", all.Rows("gReviewResult"));
		}

		[Fact]
		public void UnusedCodeIsDeletedAndCodeInUseIsKept()
		{
			Page popup = Lookup("9", "11");
			KeyValuePair<string, string> inUse = popup.Select("gReviewResult", "APPR");
			// APPR is in use, so the delete is refused and the popup stays open with the message.
			// DENY is then deleted from that same page.
			Page kept = popup.Post("gReviewResult", "delete", Form.Values(inUse.Key, inUse.Value));
			Assert.Contains("The result code cannot be deleted because it is currently in use.", kept.Messages());
			KeyValuePair<string, string> unused = kept.Select("gReviewResult", "DENY");
			Page deleted = kept.Post("gReviewResult", "delete", Form.Values(unused.Key, unused.Value));
			Assert.DoesNotContain("DENY", deleted.Rows("gReviewResult"));
			Assert.Equal("0", m_Server.Scalar("SELECT COUNT(*) FROM USEREVIEWRESULT WHERE CODE = 'DENY'"));
		}
	}
}
