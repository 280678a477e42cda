/*
 * Shows a to-do grid of reviews that are assigned to one employee, whose result is a single space,
 * and whose use application has no expiry or expires after today. InitializeToDoListGrid defines
 * the columns, saves the grid ID and reviewer to applet state, and binds the first query.
 * UpdateToDoListGrid and the reload path both rerun that query through ReturnDataTable. The
 * "Record Results" command opens a child applet for the selected row. When the child applet calls
 * back, the rows are reloaded for the reviewer in "ebReviewer", or for the current user if that
 * control has no value. The display grid ID, "GridID" and "ReviewerID" live in applet state and
 * are cleared in CleanUpStateSettings.
 */
using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;

using Welririx.Security.Authentication;
using Welririx.CDR.Use;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Json;
using Welririx.Core.Data.Paging;
using Welririx.Core.Validation;
using Welririx.Core.Search.Clauses;
using Welririx.Core.Search.Filters;
using Welririx.Core.Search.Sorts;
using Welririx.Exceptions;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.ErrorHandling;
using Welririx.UI.Web.Events;
using Welririx.DataAccess;
using Welririx.DataAccess.Objects;
using Welririx.Property;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Summary description of UseReviewCheckToDoListApplet.
	/// </summary>
	public class UseReviewCheckToDoListApplet : VisualApplet, IToDoList
	{
		/// <summary>
		/// Name under which the Review component is registered in CompList and listed in the page
		/// collection.
		/// </summary>
		const string m_REV = "Review";
        const string m_REV_GRID_ID = "gUseReview";

        /// <summary>
        /// Kept in applet state under the m_REV_GRID_ID key rather than in a field; the as-string
        /// cast yields null when no string is stored, and the grid-state reload then falls back to
        /// the "GridID" value.
        /// </summary>
        private string m_DispGridId
        {
            get
            {
                return GetStateValue(m_REV_GRID_ID) as string;
            }
            set
            {
                this.SaveStateValue(m_REV_GRID_ID, value);
            }
        }
		/// <summary>
		/// Resets the component list to one fresh Review component assigned to the current user's
		/// employee. Each step runs only if the one before succeeded. If NewComponent returns null,
		/// the list stays empty and the result is still a success. An exception goes to the error
		/// box, and the last result is returned.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try
			{
				result = base.SetDefaultValues();
				
				if(result.IsSuccess)
				{
					result = CompList.Clear();
				
					if(result.IsSuccess)
					{
						IReview rev = (IReview)ServerApplication.NewComponent("Welririx.CDR.Use.Review", null, CurrentUser);
						
						if(rev != null)
						{
							rev.AssignedTo.EmployeeID = CurrentUser.Employee.EmployeeID;
							CompList.Add(rev, m_REV);
						}
					}
				}
			}
			catch (Exception excp)
			{
				OpenErrorBox(excp);
			}

			return result;
		}

		/// <summary>
		/// Removes each state value this applet writes, so a later use starts without a stale grid
		/// ID or reviewer.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			//clear grid
            ClearStateValue(m_REV_GRID_ID);
			//clear other
			ClearStateValue("CurrentPage");                        
            ClearStateValue("ReviewerID");
            ClearStateValue("GridID");                        
		}

		/// <summary>
		/// Links the to-do list page to the same Review component name that SetDefaultValues
		/// registers.
		/// </summary>
		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			BusObjColl.Add(new BusObjPageItem(@"UseReviewCheckToDoList.aspx", "Welririx.CDR.Use", m_REV));
			return Result.Success;
		}
		
        public Result InitView(object key)
        {
            return Result.Success;
        }

        /// <summary>
        /// Rebuilds the rows for the given user on each call; gridId and parameters are not used.
        /// A failed query leaves the grid as it was and is returned.
        /// </summary>
        public Result UpdateToDoListGrid(string gridId, GridState gstate, IAccessUser user, StringDictionary parameters)
        {
            DataTablePager dt = null;
            Result result = ReturnDataTable(user.Employee.EmployeeID, out dt);

            // A null grid state is not an error: the query still runs and its result is returned,
            // but the rows are not stored anywhere.
            if (result.IsSuccess && gstate != null)
            {
                gstate.AddData(dt, false);
            }

            return result;
        }

        public Result SetToDoListGridId(string gridId)
        {
            m_DispGridId = gridId;
            return Result.Success;
        }

        /// <summary>
        /// Clears and rebuilds the columns on each call, then binds the rows from a single query.
        /// The third argument of each column is the same common ID that ReturnDataTable selects.
        /// </summary>
        public Result InitializeToDoListGrid(Grid grid, IAccessUser user, StringDictionary parameters)
        {
            grid.Columns.Clear();
            grid.UseBindForId = true;
            grid.MultiSelect = false;
			// Sorts by SUSPDT, the Due Date column added further down.
			grid.SortColumn = "SUSPDT";
            
            // Saved so the grid-state reload can find this grid when no display grid ID was set.
            SaveStateValue("GridID", grid.ID);

            string employeeId = user.Employee.EmployeeID;
            SaveStateValue("ReviewerID", employeeId);

            DataTablePager dt = null;
            // The query runs before the columns are built, but its rows are bound only at the end,
            // after the key column is set.
            ReturnDataTable(user.Employee.EmployeeID, out dt);

            // The review number zooms into the review viewer applet using its own APUseReviewKEY
            // value.
            GridColumn descColumn = new GridColumn("APUseReviewKEY", "Review #", "Review.ReviewKey");
            descColumn.DataType = DataType.Text;
            descColumn.ZoomColumn = @"APUseReviewKEY";
            descColumn.DecimalPlaces = 0;
            descColumn.Moniker = "Welririx.CDR.Use.Review";
			
			descColumn.Zoom = @"Welririx.CDR.Use.UseReviewViewerApplet";
            grid.Columns.Add(descColumn);

            // Address text is drawn by the address columns applet in compact form, from the fields
            // that GetSearchParams adds to the select list in ReturnDataTable.
            GridColumn addressColumn = new GridColumn("ADDRKEY", "Address", "Review.UseApplication.Address");
			addressColumn.SourceMoniker = "Welririx.Property.AddressColumnsApplet";
			addressColumn.SourceMode    = "Compact";
			addressColumn.Moniker = "Welririx.CDR.Use.Review";
			grid.Columns.Add(addressColumn);


            descColumn = new GridColumn("REVIEWTYPE", "Review Type", "Review.ReviewType.Code");
            descColumn.Moniker = "Welririx.CDR.Use.Review";
            grid.Columns.Add(descColumn);

            descColumn = new GridColumn("TYPENO", "#", "Review.ReviewTypeNumber");
            descColumn.Moniker = "Welririx.CDR.Use.Review";
            grid.Columns.Add(descColumn);          

            // Zooming on the application number opens the application viewer with the value of the
            // hidden APUSEKEY column.
            descColumn = new GridColumn("APNO", "A/P #", "Review.UseApplication.ApplicationNumber");
			descColumn.ZoomColumn = @"APUSEKEY";
			descColumn.Zoom = "Welririx.CDR.Use.UseApplicationViewerApplet";
			descColumn.Moniker = "Welririx.CDR.Use.Review";
			descColumn.Width = 100;
			grid.Columns.Add(descColumn);


			descColumn = new GridColumn("APTYPE", "Application Type", "Review.UseApplication.ApplicationType.ApplicationType");
			descColumn.Moniker = "Welririx.CDR.Use.Review";
			grid.Columns.Add(descColumn);


            descColumn = new GridColumn("ISSDTTM", "Issued", "Review.IssuedDateTime");
            descColumn.Moniker = "Welririx.CDR.Use.Review";
            grid.Columns.Add(descColumn);        

			descColumn = new GridColumn("SUSPDT", "Due Date", "Review.DueDate");
			descColumn.Moniker = "Welririx.CDR.Use.Review";
			grid.Columns.Add(descColumn);

			// Hidden column that only carries the application key needed by the A/P # zoom.
			descColumn = new GridColumn("APUSEKEY", "", "Review.UseApplication.UseApplicationKey");
			descColumn.HideAlways = true;
			descColumn.Moniker = "Welririx.CDR.Use.Review";
			grid.Columns.Add(descColumn);

            // next line must use the Review IComponent InterfaceProp name KeyColumn
            grid.KeyColumn = @"APUseReviewKEY";         

            grid.AddData(dt);

            return Result.Success;
        }

        /// <summary>
        /// Adds the single row action; its second argument names the handler OnRecordResult.
        /// </summary>
        public Result PopulateToDoListActionCommands(MenuCommandCollection commands)
        {
			commands.Add(new MenuCommand("Record Results", "OnRecordResult"));
			return Result.Success;
        }

		public Result OnRecordResult(string sGridId)
		{
			Result result = Result.Success;
            Welririx.UI.Web.Controls.GridState gridState = GetControlValue(sGridId) as GridState;
            int reviewKey = 0;
			// The selected key must be a boxed int; with no selection, reviewKey stays 0.
			object key =  gridState.SelectedKey;
			if(key != null)
			{
				reviewKey = (int)(key);
			}

            //filtering for row that matter
			if(reviewKey > 1)//do not show no row key
			{
				// Only keys of 2 or more open the child applet. With no selection (0) or a key of
				// 1, nothing opens and Success is returned. With key 57, the applet opens on
				// review 57, and ReloadReview2 runs when it returns.
				result = CallChildApplet("Welririx.CDR.Use.UseReviewRecordResultApplet",
					new Welririx.UI.Web.Events.EventDelegate(ReloadReview2),reviewKey);
			}

			return result;
		}

        public Result OnValidate()
        {
            return Result.Success;
        }

        /// <summary>
        /// Refills the rows for the employee in the "ebReviewer" control; exceptions go to the
        /// error box.
        /// </summary>
        public Result ReloadReview()
        {
            Result result = Result.Success;

            try
            {
                object oEmpId = GetControlValue("ebReviewer");
                string sEmpId = null;
                if (oEmpId != null)
                {
                   sEmpId = oEmpId.ToString();
                }
                result = LoadNotResolvedReview(sEmpId);
            }
            catch (Exception excp)
            {
                OpenErrorBox(excp);
            }

            return result;
        }
		
		/// <summary>
		/// Matches the EventDelegate signature used for child-applet callbacks and ignores the
		/// arguments passed back.
		/// </summary>
		public Result ReloadReview2(params object[] obj)
		{
			return ReloadReview();
		}

        /// <summary>
        /// Opens an employee search popup keyed on EmployeeID, with SystemPopupClosed as its
        /// callback.
        /// </summary>
        public Result ReviewerPopupSearch()
        {
            return CallChildApplet("Welririx.Resources.InspectorPopupApplet", new EventDelegate(SystemPopupClosed), "Welririx.Resources.Employee", "EmployeeID");
        }

        /// <summary>
        /// On the view page the Grid control is filled directly; elsewhere its GridState is filled.
        /// Both are found by the stored display grid ID.
        /// </summary>
        private Result LoadNotResolvedReview(string sEmployeeID)
        {
            Result result = Result.Success;

            try
            {
                bool bInViewPage = base.InViewPage;
                DataTablePager table = null;
                // With no reviewer chosen, the current user's own reviews are loaded.
                if (sEmployeeID == null)
                {
                    sEmployeeID = CurrentUser.Employee.EmployeeID;
                }
                result = ReturnDataTable(sEmployeeID, out table);
                if (result.IsSuccess)
                {
                    if (bInViewPage)
                    {
                        result = LoadDataTableToGrid(table, m_DispGridId);
                    }
                    else
                        result = LoadDataTableToGridState(table, m_DispGridId);
                }
            }
            catch (Exception excp)
            {
                OpenErrorBox(excp);
            }

            return result;
        }

        private Result LoadDataTableToGrid(DataTablePager table, string sGridName)
        {
            Result result = Result.Success;

            try
            {

                Grid dataGrid = (Grid)(FindControl(sGridName));
                if (table != null && dataGrid != null)
                {
                    result = dataGrid.AddData(table);
                }
                else
                {
                    // A null table or no control with that ID both end here with error 32004.
                    result = new Result(32004L, ResultSeverity.Exception, "Invalid data table or grid found while loading search results.");
                }
            }
            catch (Exception excp)
            {
                OpenErrorBox(excp);
            }

            return result;
        }
        private Result LoadDataTableToGridState(DataTablePager table, string sGridName)
        {
            Result result = Result.Success;

            try
            {
                if (sGridName == null)
                {
                    // Falls back to the grid ID saved by InitializeToDoListGrid when
                    // SetToDoListGridId was never called.
                    sGridName = (string)GetStateValue("GridID");
                }

                GridState gridState = GetControlValue(sGridName) as GridState;
                if (table != null && gridState != null)
                {
                    result = gridState.AddData(table);
                }
                else
                {
                    result = new Result(32004L, ResultSeverity.Exception, "Invalid data table or grid found while loading search results.");
                }
            }
            catch (Exception excp)
            {
                OpenErrorBox(excp);
            }

            return result;
        }
        /// <summary>
        /// Builds and runs the open-review query for one employee and returns the rows through dt.
        /// dt stays null on any failure, including an early return while the schema is being built.
        /// </summary>
        private Result ReturnDataTable(string sEmployeeID, out DataTablePager dt)
        {
            Result result = Result.Success;
            dt = null;

            try
            {
                //select
                DBOperativeCollection selectCollection = new DBOperativeCollection();
                selectCollection.Add(new IDOperativeByCommonID("CDR.Use", "Review.ReviewKey"));
                selectCollection.Add(new IDOperativeByCommonID("CDR.Use", "Review.ReviewType.Code"));
                selectCollection.Add(new IDOperativeByCommonID("CDR.Use", "Review.ReviewTypeNumber"));
                selectCollection.Add(new IDOperativeByCommonID("CDR.Use", "Review.DueDate"));
                selectCollection.Add(new IDOperativeByCommonID("CDR.Use", "Review.IssuedDateTime"));

                selectCollection.Add(new IDOperativeByCommonID("CDR.Use", "Review.UseApplication.ApplicationNumber"));
                selectCollection.Add(new IDOperativeByCommonID("CDR.Use", "Review.UseApplication.ApplicationType.ApplicationType"));
                selectCollection.Add(new IDOperativeByCommonID("CDR.Use", "Review.UseApplication.UseApplicationKey"));

                IAddress addCom = (IAddress)ServerApplication.NewComponent("Welririx.Property.Address", null, CurrentUser);
                // The address component appends its own select fields for the application's
                // address to selectCollection.
                result = addCom.GetSearchParams("CDR.Use", "Review.UseApplication.Address", selectCollection, null, null, false, false);



                //search criteria
                DBOperativeCollection condCollection = new DBOperativeCollection();
                condCollection.Add(new IDOperativeByCommonID("CDR.Use", "Review.AssignedTo", ComparisonOperator.Equal, sEmployeeID));
                // Only reviews whose result equals a single space match.
                condCollection.Add(new IDOperativeByCommonID("CDR.Use", "Review.ReviewResult", ComparisonOperator.Equal, " "));
                
                DBOperativeCollection finishCollection = new DBOperativeCollection();
                finishCollection.Add<IReview>(x => x.UseApplication.ExpireDateTime > ServerApplication.GetDateToday());
                finishCollection.Add<IReview>(x => x.UseApplication.ExpireDateTime == null);
                // The two expiry tests are ORed inside the nested group, and the group is ANDed
                // with the conditions above. An application that expires after GetDateToday, or
                // has no expiry, passes; one that expires at or before that value is dropped.
                condCollection.Add(new IDOpNestCollection(finishCollection, Concatinator.OR, Concatinator.AND));


                //datasource
                DataSource dataSource = new DataSource();
                if (dataSource != null)
                {
                    // The schema starts from the use application, and each later step adds the
                    // tables it needs. A failed step returns its result at once.
                    SchemaLoader schemaLoader = ServerApplication.GetSchemaLoader(CurrentUser.GetProvider());
					
					CDBSchema dbSchema = null;
					result = schemaLoader.GenerateSchemaByCommonID("CDR.Use", "Review.UseApplication", ref dbSchema);
					if (!result.IsSuccess) return result;
					result = schemaLoader.AddToSchemaByCommonID("CDR.Use", "Review.UseApplication.ApplicationType", ref dbSchema);
					if (!result.IsSuccess) return result;

					result = addCom.AddTablesToSchema(schemaLoader, "CDR.Use", "Review.UseApplication.Address", ref dbSchema);
					if (!result.IsSuccess) return result;

					result = schemaLoader.AddToSchemaByCommonID("CDR.Use", "Review.ReviewType", ref dbSchema);
					if (!result.IsSuccess) return result;

                    result = dataSource.Init(dbSchema, CurrentUser.GetProvider());
                    if (result.IsSuccess)
                    {
						DataSetPager dataTable = null;
			
						result = dataSource.Select_AsSingleTable(selectCollection, condCollection, null, ref dataTable);
                        if (result.IsSuccess)
                        {
                            // Only the first table of the returned set is used.
                            dt = (DataTablePager)dataTable.Tables[0];
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                OpenErrorBox(excp);
            }

            return result;
        }
	}
}
