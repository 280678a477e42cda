/*
 * Exercises the review viewer's problem grid: each test opens the viewer for a seeded review key,
 * posts grid commands and popup forms page by page, and then checks both the returned HTML and the
 * stored USEREVIEWPROBLEM rows through direct SQL. The tests share one Server through the "server"
 * collection, which also keeps them from running in parallel with the other classes in it.
 */
using System.Collections.Generic;
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	[Collection("server")]
	public class ProblemTests
	{
		private readonly Server m_Server;
		public ProblemTests(Server server) { m_Server = server; }

		/// <summary>
		/// The default user is the one with full rights; the second user is passed only where
		/// access limits are tested.
		/// </summary>
		private Page Open(string key, string user = "JSMITH")
		{
			return new Browser(m_Server).Start("UseReviewViewerApplet", key, user);
		}

		[Fact]
		public void SelectedProblemsAreResolvedTogether()
		{
			Page viewer = Open("2");
			// Select yields a key/value pair that the next post sends as a form value, so problems
			// 2 and 3 reach btResolve as the grid selection.
			KeyValuePair<string, string> rows = viewer.Select("gReviewProblems", "2", "3");
			Page resolve = viewer.Post(viewer.Name("btResolve"), "", Form.Values(rows.Key, rows.Value));
			// The resolve form's comment is added to the problem's existing comments after two
			// line breaks, as the check on problem 2's COMMENTS shows.
			Page back = resolve.Post("btSave", "", Form.Values("ebResolveCode", "WAIVED", "ebResolutionDateTime", "2027-02-01",
				"ebResolvedBy", "TBROWN", "htmlReviewProblemsComments", "Waived by board"));
			// Both selected problems must carry the same code, resolver and date, which proves one
			// resolve post updates every selected row.
			Assert.Equal("2", m_Server.Scalar("SELECT COUNT(*) FROM USEREVIEWPROBLEM WHERE PROBLEMKEY IN (2, 3) AND RESOLUTIONCODE = 'WAIVED' AND RESOLVEDBY = 'TBROWN' AND RESOLUTIONDTTM = '2027-02-01 00:00:00'"));
			Assert.Equal("Front setback 2 ft short<br><br>Waived by board", m_Server.Scalar("SELECT COMMENTS FROM USEREVIEWPROBLEM WHERE PROBLEMKEY = 2"));
			Assert.Contains("WAIVED", back.Html);
		}

		[Fact]
		public void ResolvingWithNoSelectionIsReported()
		{
			Page viewer = Open("2");
			// Posting btResolve with no row value is what produces the grid's selection message.
			Assert.Contains("gReviewProblems: Select at least one row in the grid.", viewer.Post(viewer.Name("btResolve")).Messages());
		}

		[Fact]
		public void ProblemIsAddedAndChanged()
		{
			Page viewer = Open("13");
			Page add = viewer.Post(viewer.Name("gReviewProblems"), "add");
			Page added = add.Post("btSave", "", Form.Values("ebProblem", "EXIT", "HTMLComments2", "Door blocked"));
			// Review 13 must hold no problems before the add, so this scalar returns the single
			// new key.
			string key = m_Server.Scalar("SELECT PROBLEMKEY FROM USEREVIEWPROBLEM WHERE APUSEREVIEWKEY = 13");
			Assert.Equal(new[] { key }, added.Rows("gReviewProblems"));
			KeyValuePair<string, string> row = added.Select("gReviewProblems", key);
			Page change = added.Post(added.Name("gReviewProblems"), "edit", Form.Values(row.Key, row.Value));
			change.Post("btSave", "", Form.Values("HTMLComments2", "Door cleared"));
			Assert.Equal("Door cleared", m_Server.Scalar("SELECT COMMENTS FROM USEREVIEWPROBLEM WHERE PROBLEMKEY = " + key));
		}

		[Fact]
		public void SecondUserSeesTheProblemsButMayNotChangeThem()
		{
			Page viewer = Open("2", "MJONES");
			Assert.NotEmpty(viewer.Rows("gReviewProblems"));
			Assert.False(viewer.Has("lblUpdateStatus"));
			// The "'add')" fragment is the grid's add command, so its absence shows this user is
			// offered no add.
			Assert.DoesNotContain("'add')", viewer.Html);
		}
	}
}
