using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	[Collection("server")]
	public class ToDoTests
	{
		private readonly Server m_Server;
		public ToDoTests(Server server) { m_Server = server; }

		[Fact]
		public void ListHoldsTheUsersOpenReviewsOfApplicationsNotExpired()
		{
			List<string> rows = new Browser(m_Server).Get("/Shell.axd?todo=1&user=JSMITH").Rows("gToDoReviews");
			Assert.Contains("8", rows);
			Assert.Contains("11", rows);
			Assert.DoesNotContain("6", rows);
			Assert.DoesNotContain("7", rows);
			Assert.DoesNotContain("5", rows);
			List<string> due = rows.Select(k => m_Server.Scalar("SELECT DUEDATE FROM USEREVIEW WHERE APUSEREVIEWKEY = " + k)).ToList();
			// Due dates are compared as text in ordinal order, which matches date order for the
			// year-first text the query returns.
			Assert.Equal(due.OrderBy(d => d, System.StringComparer.Ordinal), due);
		}

		[Fact]
		public void RecordingAResultTakesTheRowOff()
		{
			Page list = new Browser(m_Server).Get("/Shell.axd?todo=1&user=JSMITH");
			// cmd0 with no row selected leaves the browser on the list page.
			Assert.Equal(list.Url.AbsolutePath, list.Post("cmd0").Url.AbsolutePath);
			KeyValuePair<string, string> row = list.Select("gToDoReviews", "14");
			Page record = list.Post("cmd0", "", Form.Values(row.Key, row.Value));
			Page back = record.Post("btnSaveClose", "", Form.Values(record.Name("ebReviewResult"), "APPR", record.Name("ebResultDate"), "2027-03-01"));
			Assert.DoesNotContain("14", back.Rows("gToDoReviews"));
		}
	}
}
