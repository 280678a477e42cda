/*
 * Exercises the review viewer applet. Open starts it for a review key and user, with an optional
 * list suffix that btNext and btPrevious walk through. Tests switch tabs by posting
 * tpReviewApplInfo with a tab name, and they open the grids' add, edit and delete popups. Results
 * are compared with direct queries on USEREVIEW, APUSE and USEREVIEWDETAIL. The second user's
 * rights differ by review, so the same review can show different tabs and commands.
 */
using System.Collections.Generic;
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	[Collection("server")]
	public class ViewerTests
	{
		private readonly Server m_Server;
		public ViewerTests(Server server) { m_Server = server; }

		/// <summary>
		/// list is passed on as given, so callers include its leading "&amp;list=" themselves.
		/// </summary>
		private Page Open(string key, string user = "JSMITH", string list = "")
		{
			return new Browser(m_Server).Start("UseReviewViewerApplet", key, user, list);
		}

		[Fact]
		public void SeededReviewShowsItsDataOnTheTabsTheRightsAllow()
		{
			Page page = Open("2");
			Assert.Equal("100 Main St, Springfield", page.Value("ebAddress"));
			Assert.Equal(new[] { "2", "3", "4" }, page.Rows("gReviewProblems"));
			// Tab headers are found by their "_tab" IDs. tabPageHidden_tab appears only when the
			// user may see no part of the review.
			Assert.True(page.Has("tabHistory_tab") && page.Has("tpgApplDetailsPage_tab"));
			Assert.False(page.Has("tabPageHidden_tab"));
			// ebRevType sits on tabPage1, so that tab must be posted before its value can be read.
			Assert.Equal("ZON", page.Post("tpReviewApplInfo", "tabPage1").Value("ebRevType"));
		}

		[Fact]
		public void TabsTheSecondUserHasNoRightToAreHidden()
		{
			Page zoning = Open("2", "MJONES");
			Assert.True(zoning.Has("tabPage1_tab") && zoning.Has("tabPage5_tab"));
			// For review 2 the second user loses some tabs. For review 3 every tab is hidden and
			// the access message takes their place.
			Assert.False(zoning.Has("tabPage3_tab") || zoning.Has("tabHistory_tab") || zoning.Has("tabPageHidden_tab"));
			Page building = Open("3", "MJONES");
			Assert.True(building.Has("tabPageHidden_tab") && building.Has("You do not have access to any part of this review."));
			Assert.False(building.Has("tabPage1_tab"));
		}

		[Fact]
		public void MilestoneConstraintsHideAndLockTheirControls()
		{
			Page info = Open("2").Post("tpReviewApplInfo", "tabPage2");
			// ebPriority is hidden, so no value is found, while ebCalculatedValuation is still
			// rendered but disabled.
			Assert.Null(info.Value("ebPriority"));
			Assert.Contains("disabled", System.Text.RegularExpressions.Regex.Match(info.Html, "<input[^>]*ebCalculatedValuation\"[^>]*>").Value);
		}

		[Fact]
		public void EditedFieldsOfTheReviewAndItsApplicationAreStoredAsTyped()
		{
			// btEdit puts the review in edit mode. The comment typed on tabPage1 is posted
			// together with the switch to tabPage2, so it survives until btSave.
			Page review = Open("4").Post("tpReviewApplInfo", "tabPage1").Post("btEdit");
			Page info = review.Post("tpReviewApplInfo", "tabPage2", Form.Values(review.Name("hcReviewComments"), "Grade checked"));
			Page saved = info.Post("btSave", "", Form.Values(info.Name("ebApplicationName"), "Main St sign (lit)"));
			Assert.Contains("The record was saved.", saved.Messages());
			Assert.Equal("Grade checked", m_Server.Scalar("SELECT COMMENTS FROM USEREVIEW WHERE APUSEREVIEWKEY = 4"));
			// One save stores both the review's comment and the name of its application 2.
			Assert.Equal("Main St sign (lit)", m_Server.Scalar("SELECT APNAME FROM APUSE WHERE APUSEKEY = 2"));
		}

		[Fact]
		public void SecondUserMayNotEditNorSave()
		{
			Page page = Open("2", "MJONES").Post("btEdit");
			Assert.Contains("You do not have access to edit this review.", page.Messages());
			// LASTMODDTTM is read between the refused edit and the save, so an unchanged value
			// shows btSave wrote nothing.
			string modified = m_Server.Scalar("SELECT LASTMODDTTM FROM USEREVIEW WHERE APUSEREVIEWKEY = 2");
			page.Post("btSave");
			Assert.Equal(modified, m_Server.Scalar("SELECT LASTMODDTTM FROM USEREVIEW WHERE APUSEREVIEWKEY = 2"));
		}

		[Fact]
		public void NextAndPreviousStepThroughTheList()
		{
			Page page = Open("2", "JSMITH", "&list=2,3,4").Post("tpReviewApplInfo", "tabPage1");
			Page next = page.Post("btNext");
			Assert.Equal("3", next.Value("ebReviewKey"));
			// The problem grid follows the review that Next moves to: review 3 holds only problem
			// 5.
			Assert.Equal(new[] { "5" }, next.Rows("gReviewProblems"));
			Assert.Equal("2", next.Post("btPrevious").Value("ebReviewKey"));
		}

		[Fact]
		public void DetailsAreAddedThroughTheirPopups()
		{
			Page details = Open("3").Post("tpReviewApplInfo", "tpgReviewDetailsPage");
			Page popup = details.Post(details.Name("gridReviewDetails"), "add");
			// Row 0 of each type grid is chosen by posting its "$sel" field directly, adding
			// exactly one detail per grid.
			Page added = popup.Post("button1", "", Form.Values("ReviewDetailTypeGrid$sel", "0"));
			Assert.Single(added.Rows("gridReviewDetails"));
			Page appDetails = Open("8").Post("tpReviewApplInfo", "tpgApplDetailsPage");
			Page types = appDetails.Post(appDetails.Name("gridApplicationDetails"), "add");
			Assert.Single(types.Post("btSelect", "", Form.Values("gItems$sel", "0")).Rows("gridApplicationDetails"));
		}

		[Fact]
		public void OnlyTheDetailsWithTheDeleteRightAreDeleted()
		{
			Page details = Open("2").Post("tpReviewApplInfo", "tpgReviewDetailsPage");
			KeyValuePair<string, string> rows = details.Select("gridReviewDetails", "3", "4");
			Page page = details.Post(details.Name("gridReviewDetails"), "delete", Form.Values(rows.Key, rows.Value));
			// Details 3 and 4 are deleted together. Only 4 goes, and the message names the detail
			// type the user may not delete.
			Assert.Equal(new[] { "gridReviewDetails: User does not have access to delete Measurements review details." }, page.Messages());
			Assert.Equal("3", m_Server.Scalar("SELECT GROUP_CONCAT(REVIEWDETAILKEY) FROM USEREVIEWDETAIL WHERE REVIEWDETAILKEY IN (3, 4)"));
		}

		[Fact]
		public void EditedApplicationDetailShowsInTheGrid()
		{
			Page details = Open("9").Post("tpReviewApplInfo", "tpgApplDetailsPage");
			Page edit = details.Post(details.Name("btEditDetail"));
			KeyValuePair<string, string> row = edit.Select("gDetails", "3");
			// The new description is posted with the selected row, and btClose returns to the
			// details tab where the text must appear.
			Page back = edit.Post("btSaveDetail", "", Form.Values(row.Key, row.Value, "ebDetailDescription", "LED lighting, dimmable")).Post("btClose");
			Assert.True(back.Has("LED lighting, dimmable"));
		}

		[Fact]
		public void RecordResultsOpensTheRecordResultAppletAndReturns()
		{
			// mcPlanRecordResults moves to the record-result page, and btnCancel brings the
			// browser back to the viewer.
			Page record = Open("9").Post("mcPlanRecordResults");
			Assert.Contains("UseReviewRecordResult.aspx", record.Url.AbsolutePath);
			Page back = record.Post("btnCancel");
			Assert.Contains("UseReviewViewer.aspx", back.Url.AbsolutePath);
		}
	}
}
