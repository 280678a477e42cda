#region namespaces.
using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.CDR;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CDR.Use;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System.Collections;
using Welririx.UI.Web.Plugins.Applets;


#endregion

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Applet for adding a review to a use application. State lives in the comp list under the keys
	/// below and in applet state values, so every postback must restore the same keys.
	/// </summary>
	public class CreateUseReviewApplet : Welririx.UI.Web.ChildVisualApplet
		
	{

		#region Constants

		private const string m_REVIEW = "Review";

		/// <summary>
		/// Comp list key for the follow-up review that the re-review popup fills in and that
		/// ScheduleReReview later reads.
		/// </summary>
		private const string m_UseReReview                      = "ReReview";                //used to hold values for ReReview
		/// <summary>
		/// Comp list key for the review problem that is passed, together with the re-review, to
		/// RecordReviewResult.
		/// </summary>
		private const string m_UseResolutionInfo                = "ReviewProblem";       //used to hold any resolution problem for a review


		#endregion Constants
		

		// Create a new Edit Box object
		Welririx.UI.Web.Controls.EditBox ebActualTime = new Welririx.UI.Web.Controls.EditBox();

		public CreateUseReviewApplet()
		{

		}

		/// <summary>
		/// PageUrl - path to the aspx page to open at startup
		/// </summary>
		protected override string PageUrl
		{
			get { return this.PagePath + "/CreateUseReview.aspx"; }
		}


		/// <summary>
		/// Used to indicate where a user came from, when they finish opening a popup
		/// </summary>
		protected string SessionPopupSource
		{
			// The key is scoped by applet instance, so two open copies of this applet keep
			// separate popup sources in the shared session.
			get { return VContext.InstanceId + "_SOURCE";}
		}


		/// <summary>
		/// CleanUpStateSettings - all the related member variables
		/// should assign to null here, so when the applets opens again
		/// and datas are saved to server, it can get fresh copy from
		/// server
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue( "InitialAPNo" );
			// The popup source is kept in session and not in applet state, so it has to be removed
			// here or a later popup close could write into a stale control.
			if (VContext.Session[SessionPopupSource] != null)
			{
				VContext.Session.Remove(SessionPopupSource);
			}
			// Clearing SaveReview matters: while it holds "true", SaveUseReview skips validation
			// and the re-review prompt.
			ClearStateValue( "SaveReview" );
			ClearStateValue("ebActualTime");
		}

		/// <summary>
		/// save member variables to ViewState
		/// </summary>
		protected override void SaveStateSettings()
		{
			base.SaveStateSettings ();
			SaveStateValue( "ebActualTime", ebActualTime );
		}
        /// <summary>
        /// Retrieve member variables from ViewState,
        /// so when post back happens, the applet will
        /// have to proper state
        /// </summary>
        protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings ();
			// The cast assumes SaveStateSettings or InitialLoad has already stored the edit box;
			// if nothing was stored, the field becomes null.
			ebActualTime = ( Welririx.UI.Web.Controls.EditBox )  GetStateValue( "ebActualTime" );
		
			return result;
		}

		#region ChildVisualApplet Members

		// This is always called by the user control to figure out which page to open
		/// <summary>
		/// Sets main page.
		/// </summary>
		public override Result InitView()
		{
			return this.SetViewPage( this.PagePath + "/CreateUseReview.aspx" );
		}

		protected override Result InitialLoad()
		{
			// Run the base load first so that the controls exist before they are looked up.
			Result rslt = base.InitialLoad();

			Welririx.UI.Web.Controls.EditBox ebCtrl = (Welririx.UI.Web.Controls.EditBox)this.FindControl("ebApplicationNumber");

			string strParentApNo = ( string )GetStateValue("InitialAPNo");
			// When the applet was opened for a given application number, the number box is locked
			// so the review stays tied to that application. The key is then cleared so a later
			// load of the same instance does not lock the box again.
			if( !(ebCtrl  == null ) && !(strParentApNo == null) && strParentApNo.Length > 0)
			{
				ebCtrl.Enabled = false;
			}
			ClearStateValue("InitialAPNo");

			// Keep the actual time box so its ID can be used for the validation message in
			// SaveUseReview.
			this.ebActualTime = FindControl<EditBox>("ebReviewActualTime");
			SaveStateValue("ebActualTime", this.ebActualTime );

			return rslt;
		}			

		/// <summary>
		/// This is used to open the Applet with an UseApplication 
		/// object.  The key of the UseApplication must be in place
		/// or it will throw an exception.  
		/// </summary>
		/// <param name="comp">UseApplication object whose 
		/// key is used to open the applet.</param>
		/// <returns></returns>
		public Result InitView( IUseApplication comp )
		{
			// Throws if comp is null, because ApplicationNumber is read before any check.
			return InitView( comp.ApplicationNumber );
		}
		/// <summary>
		/// This is used to open the Applet with a key
		/// in the form of an object.
		/// </summary>
		/// <param name="objKey">ApplicationNumber of the
		/// UseApplication to be used to open the Applet.</param>
		/// <returns></returns>
		public Result InitView( object objKey )
		{
			Result rslt = Result.Success;
			
			// See if the objKey is present, then load this application
			string strApplicationNumber;
			// The cast throws if objKey is not a string. A null key is allowed and only skips the
			// presetting below.
			strApplicationNumber = ( string ) objKey;
            
			SaveStateValue( "InitialAPNo", objKey );
			// The window is opened before the comps are primed, so the comp list has to be filled
			// during the opening, or GetByID returns null and the next line throws.
			rslt = OpenWindow(this.PagePath + "/CreateUseReview.aspx", 800, 636);
			if (strApplicationNumber != null)
			{
				IReview objUseReview = (IReview)this.CompList.GetByID(m_REVIEW);
				objUseReview.UseApplication.ApplicationNumber = strApplicationNumber; 

				//Setting the new Use To the review
				IUseApplication objApplication = (IUseApplication)this.CompList.GetByID("UseApplication");
				if (objApplication != null)
				{
					objApplication.ApplicationNumber = strApplicationNumber; 
				}

			}
            
			return rslt;

		}

		/// <summary>
		/// This is called when the applet is being initialized.  It is
		/// preferrable to place all objects in this function so that only one
		/// object is created per lifetime of the applet.  That object is then
		/// reused.  
		/// </summary>
		/// <returns>Result object</returns>
		protected override Result SetDefaultValues()
		{
			// Call the base class to do some setup work
			// including internal parameter setup

			Result result = base.SetDefaultValues ();
			if (result.IsSuccess)
			{
				//adding IUseReview object to the comp list
				if (this.CompList.GetByID(m_REVIEW) == null)
				{
					this.CompList.Add("Welririx.CDR.Use.Review", m_REVIEW);
				}

				//creating a new use application
				if (this.CompList.GetByID("UseApplication") == null)
				{
					this.CompList.Add("Welririx.CDR.Use.UseApplication", "UseApplication");
				}
			}

			// This runs even when the base setup failed, so the re-review and problem comps are
			// always requested.
			IReview comp = ServerApplication.NewComponent<IReview>( base.CurrentUser );
            
			if (this.CompList.GetByID(m_UseReReview) == null)
			{
				this.CompList.Add (comp, m_UseReReview);
			}

			IReviewProblem objProblem = ServerApplication.NewComponent<IReviewProblem>( base.CurrentUser );
			if (objProblem != null)
			{
				// Added without a duplicate check, unlike the comps above; a second call adds a
				// second entry under the same key.
				this.CompList.Add(objProblem, m_UseResolutionInfo);
			}
			
			return result;
            
		}
		/// <summary>
		/// This function is called by the ClosePage function to set
		/// the return objects for a component.  The return structure
		/// is double nested.  It is an ArrayList of BusObjItem. Each
		/// BusObjItem object represents a page with different BusObjects.
		/// Each BusObjItem object has information regarding the BusObj
		/// and a CompObj that specifies a collection of Comps from that
		/// object.  The collection of comps in the CompObj contain the
		/// actual data for the return object as well as the list of
		/// OpComps for that particular BusObj.
		/// </summary>
		/// <param name="BusObjColl">BusObjPageCollection to specify the
		/// return object format and contents.</param>
		/// <returns></returns>
		public override Result GetMainBusObjPageCollection( 
			out BusObjPageCollection BusObjColl )
		{

			BusObjColl = new BusObjPageCollection();
			BusObjColl.Add( new BusObjPageItem("CreateUseReview.aspx", "Welririx.CDR.Use.UseApplication", m_REVIEW ) );
			return ( Result.Success );
		}

		/// <summary>
		/// DoSaveReview
		/// </summary>
		/// <returns>Result.Success if successful, else Result.Failure.</returns>
		public Result SaveUseReview()
		{
            
			Result rslt = Result.Success;
			bool failed = false;
			string strSaveReview = "";
			// SaveReview becomes "true" only after the re-review popup is confirmed. This second
			// pass then skips the checks that already ran on the first pass.
			if (this.GetStateValue("SaveReview") != null) 
			{
				strSaveReview = (string)this.GetStateValue("SaveReview");
			}

            
			// Obtain a reference to the View Page
			string strValue = Converter.CastToString(this.GetControlValueContaining("ebReviewActualTime"));
			// Any minus sign anywhere in the actual time is rejected, for example "-1" or "1-2".
			// The method then returns Success so no error is shown beyond the field message.
			if ( strValue.Length > 0 && strValue.Contains("-") )
			{

				string strViewMsgID = "NegativeActualTime";
				Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetValidationMsg(ebActualTime.ID, this.LoadLocalString(strViewMsgID, strViewMsgID)));
				return rslt;
			}
            
			IReview objUseReview = (IReview)this.CompList.GetByID(m_REVIEW);
			IUseApplication objUseApplication = (IUseApplication)this.CompList.GetByID("UseApplication");
			if (objUseReview != null && objUseApplication != null)
			{
				// If the user did not click ok in the review button then we have 
				// to do all this.
				if (strSaveReview.CompareTo("true") != 0)
				{
					string strReviewType = "";
					string strReviewDescription = "";
					strReviewType = (string)GetControlValContaining( "ebReviewType");
					strReviewDescription = (string)GetControlValContaining("ebReviewDescription");
					// Load the application first so its type key is available to narrow the review
					// type lookup.
					objUseReview.UseApplication.ApplicationNumber = (string)this.GetControlValue("ebApplicationNumber");
					objUseReview.UseApplication.LoadByID();
					objUseReview.ReviewType.ApplicationType.ApplicationTypeKey = objUseReview.UseApplication.ApplicationType.ApplicationTypeKey;
					// With no description filled in, the typed code is treated as a prefix.
					// Several matches open the picker, and exactly one match fills in the
					// description. With no match the method falls through to validation.
					if (strReviewDescription == "")
					{
						IReviewTypeCollection objRevTypeColl = NewComponent<IReviewTypeCollection>();
						DBOperativeCollection objRevCollOper = new DBOperativeCollection();
						objRevCollOper.Add(new IDOperativeByCommonID("CDR.Use", "ReviewType.ApplicationType",
							ComparisonOperator.Equals, objUseReview.UseApplication.ApplicationType.ApplicationTypeKey));
						objRevCollOper.Add(new IDOperativeByCommonID("CDR.Use", "ReviewType.Code",
							ComparisonOperator.BeginsWith, strReviewType));
						objRevTypeColl.Load(objRevCollOper);
						// For example, the code "BL" matching both "BLD" and "BLG" opens the
						// popup, and the save stops here until a row is picked.
						if (objRevTypeColl.Count > 1)
						{
							rslt += UseReviewTypePopup();
							return rslt;
						}
						else if  (objRevTypeColl.Count == 1)
						{
							IReviewType objRevType = NewComponent<IReviewType>();
							objRevType.Code = objRevTypeColl.Cast<IReviewType>().First().Code;
							objRevType.ApplicationType.ApplicationTypeKey = objUseReview.UseApplication.ApplicationType.ApplicationTypeKey;
							objRevType.Load();
							rslt += SetControlValueContaining( "ebReviewDescription",
								objRevType.Description);
						}
					}

					rslt += Validate(objUseReview, objUseApplication, out failed);
               }
                
				// failed reports a check that failed but was shown only as a field message, so
				// rslt can still be a success.
				if (rslt.IsSuccess && !rslt.IsNoDataFound && !failed)
				{
					// Put Re-Review logic here
					if (strSaveReview.CompareTo("true") != 0)
					{
						if (objUseReview.ReviewResult.ResultAction == Welririx.CDR.Use.UseReviewResultAction.ReReview)
						{
							// A re-review result stops the save and opens the scheduling popup.
							// OnReReviewOkay then sets SaveReview and calls this method again.
							rslt += OpenModalWindow( this.PagePath + "/UseReReview.aspx", 700, 636, "Schedule Re-Review");
							return rslt;
						}
					}
                    
					// Set the ScheduleDate Here - itss previously displayed in
					// the gui as TODAY - which was never saved.  If we do this 
					// now - Review will be scheduled for today.
					DateTime scheduledDateTime = objUseReview.ScheduledDateTime;
					// The scheduler is always the current employee, whatever the form held.
					objUseReview.ScheduledBy.EmployeeID = this.CurrentUser.Employee.EmployeeID;

					rslt += objUseApplication.AddReview( objUseReview );
                                
					if (rslt.HasFailed)
					{
						// This code is treated as a rejected review type and is shown on the
						// review type field.
						if (rslt.Code == UseApplication.m_InvalidReviewType)
						{
							rslt += DisplayMessage("InvalidReviewType", "ebReviewType");

						}
					}
					else if (rslt.IsSuccess)
					{
						// If the user wants to re-review - then we must save
						// this information - Save it first after the review
						// has been added.
						if (strSaveReview.CompareTo("true") == 0)
						{
							// The follow-up is recorded only after AddReview succeeds, so that the
							// original review already exists.
							rslt += ScheduleReReview(objUseReview);
						}
						if (rslt.IsSuccess)
						{
						
							// The application moves to its next status only when a result code was
							// recorded.
							if(objUseReview.ReviewResult.Code.Trim() != "")
							{
								rslt += objUseApplication.ProcessNextState();      
							}
							if (rslt.IsSuccess)
							{
								int iUseID = objUseReview.UseApplication.UseApplicationKey;
								string strUseReviewID = objUseReview.ReviewKey.ToString();
								int intReviewKey = objUseReview.ReviewKey;
                                                       
								// If Modal Open it up like the rest
								if (base.ParentDelegate != null)
								{
									base.CloseView(iUseID, null, true, true, iUseID, "Successfully created Review #" , strUseReviewID, "", 
										"Welririx.CDR.Use.UseReviewViewerApplet",intReviewKey );
								}
								else
								{
									ReturnToHomePage();
									base.CallChildApplet(
										"Welririx.CDR.Use.UseApplicationStatusApplet", null, 
										true, true, iUseID, "Successfully created Review #", strUseReviewID, "", 
										"Welririx.CDR.Use.UseReviewViewerApplet",intReviewKey );
								}
							}
						}
					}
                
				}

			}
			return rslt;
		}        

		/// <summary>
		/// Validate - 
		/// </summary>
		/// <param name="failed"></param>
		/// <returns></returns>
		public Result Validate(IReview objUseReview, 
			IUseApplication oUse, out bool failed)
		{
			Result result = Result.Success;
			failed = false;
			
			if (objUseReview != null && oUse != null)
			{
							
				// If the review type is set then validate
				if ( objUseReview != null && oUse != null)
				{
					// A type is validated only when it has a key of at least 1 and a code that is
					// not a single space.
					if ( objUseReview.ReviewType.ReviewTypeKey >= 1 &&
						objUseReview.ReviewType.Code.Length > 0 && 
						objUseReview.ReviewType.Code.CompareTo(" ") != 0 )
					{
						objUseReview.ReviewType.ValidateReviewType();
					}
				}

				// If there is no review result then clear the name
				// of the person recording the review
				if (objUseReview.ReviewResult.Code.Trim().Equals(NullDefault.StringDefault))
				{
					objUseReview.ReviewResult.Clear();
					objUseReview.ResultBy.Clear();
				}
                
				// Must first pass thru the page to make sure we 
				// are able to pass thru the below.
				if ( ValidatePageControls() )
				{
					// OTHERWISE, determine if the we need to check the
					// hierarchical security for this Application Types
					// or status code.
					if (result.IsSuccess)
					{
                        
						Result rsltAppType;
						Result rsltStatus;
						string strAppType = objUseReview.UseApplication.ApplicationType.ApplicationType;
						string strReviewType = objUseReview.ReviewType.Code;
						// Right path for creating a review of this review type under this
						// application type. It must pass together with the status path below.
						string[] strCollections = {"CDR", "Use", "Application Types", 
													  strAppType, 
													  m_REVIEW, 
													  strReviewType,
													  "Create Review",
													  "Create Review"};
						// Right path for creating a review while the application is in its current
						// status.
						string[] strStatuses = {"CDR", "Use", "Status Codes", 
												   m_REVIEW, "Create Review", "Create", "Status",
												   objUseReview.UseApplication.UseApplicationStatus.Code};

						this.CurrentUser.GetAccessId(strCollections, out rsltAppType);
						this.CurrentUser.GetAccessId(strStatuses, out rsltStatus);

						// When an access id cannot be resolved, the message names the review
						// type's access, not the user's.
						if (rsltAppType.IsSuccess && rsltStatus.IsSuccess)
						{

							if ( (this.CurrentUser.HasAccess(strCollections)) &&
								 (this.CurrentUser.HasAccess(strStatuses)) )
							{

								// All access requirements passed - see if something
								// in the object is changed
								if (oUse.ApplicationNumber.Length == 0 ||
									oUse.ApplicationNumber.CompareTo(" ") == 0)
								{
									oUse.ApplicationNumber = objUseReview.UseApplication.ApplicationNumber;

								}
                                
								// If a result is sent then validate rights
								// If rights not inplace - then send an error and exit.
								strCollections = new string[]{"CDR", "Use", "Application Types", 
																 strAppType, 
																 m_REVIEW, 
																 strReviewType,
																 "Record Review Results",
																 "Record Review Results"};
								strStatuses = new string[]{"CDR", "Use", "Status Codes", 
															  m_REVIEW, "Record Review Results", "View", "Status",
															  objUseReview.UseApplication.UseApplicationStatus.Code};
								// The record results rights are checked only when a result is
								// being entered. Creating a review without a result does not need
								// them.
								if (objUseReview.ReviewResult.Code.Trim() != "")
								{
									if ( !(this.CurrentUser.HasAccess(strCollections)) ||
										!(this.CurrentUser.HasAccess(strStatuses)) )
									{
										result += DisplayMessage("InvalidResultsAccess", "ebReviewResult");
										failed = true;
									}
									else
									{
										// Validate the Comp - Use the enum and not
										// hardcode a 2 in there
										if ( ! CDRUtils.ValidateFilterCode( CDRProductFamily.Use, 
											CDRFilterCodeGroupType.ReviewResult,
											objUseReview.ReviewType.ReviewTypeKey, objUseReview.ReviewResult.Code, 
											this.CurrentUser) ) 
										{
											result += DisplayMessage("InvalidResult", "ebReviewResult");
											failed = true;
										}

										// If no user - assign the current user
										if (objUseReview.ResultBy.EmployeeID.CompareTo(" ")  == 0 ||
											objUseReview.ResultBy.EmployeeID.Length <= 0)
										{
											objUseReview.ResultBy.EmployeeID = this.CurrentUser.Employee.EmployeeID;
										}

									}
								}
							}
							else
							{
								result += DisplayMessage("InvalidUserAccessReviewType", "ebReviewType");
								failed = true;
							}
						}
						else
						{
							result += DisplayMessage("InvalidReviewTypeAccess", "ebReviewType");
							failed = true;
						}

					}
                    
				}
				else
				{
					failed = true;
				}
			}
			return result;
            
		}		

		/// <summary>
		/// ScheduleReReview
		/// </summary>
		/// <returns>Returns Result.Success if query was successful.</returns>
		public Result ScheduleReReview( IReview objUseReview )
		{
			Result result = Result.Success;
			// Obtain a reference to the View Page
			IReview objReview = (IReview)this.CompList.GetByID(m_UseReReview);
			IReviewProblem objResolution = (IReviewProblem)this.CompList.GetByID(m_UseResolutionInfo);
			if (objUseReview != null && objReview != null && objResolution != null)
			{
				result += objUseReview.RecordReviewResult(objReview, objResolution);
			}
            
			return result;

		}

		/// <summary>
		/// Shows a localized message: as a message box when the control ID is empty, otherwise as a
		/// validation message on that control.
		/// </summary>
		private Result DisplayMessage( string p_strMsgID, string p_strControlID )
		{
			Result rslt = Result.Success;
			string p_strMsg = NullDefault.StringDefault;
            
			rslt += ServerApplication.Strings.LoadLocalString( ref p_strMsg, this, p_strMsgID );
			if ( rslt.IsSuccess )
			{
				if ( p_strControlID.Equals( NullDefault.StringDefault ) )
				{
					rslt += OpenMessageBox( p_strMsg, CmdShowMessageBox.MessageBoxType.Warning );
				}
				else
				{
					rslt += SetValidationMessage( p_strControlID, p_strMsg );
				}
			}
			return rslt;
		}

		/// <summary>
		/// UseApplicationsPopup - Opens the UseApplications popup.
		/// </summary>
		/// <returns></returns>
		public Result UseApplicationsPopup()
		{
			Result result = Result.Success;
			object[] objUseSearchCriteria = new object[1];
			objUseSearchCriteria[0] = true;
           
			// Remember which control started the popup so that PopupClosed can write the pick back
			// into it.
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			result = CallChildApplet(
				"Welririx.CDR.Use.UseApplicationsPopupApplet", 
				new EventDelegate(PopupClosed), objUseSearchCriteria);

			return result;
		}


		/// <summary>
		/// UseReviewTypePopup - 
		/// </summary>
		/// <returns></returns>
		public Result UseReviewTypePopup()
		{
			//set session variable
			Result result = Result.Success;
			string strReviewType = "";
			string strReviewDescription = "";
           
			strReviewType = (string)GetControlValContaining( "ebReviewType");
			strReviewDescription = (string)GetControlValContaining("ebReviewDescription");

			IReview objUseReview = (IReview)this.CompList.GetByID(m_REVIEW);
			if (objUseReview != null)
			{
				objUseReview.UseApplication.ApplicationNumber = (string)this.GetControlValue("ebApplicationNumber");
				objUseReview.UseApplication.LoadByID();
			}
			
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			result = CallChildApplet(
				"Welririx.CDR.Use.UseReviewTypePopupApplet", 
				new EventDelegate(PopupClosed), 
				true, objUseReview, true, 
				strReviewType, strReviewDescription);

			return result;
		}  

		/// <summary>
		/// Set the popup data.
		/// Populate the review type
		/// </summary>
		/// <returns></returns>
		public Result PopupClosed(params object[] info)
		{
			// A grid selection maps bound columns to values. Any other payload is written as text
			// into the source control.
			if( (info != null) && (info.Length > 0) && (info[0] is GridState) )
			{
				if( VContext.Session[SessionPopupSource] != null )
				{
					String strSourceId = (String)VContext.Session[SessionPopupSource];
                    
					VContext.Session.Remove( SessionPopupSource );
					GridState oGridState = info[0] as GridState;
                   
					if( oGridState != null && oGridState.SelectedRows.Count > 0 )
					{
						foreach( Welririx.UI.Web.Controls.GridState.GridRow gr in oGridState.SelectedRows )
						{
							{
								foreach( Welririx.UI.Web.Controls.GridState.GridCell element in gr.Cells )
								{
									if(element.Column.ID != null)
									{
										if(element.Column.Bind.CompareTo("ReviewType.Code") == 0)
										{
											// The code goes to the source control, the description
											// to the description box.
											SetControlValue(strSourceId, element.Value.ToString());
										}
										if(element.Column.Bind.CompareTo("ReviewType.Description") == 0)
										{
											SetControlValueContaining("ebReviewDescription", element.Value.ToString());
										}
										else if(element.Column.Bind.CompareTo("ReviewType.ReviewTypeKey") == 0)
										{
											int iReviewTypeKey = int.Parse(element.Value.ToString());
											// Keys of 1 or less are not copied to the review.
											// int.Parse throws on a value that is not a number.
											if (iReviewTypeKey > 1)
											{
												IReview comp = (IReview)this.CompList.GetByID(m_REVIEW);
												if (comp != null)
												{
													comp.ReviewType.ReviewTypeKey = iReviewTypeKey;
												}
											}
										}
										else if(element.Column.Bind.CompareTo("UseApplication.ApplicationNumber") == 0)
										{
											SetControlValue(strSourceId, element.Value.ToString());
										}
									}
                                    
								}
							}
						}
					}
				}
			}
			else if (info != null && info.Length > 0 && VContext.Session[SessionPopupSource] != null)
			{
				String strSourceId = (String)VContext.Session[SessionPopupSource];
				VContext.Session.Remove(SessionPopupSource);
				SetControlValue(strSourceId, info[0].ToString());
			}
			return Result.Success;
		}

		/// <summary>
		/// Opens Review Result Code Popup
		/// </summary>
		/// <returns></returns>
		public Result OnResultCodePopup()
		{
			Result result = Result.Success;
			IReviewResult objReviewResult = (IReviewResult) ServerApplication.NewComponent("Welririx.CDR.Use.ReviewResult", null, this.CurrentUser);
			if (objReviewResult != null)
			{
				objReviewResult.Code = (String)GetControlValueContaining("ebReviewResult");
			}
           
			IReview objUseReview = (IReview)this.CompList.GetByID(m_REVIEW);
			if (objUseReview != null)
			{
				VContext.Session[SessionPopupSource] = VContext.SourceID;
				result = CallChildApplet(
					"Welririx.CDR.Use.UseFilterCodePopupApplet", 
					new EventDelegate(PopupClosed), 
					CDRFilterCodeGroupType.ReviewResult, 
					objUseReview.ReviewType.ReviewTypeKey, 
					objReviewResult.Code);
			}
			return result;
		}

        /// <summary>
        /// Verifies that user has chosen Employee id. Closes the popup.
        /// </summary>
        /// <returns></returns>
        public Result OnReReviewOkay()
		{
			Result result = Result.Success;

			if( ValidatePageControls() )
			{
				// IsAssigned is true only for an employee ID that is not empty and not a single
				// space.
				IReview comp = (IReview)this.CompList.GetByID(m_UseReReview);
				if (comp != null)
				{
					if ((comp.AssignedTo != null) &&
						((comp.AssignedTo.EmployeeID.Length > 0) && 
						(comp.AssignedTo.EmployeeID.CompareTo(" ") != 0)))
					{
						comp.IsAssigned = true;
					}
					else
					{
						comp.IsAssigned = false;
					}
				}
				// SaveReview is set after closing so that the re-entered SaveUseReview skips the
				// checks and schedules the re-review.
				result = CloseModalView("SaveUseReview");

				SaveStateValue("SaveReview", "true");

			}
			return result;
		}

        public Result OnCancelClick()
		{

			return CloseModalView(false);
		}

		
		#endregion


    }
}
