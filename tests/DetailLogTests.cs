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
	}
}
