using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Base of the module's lookup popups: a list of components in a grid; select hands the grid
	/// state (or what HandBack makes of it) to the caller, close hands back nothing.
	/// </summary>
	public abstract class UsePopupApplet : ChildVisualApplet
	{
		#region Constants
		/// <summary>Comp list key of the listed components; the popup pages' grids bind to it.</summary>
		protected const string m_ITEMS = "Items";
		/// <summary>ID of the grid of the popup pages.</summary>
		protected const string m_GRID = "gItems";
		#endregion

		/// <summary>
		/// ID of the grid of the popup's page.
		/// </summary>
		protected virtual string GridId
		{
			get { return m_GRID; }
		}

		/// <summary>
		/// Loads the list and opens the popup page.
		/// </summary>
		protected Result OpenList(IComponentCollection items, DBOperativeCollection ops, string page, string title)
		{
			CompList.Add(items, m_ITEMS);
			Result result = items.Load(ops);
			return result + OpenModalWindow(PagePath + page, 600, 400, title);
		}

		/// <summary>
		/// The values the popup hands back for the selected row: the grid state.
		/// </summary>
		protected virtual object[] HandBack(GridState gs)
		{
			return new object[] { gs };
		}

		/// <summary>
		/// Hands the selected row back and closes; without a selection says so.
		/// </summary>
		public Result OnPopupSelect()
		{
			GridState gs = GetControlValue(GridId) as GridState;
			if (gs == null || gs.SelectedRows.Count == 0)
			{
				return SetValidationMessage(GridId, LoadLocalString("GridEntryMustBeSelected"));
			}
			return CloseView(HandBack(gs));
		}

		/// <summary>
		/// Closes without a selection.
		/// </summary>
		public Result OnPopupClose()
		{
			return CloseView();
		}
	}

	/// <summary>
	/// Lists the use applications; hands back the grid state of the chosen row, keyed by number.
	/// </summary>
	public class UseApplicationsPopupApplet : UsePopupApplet
	{
		public Result InitView(bool modal)
		{
			return OpenList(NewComponent<UseApplicationCollection>(), new DBOperativeCollection(), "/UseApplicationsPopup.aspx", "Applications");
		}
	}

	/// <summary>
	/// Lists the review types of the review's application type whose code begins with, and whose
	/// description contains, the typed text.
	/// </summary>
	public class UseReviewTypePopupApplet : UsePopupApplet
	{
		public Result InitView(bool modal, IReview review, bool filter, string code, string description)
		{
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("CDR.Use", "ReviewType.ApplicationType", ComparisonOperator.Equal, review.UseApplication.ApplicationType.ApplicationTypeKey));
			ops.Add(new IDOperativeByCommonID("CDR.Use", "ReviewType.Code", ComparisonOperator.BeginsWith, (code ?? "").Trim()));
			ops.Add(new IDOperativeByCommonID("CDR.Use", "ReviewType.Description", ComparisonOperator.Contains, (description ?? "").Trim()));
			return OpenList(NewComponent<ReviewTypeCollection>(), ops, "/UseReviewTypePopup.aspx", "Review Types");
		}
	}

	/// <summary>
	/// Lists the result codes valid for a review type (CDRUtils.ValidateFilterCode); hands back the
	/// chosen code.
	/// </summary>
	public class UseFilterCodePopupApplet : UsePopupApplet
	{
		public Result InitView(CDRFilterCodeGroupType codeType, int reviewTypeKey, string code)
		{
			ReviewResultCollection all = NewComponent<ReviewResultCollection>();
			ReviewResultCollection valid = NewComponent<ReviewResultCollection>();
			all.Load(new DBOperativeCollection());
			valid.Clear();
			foreach (IReviewResult result in all)
			{
				if (CDRUtils.ValidateFilterCode(CDRProductFamily.Use, codeType, reviewTypeKey, result.Code, CurrentUser))
				{
					valid.Add(result);
				}
			}
			CompList.Add(valid, m_ITEMS);
			return OpenModalWindow(PagePath + "/UseFilterCodePopup.aspx", 600, 400, "Result Codes");
		}

		protected override object[] HandBack(GridState gs)
		{
			return new object[] { Converter.CastToString(gs.SelectedKey) };
		}
	}

	/// <summary>
	/// Shows an application with a message and a link that opens a record in another applet.
	/// </summary>
	public class UseApplicationStatusApplet : ChildVisualApplet
	{
		private const string m_APP = "UseApplication";

		public UseApplicationStatusApplet()
		{
		}

		/// <summary>
		/// Opens the status of an application with the message (text and number) and the applet and
		/// key the link opens.
		/// </summary>
		public Result InitView(bool modal, bool showLink, int applicationKey, string message, string number, string detail, string linkMoniker, int linkKey)
		{
			UseApplication app = NewComponent<UseApplication>();
			app.UseApplicationKey = applicationKey;
			app.LoadByKey();
			CompList.Add(app, m_APP);
			SaveStateValue("LinkMoniker", linkMoniker);
			SaveStateValue("LinkKey", linkKey);
			Result result = OpenWindow(PagePath + "/UseApplicationStatus.aspx", 600, 300);
			SetControlValue("lblMessage", message + number + detail);
			if (!showLink)
			{
				ShowControl("btLink", false);
			}
			return result;
		}

		/// <summary>
		/// Opens the record of the link.
		/// </summary>
		public Result OnOpenLink()
		{
			return CallChildApplet((string)GetStateValue("LinkMoniker"), null, GetStateValue("LinkKey"));
		}

		public Result OnClose()
		{
			return CloseView();
		}
	}

	/// <summary>
	/// Base of the detail type popups: they hand back true, the grid state and the chosen type's key.
	/// </summary>
	public abstract class UseDetailTypePopupApplet : UsePopupApplet
	{
		protected override object[] HandBack(GridState gs)
		{
			return new object[] { true, gs, Converter.CastToString(gs.SelectedKey) };
		}
	}

	/// <summary>
	/// Lists the application detail types of an application type; hands back the chosen type's key
	/// as the third value.
	/// </summary>
	public class UseApplicationDetailsPopupApplet : UseDetailTypePopupApplet
	{
		public Result InitView(int applicationTypeKey, bool modal)
		{
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("CDR.Use", "ApplicationDetailType.ApplicationType", ComparisonOperator.Equal, applicationTypeKey));
			return OpenList(NewComponent<ApplicationDetailTypeCollection>(), ops, "/UseApplicationDetailsPopup.aspx", "Application Detail Types");
		}
	}

	/// <summary>
	/// Lists the review detail types of a review type; hands back the chosen type's key as the third
	/// value. Its page is UseReviewDetailsPopup.
	/// </summary>
	public class UseReviewDetailsPopupApplet : UseDetailTypePopupApplet
	{
		protected override string GridId
		{
			get { return "ReviewDetailTypeGrid"; }
		}

		public Result InitView(int reviewTypeKey, bool modal)
		{
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("CDR.Use", "ReviewDetailType.ReviewType", ComparisonOperator.Equal, reviewTypeKey));
			return OpenList(NewComponent<ReviewDetailTypeCollection>(), ops, "/UseReviewDetailsPopup.aspx", "Review Detail Types");
		}
	}
}
