/*
 * Drives the Record Review Results window for one review: InitView loads the review and its
 * application into the component list under the key "Review" and opens UseReviewRecordResult.aspx,
 * then InitialLoad fills the tab pages and applies access rights. SetDefaultValues creates three
 * components that every handler shares through CompList: the review, a second review used for the
 * re-review, and a review problem. OnRecordResultSave validates the result code, then either opens
 * the Re-Review or Resolve Information modal or records the result at once. The modals close by
 * naming SaveReview, which records the result with the re-review and problem they filled in. State
 * values such as "Updated", "CurrentAction" and "CurrentRevType" carry decisions between postbacks
 * until CleanUpStateSettings clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.Core.Util;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Document;
using Welririx.Data;
using Welririx.CDR;
using Welririx.CDR.Use;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Applet for recording review results.
	/// </summary>
	public class UseReviewRecordResultApplet : InfoViewerApplet
	{
		/// <summary>
		/// Keys under which the three shared components sit in CompList. m_Review is also used as
		/// the literal "Review" segment of the access paths that the SetAccessOn... methods build.
		/// </summary>
		private const string m_Review = "Review";
		private const string m_UseReReview = "ReReview";
		/// <summary>
		/// Holds the review problem that carries resolution information; SaveReview passes it to
		/// RecordReviewResult together with the re-review component.
		/// </summary>
		private const string m_UseResolutionInfo = "ReviewProblem";

        /// <summary>
        /// Same text as the "Updated" state key, which the handlers read and write as a literal
        /// rather than through this constant.
        /// </summary>
        private const string UPDATED = "Updated";

        /// <summary>
        /// Monikers for the detail popups and detail components that the Details tab area creates
        /// through CallChildApplet and NewComponent.
        /// </summary>
        private const string ApplicationDetailsPopupAppletMoniker = "Welririx.CDR.Use.UseApplicationDetailsPopupApplet";
        private const string ReviewDetailsPopupAppletMoniker = "Welririx.CDR.Use.UseReviewDetailsPopupApplet";
        private const string ApplicationDetailMoniker = "Welririx.CDR.Use.ApplicationDetail";
        private const string ReviewDetailMoniker = "Welririx.CDR.Use.ReviewDetail";

        public UseReviewRecordResultApplet() { }

        /// <summary>
        /// Return the current ReviewKey
        /// </summary>
        public int ReviewKey
        {
            get
            {
                // Returns 0 when no review component is in the list, for example before
                // SetDefaultValues has run. Otherwise it returns the key of the review currently
                // loaded, which the next/previous handlers pass to the plan copy applet.
                int Key = 0;
                if (CompList.GetById<IReview>(m_Review) != null)
                {
                    IReview review = CompList.GetById<IReview>(m_Review);
                    if (review != null)
                    {
                        Key = review.ReviewKey;
                    }
                }
                return Key;
            }
        }

        #region Properties
        /// <summary>
        /// Gets the relative path to the page.
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                // Relative to PagePath; the same page that InitView opens and records as
                // "CurrentPage".
                return this.PagePath + "/UseReviewRecordResult.aspx";
            }
        }

        protected string SessionPopupSource
        {
            get
            {
                // The InstanceId prefix keeps the key distinct for each applet instance. The entry
                // records which control opened a popup so PopupClosed can write the chosen value
                // back into it.
                return this.VContext.InstanceId + "_SOURCE";
            }
        }

        protected string CurrentRevType
        {
            get
            {
                // Never returns null: returns "" until SetAccessFromReviewType stores a value of
                // the form "apType/revCode".
                if (this.GetStateValue("CurrentRevType") == null)
                    return "";

                return (string)this.GetStateValue("CurrentRevType");
            }
            set
            {
                this.SaveStateValue("CurrentRevType", value);
            }
        }

        /// <summary>
        /// Get the AccessType.
        /// </summary>
        public string AccessType
        {
            get
            {
                return "ReviewRecordResult";
            }
        }

        /// <summary>
        /// Gets the Base AccessPath.
        /// </summary>
        public string BaseAccessPath
        {
            get
            {
                // Only the first two slash-separated parts are used. For example, "Residential/R1"
                // gives "CDR/Use/Application Types/Residential/Review/R1/Record Review Results/".
                // An empty value, or one without a slash, yields null.
                if (!string.IsNullOrEmpty(CurrentRevType) && CurrentRevType.IndexOf('/') != -1)
                {
                    string type = CurrentRevType.Split('/')[0];
                    string code = CurrentRevType.Split('/')[1];

                    return "CDR/Use/Application Types/" + type + "/Review/" + code + "/Record Review Results/";
                }
                return null;
            }
        }
        	// Initial Key value key
		private string InitialValue
		{
			get
			{
				// Session key names for info viewer values, built per instance in the same way as
				// SessionPopupSource; CleanUpStateSettings removes them from the session.
				return this.VContext.InstanceId + "_InfoViewerInitVal";
			}		
		}
		// Initial component key value key
		public string ComponentName
		{
			get
			{
				return this.VContext.InstanceId + "_InfoViewerComponentName";			
			}
		}

		// Grid Name key
		private string GridName
		{
			get
			{
				return this.VContext.InstanceId + "_InfoViewerGridName";			
			}
		}

		// Last zoom link column key
		private string ZoomColumn
		{
			get
			{
				return this.VContext.InstanceId + "_LastZoomColumn";
			}
		}

        #endregion

        #region State Settings

        protected override Result RetrieveStateSettings()
        {
            // Adds nothing to the base behaviour; kept as an override point alongside
            // SaveStateSettings.
            Result res = base.RetrieveStateSettings();
            return (res);
        }

        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
        }

        protected override void CleanUpStateSettings()
        {
            // Clears the applet's own state values by their plain names. It then removes the
            // session entries stored under the instance-prefixed keys, so a later window with the
            // same instance id starts without leftover popup or grid data.
            base.CleanUpStateSettings();
            //Clear State Values
            this.ClearStateValue("CurrentPage");
            this.ClearStateValue("CurrentRevType");

            this.ClearStateValue("InfoViewerGridName");
            this.ClearStateValue("InfoViewerInitVal");
            this.ClearStateValue("LastZoomColumn");
            this.ClearStateValue("InOriginalInitialLoad");
            this.ClearStateValue("InfoViewerComponentName");
            this.ClearStateValue("IsZoomView");
            this.ClearStateValue("Updated");
            this.ClearStateValue("CurrentAction");

            
            VContext.Session.Remove(SessionPopupSource);
            VContext.Session.Remove(GridName);
            VContext.Session.Remove(ZoomColumn);
            VContext.Session.Remove(ComponentName);
            VContext.Session.Remove(InitialValue);

            //Clear Session Values
            this.ClearStateValue(SessionPopupSource);

        }

        #endregion

        #region base overriden methods
        protected override Result SetDefaultValues()
		{
			// Turns page validation on, empties CompList so no component from an earlier review
			// survives, then creates fresh components. Any exception is shown in an error box, and
			// the method returns whatever the base call produced.
			Result res = Result.Success;

            PageValidationMode = PageValidationMode.ValidationOn;

			try
			{
				res = base.SetDefaultValues();

				if (CompList != null)
					CompList.Clear();

				// Both reviews come from the same moniker with no key; only the list key tells
				// them apart. A component is added only when creation succeeds, which is why later
				// handlers check GetByID results for null.
				IReview cmpRev = (IReview)ServerApplication.NewComponent("Welririx.CDR.Use.Review", null, CurrentUser);
				if (cmpRev != null)
					CompList.Add(cmpRev, m_Review);

				IReview cmpReReview = (IReview)ServerApplication.NewComponent("Welririx.CDR.Use.Review", null, CurrentUser);
				if (cmpReReview != null)
					CompList.Add(cmpReReview, m_UseReReview);

				IReviewProblem cmpUseReviewProblem = (IReviewProblem)ServerApplication.NewComponent("Welririx.CDR.Use.ReviewProblem", null, CurrentUser);
				if (cmpUseReviewProblem != null)
					CompList.Add(cmpUseReviewProblem, m_UseResolutionInfo);

                // Starts "Updated" as false. OnCancelClick and OnClose cast this value to bool, so
                // it has to exist before either of them runs.
                SaveStateValue("Updated", false);
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return res;
		}

		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();

			// Maps this page to the application business object, with "Review" as the key of its
			// component in CompList.
			BusObjColl.Add(new BusObjPageItem("UseReviewRecordResult.aspx", "Welririx.CDR.Use.UseApplication", m_Review));

			return Result.Success;
		}

		/// <summary>
		/// Disable and Enable Save Button based on whether Access is enabled.
		/// </summary>
		/// <param name="Disabled">Disabled is passed in to determine as state.</param>
		/// <returns>Result</returns>
		private Result DisableSaveButton(bool Disabled)
		{
            // Results are combined with += so a failure from either command shows in the returned
            // Result. Both the Assign and the Save&Close buttons of the navigation bar take the
            // same disabled state.
            Result result = Result.Success;

			result += Page.AddCommand(new CmdSetInternalButtonDisabled("nbUseReviewRecordResult", "btnAssignReview", Disabled));
			result += Page.AddCommand(new CmdSetInternalButtonDisabled("nbUseReviewRecordResult", "btnSaveClose", Disabled));

            return (result);
		}

		/// <summary>
		/// Find a NavigationBar.
		/// </summary>
		/// <param name="cont">Control value.</param>
		/// <returns>NavigationBar</returns>
		private NavigationBar findNavBar(Control cont)
		{
			// Depth-first search: returns the control itself if it is a NavigationBar, otherwise
			// the first match found among its children in order, or null when the subtree holds
			// none.
			if (cont is NavigationBar)
				return cont as NavigationBar;

			//Search child controls
			if (cont.HasControls())
			{
				for (int i = 0; i < cont.Controls.Count; i++)
				{
					NavigationBar tmp = findNavBar(cont.Controls[i]);
					if (tmp != null)
						return tmp;
				}
			}
			return null;
		}

        public override Result InitView(object objKey)
        {
            Result result = Result.Success;

            try
            {
                // objKey must be a boxed int review key. A different type makes the cast throw,
                // and the catch reports it through the error box.
                int KeyReview = (int)objKey;

                // Sets IsZoomView to false only when the object[] overload has not already stored
                // a value.
                if (GetStateValue("IsZoomView") == null)
                {
                    SaveStateValue("IsZoomView", false);
                }

                // Records the grid name, initial key and component name before the review is
                // loaded, so the info viewer knows which component and column it navigates.
                InitInfoViewer(KeyReview, m_Review);

                IReview cmpApplReview = (IReview)CompList.GetByID(m_Review);

                cmpApplReview.ReviewKey = KeyReview;

                // Set before LoadByKey so that the load runs with recursive collection processing
                // enabled.
                cmpApplReview.ProcessCollectionsRecursively = true;

                result = cmpApplReview.LoadByKey();


                if (result.IsSuccess)
                {
                    // The application is reloaded only when its key is greater than 1; keys 0 and
                    // 1 skip this load.
                    if (cmpApplReview.UseApplication.UseApplicationKey > 1)
                    {
                        cmpApplReview.UseApplication.LoadByKey();
                    }

                    // Opens an 800 x 636 window and records "CurrentPage"; InitialLoad reads that
                    // value to decide whether to build the tabs.
                    result = OpenWindow(this.PagePath + "/UseReviewRecordResult.aspx", 800, 636);

                    SaveStateValue("CurrentPage", "UseReviewRecordResult.aspx");
                }
                else
                {
                    // A failed load becomes an exception so that the catch shows the description
                    // in an error box.
                    throw new Exception(result.Description);
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return result;
        }

        public Result InitView(object[] oParam)
        {
            Result result = Result.Success;

            if (oParam != null)
            {
                // oParam[0] must be the int review key. When exactly two elements are given, the
                // second is a bool that sets IsZoomView; with one element the flag keeps its
                // value. A null array returns error 4238002 and opens nothing.
                int reviewKey = (int)oParam[0];
                if (oParam.Length == 2)
                {
                    SaveStateValue("IsZoomView", (bool)oParam[1]);
                }

                result = InitView(reviewKey);
            }
            else
            {
                result = new Result(4238002, ResultSeverity.Error, "No Review Key Provided");
            }

            return (result);
        }
        protected override Result InitialLoad()
        {
            Result res = Result.Success;
            // While this flag is set, InitialLoad(string id) skips the tab-swap access step. It is
            // cleared at the end, so that later per-tab loads run that step.
            this.SaveStateValue("InOriginalInitialLoad", true);

            string pageToLoadFirst = "";
            // "CurrentPage" is stored by InitView and by the modal openers. Only
            // UseReviewRecordResult.aspx triggers the tab setup below; pages such as
            // UseReReview.aspx go straight to clearing the flag.
            pageToLoadFirst = (string)GetStateValue("CurrentPage");
            if (pageToLoadFirst.Length > 0)
            {
                if (pageToLoadFirst.CompareTo("UseReviewRecordResult.aspx") == 0)
                {

                    UseReviewRecordResult newPage = VContext.Page as UseReviewRecordResult;


                    TabPane pane = (TabPane)newPage.FindControl("tpResultInfo");


                    // Every tab page bound to this applet's moniker is given this instance's id.
                    // Its user control is then loaded according to its Method name. Tabs with
                    // other methods are not loaded here; this class handles those through Rule_
                    // methods such as Rule_swpReviewDetails.
                    foreach (Control c in pane.Controls)
                    {
                        TabPage page = c as TabPage;

                        if (page.Moniker == "Welririx.CDR.Use.UseReviewRecordResultApplet")
                        {
                            page.AppletId = this.VContext.InstanceId;

                            switch (page.Method)
                            {
                                case "Rule_swpResults":
                                    res = page.LoadContent(PagePath + "/UseReviewRecResultsTabResults.ascx");
                                    break;
                                case "Rule_swpProblems":
                                    res = page.LoadContent(PagePath + "/UseReviewRecResultsTabProblems.ascx");
                                    break;
                                case "Rule_swpLog":
                                    res = page.LoadContent(PagePath + "/UseReviewRecResultsTabLog.ascx");
                                    break;
                                case "Rule_swpConditions":
                                    res = page.LoadContent(PagePath + "/UseReviewRecResultsTabConditions.ascx");
                                    break;
                                default:
                                    // In a switch inside foreach, continue moves on to the next
                                    // control without loading anything.
                                    continue;
                            }
                        }
                    }


                    // Runs the base load once the tab contents exist. Access is then applied from
                    // the review type, which is only known after the review has been loaded.
                    res = base.InitialLoad();

                    // Initialise the user's access rights
                    res += SetAccessFromReviewType(false);

                }
            }

            this.ClearStateValue("InOriginalInitialLoad");
            return (res);
        }


        protected override Result InitialLoad(string id)
        {
            Result res = Result.Success;

            // Runs for each separately loaded id. The tab-swap access step is added only outside
            // the original initial load.
            res += base.InitialLoad(id);

            if (GetStateValue("InOriginalInitialLoad") == null)
            {
                res += SetAccessOnTabSwap();
            }

            return (res);
        }


        public override Result InitInfoViewer(object key, string componentName)
		{
            // Stores the decorated "gUseReviews" grid name and the initial key. "LastZoomColumn"
            // names "Review.ReviewKey", the column whose value the next/previous handlers receive
            // as the record key.
            SaveStateValue("InfoViewerGridName", GetDecoratedName("gUseReviews"));
            SaveStateValue("InfoViewerInitVal", key);
            SaveStateValue("InfoViewerComponentName", componentName);

			// This tells us which column holds the link.
			this.SaveStateValue("LastZoomColumn", "Review.ReviewKey");

			return Result.Success;
		}
        #endregion

        #region TAB RULE METHODS
		// Application Details Tab
        public Result Rule_swpApplicationDetails(params object[] keys)
        {
            Result res;

            // keys[0] is the tab page id to fill from the event source. Access is applied only
            // after a successful fill, because the grid it targets exists only once the control
            // has loaded.
            res = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/UseReviewApplicationDetails.ascx");

            if (res.IsSuccess)
            {
                res = SetAccessOnApplicationDetailArea();
            }

            return res;
        }

		// Review Detail Tab
		public Result Rule_swpReviewDetails(params object[] keys)
        {
            Result res;
            // Same pattern as the application details tab, using the review details control and
            // its access step.
            res = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/UseReviewReviewDetails.ascx");

            if (res.IsSuccess)
            {
                res = SetAccessOnReviewDetailArea();
            }

            return res;
        }
		// Plan Copy Tab
		public Result Rule_swpPlanTracking(params object[] keys)
		{
			Result res;
			// Only fills the tab. Tab visibility is decided in SetAccessOnTabPanes, and the plan
			// copy child is reset on next/previous.
			res = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/UseReviewPlanTrackingTab.ascx");

			return res;
		}

        // Record Review Results Comments tab
        public Result Rule_swpComments(params object[] keys)
        {
            Result res;
            res = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/UseReviewRecResultsTabComments.ascx");
            return res;
        }

		private Result ReloadAttachments()
		{
			Result res = Result.Success;

			// Uses the fixed pane "tpResultInfo" and tab "tpgAttachments" instead of the event
			// source, so it can be called from outside a tab event.
			res = FillTab("tpResultInfo", "tpgAttachments", this.PagePath + "/UseReviewAttachmentsTab.ascx"); 

			return res;
		}
        // Attachments Tab
        public Result Rule_swpAttachments(params object[] keys)
        {
            Result res;
            // Attachment access is applied only after the control has loaded successfully.
            res = FillTab(VContext.SourceID, (string)keys[0], this.PagePath + "/UseReviewAttachmentsTab.ascx");

			if (res.IsSuccess)
				SetAccessOnAttachmentArea();

            return res;
        }
        #endregion
        public Result OnResultCodePopup()
        {
            Result result = Result.Success;

            // A throwaway ReviewResult component, used only to carry the code typed into the
            // ebReviewResult control to the popup.
            IReviewResult cmp = (IReviewResult)ServerApplication.NewComponent(
                        "Welririx.CDR.Use.ReviewResult", null, CurrentUser);

            if (cmp != null)
            {
                cmp.Code = (string)GetControlValueContaining("ebReviewResult");
            }

            IReview cmpReview = (IReview)CompList.GetByID(m_Review);
            if (cmpReview != null)
            {
                // Stores the id of the control that raised the event, so PopupClosed writes the
                // selection back into that same control.
                VContext.Session[SessionPopupSource] = VContext.SourceID;

                // The filter code popup receives the review result code group, the review's type
                // key and the current code as its starting filter.
                result = CallChildApplet("Welririx.CDR.Use.UseFilterCodePopupApplet",
                   new EventDelegate(PopupClosed),
                   new object[] { CDRFilterCodeGroupType.UseReviewResult, cmpReview.ReviewType.ReviewTypeKey, cmp.Code });
            }
            return result;
        }

        public Result PopupClosed(params object[] info)
        {
            // Handles two reply shapes. A GridState writes its SelectedKey, and only when that key
            // is not null. Any other first element is written through ToString. In both cases the
            // session entry is removed, so a repeated close writes nothing.
            if (info != null && info.Length > 0 && (info[0] is GridState))
            {
                if (VContext.Session[SessionPopupSource] != null)
                {
                    // Set only in the grid reply branch, before the value is written back to the
                    // source control.
                    PerformToWindow = false;
                    string sourceName = (string)VContext.Session[SessionPopupSource];

                    VContext.Session.Remove(SessionPopupSource);

                    GridState gs = (GridState)info[0];
                    if (gs.SelectedKey != null)
                    {
                        return SetControlValue(sourceName, Converter.CastToString(gs.SelectedKey));
                    }
                }
            }
            else if (info != null && info.Length > 0)
            {
                if (VContext.Session[SessionPopupSource] != null)
                {
                    string sourceName = (string)VContext.Session[SessionPopupSource];

                    VContext.Session.Remove(SessionPopupSource);

                    SetControlValue(sourceName, info[0].ToString());
                }
            }

            return Result.Success;
        }
        public void OnRecordResultCancel()
        {
            // Empties the component list before closing, so a reopened view starts from
            // SetDefaultValues and not from these components.
            CompList.Clear();
            CloseView();
        }
        #region Next / Previous Button Handling
        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            Result res = Result.Success;

            //if val is not a string value( 0/1) then do the next/prev logic else just do the base call which opens the bar.
            if (!(val is string))
            {
                // A non-string val is the int key of the record to move to. It is loaded into the
                // same "Review" component so that every tab sees the new record, and access is
                // rechecked with cameFromNextPrevious set to true.
                IReview cmp = (IReview)CompList.GetByID(m_Review);

                if (cmp != null)
                {
                    cmp.ReviewKey = (int)val;
                    cmp.LoadByKey();
                }

                res += SetAccessFromReviewType(true);
            }

            // The base call moves the info viewer. Each step below runs only while res is still
            // successful.
            res = base.InfoPreviousButtonClicked(val, windowClosed);

			if (res.IsSuccess)
			{
				// When a plan copy child applet is present, it is told to reset to the key of the
				// review now loaded.
				VisualDelegate planCopy = base.FindChild("Welririx.CDR.AssignedPlanCopyApplet");
				if (planCopy != null)
				{
					res += base.CallChildApplet(planCopy, "ResetReview", new object[] { ReviewKey });
				}
			}

			// Attachment, application detail and review detail access are reapplied, because each
			// depends on the type and status of the newly loaded record.
			if (res.IsSuccess)
				SetAccessOnAttachmentArea();

            //Implement Access for the applicationDetails and reviewDetails
            if (res.IsSuccess)
                res = SetAccessOnApplicationDetailArea();
            if (res.IsSuccess)
                res = SetAccessOnReviewDetailArea();

            return (res);
        }

        public override Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            Result res = Result.Success;

            //if val is not a string value( 0/1) then do the next/prev logic else just do the base call which opens the bar.
            if (!(val is string))
            {
                // Mirrors InfoPreviousButtonClicked: loads the target record into the "Review"
                // component and rechecks access before moving the viewer.
                IReview cmp = (IReview)CompList.GetByID(m_Review);

                if (cmp != null)
                {
                    cmp.ReviewKey = (int)val;
                    cmp.LoadByKey();
                }

                res += SetAccessFromReviewType(true);
            }

            res = base.InfoNextButtonClicked(val, windowClosed);

			if (res.IsSuccess)
			{
				// Resets the plan copy child to the newly loaded review key, as in the
				// previous-button handler.
				VisualDelegate planCopy = base.FindChild("Welririx.CDR.AssignedPlanCopyApplet");
				if (planCopy != null)
				{
					res += base.CallChildApplet(planCopy, "ResetReview", new object[] { ReviewKey });
				}
			}

			if (res.IsSuccess)
				SetAccessOnAttachmentArea();

            //Implement Access for the applicationDetails and reviewDetails
            if (res.IsSuccess)
                res = SetAccessOnApplicationDetailArea();
            if (res.IsSuccess)
                res = SetAccessOnReviewDetailArea();

            return (res);
        }
        #endregion

		#region Menu / Tool Bar Event Handlers
		public Result OnCancelClick()
        {
            // The "Updated" flag goes to CloseModalView, so the caller learns whether anything was
            // saved before the cancel.
            bool cancelClick = (bool)GetStateValue("Updated");
            
            return (CloseModalView(cancelClick));
        }

        /// <summary>
        /// Called when Re-Review is Okayed
        /// </summary>
        public Result OnReReviewOkay()
        {
            Result result = Result.Success;
            bool bValidate = true;

            // Nothing happens unless page validation passes; in that case the result stays Success
            // and the modal stays open.
            if (ValidatePageControls())
            {
                IReview cmp = (IReview)CompList.GetByID(m_UseReReview);

                // Check to see if the user Assigned the Review to an employee.
                if (cmp != null)
                {
                    // IsAssigned is true only when AssignedTo exists and its EmployeeID is neither
                    // empty nor exactly one space. For example, " " gives false and "E100" gives
                    // true.
                    if (cmp.AssignedTo != null && cmp.AssignedTo.EmployeeID.Length > 0 && cmp.AssignedTo.EmployeeID.CompareTo(" ") != 0)
                    {
                        cmp.IsAssigned = true;
                    }
                    else
                    {
                        cmp.IsAssigned = false;
                    }

                    if (bValidate)
                    {
                        SaveStateValue("Updated", true);
                        // Marks the window as updated and closes the modal by naming SaveReview
                        // with two false arguments, which match SaveReview's bUseDefault and
                        // bCloseProblem parameters.
                        result = CloseModalView("SaveReview", false, false);
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// Called when the resolve information is confirmed.
        /// </summary>
        public Result OnResolveOkay()
        {
            Result result = Result.Success;

            // The Resolve Information modal closes into SaveReview in the same way, after its own
            // page validation.
            if (ValidatePageControls())
            {
                SaveStateValue("Updated", true);
                result = CloseModalView("SaveReview", false, false);
            }
            return (result);
        }

        /// <summary>
        /// Save the review resul for the review record.
        /// 
        /// BUSINESS RULES:
        /// Required FIELDS:
        ///		- Result, Result By, Result Date
        /// 
        /// </summary>
        /// <param name="bUseDefault">True to load the AutoResolveProblem Code in the ReviewResult</param>
        /// <returns>Result</returns> 
        public Result SaveReview(bool bUseDefault, bool bCloseProblem)
		{
			// Needs all three shared components. If any is missing, nothing is recorded and
			// Success is returned. The re-review and problem hold what the modal collected.
			Result result = Result.Success;
			IReview review = (IReview)CompList.GetByID(m_Review);
			IReview ReReview = (IReview)CompList.GetByID(m_UseReReview);
			IReviewProblem problem = (IReviewProblem)CompList.GetByID(m_UseResolutionInfo);

            if (review != null && ReReview != null && problem != null)
            {
                result += review.RecordReviewResult(ReReview, problem);

                if (result.IsSuccess)
                {
                    // "CurrentAction" is set by OnRecordResultSave before a modal opens.
                    // "Save&Close" marks the window updated and closes it; any other value, or
                    // none, reloads the problems grid and leaves the window open.
                    if (GetStateValue("CurrentAction") != null)
                    {
                        string action = Converter.CastToString(GetStateValue("CurrentAction"));
                        if (action.Equals("Save&Close"))
                        {
                            //Save the changes and Close the View
                            SaveStateValue("Updated", true);
                            result += OnClose();
                        }
                        else
                        {
                            //Reload the Problems grid alone not close the View
                            ReloadProblemsGrid();
                        }
                    }
				    else
				    {
					    //Reloading the Problems grid when Save is clicked but the user does not close the Record Review.
					    ReloadProblemsGrid();
				    }
                }
            }
			return (result);
		}
        public Result OnClickRecordCodeViolationSaveAndClose()
        {
            Result result = Result.Success;

            // Routes Save&Close through the shared save path with the action as its only argument.
            result += OnRecordResultSave("Save&Close");

            return result;
        }


        /// <summary>
        /// Save the review resul for the review record.
        /// 
        /// BUSINESS RULES:
        /// Required FIELDS:
        ///		- Result, Result By, Result Date
        /// 
        /// </summary>
        public Result OnRecordResultSave(params object[] objValues)
        {
            Result result = Result.Success;

            // Resource key of the success message loaded through LoadLocalString.
            string strMsg = "RecordResultSuccess";

            IReview cmp = (IReview)CompList.GetByID(m_Review);

            if (cmp != null)
            {
                bool result1 = true;
                // A code that is not blank after trimming must be a valid filter code for this
                // review type. If not, a message is set on ebReviewResult and result1 blocks the
                // save. A blank code skips this check but fails the length test below.
                if (cmp.ReviewResult.Code.Trim() != "")
                {
                    if (!CDRUtils.ValidateFilterCode(CDRProductFamily.Use, CDRFilterCodeGroupType.UseReviewResult, cmp.ReviewType.ReviewTypeKey,
                        cmp.ReviewResult.Code, CurrentUser))
                    {
                        string message = "Invalid Review Result";
                        result += SetValidationMessage(GetDecoratedName("ebReviewResult"), message);
                        result1 = false;
                    }
                }
                // Page validation runs even after an invalid code, so all field messages appear
                // together.
                if (ValidatePageControls())
                {
                    //check to see if Result is filled in, and no saving w/o from to client if not filled in.
                    if (result1 == true && cmp.ReviewResult.Code.Length > 0 && cmp.ReviewResult.Code.CompareTo(" ") != 0)
                    {
                        string action = NullDefault.StringDefault;

                        // "CurrentAction" is written only when an argument is passed; any value
                        // other than "Save&Close" is stored as "Save". Without an argument the
                        // earlier state value stays, and action keeps its default.
                        if (objValues != null && objValues.Length > 0)
                        {
                            action = Converter.CastToString(objValues[0]);

                            if (action.Equals("Save&Close"))
                            {
                                SaveStateValue("CurrentAction", "Save&Close");
                            }
                            else
                            {
                                SaveStateValue("CurrentAction", "Save");
                            }
                        }

                        bool bCloseIt = false; 
                        // bCloseIt records whether the review still has open problems, which
                        // decides if the Resolve Information modal is needed.
                        if(cmp.GetOpenProblemCount()>0)
                        {
                            bCloseIt = true;
                        }    

                        // Result By falls back to the current user's employee when blank or
                        // whitespace.
                        if (string.IsNullOrWhiteSpace(cmp.ResultBy.EmployeeID))
                                cmp.ResultBy.EmployeeID = CurrentUser.Employee.EmployeeID;

                            // Loads the result record so that its ResultAction and
                            // AutoResolveProblem are available for the choice below.
                            result = cmp.ReviewResult.LoadByKey();
                        if (result.IsSuccess && cmp.ReviewResult.ResultAction == UseReviewResultAction.ReReview)
                        {
                            // A re-review result opens the 500 x 636 modal and returns at once.
                            // Saving continues only when OnReReviewOkay closes the modal into
                            // SaveReview.
                            result = OpenModalWindow(this.PagePath + "/UseReReview.aspx",
                                500, 636, "Schedule Re-Review");

                            SaveStateValue("CurrentPage", "UseReReview.aspx");
                            return (result);
                        }
                        if (result.IsSuccess && cmp.ReviewResult.ResultAction == UseReviewResultAction.Resolve)
                        {
                            // Without an auto-resolve code and with at least one open problem, the
                            // user is asked for resolution details in a 500 x 336 modal. Otherwise
                            // the result is recorded here.
                            if (string.IsNullOrEmpty(cmp.ReviewResult.AutoResolveProblem.Code.Trim()))
                            {
                                if (bCloseIt)
                                    {
                                    result = OpenModalWindow(this.PagePath + "/UseReviewResolveInfo.aspx",
                                        500, 336, "Resolve Information");

                                    SaveStateValue("CurrentPage", "UseReviewResolveInfo.aspx");

                                    return (result);
                                    }
                            }

                            // Builds a problem from the auto-resolve code and the current time,
                            // and records it with no re-review. For example, with a blank
                            // auto-resolve code and zero open problems, a problem with the blank
                            // code is recorded.
                            IReviewProblem prob = base.NewComponent<IReviewProblem>();
                            if (prob != null)
                            {
                                prob.Resolution.Code = cmp.ReviewResult.AutoResolveProblem.Code;
                                prob.ResolutionDate = DateTime.Now;

                                result = cmp.RecordReviewResult(null, prob);

                                if (result.IsSuccess)
                                {
                                    // After a successful save the page is marked clean and
                                    // updated, so closing reports that a change was made.
                                    IsClean = true;

                                    SaveStateValue("Updated", true);
                                    if (action.Equals("Save&Close"))
                                    {
                                        //Save the contents and Close The View.
                                        result = OnClose();
                                    }
                                    else
                                    {
                                        OpenMessageBox(LoadLocalString(strMsg));
                                        //Reload the problems grid
                                        result = ReloadProblemsGrid();
                                    }
                                }
                            }
                            else
                            {
                                result = OpenMessageBox("Cannot create ReviewProblem Component");
                            }
                        }
                        else if (result.IsSuccess)
                        {
                            // Any other result action records the result with no re-review or
                            // problem.
                            result = cmp.RecordReviewResult();

                            if (result.IsSuccess)
                            {
                                IsClean = true;

                                SaveStateValue("Updated", true);
                                if (action.Equals("Save&Close"))
                                {
                                    //Save the contents and Close The View.
                                    result += OnClose();
                                }
                                else
                                {
                                    OpenMessageBox(LoadLocalString(strMsg));

                                    //Reload the problems grid
                                    ReloadProblemsGrid();
                                }
                            }

                        }
                    }
                }
            }

            return (result);
		}

        public Result ReloadProblemsGrid()
        {
            Result result = Result.Success;

            // Every child whose moniker is the problem grid applet is told to reload. Each call
            // gets a new VisualContext carrying that child's applet id, and the results are
            // combined with +=.
            foreach (VisualDelegate del in ChildDelegates)
            {
                if (del.Moniker.Equals("Welririx.CDR.Use.UseReviewProblemGridApplet"))
                {
                    result += VisualApplet.CallEventProc(
                        new VisualContext(VContext.InstanceId, VContext.Page, null, del.AppletID, del.Moniker), "ReloadProblemsGrid", null, true);
                }
            }

            return result;
        }
        public Result OnApplicationViewer()
        {
            Result result = Result.Success;

            IReview cmp = (IReview)CompList.GetByID(m_Review);

            if (cmp != null)
            {
                //show the app viewer for this app
                if (cmp.UseApplication.UseApplicationKey > 1)
                {
                    result = CallChildApplet("Welririx.CDR.Use.UseApplicationViewerApplet", null, cmp.UseApplication.UseApplicationKey);
                }
            }

            return result;
        }
        public Result OnClose()
        {
            // Always closes with cancelClick true and one parameter, the "Updated" flag, which
            // must already exist in state because it is cast to bool.
            bool cancelClick = true;
            object[] parameters = new object[1];
            if (parameters != null)
            {
                parameters[0] = (bool) GetStateValue("Updated");
            }

            return (CloseView(cancelClick, parameters));
        }

        #endregion

        #region Details tab area

        private GridState FindGridState(string sGridID)
        {
            //will find grids named like decoratedname_sGridID or decoratedname_CRname_sGridID
            //this way the grid should be found from all contexts
            string sFind = "_" + sGridID;
            IDictionaryEnumerator en = VContext.ControlValues.GetEnumerator();
            while (en.MoveNext())
            {
                if (en.Key.ToString() == sGridID || en.Key.ToString().IndexOf(sFind) != -1)
                {
                    if (en.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState")
                    {
                        return (GridState)en.Value;
                    }
                }
            }

            return null;
        }

        public Result UpdateDetailsGrid(params object[] val)
        {
            Result result = Result.Success;

            //refresh the details grid here
            GridState gs = FindGridState("gridApplicationDetails");

            if (gs != null)
            {
                // Refreshes the application details grid when it is found; a missing grid leaves
                // the result at Success.
                gs.Refresh(true);
            }

            return result;
        }
        /// <summary>
        /// Loads the Details Popup to Add Application Details
        /// </summary>
        public Result OnAddApplicationDetail()
        {
            Result result = Result.Success;

            // Assumes the "Review" component is present, because its UseApplication is read
            // straight from the cast.
            IUseApplication cmpUseApp = ((IReview)CompList.GetByID(m_Review)).UseApplication;

            if (cmpUseApp != null)
            {
                VContext.Session[SessionPopupSource] = VContext.SourceID;

                // The popup receives the application type key and true. Its close is handled by
                // OnApplicationDetailPopupClosed, which reads the chosen detail type.
                result = CallChildApplet(ApplicationDetailsPopupAppletMoniker,
                    new EventDelegate(OnApplicationDetailPopupClosed), 
                    cmpUseApp.ApplicationType.ApplicationTypeKey, true);
            }

            return result;
        }
        /// <summary>
        /// Loads the Details Popup to Add Review Details
        /// </summary>
        public Result OnAddReviewDetail()
        {
            Result result = Result.Success;

            IReviewType cmpReviewType = ((IReview)CompList.GetByID(m_Review)).ReviewType;

            if (cmpReviewType != null)
            {
                VContext.Session[SessionPopupSource] = VContext.SourceID;

                // Same as the application detail popup, but keyed by the review type, with
                // OnReviewDetailPopupClosed handling the close.
                result = CallChildApplet(ReviewDetailsPopupAppletMoniker,
                    new EventDelegate(OnReviewDetailPopupClosed),
                    cmpReviewType.ReviewTypeKey, true);
            }

            return result;
        }
        /// <summary>
        /// Called when adding Application Details ended
        /// </summary>
        public Result OnApplicationDetailPopupClosed(params object[] val)
        {
            Result result = Result.Success;

            //refresh the details grid here
            GridState gs = FindGridState("gridApplicationDetails");

            // val[2] carries the chosen detail type key as text and must parse as an int. Nothing
            // happens when the grid is not found, fewer than three values arrive, or the text is
            // empty.
            if (gs != null && val.Length > 2 && val[2].ToString().Length > 0)
            {
                bool bAlreadyExists = false;
                int newAppDetailTypeKey = int.Parse(val[2].ToString());
                IUseApplication app = ((IReview)CompList.GetByID(m_Review)).UseApplication;
                // A detail type already present on the application is not added again, so choosing
                // it twice returns Success without a new row.
                foreach (IApplicationDetail cmpDetail in app.ApplicationDetails)
                {
                    if (cmpDetail.ApplicationDetailType.ApplicationDetailTypeKey == newAppDetailTypeKey)
                    {
                        bAlreadyExists = true;
                        break;
                    }
                }

                if (!bAlreadyExists)
                {
                    // The new detail is linked to the application and stored by
                    // AddApplicationDetail. It is added to the in-memory collection only after
                    // that succeeds, so the collection and the refreshed grid reflect stored rows.
                    IApplicationDetail cmpAppDetail = (IApplicationDetail)NewComponent(ApplicationDetailMoniker);
                    cmpAppDetail.ApplicationDetailType.ApplicationDetailTypeKey = newAppDetailTypeKey;
                    cmpAppDetail.UseApplication.UseApplicationKey = app.UseApplicationKey;
                    result = cmpAppDetail.AddApplicationDetail();
                    if (result.IsSuccess)
                    {
                        app.ApplicationDetails.Add(cmpAppDetail);
                        gs.Refresh(true);    
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Called when adding Review Details ended
        /// </summary>
        public Result OnReviewDetailPopupClosed(params object[] val)
        {
            Result result = Result.Success;

            //refresh the details grid here
            GridState gs = FindGridState("gridReviewDetails");

            if (gs != null && val.Length > 2 && val[2].ToString().Length > 0)
            {
                bool bAlreadyExists = false;
                // Same flow as application details: parse the type key, skip it when the review
                // already has that type, otherwise store the detail, add it to ReviewDetails and
                // refresh the grid.
                int newReviewDetailTypeKey = int.Parse(val[2].ToString());
                IReview rev = (IReview)CompList.GetByID(m_Review);
                foreach (IReviewDetail cmpDetail in rev.ReviewDetails)
                {
                    if (cmpDetail.ReviewDetailType.ReviewDetailTypeKey == newReviewDetailTypeKey)
                    {
                        bAlreadyExists = true;
                        break;
                    }
                }

                if (!bAlreadyExists)
                {
                    IReviewDetail cmpRevDetail = (IReviewDetail)NewComponent(ReviewDetailMoniker);
                    cmpRevDetail.ReviewDetailType.ReviewDetailTypeKey = newReviewDetailTypeKey;
                    cmpRevDetail.Review.ReviewKey = rev.ReviewKey;
                    result = cmpRevDetail.AddReviewDetail();
                    if (result.IsSuccess)
                    {
                        rev.ReviewDetails.Add(cmpRevDetail);
                        gs.Refresh(true);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the Details Popup to Edit Application Details
        /// </summary>
        public Result OnEditApplicationDetail()
        {
            Result result = Result.Success;

            IUseApplication cmpUseApp = ((IReview)CompList.GetByID(m_Review)).UseApplication;

            if (cmpUseApp != null)
            {
                // The edit popup receives the whole application component; UpdateDetailsGrid
                // refreshes the grid when it closes.
                result = CallChildApplet("Welririx.CDR.Use.UseApplicationDetailApplet", 
                    new EventDelegate(UpdateDetailsGrid), cmpUseApp);
            }

            return result;
        }
        /// <summary>
        /// Deletes application details or review details rows
        /// </summary>
        protected override Result DeleteGridRows(GridState gs)
        {
            Result result = Result.Success;

            // The grid is chosen by a substring of its id. Grids other than the two details grids
            // go to the base implementation.
            if (gs.ID.IndexOf("gridApplicationDetails") != -1)
            {
                // Each deleted key is loaded. An access id of 0 or 1 denies the delete with a
                // validation message. Otherwise the detail type's access path has its last segment
                // replaced by "/Delete", and a status right for the application's status code is
                // also required.
                foreach (int key in gs.DeletedKeys)
                {
                    IApplicationDetail cmp = (IApplicationDetail)NewComponent(ApplicationDetailMoniker);
                    cmp.ApplicationDetailKey = key;
                    result = cmp.LoadByKey();
                    if (result.IsSuccess)
                    {
                        int accessId = cmp.ApplicationDetailType.AccessItem.AccessId;
                        if (accessId != 0 && accessId != 1)//not top level or unnassigned
                        {
                            string sAccessPath = "";
                            Result accPathResult = CurrentUser.GetAccPath(accessId, out sAccessPath);
                            if (accPathResult.IsSuccess)
                            {
                                // Drops the final segment. For example, "X/Y/View" becomes "X/Y",
                                // so the right checked is "X/Y/Delete".
                                int indexOf = sAccessPath.LastIndexOf("/");
                                sAccessPath = sAccessPath.Remove(indexOf, sAccessPath.Length - indexOf);//remove last slash 
                                if (CurrentUser.HaveAccRight(sAccessPath + "/Delete", "CDR/Use/Status Codes/Application Detail/Delete/Status/" + cmp.UseApplication.UseApplicationStatus.Code))
                                {
                                    result += cmp.Delete();
                                }
                                else
                                {
                                    SetValidationMessage(gs.ID, "User does not have access to delete " + cmp.ApplicationDetailType.Description + " application details.");
                                }
                            }
                            else
                            {
                                OpenMessageBox("There was an error getting the access path from the access id.");
                            }
                        }
                        else
                        {
                            SetValidationMessage(gs.ID, "User does not have access to delete " + cmp.ApplicationDetailType.Description + " application details.");
                        }
                    }
                }
                // The grid is refreshed once after all keys are handled, whether or not each
                // delete succeeded.
                gs.Refresh(true);
            }
            else if (gs.ID.IndexOf("gridReviewDetails") != -1)
            {
                foreach (int key in gs.DeletedKeys)
                {
                    IReviewDetail cmp = (IReviewDetail)NewComponent(ReviewDetailMoniker);
                    cmp.ReviewDetailKey = key;
                    result = cmp.LoadByKey();
                    if (result.IsSuccess)
                    {
                        int accessId = cmp.ReviewDetailType.AccessItem.AccessId;
                        if (accessId != 0 && accessId != 1)//not top level or unnassigned
                        {
                            string sAccessPath = "";
                            Result accPathResult = CurrentUser.GetAccPath(accessId, out sAccessPath);
                            if (accPathResult.IsSuccess)
                            {
                                int indexOf = sAccessPath.LastIndexOf("/");
                                sAccessPath = sAccessPath.Remove(indexOf, sAccessPath.Length - indexOf);//remove last slash 
                                // Review details use their own status path, and the status comes
                                // from the review's application.
                                if (CurrentUser.HaveAccRight(sAccessPath + "/Delete", "CDR/Use/Status Codes/Review/Review Detail/Delete/Status/" + cmp.Review.UseApplication.UseApplicationStatus.Code))
                                {
                                    result += cmp.Delete();
                                }
                                else
                                {
                                    SetValidationMessage(gs.ID, "User does not have access to delete " + cmp.ReviewDetailType.Description + " review details.");
                                }
                            }
                            else
                            {
                                OpenMessageBox("There was an error getting the access path from the access id.");
                            }
                        }
                        else
                        {
                            SetValidationMessage(gs.ID, "User does not have access to delete " + cmp.ReviewDetailType.Description + " review details.");
                        }
                    }
                }
                // Refreshes the review details grid after the loop, as with application details.
                gs.Refresh(true);
            }
            else
            {
                result = base.DeleteGridRows(gs);
            }

            return result;
        }
        #endregion

		#region On Browser Loading

		/// <summary>
		/// Set Access to the Attachments Area
		/// </summary>
		private Result SetAccessOnAttachmentArea()
		{
			// Computes view, delete and add rights for attachments. Each needs both the
			// type-specific path and the status path. Nothing is applied when the application
			// type, review code or status is blank, which includes the case where the review
			// component is missing.
			Result res = Result.Success;
			string apType = "";
			string revType = "";
			string appStatus = "";
			IReview review = (IReview)CompList.GetByID(m_Review);

			if (review != null)
			{
				apType = review.UseApplication.ApplicationType.ApplicationType;
				revType = review.ReviewType.Code;
				appStatus = review.UseApplication.UseApplicationStatus.Code;
			}

			if (!string.IsNullOrEmpty(apType.Trim())
				&& !string.IsNullOrEmpty(revType.Trim())
				&& !string.IsNullOrEmpty(appStatus.Trim()))
			{
				bool bViewAccessLevel =
					CurrentUser.HasAccess(
					  "CDR", "Use", "Application Types", apType, m_Review, revType, "Record Review Results",
					 "View Attachments", "View Attachments");

				bViewAccessLevel = bViewAccessLevel && CurrentUser.HasAccess(
					"CDR", "Use", "Status Codes", m_Review, "Record Review Results",
					 "View Attachments", "View", "Status", appStatus);


				bool bDeleteAccessLevel =
					CurrentUser.HasAccess(
					  "CDR", "Use", "Application Types", apType, m_Review, revType, "Record Review Results",
					 "View Attachments", "Delete");

				bDeleteAccessLevel = bDeleteAccessLevel && CurrentUser.HasAccess(
					"CDR", "Use", "Status Codes", m_Review, "Record Review Results",
					 "View Attachments", "Delete", "Status", appStatus);

				bool bAddAccessLevel =
					CurrentUser.HasAccess(
					  "CDR", "Use", "Application Types", apType, m_Review, revType, "Record Review Results",
					 "View Attachments", "Add");

				bAddAccessLevel = bAddAccessLevel && CurrentUser.HasAccess(
					"CDR", "Use", "Status Codes", m_Review, "Record Review Results",
					 "View Attachments", "Add", "Status", appStatus);

                //Sets the access rule for attachments 
                AttachmentsCtl ctl = (AttachmentsCtl)FindControl(GetDecoratedName("AttachmentsCtl1"));
                if (ctl != null)
                {
                    //set access
                    ctl.ViewAccessId = (bViewAccessLevel) ? 0 : -1;
                    ctl.DeleteAccessId = (bDeleteAccessLevel) ? 0 : -1;
                    ctl.AddAccessId = (bAddAccessLevel) ? 0 : -1;
                }
                else
                {
                    res += Page.AddCommand(new CmdSetControlAttribute(
                        GetDecoratedName("AttachmentsCtl1"), "CanView", bViewAccessLevel));
                    res += Page.AddCommand(new CmdSetControlAttribute(
                        GetDecoratedName("AttachmentsCtl1"), "CanDelete", bDeleteAccessLevel));
                    res += Page.AddCommand(new CmdSetControlAttribute(
                        GetDecoratedName("AttachmentsCtl1"), "CanAdd", bAddAccessLevel));
                    res += Page.AddCommand(new CmdInvokeMethod(
                        GetDecoratedName("AttachmentsCtl1"), "RefreshButtonAccess"));
                }
			}

			return (res);
		}

        /// <summary>
        /// Implements access on grid items in application details area
        /// </summary>
        private Result SetAccessOnApplicationDetailArea()
        {
            Result res = Result.Success;
            string apType = "";
            string revType = "";
            string appStatus = "";
            IReview review = (IReview)CompList.GetByID(m_Review);

            if (review != null)
            {
                apType = review.UseApplication.ApplicationType.ApplicationType;
                revType = review.ReviewType.Code;
                appStatus = review.UseApplication.UseApplicationStatus.Code;
            }

            if (!string.IsNullOrEmpty(apType.Trim())
                && !string.IsNullOrEmpty(revType.Trim())
                && !string.IsNullOrEmpty(appStatus.Trim()))
            {
                // Same two-part check as attachments, under "View Application Details". View needs
                // the doubled final segment, while Delete and Add use their own segment names.
                bool bViewAccessLevel =
                    CurrentUser.HasAccess(
                      "CDR", "Use", "Application Types", apType, m_Review, revType, "Record Review Results",
                     "View Application Details", "View Application Details");

                bViewAccessLevel = bViewAccessLevel && CurrentUser.HasAccess(
                    "CDR", "Use", "Status Codes", m_Review, "Record Review Results",
                     "View Application Details", "View", "Status", appStatus);


                bool bDeleteAccessLevel =
                    CurrentUser.HasAccess(
                      "CDR", "Use", "Application Types", apType, m_Review, revType, "Record Review Results",
                     "View Application Details", "Delete");

                bDeleteAccessLevel = bDeleteAccessLevel && CurrentUser.HasAccess(
                    "CDR", "Use", "Status Codes", m_Review, "Record Review Results",
                     "View Application Details", "Delete", "Status", appStatus);

                bool bAddAccessLevel =
                    CurrentUser.HasAccess(
                      "CDR", "Use", "Application Types", apType, m_Review, revType, "Record Review Results",
                     "View Application Details", "Add");

                bAddAccessLevel = bAddAccessLevel && CurrentUser.HasAccess(
                    "CDR", "Use", "Status Codes", m_Review, "Record Review Results",
                     "View Application Details", "Add", "Status", appStatus);

                string gridName = "gridApplicationDetails"; 

                // An explicit grid control takes access ids (0 granted, -1 denied). An implicit
                // grid only has its GridState flags set, and its outer container is shown or
                // hidden according to the view right.
                Grid grid = (Grid)FindControl(GetDecoratedName(gridName));
                if (grid != null)//explicit grid
                {
                    grid.ViewAccessID = bViewAccessLevel ? 0 : -1;
                    grid.DeleteAccessID = bDeleteAccessLevel ? 0 : -1;
                    grid.AddAccessID = bAddAccessLevel ? 0 : -1;
                }
                else//implicit grid
                {
                    GridState gs = GetControlValueContaining<GridState>(GetDecoratedName(gridName));
                    if (gs != null)
                    {
                        gs.CanDelete = bDeleteAccessLevel;
                        gs.CanAdd = bAddAccessLevel;
                        res += ShowControl(GetDecoratedName(gridName) + "_Outer", bViewAccessLevel);
                    }
                }
            }

            return (res);
        }

        /// <summary>
        /// Implements access on grid items in review details area
        /// </summary>
        private Result SetAccessOnReviewDetailArea()
        {
            Result res = Result.Success;
            string apType = "";
            string revType = "";
            string appStatus = "";
            IReview review = (IReview)CompList.GetByID(m_Review);

            if (review != null)
            {
                apType = review.UseApplication.ApplicationType.ApplicationType;
                revType = review.ReviewType.Code;
                appStatus = review.UseApplication.UseApplicationStatus.Code;
            }

            if (!string.IsNullOrEmpty(apType.Trim())
                && !string.IsNullOrEmpty(revType.Trim())
                && !string.IsNullOrEmpty(appStatus.Trim()))
            {
                // Mirrors the application detail area for "View Review Details", then applies the
                // result to gridReviewDetails.
                bool bViewAccessLevel =
                    CurrentUser.HasAccess(
                      "CDR", "Use", "Application Types", apType, m_Review, revType, "Record Review Results",
                     "View Review Details", "View Review Details");

                bViewAccessLevel = bViewAccessLevel && CurrentUser.HasAccess(
                    "CDR", "Use", "Status Codes", m_Review, "Record Review Results",
                     "View Review Details", "View", "Status", appStatus);


                bool bDeleteAccessLevel =
                    CurrentUser.HasAccess(
                      "CDR", "Use", "Application Types", apType, m_Review, revType, "Record Review Results",
                     "View Review Details", "Delete");

                bDeleteAccessLevel = bDeleteAccessLevel && CurrentUser.HasAccess(
                    "CDR", "Use", "Status Codes", m_Review, "Record Review Results",
                     "View Review Details", "Delete", "Status", appStatus);

                bool bAddAccessLevel =
                    CurrentUser.HasAccess(
                      "CDR", "Use", "Application Types", apType, m_Review, revType, "Record Review Results",
                     "View Review Details", "Add");

                bAddAccessLevel = bAddAccessLevel && CurrentUser.HasAccess(
                    "CDR", "Use", "Status Codes", m_Review, "Record Review Results",
                     "View Review Details", "Add", "Status", appStatus);

                string gridName = "gridReviewDetails";

                // Same explicit or implicit grid handling as the application details grid.
                Grid grid = (Grid)FindControl(GetDecoratedName(gridName));
                if (grid != null)//explicit grid
                {
                    grid.ViewAccessID = bViewAccessLevel ? 0 : -1;
                    grid.DeleteAccessID = bDeleteAccessLevel ? 0 : -1;
                    grid.AddAccessID = bAddAccessLevel ? 0 : -1;
                }
                else//implicit grid
                {
                    GridState gs = GetControlValueContaining<GridState>(GetDecoratedName(gridName));
                    if (gs != null)
                    {
                        gs.CanDelete = bDeleteAccessLevel;
                        gs.CanAdd = bAddAccessLevel;
                        res += ShowControl(GetDecoratedName(gridName) + "_Outer", bViewAccessLevel);
                    }
                }
            }

            return (res);
        }



        /// <summary>
        /// Set Accesses that depend on the Review Type and Application Type which get loaded dynamically 
        /// later as we wont have these values during load or in OnControlsLoad.
        /// </summary>
        /// <param name="cameFromNextPrevious">True if from NextPrevious.</param>
        /// <returns></returns>
        private Result SetAccessFromReviewType(bool cameFromNextPrevious)
        {
            Result res = Result.Success;
            IReview review;

            review = (IReview)this.CompList.GetByID(m_Review);

            if (review != null)
            {
                // The application type is taken from the review type here, while the other access
                // methods read it from the review's application.
                string apType = review.ReviewType.ApplicationType.ApplicationType;
                string revCode = review.ReviewType.Code;

                // Tab and save access are recomputed only when the "apType/revCode" pair differs
                // from the stored one. Moving to a record with the same pair keeps the earlier tab
                // visibility and only re-enables the save buttons.
                if (CurrentRevType == null || CurrentRevType != (apType + "/" + revCode))
                {
                    CurrentRevType = apType + "/" + revCode;

                    res += SetAccessOnTabPanes(apType, revCode);

                    string accPath = "CDR/Use/Application Types/" + apType + "/Review/" + revCode + "/Record Review Results/" + "Record Review Results";
                    string accStatus = "CDR/use/Status Codes/Review/Record Review Results/View/Status/" + review.UseApplication.UseApplicationStatus.Code;
                    // bAccess is the negation of the right, so true disables the buttons. For
                    // example, a user who holds both rights gets false, and the buttons stay
                    // enabled.
                    bool bAccess = !this.CurrentUser.HaveAccRight(accPath, accStatus);
                    this.DisableSaveButton(bAccess);
                }
                else if (cameFromNextPrevious)
                {
                    //Have to re-enable the button as we're moving to nest/previous record.
                    this.DisableSaveButton(false);
                }
            }

            return (res);
        }

        /// <summary>
        /// Implement Access for Tabs anytime a tab swap occurs.
        /// </summary>
        private Result SetAccessOnTabSwap()
        {
            Result res = Result.Success;
            
            return (res);
        }
		/// <summary>
		/// Used by SetAccessOnTabPanes to enable access on the various elements within sections of tabs
		/// </summary>
		/// <param name="apType"></param>
		/// <param name="revType"></param>
		/// <returns></returns>
		private Result SetAccessGridItems(string apType, string revType)
		{
			Result res = Result.Success;

			return (res);
		}

		/// <summary>
		/// Used by OnLoad as ControlsOnLoad is not ready to handle these accesses that are to be applied
		/// </summary>
		/// <param name="apType">The App Type that we want to check access on</param>
		/// <param name="revType">The Review Type that we want to check access on.</param>
		/// <returns></returns>
		private Result SetAccessGridItemsInOnLoad(string apType, string revType)
		{
			Result res = Result.Success;

			return (res);
		}

        /// <summary>
        /// Based on whether access provided/not provided, the tabs on the page are shown/hidden.
        /// </summary>
        private Result SetAccessOnTabPanes(string apType, string revType)
        {
            Result res = Result.Success;
            bool bAccess;

            // Each tab is shown only when the user holds the type-specific right under this base
            // and the status right for the application's current status. The show or hide commands
            // are queued on the page.
            string accBase = "CDR/Use/Application Types/" + apType + "/Review/" + revType + "/Record Review Results/";

			IUseApplication app = ((IReview)CompList.GetByID(m_Review)).UseApplication;

			//Note: Keeping Status check along with Access Check for all cases as we had some ambiguity with
			//behavior of AccessPath. Later when we know that Access Alone is not the deciding factor of
			//whether a tab should be displayed or not , we can remove the Status checks.
			//-----------------
			//Plan Tracking Tab
			//-----------------
			bAccess = CurrentUser.HaveAccRight(accBase + "View Plan Copy/View Plan Copy",
				"CDR/Use/Status Codes/Review/Record Review Results/View Plan Copy/View/Status/" + app.UseApplicationStatus.Code);
			// Tab ids inside the "tpResultInfo" pane; they must match the tab pages declared on
			// the page.
			res += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgPlanTracking", bAccess));


            //---------------------
            // Review Details Tab
            //---------------------
            bAccess = CurrentUser.HaveAccRight(accBase + "View Review Details/View Review Details",
				"CDR/Use/Status Codes/Review/Record Review Results/View Review Details/View/Status/" + app.UseApplicationStatus.Code);
			res += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgReviewDetailsPage", bAccess));

            //---------------------
            // Application Details Tab
            //---------------------
            bAccess = CurrentUser.HaveAccRight(accBase + "View Application Details/View Application Details",
				"CDR/Use/Status Codes/Review/Record Review Results/View Application Details/View/Status/" + app.UseApplicationStatus.Code);
			res += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgApplDetailsPage", bAccess));


			//-----------------
			//Attachments Tab
			//-----------------
			bAccess = CurrentUser.HaveAccRight(accBase + "View Attachments/View Attachments",
				"CDR/Use/Status Codes/Review/Record Review Results/View Attachments/View/Status/" + app.UseApplicationStatus.Code);
			res += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgAttachments", bAccess));


            //-----------------
            //Conditions Tab
            //-----------------
            bAccess = CurrentUser.HaveAccRight(accBase + "View Conditions/View Conditions/View Conditions",
				"CDR/Use/Status Codes/Review/Record Review Results/View Conditions/View Conditions/View/Status/" + app.UseApplicationStatus.Code);
			res += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgConditions", bAccess));


            //-----------------
            //Log Tab
            //-----------------

			//Note: Keeping both checks as we have ambiguity with the AccessPath
            bAccess = CurrentUser.HaveAccRight(accBase + "View Log/View Log/View Log",
				"CDR/Use/Status Codes/Review/Record Review Results/View Log/View Log/View/Status/" + app.UseApplicationStatus.Code);
			res += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgLog", bAccess));


            //-----------------
            //Problems Tab
            //-----------------

			//Note: Keeping both checks as we have ambiguity with the AccessPath
			bAccess = CurrentUser.HaveAccRight(accBase + "View Problems/View Problems/View Problems", 
				"CDR/Use/Status Codes/Review/Record Review Results/View Problems/View Problems/View/Status/"+ app.UseApplicationStatus.Code);
			// The Problems tab is checked last. The combined Result reports any failure to queue
			// one of the show-tab commands.
			res += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgProblems", bAccess));

            return (res);
        }
        #endregion
    }
}
