/*
 * Fills in and saves the review-creation applet for a numbered application as a given user, then
 * compares the messages on the page with the rows in the database. The tests share one server and
 * database through the "server" collection. Some of them add reviews, so the checks read rows by
 * their highest key or by their own application instead of relying on fixed counts.
 */
using System.Collections.Generic;
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	[Collection("server")]
	public class CreateReviewTests
	{
		private readonly Server m_Server;
		public CreateReviewTests(Server server) { m_Server = server; }

		private Page Start(string number = "UA26-0001", string user = "JSMITH")
		{
			// Opens the applet for application number "number" as "user".
			return new Browser(m_Server).Start("CreateUseReviewApplet", number, user);
		}

		[Fact]
		public void ReviewIsAddedToTheApplication()
		{
			Page page = Start().Post("btSave", "", Form.Values("ebReviewType", "ZON", "ebAssignedTo", "JSMITH", "ebDueDate", "2027-06-15"));
			// The new review has the highest key, and the shared collection keeps other tests from
			// inserting a row in between.
			string key = m_Server.Scalar("SELECT MAX(APUSEREVIEWKEY) FROM USEREVIEW");
			Assert.Contains("Successfully created Review #" + key, page.Html);
			// The application number UA26-0001 is expected to be stored as application key 2.
			Assert.Equal("2|2|JSMITH|2027-06-15 00:00:00", m_Server.Scalar("SELECT APUSEKEY || '|' || REVIEWTYPEKEY || '|' || ASSIGNEDTO || '|' || DUEDATE FROM USEREVIEW WHERE APUSEREVIEWKEY = " + key));
			Assert.Contains("UseReviewViewer.aspx", page.Post("btLink").Url.AbsolutePath);
		}

		[Fact]
		public void PrefixOfTwoTypesOpensThePickerAndThePickSaves()
		{
			// "BL" is the start of two type codes, so saving opens a picker listing types 3 and 4
			// instead of saving.
			Page picker = Start().Post("btSave", "", Form.Values("ebReviewType", "BL", "ebAssignedTo", "JSMITH"));
			Assert.Equal(new[] { "3", "4" }, picker.Rows("gItems"));
			// "gItems$sel" set to "0" picks the first row of the grid, which brings BLD back into
			// the form.
			Page create = picker.Post("btSelect", "", Form.Values("gItems$sel", "0"));
			Assert.Equal("BLD", create.Value("ebReviewType"));
			Assert.Equal("Building Review", create.Value("ebReviewDescription"));
			Assert.Contains("Successfully created Review #", create.Post("btSave").Html);
			// "ZO" matches only one type, so its description is filled in without any picker.
			Page unique = Start().Post("btSave", "", Form.Values("ebReviewType", "ZO", "ebAssignedTo", "JSMITH"));
			Assert.Equal("Zoning Review", unique.Value("ebReviewDescription"));
		}

		[Theory]
		[InlineData("JSMITH", "ZON", "", "-1", "The actual time cannot be negative.")]
		[InlineData("JSMITH", "FIR", "", "", "The review type is not valid for this application.")]
		[InlineData("JSMITH", "ZON", "DENY", "", "The result code is not valid for this review type.")]
		[InlineData("MJONES", "ZON", "", "", "You do not have access to create reviews of this review type.")]
		public void MistakesAreShownAndNothingIsSaved(string user, string type, string result, string time, string message)
		{
			// The count is taken before the save, so equal counts afterwards prove that a refused
			// save stored nothing.
			string before = m_Server.Scalar("SELECT COUNT(*) FROM USEREVIEW");
			Page page = Start("UA26-0001", user).Post("btSave", "", Form.Values("ebReviewType", type, "ebReviewResult", result, "ebReviewActualTime", time));
			Assert.Contains(message, page.Messages());
			Assert.Equal(before, m_Server.Scalar("SELECT COUNT(*) FROM USEREVIEW"));
		}

		[Fact]
		public void ResultWithNoActionMovesTheApplicationToItsNextState()
		{
			Page page = Start("UA26-0003").Post("btSave", "", Form.Values("ebReviewType", "FIR", "ebReviewResult", "APPR"));
			Assert.Contains("Successfully created Review #", page.Html);
			// UA26-0003 is expected to be stored as application key 4.
			Assert.Equal("REVIEW|3", m_Server.Scalar("SELECT STATUSCODE || '|' || PROCESSSTATEKEY FROM APUSE WHERE APUSEKEY = 4"));
		}

		[Fact]
		public void ReReviewResultAddsTheFollowUpReview()
		{
			Page reReview = Start().Post("btSave", "", Form.Values("ebReviewType", "BLD", "ebReviewResult", "RERV"));
			Assert.Contains("UseReReview.aspx", reReview.Url.AbsolutePath);
			// The re-review page asks for the follow-up's assignee and due date. Only after OK
			// does the follow-up get stored, so it becomes the row with the highest key.
			Page status = reReview.Post("btOk", "", Form.Values("ebReReviewAssignedTo", "TBROWN", "ebReReviewDueDate", "2027-06-01"));
			Assert.Contains("Successfully created Review #", status.Html);
			Assert.Equal("3|TBROWN|2027-06-01 00:00:00", m_Server.Scalar("SELECT REVIEWTYPEKEY || '|' || ASSIGNEDTO || '|' || DUEDATE FROM USEREVIEW ORDER BY APUSEREVIEWKEY DESC LIMIT 1"));
		}
	}
}
