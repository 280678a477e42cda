/*
 * Opens the review detail-log applet with a seeded key, an empty key and a key that is not a
 * number, and reaches the same log by zooming from the review viewer's details grid.
 */
using System.Collections.Generic;
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	[Collection("server")]
	public class DetailLogTests
	{
		private readonly Server m_Server;
		public DetailLogTests(Server server) { m_Server = server; }

		[Fact]
		public void SeededDetailShowsDescriptionAndLogRows()
		{
			Page page = new Browser(m_Server).Start("UseReviewDetailLogApplet", "2");
			Assert.Equal("Visited on 2 Nov", page.Value("ebDescription"));
			Assert.Equal(new[] { "2", "3" }, page.Rows("gDetailsLog"));
		}

		[Fact]
		public void EmptyKeyOpensNoDataAndKeyThatIsNoNumberShowsTheError()
		{
			// An empty key loads no record, so both the grid and the description come back empty.
			Page empty = new Browser(m_Server).Start("UseReviewDetailLogApplet", "");
			Assert.Empty(empty.Rows("gDetailsLog"));
			Assert.Equal("", empty.Value("ebDescription"));
			// A key that is not all digits reaches the applet as text, and the page must show an
			// error message.
			Assert.NotEmpty(new Browser(m_Server).Start("UseReviewDetailLogApplet", "abc").Messages());
		}

		[Fact]
		public void ReviewDetailsGridZoomsToTheLog()
		{
			Page details = new Browser(m_Server).Start("UseReviewViewerApplet", "2").Post("tpReviewApplInfo", "tpgReviewDetailsPage");
			int row = details.Rows("gridReviewDetails").IndexOf("2");
			// The grid's zoom is posted with the row index found above, so the test does not
			// depend on where row 2 appears in the grid.
			Page log = details.Post(details.Name("gridReviewDetails"), "zoom:" + row + ":0");
			Assert.Equal(new[] { "2", "3" }, log.Rows("gDetailsLog"));
		}
	}
}
