/*
 * Opens screens through Shell.axd with the user, the applet class and a ~/ page or control path in
 * the query string. Each screen check looks only for a known control ID in the HTML. The two
 * search tests post SearchUseReviews criteria and compare the listed review keys in order.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	[Collection("server")]
	public class ScreensTests
	{
		private readonly Server m_Server;
		public ScreensTests(Server server) { m_Server = server; }

		/// <summary>
		/// Each row gives the hosting applet, the path sent as key, and a control ID the page must
		/// contain.
		/// </summary>
		[Theory]
		[InlineData("Welririx.UI.Web.PageHostApplet", "~/UseBulkRecordReviewProblems.aspx", "gdSearch")]
		[InlineData("Welririx.UI.Web.PageHostApplet", "~/UseReviewDeleteConfirm.aspx", "tbUseDeleteConfirm")]
		[InlineData("Welririx.UI.Web.PageHostApplet", "~/NoUseReviewProblemGrid.ascx", "Label1")]
		[InlineData("Welririx.UI.Web.PageHostApplet", "~/UseReviewDetailBlankPage.ascx", "detail-blank")]
		[InlineData("Welririx.UI.Web.PageHostApplet", "~/UseReviewProbLogGrids.ascx", "gEventLog")]
		[InlineData("Welririx.Search.SearchApplet", "~/SearchUseAssetReviews.ascx", "gUseReviews")]
		public void ScreenOpens(string applet, string path, string control)
		{
			Page page = new Browser(m_Server).Get("/Shell.axd?user=JSMITH&applet=" + applet + "&key=" + path);
			Assert.Contains(control, page.Html);
		}

		[Fact]
		public void SearchByTypeAssigneeAndDueRangeListsTheMatchingReviews()
		{
			Page search = new Browser(m_Server).Get("/Shell.axd?user=JSMITH&applet=Welririx.Search.SearchApplet&key=~/SearchUseReviews.ascx");
			Page found = search.Post(search.Name("button1"), "", Form.Values(search.Name("ebReviewType"), "ZON", search.Name("ebAssignedTo"), "JSMITH",
				"content$srDueDate$from", "2027-03-01", "content$srDueDate$to", "2027-03-11"));
			// Only reviews 2 and 5 match type, assignee and range together, and Assert.Equal also
			// fixes their order.
			Assert.Equal(new[] { "2", "5" }, found.Rows("gUseReviews"));
		}

		[Fact]
		public void UnassignedOnlyListsTheReviewsNobodyIsAssignedTo()
		{
			Page search = new Browser(m_Server).Get("/Shell.axd?user=JSMITH&applet=Welririx.Search.SearchApplet&key=~/SearchUseReviews.ascx");
			// "on" is the value a checked checkbox posts.
			Page found = search.Post(search.Name("button1"), "", Form.Values("content$cbUnassignedOnly", "on"));
			Assert.Equal(new[] { "4", "12" }, found.Rows("gUseReviews"));
		}
	}
}
