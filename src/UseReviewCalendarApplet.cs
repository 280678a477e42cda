using System;
using System.Collections;

using Welririx.Resources.Truncated_Names;    // Aliases
using Welririx.Core.Business;                // IComponentCollection
using Welririx.Core.Data;                    // DBOperativeCollection
using Welririx.UI.Web.Events;                // EventDelegate
using Welririx.Core.Calendar;                // ICalendarPopulator

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Style;
using Welririx.UI.Web.Data;


namespace Welririx.CDR.Use
{
	/// <summary>
	/// Use Review Calendar
	/// </summary>
	public class UseReviewCalendarApplet : ContainedVisualApplet, ICalendarPopulator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public UseReviewCalendarApplet()
		{
		}

		/// <summary>
		/// Nothing to initialize for this applet.
		/// </summary>
		/// <returns></returns>
		public override Welririx.Core.Result InitView()
		{
			return Core.Result.Success;
		}

		#region ICalendarPopulator Members

		/// <summary>
		/// Builds a visual cue for the Summary Calendar
		/// </summary>
		/// <param name="oItems"></param>
		/// <param name="oEmployeeIds"></param>
		/// <returns></returns>
		public Result GetSummaryCalendarItems(ISummaryCalendarItemCollection oItems, string[] oEmployeeIds, bool showCompleted, bool showUnassigned)
		{
			Result r = Result.Success;

			// Check for optional selected employees
			string sLocalMessage = "UseReviewMonthAssignedDisplay";

			// When no employee is selected nothing is loaded or added, so the month stays empty
			// and the result is Success.
			if (oEmployeeIds.Length > 0)
			{
				ArrayList aEmployees = new ArrayList();
				
				foreach (string id in oEmployeeIds)
					aEmployees.Add(id);

				// Add one space employee (null) for items whose assignedto is not set
				if (showUnassigned) 
					aEmployees.Add(" ");

				// Load a collection of review objects.
				IReviewCollection rc = (IReviewCollection) NewComponent("Welririx.CDR.Use.ReviewCollection");

				rc.Clear();

				DBOperativeCollection dbops = new Welririx.Core.Data.DBOperativeCollection();

				// Use the date range
				// Use the assigned user range, include null assigned users
				dbops.Add(new Core.Data.IDOperativeByCommonID("CDR.Use", "Review.AssignedTo.EmployeeID", Core.Data.ComparisonOperator.In, aEmployees));
				// The start bound is moved to midnight and the end bound below to 23:59:59, so a
				// review due at any time on either edge day is included; for example, a range of 1
				// to 31 March covers 1 March 00:00:00 to 31 March 23:59:59.
				dbops.Add(new Core.Data.IDOperativeByCommonID("CDR.Use", "Review.DueDate", Core.Data.ComparisonOperator.GreaterThanEqual, new DateTime(oItems.BeginRange.Year, oItems.BeginRange.Month, oItems.BeginRange.Day, 0, 0, 0)));
				dbops.Add(new Core.Data.IDOperativeByCommonID("CDR.Use", "Review.DueDate", Core.Data.ComparisonOperator.LessThanEqual, new DateTime(oItems.EndRange.Year, oItems.EndRange.Month, oItems.EndRange.Day, 23, 59, 59)));
				
				//  Check to see if we want to show completed items as well
				if (!showCompleted) 
					dbops.Add(new Core.Data.IDOperativeByCommonID("CDR.Use", "Review.ReviewResult.Code", Core.Data.ComparisonOperator.Equal, " "));
								
				r += rc.Load(dbops);

				// A failed load or an empty result adds no items, and the failed result is still
				// returned to the caller.
				if (r.IsSuccess && rc.Count > 0)
					// load the items into the collection
					for (System.DateTime dCalendarDate = oItems.BeginRange; dCalendarDate.Date <= oItems.EndRange.Date; dCalendarDate = dCalendarDate.AddDays(1))
					{
						// Each day rescans the whole loaded collection, so the cost grows as days
						// times reviews. The EndRange day itself is counted too.
						int iCountby = 0;
						foreach (IReview rec in rc)
							if (rec.DueDate.Date == dCalendarDate.Date)
								iCountby++;

						if (iCountby > 0)
						{
							// The key is reset on every pass because LoadLocalString replaces the
							// variable with the formatted text, which then could not be used as a
							// key again.
							sLocalMessage = "UseReviewMonthAssignedDisplay";
							r += LoadLocalString(ref sLocalMessage, sLocalMessage, new string[] { iCountby.ToString() });
							// Create the new item
							oItems.Add(new SummaryCalendarItem(dCalendarDate, sLocalMessage));
						}
					}
			}

			return r;
		}
		public Result GetDetailCalendarItems(IDetailCalendarItemCollection oItems, string[] oEmployeeIds, bool showCompleted, bool showUnassigned) 
		{
			Result r = Result.Success;

			// Check for optional selected employees
			string sLocalMessage = "ReviewAssignedDailyType";
			string sLocalDescription = "ReviewAssignedDailyDesc";

			// When no employee is selected the day view gets no items and the method returns
			// Success.
			if (oEmployeeIds.Length > 0)
			{
				ArrayList aEmployees = new ArrayList();
				
				foreach (string id in oEmployeeIds)
					aEmployees.Add(id);

				// Add one space employee (null) for items whose assignedto is not set
				if (showUnassigned) 
					aEmployees.Add(" ");
				
				//Use Review Component
				IReviewCollection rc = (IReviewCollection) NewComponent("Welririx.CDR.Use.ReviewCollection");
				
				// A null component means the collection could not be created, and the method then
				// returns Success with no items.
				if(rc!= null) 
				{
					rc.Clear();

					// Load the collection
					DBOperativeCollection dbops = new Core.Data.DBOperativeCollection();

					// Use the date range and the assigned user range
					dbops.Add(new Core.Data.IDOperativeByCommonID("CDR.Use", "Review.DueDate", Core.Data.ComparisonOperator.GreaterThanEqual, new DateTime(oItems.BeginRange.Year, oItems.BeginRange.Month, oItems.BeginRange.Day, 0, 0, 0)));
					dbops.Add(new Core.Data.IDOperativeByCommonID("CDR.Use", "Review.DueDate", Core.Data.ComparisonOperator.LessThanEqual, new DateTime(oItems.EndRange.Year, oItems.EndRange.Month, oItems.EndRange.Day, 23, 59, 59)));
					dbops.Add(new Core.Data.IDOperativeByCommonID("CDR.Use", "Review.AssignedTo.EmployeeID", Core.Data.ComparisonOperator.In, aEmployees));

					//  Check to see if we want to show completed items as well
					if (!showCompleted) 
						dbops.Add(new Core.Data.IDOperativeByCommonID("CDR.Use", "Review.ReviewResult.Code", Core.Data.ComparisonOperator.Equal, " "));
		
					r += rc.Load(dbops);

					// load the items into the collection
					if (r.IsSuccess && rc.Count != 0)
					{
						foreach (IReview rec in rc)
						{
							// Both keys are reset on every pass because each LoadLocalString call
							// overwrites its variable with the localized text.
							sLocalMessage = "ReviewAssignedDailyType";
							sLocalDescription = "ReviewAssignedDailyDesc";
							LoadLocalString(ref sLocalMessage, sLocalMessage);
							LoadLocalString(ref sLocalDescription, sLocalDescription, new string[] { rec.ReviewType.Code });
					
							// The review key is used as the item key, and OnZoom and
							// OnRescheduleItem later turn it back into an int.
							DetailCalendarItem calendarItem = new DetailCalendarItem(rec.ReviewKey.ToString(), rec.DueDate, rec.DueDate, sLocalMessage, rec.AssignedTo.EmployeeID, sLocalDescription, rec);

							oItems.Add(calendarItem);
						}

						// set rescheduling to true
						oItems.SetCanReschedule(true, sLocalMessage);
					} // if (r.IsSuccess && rc.Count!=0)
				} // if(rc!= null)
			} // if (oEmployeeIds.Length > 0)	

			return r;
		}

		/// <summary>
		/// Implementation of ICalendarPopulator interface.
		/// Opens the viewer for the review selected in the calendar listview
		/// </summary>
		/// <param name="sKey"></param>
		/// <returns></returns>
		public Result OnZoom(string sKey)
		{
			Result r = Result.Success;

			// Use (intKey, applet open immediately, closedEventHandle)
			r += this.CallChildApplet("Welririx.CDR.Use.UseReviewViewerApplet", new EventDelegate(this.ViewerClosed), new object[] { Core.Converter.CastToInt(sKey), true });

			return r;
		}

		/// <summary>
		/// Event handler for Zoom mini view
		/// </summary>
		/// <param name="returnValues"></param>
		/// <returns></returns>
		public Welririx.Core.Result ViewerClosed(params object[] returnValues)
		{   
			// Asks the parent to refresh so that changes made in the viewer appear on the
			// calendar.
			return CallParentDelegate("RefreshForChild");
		}

		/// <summary>
		/// Required to reschedule pending calendar items to new date
		/// </summary>
		/// <param name="key"></param>
		/// <param name="empid"></param>
		/// <param name="startDate"></param>
		/// <param name="items"></param>
		/// <returns></returns>						
		public Result OnRescheduleItem(string key, string empid, DateTime startDate, IDetailCalendarItemCollection items)
		{
			Result r = Result.Success;

			// Load an instance of the Use Review
			IReview rec = (IReview) NewComponent("Welririx.CDR.Use.Review");

			// Load the Use Review
			rec.ReviewKey = Int32.Parse(key);				
			r = rec.LoadByKey();

			if (r.IsSuccess)
			{
				// Apply the new emp & due date & update
				rec.AssignedTo.EmployeeID = empid;
				// Only the date part is kept, to match the whole-day due dates the calendar
				// filters on.
				rec.DueDate = startDate.Date;

				// The item is added back to the calendar only after the update succeeds. On
				// failure the calendar is left unchanged and the failed result is returned.
				r = rec.Update();

				if (r.IsSuccess)
				{
					string sLocalMessage = "ReviewAssignedDailyType";
					string sLocalDescription = "ReviewAssignedDailyDesc";
					LoadLocalString(ref sLocalMessage, sLocalMessage);
					LoadLocalString(ref sLocalDescription, sLocalDescription, new string[] { rec.ReviewType.Code});

					// updates calendar event
					DetailCalendarItem updatedItem = new DetailCalendarItem(rec.ReviewKey.ToString(), rec.DueDate, rec.DueDate, sLocalMessage, rec.AssignedTo.EmployeeID, sLocalDescription, rec);
					// The rebuilt item is marked as movable again so it can be rescheduled once
					// more.
					updatedItem.CanReschedule = true;
					items.Add(updatedItem);
				}
			}

			return r;
		}

		#endregion // End - ICalendarPopulator Members
	}
}
