/*
 * Backs the review-problem grid: it registers one review component in CompList, loads it when
 * given an integer key above 1, and serves the grid's add, change, resolve and popup actions.
 * Child applets are opened through CallChildApplet, and their results come back through delegate
 * callbacks such as LoadProblem, PopupClosed and UpdateReviewProblemsResolutionStatus. After a
 * save, the review component is reloaded before the grid state is refreshed, so the grid shows the
 * stored data. Grid client IDs are collected into a list that is kept in applet state between
 * requests. Add, edit, delete and view rights come from two parent-delegate properties combined
 * with the use application's status code.
 */
namespace Welririx.CDR.Use {
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Actions;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Navigation;
using Welririx.UI.Web.PanelManager;
using Welririx.UI.Web.Slots;
using Welririx.UI.Web.Slots.Securable;
using Welririx.Core;
using Welririx.Core.Configuration.Framework;
using Welririx.Core.Data.Framework;
using Welririx.Core.Search;
using Welririx.Core.Security;
using Welririx.Core.UserServices;
using Welririx.Core.UserServices.Framework;
using Welririx.Core.Collection.Framework;
using Welririx.Core.Framework;
using Welririx.CDR;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web.Slots.Containable;
using Welririx.Unity.Search;

	public class UseReviewProblemGridApplet : Welririx.UI.Web.ContainedVisualApplet
	{
		/// <summary>
		/// Error codes 0, 1 and 2 used in the Result objects built by RefreshComplist and
		/// DisplayMessage.
		/// </summary>
		public struct ResultCodesApplet
		{
			static public long NULLComplist		  = 0;
			static public long FAILEDOperation      = 1;
			static public long UNABLEToReadResource = 2;
		}

		/// <summary>
		/// CompList ID of the review component; every lookup of the review in this applet goes
		/// through this value.
		/// </summary>
		private const string m_UseReview = "Review";
		/// <summary>
		/// Action code 1 is sent to the child applet for an add, and GetGridCellData uses it to
		/// pick added rows; InitView treats only integer keys above it as review keys.
		/// </summary>
		private const int m_nActionAdd = 1;
		private const int m_nActionUpd = 2;
		/// <summary>
		/// Client IDs of the grids found in InitViewEx and InitialLoad, searched by suffix in
		/// GetGridID and persisted under m_GridNames.
		/// </summary>
		private ArrayList m_GridNamesList;
		private const string m_GridNames = "GridNames";


		protected override string PageUrl
		{
			get { return PagePath + "/UseReviewProblemGrid.ascx"; }
		}

		/// <summary>
		/// Session key is prefixed with the instance ID so two instances of this applet keep
		/// separate popup sources; instance "A1" gives "A1_SOURCE".
		/// </summary>
		protected string SessionPopupSource
		{
			get { return VContext.InstanceId + "_SOURCE"; }
		}

		/// <summary>
		/// The list is created before the base result is checked, so it exists even when the base
		/// fails; the review component is registered only on success.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();

			m_GridNamesList = new ArrayList();

			if (result.IsSuccess)
			{
				CompList.Add("Welririx.CDR.Use.Review", m_UseReview);
			}

			return result;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			
			// Removes the stored grid-name list together with the base state.
			ClearStateValue(m_GridNames);
		}

		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();

			// Replaces the list with the stored one; when nothing was saved this yields null, and
			// the later Add calls are skipped by their null checks.
			m_GridNamesList = (ArrayList)GetStateValue(m_GridNames);

			return result;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);

			// Persists the list so the grid IDs gathered on the first request are still available
			// to later requests.
			SaveStateValue(m_GridNames, m_GridNamesList);
		}
		
		public override Result InitView(object key)
		{
			Result result = Result.Success;

			result = base.InitView(key);

			// Only an int above 1 loads a review; a key of 1 (add), 0 or a non-int such as the
			// string "5" leaves the component empty.
			if (key != null && key is int && (int)key > m_nActionAdd)
			{
				IReview review = (IReview)CompList.GetByID(m_UseReview);

				// Clear runs before the key is set, so fields from a previously loaded review do
				// not carry over into the new load.
				review.Clear();
				review.ReviewKey = (int)key;
				result = review.LoadByKey();
			}

			return result;
		}

		/// <summary>
		/// The same key rule as InitView applies, but here the container's controls are first
		/// scanned for grids, and both steps run only when the base call succeeded.
		/// </summary>
		public override Result InitViewEx(object key, UserControlContainer ucc)
		{
			Result result = Result.Success;

			result = base.InitViewEx(key, ucc);

			if (result.IsSuccess)
			{
				//1. Lets store away grid names 
				if (ucc.Controls.Count > 0)
				{

					//1.1 Obtain sub controls
					foreach (Control ctlMain in ucc.Controls)
					{
						// Only the children of each top-level control are examined, so grids
						// nested any deeper are not recorded.
						foreach (Control ctlIter in ctlMain.Controls)
						{
							if (ctlIter != null)
							{
								Grid grdProblem = ctlIter as Grid;
								if (grdProblem != null && m_GridNamesList != null)
								{
									// Entries are appended without checking for duplicates;
									// GetGridID returns the first suffix match, so repeated
									// entries do not change its answer.
									if (grdProblem.ClientID.Length > 0)
										m_GridNamesList.Add(grdProblem.ClientID.ToString());
								}
							}
						}
					}
				}

				if (key != null && key is int && (int)key > m_nActionAdd)
				{
					IReview review = (IReview)CompList.GetByID(m_UseReview);

					review.Clear();
					review.ReviewKey = (int)key;
					result = review.LoadByKey();
				}
			}

			return result;
		}

		protected override Result InitialLoad()
		{
			Result result = base.InitialLoad();

			//Ge the parent delegate
			String sParentApplet = base.ParentDelegate.AppletID;
			// The grid is looked up here by its plain ID, while the other methods use the
			// decorated name or a name match.
			Grid grdProblem = (Grid)FindControl("gReviewProblems");

			if (grdProblem != null)
			{
				// The parent applet ID is matched case-insensitively by substring; both recognised
				// parents set the same access rights, and any other parent skips them.
				if (sParentApplet.ToUpper().IndexOf("USEREVIEWRECORDRESULT") != -1)
				{
					result += SetAccessIdsFromRevType();
				}
				else if (sParentApplet.ToUpper().IndexOf("USEREVIEWVIEWER") != -1)
				{
					result += SetAccessIdsFromRevType();
				}

				// The grid's client ID is added to the names already gathered in InitViewEx, so
				// the same ID may appear twice in the list.
				if (m_GridNamesList != null)
				{
					if (grdProblem.ClientID.Length > 0)
						m_GridNamesList.Add(grdProblem.ClientID.ToString());
				}
			}			

			return result;
		}

		public override Result OnValidate()
		{
			Result result = Result.Success;

			result = base.OnValidate();

			return result;
		}
		
		/// <summary>
		/// Binds the grid control page to the review component under the same CompList ID.
		/// </summary>
		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			BusObjColl.Add(new BusObjPageItem("UseReviewProblemGrid.ascx", "Welririx.CDR.Use.Review", m_UseReview));

			return Result.Success;
		}

		/// <summary>
		/// Sends action 1, the current review key and "Add" to the problem applet; if an exception
		/// is thrown, it is shown in an error box and Success is still returned.
		/// </summary>
		public Result OnProblemAdd()
	    {
		    Result result = Result.Success;

		    try
		    {
			    IReview objReview = (IReview)CompList.GetByID(m_UseReview);
				
				if (objReview != null)
				{					
					result = CallChildApplet("Welririx.CDR.Use.UseReviewProblemApplet", new EventDelegate(LoadProblem), new object[] { m_nActionAdd, objReview.ReviewKey, "Add" });					
				}
		    }
		    catch (Exception exception)
		    {
			    OpenErrorBox(exception);
		    }

		    return result;
	    }

		/// <summary>
		/// Unlike OnProblemAdd, the first element here is the grid row key rather than an action
		/// code.
		/// </summary>
		public Result OnProblemChange(object key)
		{
			Result result = Result.Success;

			try
			{
				IReview objReview = (IReview)CompList.GetByID(m_UseReview);

				if (objReview != null)
				{
					result = CallChildApplet("Welririx.CDR.Use.UseReviewProblemApplet", new EventDelegate(LoadProblem), new object[] { key, objReview.ReviewKey, "Update" });
				}
			}
			catch (Exception exception)
			{
				OpenErrorBox(exception);
			}

			return result;
		}

		public Result LoadProblem(params object[] keys)
		{
			Result result = Result.Success;
			// The child applet must return a bool first; true means it saved, and only then are
			// the problems reloaded and the grid redrawn.
			bool bIsSave = (bool)keys[0];

			if (bIsSave)
			{
				// The grid state is found by a name containing "gReviewProblems" rather than by
				// the decorated name.
				GridState grdProblemState = (GridState)GetControlValueContaining("gReviewProblems");

				if (grdProblemState != null)
				{
					IReview objReview	 = (IReview)CompList.GetByID(m_UseReview);

					objReview.ReviewProblems.Load();

					//Refresh the grid
					grdProblemState.Refresh(true);
				}
			}

		    return result;
	    }
		public Result UseCVTypePopup()
	    {
		    Result result = Result.Success;
			IReview objReview = (IReview)CompList.GetByID(m_UseReview);

			if (objReview != null)
			{
				// The ID of the control that opened the popup is stored first, so that PopupClosed
				// knows which control receives the selected key.
				VContext.Session[SessionPopupSource] = VContext.SourceID;

				// Passes true, the component ID and the review type key to the popup applet.
				result = CallChildApplet("Welririx.CDR.Use.UseCodeViolationTypePopupApplet", new EventDelegate(PopupClosed), new object[] { true, m_UseReview, objReview.ReviewType.ReviewTypeKey});
			}
			else
			{
				OpenMessageBox("Unable to load Review component.");
			}

		    return result;
	    }

		public Result PopupClosed(params object[] info)
		{
			// A callback without a GridState as its first element is ignored and returns Success.
			if (info != null && info.Length > 0 && info[0] is GridState)
			{
				if (VContext.Session[SessionPopupSource] != null)
				{
					string sControlID = (string)VContext.Session[SessionPopupSource];
					// The session entry is removed as soon as it is read, so a later popup close
					// cannot write into the same control again.
					VContext.Session.Remove(SessionPopupSource);

					GridState myReturnedState = info[0] as GridState;

					if (myReturnedState.SelectedKey != null)
					{
						return SetControlValue(sControlID, Converter.CastToString(myReturnedState.SelectedKey));
					}
				}
			}

			return Result.Success;
		}

		public Result OnClickResolveProblems()
		{
			Result result = Result.Success;
			GridState grdState = GetControlValue(GetDecoratedName("gReviewProblems")) as GridState;

			// At least one row must be selected; otherwise a validation message is attached to the
			// grid.
			if (grdState != null && grdState.SelectedRows.Count > 0)
			{
				result = CallChildApplet("Welririx.CDR.Use.UseResolveReviewProblemApplet", new EventDelegate(UpdateReviewProblemsResolutionStatus));
			}
			else
			{
				result += DisplayMessage("GridEntryMustBeSelected", GetDecoratedName("gReviewProblems"));
			}

			return result;
		}

		public Result UpdateReviewProblemsResolutionStatus(params object[] obj)
		{
			Result result = Result.Success;

			// obj is read by position: [0] is a DateTime that is cast directly, then the
			// resolution code, the employee ID, the version and the comments.
			if (obj != null && obj.Length > 0)
			{
				GridState grdState = GetControlValue(GetDecoratedName("gReviewProblems")) as GridState;

				if (grdState != null && grdState.SelectedRows.Count > 0)
				{
					GridState.GridRowCollection grCollProblems = grdState.SelectedRows;


					//1. Now update the selected problems with the selected resolution and employee
					IReviewProblemCollection objReviewProblemsCollection = (IReviewProblemCollection)NewComponent("Welririx.CDR.Use.ReviewProblemCollection", CurrentUser);

					if (objReviewProblemsCollection != null)
					{
						foreach (GridState.GridRow gr in grCollProblems)
						{
							GridState.GridCell gc = gr.Cells[0];

							// Each row's first cell must bind to ReviewProblemKey. A row that
							// fails this check, or any row reached after a failed load, ends the
							// loop; a failed load also blocks the bulk update, because the result
							// is no longer a success.
							if (result.IsSuccess && gc.Column.Bind.Equals("ReviewProblemKey"))
							{
								// A fresh component is loaded for each row, so only the fields set
								// below change; the rest keep their stored values.
								IReviewProblem objReviewProblem = (IReviewProblem)NewComponent("Welririx.CDR.Use.ReviewProblem", CurrentUser);

								if (objReviewProblem != null)
								{
									objReviewProblem.ReviewProblemKey = Converter.CastToInt(gc.Value);									
									result += objReviewProblem.LoadByKey();

									if (result.IsSuccess)
									{
										//Update review problem properties
										DateTime dtResolutionDate = (DateTime)obj[0];
										String sResolutionCode = Converter.CastToString(obj[1]);
										String sEmpID = Converter.CastToString(obj[2]);
										String sVersion = Converter.CastToString(obj[3]);
										String sComments = Converter.CastToString(obj[4]);

										// A value equal to its NullDefault default counts as not
										// entered, so the stored value is kept.
										if (!dtResolutionDate.Equals(NullDefault.DateTimeDefault))
										{
											objReviewProblem.ResolutionDate = dtResolutionDate;
										}
										if (!sResolutionCode.Equals(NullDefault.StringDefault))
										{
											objReviewProblem.Resolution.Code = sResolutionCode;
										}
										if (!sEmpID.Equals(NullDefault.StringDefault))
										{
											objReviewProblem.ResolvedBy.EmployeeID = sEmpID;
										}
										if (!sVersion.Equals(NullDefault.StringDefault))
										{
											objReviewProblem.ResolutionVersion = sVersion;
										}
										// Existing comments have their double breaks collapsed to
										// single ones before the new text is appended after a
										// double break: "a<br><br>b" plus "c" gives
										// "a<br>b<br><br>c". When the stored comments are the
										// default, they are replaced by the new text.
										if (!objReviewProblem.Comments.Equals(NullDefault.StringDefault))
										{
											if (!sComments.Equals(NullDefault.StringDefault))
											{
												objReviewProblem.Comments = objReviewProblem.Comments.Replace("<br><br>", "<br>") + "<br><br>" + sComments;
											}
										}
										else
										{
											objReviewProblem.Comments = sComments;
										}
										objReviewProblemsCollection.Add(objReviewProblem);
									}
								}
							}
							else
							{
								break;
							}
						}
							
						//Now update the collection in one db trip
						if (result.IsSuccess)
						{
							// All collected problems are saved in one call, and the grids are
							// refreshed only if that call succeeds.
							result += objReviewProblemsCollection.ManageBulkUpdateReviewProblems();

							if (result.IsSuccess)
							{
								result += RefreshGrids(grdState);
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Has the callback signature but ignores its arguments; it refreshes only when the grid
		/// state is found.
		/// </summary>
		public Result ReloadProblemsGrid(params object[] keys)
		{
			Result result = Result.Success;
			GridState grdProblemState = GetControlValue(GetDecoratedName("gReviewProblems")) as GridState;

			if (grdProblemState != null)
			{
				result = RefreshGrids(grdProblemState);
			}

			return result;
		}

		/// <summary>
		/// Refresh grids
		/// </summary>
		/// <param name="grdProblemState">grid problem state</param>
		/// <returns>Result</returns>
		private Result RefreshGrids(GridState grdProblemState)
		{
			Result result = Result.Success;

			// The review is reloaded before the grid is refreshed, so the grid reads current data;
			// a failed reload skips the grid refresh.
			result += RefreshComplist();
			if (result.IsSuccess)
			{
				result += grdProblemState.Refresh(true);
			}

			return result;
		}

		/// <summary>
		/// Refresh Applet's complist
		/// </summary>
		private Result RefreshComplist()
		{
			Result result = Result.Success;

			IReview objReview = (IReview)CompList.GetByID(m_UseReview);
			
			if (objReview != null)
			{
				// Uses the same above-1 key rule as InitView, so a review that was never loaded is
				// left as it is.
				if (objReview.ReviewKey > 1)
				{
					// The key is saved before Clear resets the component, then restored for
					// LoadByKey.
					int nReviewKey = objReview.ReviewKey;

					//clear and rebuild complist
					result += objReview.Clear();
					if (result.IsSuccess)
					{
						objReview.ReviewKey = nReviewKey;
						result += objReview.LoadByKey();
					}
				}
			}
			else
			{
				result += new Result(ResultCodesApplet.NULLComplist, ResultSeverity.Error, "Unable to retrive Review object from the complist in RefreshComplist()");
			}

			return result;
		}

		/// <summary>
		/// Displays message in the message box
		/// </summary>
		/// <param name="p_strMsgID">Message ID</param>
		/// <param name="p_strControlID">Does the message have a datafield associated with it that get's highlighted</param>
		private Result DisplayMessage(string p_strMsgID, string p_strControlID)
		{
			Result result = Result.Success;
			string strMsg = NullDefault.StringDefault;

			//1.0 Open Resource string
			result += Strings.LoadLocalString(ref strMsg, this, p_strMsgID);
			if (result.IsSuccess)
			{
				//1.1 Does a control exist to put the message
				if (p_strControlID.Equals(NullDefault.StringDefault))
				{
					result += OpenMessageBox(strMsg, CmdShowMessageBox.MessageBoxType.Error);
				}
				else
				{
					result += Page.AddCommand(new CmdSetValidationMsg(p_strControlID, strMsg));
				}

				// A failure while showing the message adds a FAILEDOperation error on top of the
				// failure already returned.
				if (!result.IsSuccess)
					result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "DisplayMessage() failed.");
			}
			else
			{
				result += new Result(this, ResultCodesApplet.UNABLEToReadResource, ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");
			}
		

			return result;
		}

		/// <summary>
		/// Gets the grid value
		/// </summary>
		private string GetGridCellData(string sBind, string sGridName, int nActionFlag)
		{
			//1. Set default values
			string sRetVal = "";
			string sGridDecoName = "";

			if (sGridName != null && sGridName.Length > 0)
			{
				//2. Get decorated name
				sGridDecoName = GetGridID(sGridName);
				
				//3. begin to validate
				if (sGridDecoName != null)
				{					
					GridState grdState = GetControlValue(sGridDecoName) as GridState;
			
					if (grdState != null)
					{
						GridState.GridRowCollection grCollProperty = null;

						// Action flag 1 reads the added rows, and any other value reads the
						// updated rows.
						if (nActionFlag == m_nActionAdd)
						{
							grCollProperty = grdState.AddedRows;
						}
						else
						{
							grCollProperty = grdState.UpdatedRows;
						}

						// A value is returned only when exactly one such row exists; it is taken
						// from the first cell bound to sBind, and "" is returned otherwise.
						if (grCollProperty.Count == 1)
						{
							foreach (GridState.GridCell gc in grCollProperty[0].Cells)
							{
								if (gc.Column.ID != null && gc.Column.Bind.CompareTo(sBind) == 0)
								{
									sRetVal = gc.Value.ToString();
									break;
								}
							}
						}
					}
				}
			}

			return sRetVal;
		}

		/// <summary>
		/// Gets the grid ID
		/// </summary>
		private string GetGridID(string sGridID)
		{
			string sGridName = "";
			
			// The first entry ending in sGridID is returned. If none matches, the last entry
			// examined is returned, so ["x_gA","x_gB"] searched for "gC" gives "x_gB"; an empty
			// list gives "".
			foreach (Object objGridKey in m_GridNamesList)
			{
				sGridName = (string)objGridKey;

				if (sGridName.EndsWith(sGridID))
				{
					break;
				}
			}

			return sGridName;
		}

		#region Page Security Methods

		private Result SetAccessIdsFromRevType()
		{
			Result result = Result.Success;

			if (ParentDelegate != null)
			{
				// Both values come from the parent applet; if either is null, no rights are set.
				string sBaseAccessPath	  = (string)GetDelegateProperty(ParentDelegate, "BaseAccessPath");
				string sRevTypeAccessPath = "";
				String sAccessType		  = (string)GetDelegateProperty(ParentDelegate, "AccessType");

				if (sBaseAccessPath != null && sAccessType != null)
				{
					// The access type selects the second path prefix; any other value leaves the
					// prefix empty, so the second paths start at "View Problems/".
					switch (sAccessType)
					{
						case "ReviewRecordResult":
							sRevTypeAccessPath = "CDR/Use/Status Codes/Review/Record Review Results/";
							break;
						case "ReviewViewer":
							sRevTypeAccessPath = "CDR/Use/Status Codes/Review/View Review/";
							break;
					}

					Grid grdProblem	   = (Grid)FindControl(GetDecoratedName("gReviewProblems"));
					Welririx.UI.Web.Controls.Label label = (Welririx.UI.Web.Controls.Label)FindControl("lblUpdateStatus");
					if (grdProblem != null && label != null)
					{
						IUseApplication objUseApplication = ((IReview)CompList.GetByID(m_UseReview)).UseApplication;

						// Each right is checked against two paths: the base path plus the action,
						// and the type prefix plus the action plus "/Status/" and the use
						// application's status code, for example ".../View Review/View
						// Problems/View Problems/Add/Status/X".
						grdProblem.CanAdd    = CurrentUser.HaveAccRight( sBaseAccessPath + "View Problems/View Problems/Add",
															             sRevTypeAccessPath + "View Problems/View Problems/Add/Status/" + objUseApplication.UseApplicationStatus.Code);

						grdProblem.CanEdit   = CurrentUser.HaveAccRight( sBaseAccessPath + "View Problems/View Problems/Update",
																		 sRevTypeAccessPath + "View Problems/View Problems/Update/Status/" + objUseApplication.UseApplicationStatus.Code);

						grdProblem.CanDelete = CurrentUser.HaveAccRight( sBaseAccessPath + "View Problems/View Problems/Delete",
																		 sRevTypeAccessPath + "View Problems/View Problems/Delete/Status/" + objUseApplication.UseApplicationStatus.Code);

						result				+= ShowControl(GetDecoratedName("gReviewProblems"), CurrentUser.HaveAccRight( sBaseAccessPath + "View Problems/View Problems/View Problems",
																											          sRevTypeAccessPath + "View Problems/View Problems/View/Status/" + objUseApplication.UseApplicationStatus.Code));
						// The label is only ever hidden here; it is not made visible again when
						// editing is allowed.
						if (!grdProblem.CanEdit)
							label.IsVisible = false;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Applies the same rights as SetAccessIdsFromRevType, but to the grid state in the view
		/// context rather than to the control, after the primary component has loaded.
		/// </summary>
		protected override Result LoadPrimaryComponent()
		{
			Result result = base.LoadPrimaryComponent();

			if (ParentDelegate != null)
			{
				string sBaseAccessPath	  = (string)GetDelegateProperty(ParentDelegate, "BaseAccessPath");
				string sRevTypeAccessPath = "";
				String sAccessType		  = (string)GetDelegateProperty(ParentDelegate, "AccessType");

				if (sBaseAccessPath != null && sAccessType != null)
				{
					switch (sAccessType)
					{
						case "ReviewRecordResult":
							sRevTypeAccessPath = "CDR/Use/Status Codes/Review/Record Review Results/";
							break;
						case "ReviewViewer":
							sRevTypeAccessPath = "CDR/Use/Status Codes/Review/View Review/";
							break;
					}

					GridState grdState = (GridState)GetControlValueContaining("gReviewProblems");

					if (grdState != null)
					{
						IUseApplication objUseApplication = ((IReview)CompList.GetByID(m_UseReview)).UseApplication;

						grdState.CanAdd    = CurrentUser.HaveAccRight( sBaseAccessPath + "View Problems/View Problems/Add",
																	   sRevTypeAccessPath + "View Problems/View Problems/Add/Status/" + objUseApplication.UseApplicationStatus.Code);

						grdState.CanEdit   = CurrentUser.HaveAccRight( sBaseAccessPath + "View Problems/View Problems/Update",
																	   sRevTypeAccessPath + "View Problems/View Problems/Update/Status/" + objUseApplication.UseApplicationStatus.Code);

						grdState.CanDelete = CurrentUser.HaveAccRight( sBaseAccessPath + "View Problems/View Problems/Delete",
						                                               sRevTypeAccessPath + "View Problems/View Problems/Delete/Status/" + objUseApplication.UseApplicationStatus.Code);

						result			  += ShowControl(GetDecoratedName("gReviewProblems"), CurrentUser.HaveAccRight( sBaseAccessPath + "View Problems/View Problems/View Problems",
																												        sRevTypeAccessPath + "View Problems/View Problems/View/Status/" + objUseApplication.UseApplicationStatus.Code));

						// The label is found by a suffix match in the control values; when no
						// match is found, its visibility is left unchanged.
						string sLabelID = GetControlName("lblUpdateStatus");
						if (!sLabelID.Equals(NullDefault.StringDefault))
						{
							// Unlike SetAccessIdsFromRevType, this sets the label's visibility in
							// both directions to match the edit right.
							if (!grdState.CanEdit)
							{
								SetControlAttribute(sLabelID, "Visible", false);
							}
							else
							{
								SetControlAttribute(sLabelID, "Visible", true);
							}
						}
					}
				}				
			}
			return result;
		}
		
		/// <summary>
		/// Returns the control name
		/// </summary>
		private string GetControlName(string sName)
		{
			string sId = "";
			// Returns the first control-value key ending in sName, in enumeration order, or ""
			// when no key matches.
			System.Collections.IDictionaryEnumerator iterAllControls = VContext.ControlValues.GetEnumerator();

			if (iterAllControls != null)
			{
				while (iterAllControls.MoveNext())
				{
					if (iterAllControls.Key.ToString().EndsWith(sName))
					{
						sId = iterAllControls.Key.ToString();
						break;
					}
				}
			}

			return sId;
		}

		#endregion
	}
}
