/*
 * Drives the calendar through the shell for May 2027 and reads the rendered HTML back. Days turns
 * the month table into a map from each date to its summary text. The click tests post buttons by
 * the IDs the calendar page gives them: "day" plus the day of the month, "zoom" or "move" plus the
 * item key. Afterwards they check both the stored row and the page that comes back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	/// <summary>
	/// Joining the "server" collection makes xUnit inject the shared Server and run these tests one
	/// after another with the other classes in that collection.
	/// </summary>
	[Collection("server")]
	public class CalendarTests
	{
		private readonly Server m_Server;
		public CalendarTests(Server server) { m_Server = server; }

		private Page Month(string query)
		{
			return new Browser(m_Server).Get("/Shell.axd?user=JSMITH&calendar=Welririx.CDR.Use.UseReviewCalendarApplet&month=2027-05&" + query);
		}

		/// <summary>The days of the month view that show something, with what they show.</summary>
		private static Dictionary<string, string> Days(Page page)
		{
			// Singleline lets ".*?" cross line breaks, and the lazy match stops at the first
			// summary cell after each row id. For example, a row "day-2027-05-05" whose summary
			// cell holds "1 review(s) due" becomes the entry "2027-05-05" → "1 review(s) due".
			// Days with an empty summary are left out.
			return Regex.Matches(page.Html, "<tr id=\"day-([^\"]*)\">.*?class=\"summary\">([^<]*)<", RegexOptions.Singleline).Cast<Match>()
				.Where(m => m.Groups[2].Value.Length > 0).ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
		}

		[Fact]
		public void MonthCountsTheChosenEmployeesReviewsUpToTheLastDay()
		{
			Dictionary<string, string> days = Days(Month("employees=JSMITH"));
			Assert.Equal("1 review(s) due", days["2027-05-05"]);
			// The 31st is the last day of May, so this shows that the month's range includes its
			// final day.
			Assert.Equal("1 review(s) due", days["2027-05-31"]);
			Assert.False(days.ContainsKey("2027-05-20"));
		}

		[Fact]
		public void CompletedAndUnassignedCountWhenChosen()
		{
			Dictionary<string, string> days = Days(Month("employees=JSMITH&completed=1&unassigned=1"));
			Assert.Equal("2 review(s) due", days["2027-05-05"]);
			Assert.Equal("1 review(s) due", days["2027-05-20"]);
		}

		[Fact]
		public void ZoomOpensTheReviewAndClosingItShowsTheCalendarAgain()
		{
			// "day31" opens the detail list for the 31st, and "zoom11" zooms into item 11 on that
			// day.
			Page viewer = Month("employees=JSMITH").Post("day31").Post("zoom11");
			Assert.Contains("UseReviewViewer.aspx", viewer.Url.AbsolutePath);
			Page calendar = viewer.Post("btClose");
			Assert.Contains("Calendar 2027-05", calendar.Html);
			// Item 11 is still listed after closing, so the chosen day was kept while the viewer
			// was open.
			Assert.Contains("data-key=\"11\"", calendar.Html);
		}

		[Fact]
		public void ItemIsRescheduledToAnotherDayAndEmployee()
		{
			Page day = Month("employees=JSMITH,TBROWN").Post("day12");
			Assert.Contains("Review type BLG", day.Html);
			// The new date and employee go in with the post, because the reschedule handler reads
			// them from the page's edit boxes.
			Page moved = day.Post("move13", "", Form.Values("ebNewDate", "2027-05-25", "ebNewEmployee", "TBROWN"));
			Assert.Equal("2027-05-25 00:00:00|TBROWN", m_Server.Scalar("SELECT DUEDATE || '|' || ASSIGNEDTO FROM USEREVIEW WHERE APUSEREVIEWKEY = 13"));
			Assert.Contains("data-key=\"13\"", moved.Html);
			Assert.Equal("1 review(s) due", Days(moved)["2027-05-25"]);
		}
	}
}
