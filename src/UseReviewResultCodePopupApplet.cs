/*
 * Runs a modal popup where a user searches review result codes by code text and description,
 * optionally keeping only codes that are effective today, and picks one row from a grid to hand
 * back to the caller. A caller opens it through one of the InitView overloads, which copies the
 * search criteria into the shared "ReviewResult" component and may fill the shared filter group
 * collection first. InitialLoad and the search handler then pass that state to LoadFilterCode.
 * LoadFilterCode searches codes linked to those filter groups when the collection has entries, and
 * all codes when it is empty. Deleting a grid row first checks that no review still uses the code.
 */
#region

using System;
using System.Collections;
using Welririx.CDR;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

#endregion

namespace Welririx.CDR.Use
{
    /// <summary>
    /// Popup applet for searching and selecting review result codes.
    /// </summary>
    public class UseReviewResultCodePopupApplet : Welririx.UI.Web.ChildVisualApplet
    {
        public UseReviewResultCodePopupApplet()
        {

        }

        /// <summary>
        /// Address of the popup page, built from the base page path; both InitView overloads open
        /// this URL.
        /// </summary>
        protected override string PageUrl
		{
			get { return base.PagePath + "/UseReviewResultCodePopup.aspx"; }
		}

        const string filterGroup = "FilterGroupCollection";

        /// <summary>
        /// Message shown by DeleteGridRows when the reviews query for the deleted code does not
        /// come back as no data found.
        /// </summary>
        private const string CODEINUSE = "The result code cannot be deleted because it is currently in use.";

        /// <summary>
        /// Key made of the view instance id plus "_SOURCE", so each popup instance gets its own
        /// value.
        /// </summary>
        protected string SessionPopupSource
        {
            get { return VContext.InstanceId + "_SOURCE"; }
        }
     
        #region Method Overrides
        /// <summary>
        /// Deletes only when OnReviewResultDelete reports success with no data found, meaning no
        /// review row holds the code; any other outcome keeps the row, redraws the grid and shows
        /// CODEINUSE.
        /// </summary>
        protected override Result DeleteGridRows(GridState gs)
        {
            Result result = Result.Success;

            result = OnReviewResultDelete();
            if (result.IsSuccess && result.IsNoDataFound)
            {
                // After the base delete, the "ReviewResults" collection is reloaded so it matches
                // the stored data, and its result is added to the delete result.
                result = base.DeleteGridRows(gs);
                IReviewResultCollection coll = (IReviewResultCollection)CompList.GetByID("ReviewResults"); 
                if (coll != null)
                {
                    result += coll.Load();          
                }
            }
            else
            {
                // Refreshing the grid brings back the row the user marked for deletion, since
                // nothing was deleted.
                gs.Refresh(true);  
                OpenMessageBox(CODEINUSE);
                
            }
            return result;
        }
        
        /// <summary>
        /// Registers the three components under the IDs the other methods look up: "ReviewResult"
        /// holds the search criteria, "ReviewResults" holds the grid rows, and filterGroup holds
        /// the filter groups that narrow the search.
        /// </summary>
        protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();
			if (result.IsSuccess)
			{
                CompList.Add("Welririx.CDR.Use.ReviewResult", "ReviewResult");
                CompList.Add("Welririx.CDR.Use.ReviewResultCollection", "ReviewResults");
                CompList.Add("Welririx.CDR.Use.FilterGroupCollection", filterGroup);
			}

			return result;
		}


		/// <summary>
		/// The first load runs the same search as the search button, using whatever criteria and
		/// filter groups InitView left in the shared components.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result += base.InitialLoad();

            IReviewResult oReviewResult= (IReviewResult)CompList.GetByID("ReviewResult");
            result += LoadFilterCode(oReviewResult);      
     

			return result;
        }

		#endregion

        #region Event Methods

        /// <summary>
        /// Opens the popup with the given result code and description.
        /// </summary>
        public Result InitView(IReviewResult oReviewRes)
        {
            Result result = Result.Success;
            // Marking the view clean means a new popup starts with no pending changes.
            IsClean = true;

            if (result.IsSuccess)
            {
                // Only code and description are copied into the shared criteria component; the
                // filter group collection keeps whatever it already holds.
                IReviewResult res = (IReviewResult)CompList.GetByID("ReviewResult");                
                res.Code = oReviewRes.Code;
                res.Description = oReviewRes.Description;              
                result = OpenModalWindow(PageUrl, ModalDialogWidth, ModalDialogHeight, "Result Code Popup");

            }
            return result;
        }


        /// <summary>
        /// Opens the popup, limiting the result codes to the filter groups of the reviews' type.
        /// </summary>
        public Result InitView(IReviewResult oReviewRes,IReviewCollection objReviews)
        {
            Result result = Result.Success;
            IsClean = true;
            // rtk holds each review's type key as an int; keys of 1 or less are skipped and never
            // narrow the codes.
            int rtk = 0;
            if (result.IsSuccess)
            {
                IReviewResult res = (IReviewResult)CompList.GetByID("ReviewResult");
                res.Code = oReviewRes.Code;
                res.Description = oReviewRes.Description;
              
                bool isNew = false;
                bool isFound = false;
                IFilterGroupCollection FilterGroups = (IFilterGroupCollection)CompList.GetByID(filterGroup);
                IReviewTypeCollection ReviewTypes = (IReviewTypeCollection)NewComponent("Welririx.CDR.Use.ReviewTypeCollection", CurrentUser.UserInfo);

                if (FilterGroups != null && ReviewTypes != null)
                {
                    IReviewType foundType = null;
                    // Gathers the distinct review types of the given reviews, but at most one
                    // survives: when a second type appears the list is emptied and the loop stops,
                    // so all codes are shown. For example, reviews of types 3, 3 and 5 empty the
                    // list when 5 is added.
                    foreach (IReview review in objReviews)
                    {
                        rtk = Converter.CastToInt(review.ReviewType.ReviewTypeKey);
                        if (rtk > 1)
                        {
                            ReviewTypes.FindByKey(rtk, ref foundType);
                            if (foundType == null)
                            {
                                ReviewTypes.Add(review.ReviewType);
                            }

                            if (ReviewTypes.Count > 1)
                            {
                                ReviewTypes.Clear(); //More than one review type, all codes are shown
                                break;
                            }
                        }
                    }


                    // The shared filter groups are rebuilt from scratch. Because ReviewTypes holds
                    // one type or none, the loop below runs at most once.
                    FilterGroups.Clear();
                    IFilterGroup foundGroup = null;
                    foreach (IReviewType revType in ReviewTypes)
                    {

                        DBOperativeCollection oDBOColl = new DBOperativeCollection();
                        IFilterGroupCollection filterGroups = (IFilterGroupCollection)NewComponent("Welririx.CDR.Use.FilterGroupCollection", CurrentUser.UserInfo);                       
                        if (FilterGroups != null && filterGroups != null)
                        {
							// Asks for filter groups of the by-review-type kind that are linked to
							// this review type.
							oDBOColl.Add(new IDOperativeByCommonID("CDR.Use", "FilterGroup.GroupType", ComparisonOperator.Equal, CDRFilterCodeGroupType.ByReviewType));							
							oDBOColl.Add(new IDOperativeByCommonID("CDR.Use", "FilterGroup.ReviewTypeLinks.ReviewType", ComparisonOperator.Equal, revType.ReviewTypeKey));

                            result += filterGroups.Load(oDBOColl);
                            // A review type with no filter groups sets isNew, and every code is
                            // then shown.
                            if (filterGroups.Count == 0)
                            {
                                
                                isNew = true;
                                break;
                            }

                            foreach (IFilterGroup item in filterGroups)
                            {
                                // A group flagged ShowAllCode sets isFound, and every code is then
                                // shown. Groups added before it are dropped again by the clear
                                // below.
                                if (item.ShowAllCode)
                                {
                                    
                                    isFound = true;
                                    break;
                                }

                                // Adds each group only if its key is not yet present, so the
                                // shared collection holds no duplicates.
                                FilterGroups.FindByKey(item.FilterGroupKey, ref foundGroup);
                                if (foundGroup == null)
                                {
                                    result += FilterGroups.Add(item);

                                }
                            }

                              if (isFound == true)
                              {
                                  break;
                              }

                        }

                    }

                    // An empty filter group collection is what makes LoadFilterCode search all
                    // codes instead of only the linked ones.
                    if (isFound == true || isNew == true) //all codes are shown
                    {
                        result += FilterGroups.Clear();
                    }
                }

                // The popup opens whether or not the filter groups loaded; the final assignment
                // replaces any result gathered above with the open result.
                result = OpenModalWindow(PageUrl, ModalDialogWidth, ModalDialogHeight, "Result Code Popup");

            }
            return result;
        }



        /// <summary>
        /// Clears the result code and description text boxes.
        /// </summary>
        public Result OnClearSearchCriteria()
        {
            Result result = Result.Success;

            // Finds controls whose keys end with ebResultCode or ebCodeDesc, so prefixed or
            // decorated names still match. All keys are gathered before any value is set.
            System.Collections.IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();
            ArrayList controlsToClear = new System.Collections.ArrayList();
            while (enumerator.MoveNext())
            {
                if (enumerator.Key.ToString().EndsWith("ebResultCode") || enumerator.Key.ToString().EndsWith("ebCodeDesc") )
                {
                    controlsToClear.Add(enumerator.Key.ToString());                   
                }
            }

            foreach (String control in controlsToClear)
            {
                if (control.Length > 0)
                {
                    // Each matching control is set to an empty string; the loop stops at the first
                    // failure and returns that result.
                    result = SetControlValue(control, "");                 
                }
                
                if (!result.IsSuccess)
                    break;
            }

            return result;
         }

            
        /// <summary>
        /// Loads all the data from the server that matches the search criteria.
        /// </summary>
        public Result OnReviewResultSearch()
        {
            Result result = Result.Success;

            IReviewResult objRevResult = (IReviewResult)CompList.GetByID("ReviewResult");

            // Uses the criteria held in the shared component; if it was never registered, nothing
            // is loaded and success is returned.
            if (objRevResult != null)
            {
                result = LoadFilterCode(objRevResult);
            }

            return result;
        }

        /// <summary>
        /// Closes the popup, passing back the grid with the selected record.
        /// </summary>
        public Result OnReviewResultSelect()
        {
            Result result = Result.Success;

            string gName = "gReviewResult";

            if (gName != null)
            {
                GridState gs = GetControlValue(gName) as GridState;

                // The popup closes and hands back the grid state only when at least one row is
                // selected; otherwise it stays open and success is still returned.
                if ((gs != null) && (gs.SelectedRows.Count > 0)) CloseModalView(gs);
            }
            return result;
        }

        /// <summary>
        /// Closing the popup screen
        /// </summary>
        public void OnReviewResultClose()
        {
            CloseModalView();
        }

		#endregion


        #region private methods

        /// <summary>
        /// Loads the review result codes that match the search criteria. When filter groups are set,
        /// only the codes linked to those filter groups are loaded; otherwise all review result codes are searched.
        /// </summary>
        /// <param name="objRevResult"></param>
        private Result LoadFilterCode(IReviewResult objRevResult)
        {
            Result result = Result.Success;
            // Both shared components must exist, or nothing is loaded and success is returned.
            IReviewResultCollection oCompCollResult = (IReviewResultCollection)CompList.GetByID("ReviewResults"); //Gets the Review Result Collection

            IFilterGroupCollection oFilterGroup = (IFilterGroupCollection)CompList.GetByID(filterGroup);
            
            DBOperativeCollection oDBOColl = new DBOperativeCollection();
           

            if (result.IsSuccess && oFilterGroup != null && oCompCollResult != null)
            {
                oCompCollResult.Clear();

                GridState gs = (GridState)GetControlValueContaining("gReviewResult");

                // A non-empty filter group collection switches to a search over link rows between
                // codes and groups instead of over the codes table itself.
                if (oFilterGroup.Count > 0)
                {
                    string tableNameLink = "ReviewResultGroupLink";
                    string tableName ="ReviewResult";
                    if (oCompCollResult != null)
                    {
                        DBOperativeCollection filterGroups = new DBOperativeCollection();
                        IReviewResultGroupLinkCollection reviewResultGroupLinkCollection =  (IReviewResultGroupLinkCollection)NewComponent("Welririx.CDR.Use.ReviewResultGroupLinkCollection",CurrentUser);
                        filterGroups = new DBOperativeCollection();
                        foreach (IFilterGroup item in oFilterGroup)
                        {
                            // One name condition is added per filter group, and the nested
                            // collection joins them with Or. For groups A and B with code "X1",
                            // the query asks for (group A or B) and code containing "X1", plus the
                            // date ranges below.
                            filterGroups.Add(new IDOperativeByCommonID("CDR.Use", tableNameLink + ".FilterGroup.Name", ComparisonOperator.Equal, item.Name));
                        }
                        oDBOColl.Add(new IDOpNestCollection(filterGroups, Concatinator.Or, Concatinator.And));

                        if (objRevResult != null)
                        {
                            // A code or description that is empty or a single space adds no
                            // condition, so it matches everything.
                            if ( objRevResult.Code.Length > 0 && !objRevResult.Code.Equals(" "))
                            {
                                oDBOColl.Add(new IDOperativeByCommonID("CDR.Use", tableNameLink + "." + tableName + ".Code", ComparisonOperator.Contains, objRevResult.Code));                                    
                            }
                            if (objRevResult.Description != null &&  objRevResult.Description.Length > 0 && !objRevResult.Description.Equals(" "))
                            {
                                oDBOColl.Add(new IDOperativeByCommonID("CDR.Use", tableNameLink + "." + tableName + ".Description", ComparisonOperator.Contains, objRevResult.Description));
                                
                            }
                        }

                        string ckEffectiveOnly = GetDecoratedName("ckEffectiveOnly");
                        // The date filter applies when the effective-only checkbox is checked or
                        // its decorated name cannot be found. A code passes if its effective date
                        // is empty or not after today, and its expire date is empty or after
                        // today.
                        if (ckEffectiveOnly == null || (bool)GetControlValue(ckEffectiveOnly) == true)
                        {
                            DBOperativeCollection effCollection = new DBOperativeCollection();
                            effCollection.Add(new IDOperativeByCommonID("CDR.Use", tableNameLink + "." + tableName + ".EffectiveDate", ComparisonOperator.IsNull, "null"));
                            effCollection.Add(new IDOperativeByCommonID("CDR.Use", tableNameLink + "." + tableName + ".EffectiveDate", ComparisonOperator.LessThanOrEqual, ServerApplication.GetDateToday()));
                            oDBOColl.Add(new IDOpNestCollection(effCollection, Concatinator.Or, Concatinator.And));

                            DBOperativeCollection expCollection = new DBOperativeCollection();
                            expCollection.Add(new IDOperativeByCommonID("CDR.Use", tableNameLink + "." + tableName + ".ExpireDate", ComparisonOperator.IsNull, "null"));
                            expCollection.Add(new IDOperativeByCommonID("CDR.Use", tableNameLink + "." + tableName + ".ExpireDate", ComparisonOperator.GreaterThan, ServerApplication.GetDateToday()));
                            oDBOColl.Add(new IDOpNestCollection(expCollection, Concatinator.Or, Concatinator.And));


                        }

                        result = reviewResultGroupLinkCollection.Load(oDBOColl);
                        IReviewResult oReviewResult;
                        IReviewResult oFoundResult = null;
                        // Each link row only supplies a code; the full code record is loaded by
                        // key and added if it is not yet in the grid collection. A code linked to
                        // several groups therefore appears once.
                        foreach (IReviewResultGroupLink reviewResultGroupLink in reviewResultGroupLinkCollection)
                        {
                             oReviewResult = (IReviewResult)NewComponent("Welririx.CDR.Use.ReviewResult", CurrentUser);
                            oReviewResult.Code=reviewResultGroupLink.ReviewResult.Code;
                        
                            result += oReviewResult.LoadByKey();

                            if (result.IsSuccess && !result.IsNoDataFound)
                            {
                                oCompCollResult.FindByKey(oReviewResult.Code, ref oFoundResult);
                                if (oFoundResult == null)
                                {
                                    result = oCompCollResult.Add(oReviewResult);
                                }
                            }

                        }

                    }
                }// end of filter group count > 0
                else 
                {
                    DBOperativeCollection filterGroups = new DBOperativeCollection();
                    // Without filter groups, the query reads the review result table directly with
                    // the same code and description conditions.
                    filterGroups.Add(new IDOperative("CDR.Use", "USEREVIEWRESULT"));
                    if (objRevResult != null)
                    {
                        
                        if (objRevResult.Code.Length > 0 && !objRevResult.Code.Equals(" "))
                        {
                            oDBOColl.Add(new IDOperativeByCommonID("CDR.Use", "ReviewResult.Code", ComparisonOperator.Contains, objRevResult.Code));

                        }
                        if (objRevResult.Description != null && objRevResult.Description.Length > 0 && !objRevResult.Description.Equals(" "))
                        {
                            oDBOColl.Add(new IDOperativeByCommonID("CDR.Use", "ReviewResult.Description", ComparisonOperator.Contains, objRevResult.Description));

                        }
                    }


                    string ckEffectiveOnly = GetDecoratedName("ckEffectiveOnly");
                    // Same date rule as the filtered search, but compared against
                    // ServerApplication.GetDateNow rather than GetDateToday.
                    if (ckEffectiveOnly == null || (bool)GetControlValue(ckEffectiveOnly) == true)
                    {
                        DBOperativeCollection effCollection = new DBOperativeCollection();
                        effCollection.Add(new IDOperativeByCommonID("CDR.Use", "ReviewResult.EffectiveDate", ComparisonOperator.IsNull, "null"));
                        effCollection.Add(new IDOperativeByCommonID("CDR.Use", "ReviewResult.EffectiveDate", ComparisonOperator.LessThanOrEqual, ServerApplication.GetDateNow()));
                        oDBOColl.Add(new IDOpNestCollection(effCollection, Concatinator.Or, Concatinator.And));

                        DBOperativeCollection expCollection = new DBOperativeCollection();

                        expCollection.Add(new IDOperativeByCommonID("CDR.Use", "ReviewResult.ExpireDate", ComparisonOperator.IsNull, "null"));
                        expCollection.Add(new IDOperativeByCommonID("CDR.Use", "ReviewResult.ExpireDate", ComparisonOperator.GreaterThan, ServerApplication.GetDateNow()));
                        oDBOColl.Add(new IDOpNestCollection(expCollection, Concatinator.Or, Concatinator.And));
                    }

                    // Rows from this search are ordered by code; the filtered search adds rows in
                    // link order.
                    DBOperativeCollection orderByKey = new DBOperativeCollection();
                    orderByKey.Add(new IDOperativeByCommonID("CDR.Use", "ReviewResult.Code"));

                    result = oCompCollResult.Load(filterGroups, oDBOColl, orderByKey);

                }

                // The grid is refreshed after either search so it shows the reloaded collection.
                if (gs != null)
                {
                    gs.Refresh(true);
                }
            }

            return result;
        }
        /// <summary>
        /// Loads the reviews that use the result code being deleted.
        /// </summary>
        public Result OnReviewResultDelete()
        {
			Result result = Result.Success;
            
            // Get the grid control so we can get the deleted keys
            GridState gs = (GridState)GetControlValueContaining("gReviewResult");
            // Without a grid or a deleted key, an error result with code 100 is returned, and
            // DeleteGridRows then keeps the row.
            if ((gs == null) || (gs.DeletedKeys.Count == 0))
                return new Result(100, ResultSeverity.Error, "Could not find grid or grids deleted keys in control list");

    
          
            // Only the first deleted key is checked, and it is used as the code text.
            string sResult = (string)gs.DeletedKeys[0];

            // An empty or single-space key skips the query and returns plain success.
            if (sResult != null && sResult.Length > 0 && sResult.CompareTo(" ") != 0)
            {
                IReviewCollection reviewResultSearch = (IReviewCollection)NewComponent("Welririx.CDR.Use.ReviewCollection");
                if (reviewResultSearch != null)
                {
                    DBOperativeCollection tableColl = new DBOperativeCollection();
                    DBOperativeCollection resultCollDOCol = new DBOperativeCollection();

                    if (reviewResultSearch != null && resultCollDOCol != null)
                    {
						tableColl.Add(new IDOperative("CDR.Use", "USEREVIEW"));
						// Single quotes in the code are doubled before it is placed in the
						// free-form condition, so a quote in a code does not end the string
						// literal. The query result then tells DeleteGridRows whether any review
						// still holds this code.
						resultCollDOCol.Add(new IDOpFreeForm(" USEREVIEW.RESULT = '" + sResult.Replace("'", "''") + "'"));
                        result = reviewResultSearch.Load(tableColl, resultCollDOCol);
                    }
                }


            }
            return result;
        }

        #endregion

    }
}
