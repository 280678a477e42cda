/*
 * Declares the controls of a review search view and runs the search applet behind it, which finds
 * reviews that have no result code recorded yet. The user control only holds references to
 * controls bound from markup and hooks an empty load handler. The applet builds filter operatives
 * and hands them to the base search. It then sends the selected review keys to a single-review or
 * a group result applet, depending on how many there are. Popup callbacks write the chosen values
 * back into the view. A session entry keyed per applet instance remembers which control opened the
 * use applications popup until that popup closes.
 */
namespace Welririx.CDR.Use
{
    using System;
    using System.Collections;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Collections.Generic;
    using Welririx.CDR;
    using Welririx.Core;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Events;
    using Welririx.Core.AccessControl;
    using Welririx.Core.Business;
    using Welririx.Core.Data;
    using Welririx.Search;
    using Welririx.Resources;

    /// <summary>
    /// Carries no logic of its own: its fields are filled from the markup, and the only event
    /// hookup is the empty Page_Load.
    /// </summary>
    public abstract class UseReviewRecordResultSearch : UserControl
    {
        protected UI.Web.Controls.Grid gUseReviews;
        protected UI.Web.Controls.EditBox ebReviewer;
        protected UI.Web.Controls.Button button2;
        protected UI.Web.Controls.Button button3;
        protected UI.Web.Controls.Button button4;
        protected UI.Web.Controls.Button button5;
        protected UI.Web.Controls.GroupBox gbSearchCriteria;
        protected UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.GridColumn gcReviewDueDate;
        protected Welririx.UI.Web.Controls.GridColumn gcReviewTypeNo;
        protected Welririx.UI.Web.Controls.Button button1;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        protected override void OnInit(System.EventArgs e)
        {
            // The Load handler is attached before base.OnInit runs, so it is in place before the
            // load stage begins.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }

    public class UseReviewRecordResultSearchApplet : Welririx.Search.SearchApplet
    {
        /// <summary>
        /// Shown by OnRecordResult when no review keys could be read from the grid.
        /// </summary>
        private const string NOREVIEWMSG = "No reviews are selected in the grid.";

        public UseReviewRecordResultSearchApplet() { }

        protected string SessionPopupSource
        {
            get
            {
                // Scoping the key by instance id keeps two open instances of this applet from
                // overwriting each other's popup source; an instance id of 12 gives the key
                // "12_SOURCE".
                return VContext.InstanceId + "_SOURCE";
            }
        }

        public override Result InitView()
        {
            // The initial view lists reviews whose result code equals a single space, optionally
            // narrowed to the current employee's assignments.
            DBOperativeCollection rOps = new DBOperativeCollection();

            rOps.Add(new IDOperativeByCommonID("CDR.Use", "Review.ReviewResult.Code", ComparisonOperator.EqualsTo, " "));
            // The assignee filter is added only when the employee id is not a single space; with a
            // single-space id, reviews assigned to anyone are included.
            if (CurrentUser.Employee.EmployeeID != " ")
            {
                rOps.Add(new IDOperativeByCommonID("CDR.Use", "Review.AssignedTo.EmployeeID", ComparisonOperator.EqualsTo, CurrentUser.Employee.EmployeeID.ToString()));
            }
            return base.InitView(true, base.PagePath + @"/UseReviewRecordResultSearch.ascx", rOps);
        }

        /// <summary>
        /// Same filters as the parameterless InitView, plus a match on the given use application
        /// key.
        /// </summary>
        public Result InitView(int key)
        {
            DBOperativeCollection rOps = new DBOperativeCollection();

            rOps.Add(new IDOperativeByCommonID("CDR.Use", "Review.UseApplication.UseApplicationKey", ComparisonOperator.EqualsTo, key));
            rOps.Add(new IDOperativeByCommonID("CDR.Use", "Review.ReviewResult.Code", ComparisonOperator.EqualsTo, " "));
            if (CurrentUser.Employee.EmployeeID != " ")
            {
                rOps.Add(new IDOperativeByCommonID("CDR.Use", "Review.AssignedTo.EmployeeID", ComparisonOperator.EqualsTo, CurrentUser.Employee.EmployeeID.ToString()));
            }
            return base.InitView(false,true,base.PagePath + @"/UseReviewRecordResultSearch.ascx", rOps);
        }

        public override Result PerformSearch()
        {
            Result rs = Result.Success;
            DBOperativeCollection rOps = new DBOperativeCollection();
            DBOperativeCollection pendingOps = new DBOperativeCollection();

            // The three result-code tests are grouped in one nest built with Or and And, so a
            // review counts as pending whether its code is null, empty or a single space.
            pendingOps.Add(new IDOperativeByCommonID("CDR.Use", "Review.ReviewResult.Code", ComparisonOperator.IsNull));
            pendingOps.Add(new IDOperativeByCommonID("CDR.Use", "Review.ReviewResult.Code", ComparisonOperator.EqualsTo, ""));
            pendingOps.Add(new IDOperativeByCommonID("CDR.Use", "Review.ReviewResult.Code", ComparisonOperator.EqualsTo, " "));
            rOps.Add(new IDOpNestCollection(pendingOps, Concatinator.Or, Concatinator.And));

            // The nest is passed to the base search as extra where operatives rather than
            // replacing its other criteria.
            rs = PerformSearchAddingWhereOps(rOps);

            return rs;
        }

        public Result OnGroupNamePopup()
        {
            Result rs = Result.Success;
            // Whatever is already typed in the group name box is sent to the popup together with
            // the Use product family; OnGroupClosePopup receives the result.
            string strGroupName = GetControlValueContaining("ebGroupName").ToString();
            rs = CallChildApplet("Welririx.CDR.ApplicationGroupPopupApplet", new EventDelegate(OnGroupClosePopup), true
                , CDRProductFamily.Use, strGroupName);
            return rs;
        }

        /// <summary>
        /// Handles the group popup closing. For each selected row it stores the group key and
        /// writes the group name into the group name box that opened the popup.
        /// </summary>
        public Result OnGroupClosePopup(params object[] val)
        {
            Result rs = Result.Success;

            // Any other argument shape returns Success and leaves state and controls untouched.
            if (val != null && val.Length > 0 && val[0] is GridState)
            {
                GridState gridVal = val[0] as GridState;
                if (gridVal != null && gridVal.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow row in gridVal.SelectedRows)
                    {
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            // Cells whose column has no ID are skipped; when several rows are
                            // selected, later rows overwrite the key and name taken from earlier
                            // ones.
                            if (cell.Column.ID != null)
                            {
                                if (cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0)
                                {
                                    int appGroupKey = int.Parse(cell.Value.ToString());
                                    // Keys of 1 or less are not stored; a key of 1 is ignored
                                    // while 2 is saved under "ApGroupKey".
                                    if (appGroupKey > 1)
                                        SaveStateValue("ApGroupKey", appGroupKey);
                                }
                                else if (cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupName") == 0)
                                {
                                    SetControlValueContaining("ebGroupName", cell.Value.ToString());
                                }
                            }
                        }
                    }
                }
            }
            return rs;
        }

        public Result OnRecordResultFromGIS(ComponentList cl)
        {
            Result rs = Result.Success;

            if (cl.Count > 0)
            {
                // The query casts every item in the list to IReview, which throws
                // InvalidCastException if any item is not one.
                IEnumerable<int> result = from IReview x in cl
                                          select x.ReviewKey;

                //transform to array
                int[] intResult = result.ToArray();

                //get list of review keys and send them to the group page and call the server.
                if (intResult.Length > 1)
                {
                    rs = CallChildApplet("Welririx.CDR.Use.UseReviewRecordResultGroupApplet", null, intResult);
                }
                else
                {
                    rs = CallChildApplet("Welririx.CDR.Use.UseReviewRecordResultApplet", null, intResult[0]);
                }
            }

            return rs;
        }

        public Result OnRecordResult()
        {
            Result rs = Result.Success;

            // Null means the grid name or grid state was not found, or no rows were selected.
            int[] reviewKeys = GetMultipleReviewKeys();

            if (reviewKeys != null)
            {
                if ((reviewKeys.Length == 1))
                {
                    // OnUpdateGrid is registered as the callback in both branches so the grid can
                    // be refreshed once the child applet reports back.
                    CallChildApplet("Welririx.CDR.Use.UseReviewRecordResultApplet", new EventDelegate(OnUpdateGrid), reviewKeys[0]); //the first item of the array.
                }
                else
                {
                    CallChildApplet("Welririx.CDR.Use.UseReviewRecordResultGroupApplet", new EventDelegate(OnUpdateGrid), reviewKeys);
                }
            }
            else
            {
                OpenMessageBox(NOREVIEWMSG);
            }

            return rs;
        }

        public Result OnUpdateGrid(params object[] vals)
        {
            Result rs = Result.Success;

            // The first value is cast to bool; only true triggers a new search, while false or no
            // values leaves the grid as it is.
            if (vals.Length > 0 && (bool)vals[0])
            {
                rs = PerformSearch();
                if (rs.IsSuccess)
                {
                    // Selections are cleared only after the search succeeds, so the reviews that
                    // were just recorded do not stay selected.
                    GridState reviewGrid = (GridState)GetControlValContaining("gUseReviews");
                    if (reviewGrid != null)
                        rs = reviewGrid.ClearSelections();
                }
            }
            return rs;
        }

        private int GetReviewKey()
        {
            int intReviewKey = 0;
            string reviewGridName = "";
            // The grid is located by the first control value key ending in "gUseReviews".
            foreach (DictionaryEntry editBoxPair in VContext.ControlValues)
            {
                if (editBoxPair.Key.ToString().EndsWith("gUseReviews"))
                {
                    reviewGridName = editBoxPair.Key.ToString();
                    break;
                }
            }

            if (reviewGridName != null)
            {
                GridState reviewGrid = GetControlValue(reviewGridName) as GridState;

                if (reviewGrid != null && reviewGrid.SelectedKey != null)
                {
                    if (reviewGrid.SelectedRows.Count > 0)
                    {
                        // The break exits only the cell loop, so with several selected rows the
                        // last row's key is returned; 0 is returned when no key cell is found.
                        foreach (GridState.GridRow row in reviewGrid.SelectedRows)
                        {
                            foreach (GridState.GridCell cell in row.Cells)
                            {
                                if (cell.Column.ID != null && cell.Column.Bind.CompareTo("Review.ReviewKey") == 0)
                                {
                                    intReviewKey = int.Parse(cell.Value.ToString());
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Shown when the grid state is missing or has no selected key; 0 is still
                    // returned.
                    OpenMessageBox("Select a row from the grid.");
                }
            }

            return intReviewKey;
        }

        private int[] GetMultipleReviewKeys()
        {
            int[] intReviewKeys = null;
            int index = 0;
            // The grid's control name is looked up through EditBoxGridName in the control values
            // instead of being searched for by suffix.
            string reviewGridName = VContext.ControlValues[EditBoxGridName] as string;

            if (reviewGridName != null)
            {
                GridState reviewGrid = GetControlValue(reviewGridName) as GridState;

                if (reviewGrid != null && reviewGrid.SelectedRows.Count > 0)
                {
                    // The array is sized to the selected row count, and each row fills one slot
                    // from its first Review.ReviewKey cell; a row without that cell leaves its
                    // slot at 0, so three selected rows with one lacking the column yield one 0
                    // entry.
                    intReviewKeys = new int[reviewGrid.SelectedRows.Count];
                    foreach (GridState.GridRow row in reviewGrid.SelectedRows)
                    {
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            if (cell.Column.ID != null && cell.Column.Bind.CompareTo("Review.ReviewKey") == 0)
                            {
                                intReviewKeys[index] = int.Parse(cell.Value.ToString());
                                index++;
                                break;
                            }
                        }
                    }
                }
            }

            return intReviewKeys;
        }

        public Result UseApplicationsPopup()
        {
            Result rs = Result.Success;
            object[] parms = new object[] { true };

            // The id of the control that raised the popup is stored before the popup opens so that
            // PopupClosed knows where to write the selection.
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            rs = CallChildApplet("Welririx.CDR.Use.UseApplicationsPopupApplet", new EventDelegate(PopupClosed), parms);

            return rs;
        }

        public Result PopupClosed(params object[] info)
        {
            // The close is acted on only when a grid state is returned and a source id is stored;
            // otherwise Success is returned.
            if (info != null && info.Length > 0 && info[0] is GridState && (VContext.Session[SessionPopupSource] != null))
            {
                string editboxId = (string)VContext.Session[SessionPopupSource];
                // The entry is removed before it is used, so a later close cannot write into the
                // same control again, even when no key was selected.
                VContext.Session.Remove(SessionPopupSource);

                GridState gs = info[0] as GridState;
                
                if (gs.SelectedKey != null)
                {
                    // The selected key is converted to a string and written into the stored
                    // control, and the result of that write is returned.
                    return SetControlValue(editboxId, Converter.CastToString(gs.SelectedKey));
                }
            }
            return Result.Success;
        }
    }
}
