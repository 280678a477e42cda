/*
 * Tests the record-result search applet. Open starts it with an optional key, and Post sends a
 * selection from Select to a named button. The gUseReviews rows are checked before and after each
 * action to show which reviews are listed. Recording a result, narrowing by a criterion or a
 * group, and starting with a key each change that list.
 */
using System.Collections.Generic;
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	[Collection("server")]
	public class SearchTests
	{
		private readonly Server m_Server;
		public SearchTests(Server server) { m_Server = server; }

		/// <summary>
		/// A null key starts the applet with its search criteria. A key lists that application's
		/// reviews directly, as the last test shows.
		/// </summary>
		private Page Open(string key = null)
		{
			return new Browser(m_Server).Start("UseReviewRecordResultSearchApplet", key);
		}

		private static Page Post(Page page, string target, KeyValuePair<string, string> rows)
		{
			return page.Post(page.Name(target), "", Form.Values(rows.Key, rows.Value));
		}

		[Fact]
		public void RecordingTheResultOfOneRowTakesItOffTheList()
		{
			Page search = Open();
			Assert.Contains("15", search.Rows("gUseReviews"));
			// Reviews 7 and 5 are missing from the start, and 15 joins them once its result is
			// recorded, so the list holds only reviews still awaiting a result.
			Assert.DoesNotContain("7", search.Rows("gUseReviews"));
			Assert.DoesNotContain("5", search.Rows("gUseReviews"));
			Page record = Post(search, "button2", search.Select("gUseReviews", "15"));
			Page back = record.Post("btnSaveClose", "", Form.Values(record.Name("ebReviewResult"), "APPR", record.Name("ebResultDate"), "2027-03-01"));
			Assert.DoesNotContain("15", back.Rows("gUseReviews"));
			Assert.Equal("APPR", m_Server.Scalar("SELECT RESULT FROM USEREVIEW WHERE APUSEREVIEWKEY = 15"));
		}

		[Fact]
		public void CriterionNarrowsTheRows()
		{
			Page search = Open();
			Page narrowed = search.Post(search.Name("button1"), "", Form.Values(search.Name("ebReviewTypeCode"), "FIR"));
			Assert.Equal(new[] { "8" }, narrowed.Rows("gUseReviews"));
		}

		[Fact]
		public void SeveralRowsGetOneResultInTheGroupApplet()
		{
			Page search = Open();
			// The group applet lists exactly the selected reviews, and its save writes the one
			// result to all of them under the default user.
			Page group = Post(search, "button2", search.Select("gUseReviews", "16", "17"));
			Assert.Equal(new[] { "16", "17" }, group.Rows("gGroupReviews"));
			group.Post("btSave", "", Form.Values("ebGroupResult", "APPR", "ebGroupResultDate", "2027-03-03"));
			Assert.Equal("2", m_Server.Scalar("SELECT COUNT(*) FROM USEREVIEW WHERE APUSEREVIEWKEY IN (16, 17) AND RESULT = 'APPR' AND RESULTBY = 'JSMITH'"));
		}

		[Fact]
		public void NoSelectedRowIsReported()
		{
			Page search = Open();
			Assert.Contains("No reviews are selected in the grid.", search.Post(search.Name("button2")).Messages());
		}

		[Fact]
		public void ChosenGroupNarrowsTheList()
		{
			Page search = Open();
			Page popup = search.Post(search.Name("button3"));
			// Choosing gItems row 3 fills ebGroupName, and the search rerun through button1 is
			// then limited to that group.
			Page chosen = Post(popup, "btSelect", popup.Select("gItems", "3"));
			Assert.Equal("Harbor district", chosen.Value("ebGroupName"));
			List<string> rows = chosen.Post(chosen.Name("button1")).Rows("gUseReviews");
			Assert.Contains("8", rows);
			Assert.DoesNotContain("2", rows);
		}

		[Fact]
		public void ApplicationKeyStartListsThatApplicationsPendingReviewsWithoutCriteria()
		{
			Page page = Open("4");
			Assert.Equal(new[] { "8" }, page.Rows("gUseReviews"));
			// When the applet is started with an application key, no criteria box is rendered.
			Assert.DoesNotContain("gbSearchCriteria", page.Html);
		}
	}
}
