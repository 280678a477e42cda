using System;

using Welririx.Resources.Truncated_Names;    // Aliases
using Welririx.Core.Business;                // IComponentCollection
using Welririx.UI.Web.Events;                // EventDelegate

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Style;
using Welririx.UI.Web.Data;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Applet for resolving a review problem in a popup window.
	/// </summary>
	public class UseResolveReviewProblemApplet : ChildVisualApplet
	{
		#region Welririx Variables
		/// <summary>
		/// The resolve page, relative to PagePath.
		/// </summary>
		private const string m_UPDATEStatusPage = "/UseResolveReviewProblems.aspx";

		private const int m_PageWidth = 800;
		private const int m_PageHeight = 600;

		// Component ID's
		private const string m_RevProblem = "ReviewProblem"; 
		#endregion
		
		#region Create input to Hold Data in Session
		/// <summary>
		/// Required to create session string as the page is not postback type. need to pass
		/// value to the ASPX.CS page using input type created here
		/// </summary>
		protected string SessionPopupSource
		{
			get
			{
				// sample "InstanceId_SOURCE"
				// use the instance id as the prefix, to eliminate conflicts with other applets that may set this
				return VContext.InstanceId + "_SOURCE"; 
			}
		}

		#region CleanUpStateSettings
		/// <summary>
		/// Overrides the base
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
			// The session entry is removed when state is cleaned up, so old popup data does not
			// carry over to a later use.
			VContext.Session.Remove(SessionPopupSource);
		}		
		#endregion
		#endregion

		/// <summary>
		/// Load the initial setting set including defaults for the Display mode and for the Storage Settings
		/// </summary>
		/// <returns></returns>
		protected override Core.Result InitialLoad()
		{
			Core.Result r = Core.Result.Success;

			r = r + base.InitialLoad ();

			return r;
		}		

		/// <summary>
		/// Opens the resolve review problem page
		/// </summary>
		/// <returns></returns>
		public override Core.Result InitView()
		{
			Core.Result r = Core.Result.Success;

			try
			{
				// Open the html page for updating
				r = base.OpenWindow(base.PagePath + m_UPDATEStatusPage, m_PageWidth, m_PageHeight);
			}
			catch (Exception e)
			{
				// If error occurred, display the error box
				base.OpenErrorBox(e);
			}

			return r;
		}
		
		/// <summary>
		/// Template pattern. Initializes for Insert mode
		/// </summary>
		/// <returns></returns>
		protected override Core.Result SetDefaultValues()
		{
			Core.Result r = Core.Result.Success;
			
			// WARNING: Do not overwrite defaults
			r = r + base.SetDefaultValues ();

			if (r.IsSuccess)
			{
				// Create object with null key
				IReviewProblem reviewProblem = (IReviewProblem) Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Use.ReviewProblem", null, CurrentUser);

				if(reviewProblem!= null) // if user has rights, create object
				{
					//keyed this object with the text for easier reference later
					CompList.Add(reviewProblem, m_RevProblem);
				}
			}

			return r;
		}
		
		/// <summary>
		/// Returns the entered resolution values to the calling applet
		/// </summary>
		/// <returns></returns>
		public Result OnClickSave()
		{
			Core.Result r = Core.Result.Success;

			// When validation fails the view stays open and Success is returned.
			if(this.ValidatePageControls())
			{								   
				IReviewProblem reviewProblem = (IReviewProblem) CompList.GetByID(m_RevProblem);
				
				if(reviewProblem!= null)
				{
					// Collect the values that are returned when the view closes
					System.DateTime dResolvedDate = reviewProblem.ResolutionDate;
					string sResolvedCode                = reviewProblem.Resolution.Code;
					string sResolvedByID               = reviewProblem.ResolvedBy.EmployeeID;
					string sResolvedVersion        = reviewProblem.ResolutionVersion;
					string sComment                        = reviewProblem.Comments;

					// The caller reads these values by position: date, code, resolved-by ID,
					// version, comment.
					object[] returnVals = new object[5] {dResolvedDate, sResolvedCode, sResolvedByID, sResolvedVersion, sComment};

					r += CloseView(returnVals);
				}
			}

			return r;
		}
	}
}
