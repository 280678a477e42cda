/*
 * Drives the use review viewer window. SetDefaultValues registers a review component and a
 * product-family template setup in the component list, InitView loads the review by key and opens
 * the page, and InitialLoad and the Rule_sw* handlers fill tab pages with user controls. Tab,
 * button, grid and attachment access is rebuilt from access paths built from the review's
 * application type, review code and application status, while constraint records for the
 * application's process state hide or lock single fields. Next and previous navigation reload the
 * same review component and repeat these steps. Per-instance state values and one session entry
 * carry flags between requests, and CleanUpStateSettings clears them.
 */
#region Namespaces

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.AssetManagement;
using Welririx.Property;

#endregion Namespaces

namespace Welririx.CDR.Use
{
  /// <summary>
  /// Use review viewer applet
  /// </summary>
  public class UseReviewViewerApplet : InfoViewerApplet
  {
    // Module Constants

    private const string m_REV = "Review";

    /// <summary>
    /// Component-list ID of the template setup that SetDefaultValues adds. Both InitView paths that
    /// open the window look it up first and open nothing when it is missing. The review itself sits
    /// under m_REV, "Review", which also serves as a segment of the access paths built below.
    /// </summary>
    private const string m_TMPL = "TemplateSetup";

    private const int m_nActionAdd = 1;

    private const int m_nActionUpd = 2;

    /// <summary>
    /// Resource key that OnRecordResult passes to LoadLocalString when the history grid has no
    /// selected row.
    /// </summary>
    private const string NoSelectedReviewsLocalizedKey = "NoSelectedReviews";

    /// <summary>
    /// Child applet opened by OnAddApplicationDetail; when it closes,
    /// OnApplicationDetailPopupClosed receives the chosen detail type key as its third argument.
    /// </summary>
    private const string ApplicationDetailsPopupAppletMoniker = "Welririx.CDR.Use.UseApplicationDetailsPopupApplet";

    /// <summary>
    /// Child applet opened by OnAddReviewDetail; OnReviewDetailPopupClosed receives its outcome in
    /// the same argument layout as the application detail popup.
    /// </summary>
    private const string ReviewDetailsPopupAppletMoniker = "Welririx.CDR.Use.UseReviewDetailsPopupApplet";

    /// <summary>
    /// Moniker handed to NewComponent both to create a detail after the popup closes and, in
    /// DeleteGridRows, to load each row marked for deletion so its access item can be checked.
    /// </summary>
    private const string ApplicationDetailMoniker = "Welririx.CDR.Use.ApplicationDetail";

    /// <summary>
    /// Review detail counterpart of ApplicationDetailMoniker, used the same two ways: creating a
    /// detail after the popup closes and loading deleted rows for the access check.
    /// </summary>
    private const string ReviewDetailMoniker = "Welririx.CDR.Use.ReviewDetail";

    /// <summary>
    /// Substring matched by GetControlValContaining to find the history grid's state.
    /// OnRecordResult needs that state to exist, while OnRecordResultCallback tolerates its
    /// absence.
    /// </summary>
    private const string HistoryGridKey = "historyGrid";
    
    /// <summary>
    /// Server license name checked in HasAsset. The asset box is offered only when this license is
    /// purchased and the template setup also enables asset display.
    /// </summary>
    private const string m_Asset = "Asset Management";
    
    /// <summary>
    /// Session key of the popup source
    /// </summary>
    protected string SessionPopupSource
    {
      get
      {
        // The key is unique per applet instance, e.g. InstanceId "vw1" gives "vw1_SOURCE", so two
        // viewer instances in one session keep separate entries. The popup handlers store the
        // raising control's ID here before opening a child, and CleanUpStateSettings removes it.
        return VContext.InstanceId + "_SOURCE";
      }
    }

    /// <summary>
    /// if user has asset
    /// </summary>
    protected bool HasAsset
    {
      get
      {
        // Computed once and cached in state. Null means not yet evaluated, which keeps a cached
        // false apart from a missing value. The cache lasts until CleanUpStateSettings clears it
        // or the setter overwrites it.
        if (null == GetStateValue("HasAsset"))
        {
          //check license and setting
          ITemplateSetup ts = NewComponent<ITemplateSetup>();
          ts.CDRProductFamily = CDRProductFamily.Use;
          ts.LoadByKey();
          // Both conditions must hold: ShowAsset from the Use template setup and a purchased asset
          // management server license. Either one false hides the asset box in InitialLoad and
          // suppresses the asset commands in InfoNextPrevCheckConstraints.
          bool hasAsset = ts.ShowAsset && CurrentUser.HasPurchasedServerLicense(m_Asset);
          SaveStateValue("HasAsset", hasAsset);
          return hasAsset;
        }
        return (bool)GetStateValue("HasAsset");
      }
      set
      {
        // Overwrites the cached value directly, without consulting the template setup or the
        // license.
        SaveStateValue("HasAsset", value);
      }
    }
    
#region Methods

    #region Public properties
    /// <summary>
    /// get current review type
    /// </summary>
    public int ReviewKey
    {
      get
      {
        // Returns 0 when the review component is absent from the list. Callers pass this value to
        // the plan copy child applet's ResetReview event.
        int result = 0;
        if (CompList.GetById<IReview>(m_REV) != null)
        {
          IReview rev = CompList.GetById<IReview>(m_REV);

          if (rev != null)
          {
            result = rev.ReviewKey;
          }
        }
        return result;
      }
    }

    /// <summary>
    /// get or set current review type
    /// </summary>
    protected string CurrentRevType
    {
      get
      {
        // An unset value reads as an empty string, which makes BaseAccessPath return null. The
        // stored form is "applicationType/reviewCode", written by SetAccessFromReviewType and by
        // the next and previous handlers.
        if (null == GetStateValue("CurrentRevType"))
        {
          return "";
        }
        return (string)GetStateValue("CurrentRevType");
      }
      set
      {
        SaveStateValue("CurrentRevType", value);
      }
    }

    /// <summary>
    /// Applet access type  
    /// </summary>
    public string AccessType
    {
      get
      {
        // Fixed identifier that does not vary with the loaded review, unlike BaseAccessPath.
        return "ReviewViewer";
      }
    }

    /// <summary>
    /// Applet base access path
    /// </summary>
    public string BaseAccessPath
    {
      get
      {
        // Splits on '/' and uses only the first two pieces. For example "Residential/PLAN" gives
        // "CDR/Use/Application Types/Residential/Review/PLAN/View Review/". Without a separator,
        // or when unset, the result is null.
        if (!string.IsNullOrEmpty(CurrentRevType) && CurrentRevType.Contains("/"))
        {
          string apType = CurrentRevType.Split('/')[0];

          string revType = CurrentRevType.Split('/')[1];

          return "CDR/Use/Application Types/" + apType + "/Review/" + revType + "/View Review/";
        }
        return null;
      }
    }

    /// <summary>
    /// return the url of the applet
    /// </summary>
    protected override string PageUrl
    {
      get
      {
        // Same page that both window-opening InitView paths open at 900 by 636.
        return PagePath + "/UseReviewViewer.aspx";
      }
    }

    #endregion Public properties

    #region Override Method

    /// <summary>
    /// edit button clicked handle
    /// </summary>
    /// <param name="editID">editID</param>
    /// <returns>result</returns>
    public override Result InfoEditButtonClicked(string editID)
    {
      // Edit is allowed only when both access paths pass. The first walks application type and
      // review code down to View Review/Update, and the second walks the status-code tree down to
      // the application's current status. The review component must already be in the list and
      // loaded, because its related objects are read without a null check.
      Result result = Result.Success;
      IReview rev = (IReview)CompList.GetByID(m_REV);
      bool hasAcc = true;

      string[] auType =
        {
        "CDR", 
        "Use", 
        "Application Types", 
        rev.UseApplication.ApplicationType.ApplicationType, 
        m_REV, 
        rev.ReviewType.Code, 
        "View Review", 
        "Update"
        };

      // Example: the status code "OPEN" yields the path CDR, Use, Status Codes, Review, View
      // Review, Update, Status, OPEN.
      string[] auStatus =
      {
        "CDR", 
        "Use", 
        "Status Codes", 
        m_REV, 
        "View Review", 
        "Update", 
        "Status", 
        rev.UseApplication.UseApplicationStatus.Code
      };
      // The && short-circuits, so a failed type check skips the status check.
      hasAcc = CurrentUser.HasAccess(auType) && CurrentUser.HasAccess(auStatus);

      if (hasAcc)
      {
        // If access is granted, the base edit handling runs with the same edit ID and its result
        // is returned unchanged.
        result = base.InfoEditButtonClicked(editID);
      }
      else
      {
        // If access is denied, the localized NoEditAccess text is shown in a message box and the
        // base handler never runs.
        string errorInfo = "NoEditAccess";
        string errorMessage = LoadLocalString(errorInfo);
        result = OpenMessageBox(errorMessage);
      }

      return result;
    }

    /// <summary>
    /// Cleanup state settings
    /// </summary>
    protected override void CleanUpStateSettings()
    {
      // Base cleanup runs first. Then every state key this class writes is cleared and the session
      // popup source is removed, so a later use of the same instance starts without stale flags.
      base.CleanUpStateSettings();
      this.ClearStateValue("ShowNextPrevButton");
      this.ClearStateValue("CurrentRevType");
      this.ClearStateValue("InOriginalInitialLoad");
      this.ClearStateValue("IsZoomView");
      this.ClearStateValue("IsCheckStatusGrid");
      VContext.Session.Remove(SessionPopupSource);
      // Clearing HasAsset makes the license and template checks run again on the next read.
      this.ClearStateValue("HasAsset");
    }

    /// <summary>
    /// Initial load function
    /// </summary>
    /// <returns>Working result</returns>
    protected override Result InitialLoad()
    {
      Result result = Result.Success;
      // This flag stays set only while the tab contents below load and the access commands are
      // queued, so any InitialLoad(id) call in that window skips SetAccessOnTabSwap. It is cleared
      // before base.InitialLoad, so later loads run the tab-swap step.
      SaveStateValue("InOriginalInitialLoad", true);
      // Requires the hosting page to be UseReviewViewer with a tab pane named tpReviewApplInfo.
      // The 'as' cast yields null on any other page.
      UseReviewViewer viewerPage = VContext.Page as UseReviewViewer;
      TabPane tabPane = (TabPane)viewerPage.FindControl("tpReviewApplInfo");
      // Every child of the pane is treated as a TabPage, and only pages bound to this applet's
      // moniker are taken over.
      foreach (System.Web.UI.Control ctl in tabPane.Controls)
      {
        TabPage tpg = ctl as TabPage;
        if (tpg.Moniker == "Welririx.CDR.Use.UseReviewViewerApplet")
        {
          // Binding the page to this instance's ID ties its content to this applet instance.
          tpg.AppletId = VContext.InstanceId;
          // Three tabs load eagerly here, chosen by their Method name. All other tabs are filled
          // later by the matching Rule_sw* handler when the user switches to them.
          switch (tpg.Method)
          {
            case "Rule_swpSite":
              // Order matters on the site tab. The user control must be loaded before the asset
              // box can be hidden and before InitialLoadCheckConstraints looks up its edit boxes
              // by decorated name.
              result = tpg.LoadContent(PagePath + "/UseReviewSiteTab.ascx");
              
              // Without asset access, the asset box is hidden on the server on first load.
              // InfoNextPrevCheckConstraints later sends no asset commands in that case, so the
              // box stays hidden across navigation.
              if (!HasAsset)
              {
                  EditBox assetControl = FindControl<EditBox>(GetDecoratedName("ebAsset"));

                  if (null != assetControl)
                  {
                      assetControl.Visible = false;
                  }
              }


              // The constraint result is combined with the load result rather than replacing it.
              result += InitialLoadCheckConstraints("UseReviewSiteTab");

              break;
            case "Rule_swpProblems":
              result = tpg.LoadContent(PagePath + "/UseReviewProblemsTab.ascx");
              
              break;
            case "Rule_swpLog":
              result = tpg.LoadContent(PagePath + "/UseReviewRecResultsTabLog.ascx");
              
              break;
            default:
              break;
          }
        }
      }

      // Sets CurrentRevType and queues the tab and action button visibility commands for the
      // loaded review before the base load runs.
      result += SetAccessFromReviewType();
      ClearStateValue("InOriginalInitialLoad");
      result += base.InitialLoad();
      // The status-grid check runs only after a successful load. On failure, the flag stays stored
      // for a later load.
      if (result.IsSuccess)
      {
        //check if it come from check status grid
        if (null != GetStateValue("IsCheckStatusGrid"))
        {
          // InitView(int) sets this flag when the viewer was opened from the status grid. In that
          // case the next and previous buttons are hidden, and the flag is then cleared so only
          // this load is affected.
          if ((bool)GetStateValue("IsCheckStatusGrid"))
          {
            // Either button may be absent from the page, hence the separate null checks.
            Button nextBtn = (Button)FindControl("btNext");
            Button prevBtn = (Button)FindControl("btPrevious");
            //if yes, hide the next and previous buttons
            if (null != nextBtn)
            {
              nextBtn.Visible = false;
            }
            if (null != prevBtn)
            {
              prevBtn.Visible = false;
            }
          }
          ClearStateValue("IsCheckStatusGrid");
        }
      }
      return result;
    }

    /// <summary>
    /// Load function by id
    /// </summary>
    /// <param name="id">To get data from</param>
    /// <returns>Working result</returns>
    protected override Result InitialLoad(string id)
    {
      Result result = Result.Success;
      // The base load runs first. The tab-swap access step follows only outside the eager tab
      // loading in InitialLoad(), which marks that phase with InOriginalInitialLoad.
      result += base.InitialLoad(id);

      if (null == GetStateValue("InOriginalInitialLoad"))
      {
        result += SetAccessOnTabSwap();
      }

      return result;
    }

    /// <summary>
    /// Init view method
    /// </summary>
    /// <returns>work result</returns>
    public override Result InitView()
    {
      Result result = Result.Success;

      //make sure the zoom view state is initial
      if (null == GetStateValue("IsZoomView"))
      {
        // Set to false only when unset, so a zoom value that InitView(params object[]) stored
        // before this call is kept. OnPlanRecordResults unboxes this value and needs it present.
        SaveStateValue("IsZoomView", false);
      }

      // The window opens only if SetDefaultValues registered the template setup. Otherwise Success
      // is returned and nothing opens.
      ITemplateSetup ts = (ITemplateSetup)(CompList.GetByID(m_TMPL));

      if (ts != null)
      {
        result = OpenWindow(PagePath + "/UseReviewViewer.aspx", 900, 636);
      }

      return result;
    }

    /// <summary>
    /// Init view method
    /// </summary>
    /// <param name="key">key</param>
    /// <returns>work result</returns>
    public override Result InitView(object key)
    {
      // After UnwrapArray, Convert.ToInt32 accepts numeric strings and boxed numbers, e.g. "42"
      // becomes 42, and the int overload does the rest.
      key = UnwrapArray(key);

      return InitView(Convert.ToInt32(key));
    }

    /// <summary>
    /// Init view with reviewkey
    /// </summary>
    /// <param name="nAPUseReviewKey">Review key</param>
    /// <returns>Working result</returns>
    public Result InitView(int nAPUseReviewKey)
    {
      Result result = Result.Success;

      // When the parent applet's ID contains the plan tracking applet name, ShowNextPrevButton is
      // stored as false for this instance.
      if (ParentDelegate != null && ParentDelegate.AppletID.Contains("Welririx.CDR.PlanTrackingApplet"))
      {
        SaveStateValue("ShowNextPrevButton", false);
      }

      // The review must be loaded before InitView() opens the window. The info viewer is
      // initialized with the key, then the component's primary key is set and loaded.
      InitInfoViewer(nAPUseReviewKey, m_REV);
      IComponent comp = CompList.GetByID(m_REV);
      comp.PrimaryKey = nAPUseReviewKey;
      comp.LoadByKey();
      result = InitView();
      // A source ID containing grevStatus marks the call as coming from the status grid.
      // InitialLoad reads this flag to hide the next and previous buttons.
      if (VContext.SourceID != null && VContext.SourceID.Contains("grevStatus"))
      {
        SaveStateValue("IsCheckStatusGrid", true);
      }
      
      return result;
    }

    /// <summary>
    /// Init view
    /// </summary>
    /// <param name="val">param</param>
    /// <returns>Working result</returns>
    public Result InitView(params object[] val)
    {
      Result result = Result.Success;

      // Dispatches by argument count. Null means reload and simply calls InitView(). Zero or more
      // than two arguments open the window the same way InitView() does. One or two arguments
      // carry a key and an optional zoom flag.
      if (val != null)
      {
        if (val.Length == 0 || val.Length > 2)
        {
          //make sure the zoom view state is initial
          if (null == GetStateValue("IsZoomView"))
          {
            SaveStateValue("IsZoomView", false);
          }

          ITemplateSetup ts = (ITemplateSetup)(CompList.GetByID(m_TMPL));
          if (ts != null)
          {
            result = OpenWindow(PagePath + "/UseReviewViewer.aspx", 900, 636);
          }
        }
        else
        {
          int key;
          // The key may arrive as a numeric string, parsed by int.Parse, or as a boxed int. A
          // non-numeric string throws FormatException, and any other boxed type fails the unboxing
          // cast with InvalidCastException.
          if (val[0].GetType() == typeof(string))
          {
            key = int.Parse((string)val[0]);
          }
          else
          {
            key = (int)val[0];
          }

          // Example: ("17", true) stores IsZoomView as true and opens review 17. ("17") alone
          // leaves any stored zoom flag as it is, and InitView() sets it to false only if it is
          // unset.
          if (val.Length == 2)
          {
            if ((bool)val[1])
            {
              SaveStateValue("IsZoomView", true);
            }
            else
            {
              SaveStateValue("IsZoomView", false);
            }
          }

          // Overload resolution picks InitView(int) for the int key, which loads the review and
          // opens the window.
          result = InitView(key);
        }
      }
      else//reload 
      {
        result = InitView();
      }

      return result;
    }

    /// <summary>
    /// Applet set default values
    /// </summary>
    /// <returns>working result</returns>
    protected override Result SetDefaultValues()
    {
      // Components are registered only after the base defaults succeed. Every other member looks
      // them up by the IDs "Review" and "TemplateSetup".
      Result result = base.SetDefaultValues();
      if (result.IsSuccess)
      {
        // The review starts empty here. InitView(int) or navigation later sets its key and loads
        // it.
        CompList.Add("Welririx.CDR.Use.Review", m_REV);
        ITemplateSetup ts = (ITemplateSetup)NewComponent("Welririx.CDR.TemplateSetup", base.Context.CurrentUser);
        if (ts != null)
        {
          // The template setup is keyed by the Use product family and loaded at once, so it is
          // ready when InitView checks for it.
          ts.PrimaryKey = CDRProductFamily.Use;
          ts.LoadByKey();
          CompList.Add(ts, m_TMPL);
        }
      }

      return result;
    }

    /// <summary>
    /// next button was clicked
    /// </summary>
    /// <param name="val">current val</param>
    /// <param name="windowClosed">is window clsoe</param>
    /// <returns>result</returns>
    public override Result InfoNextButtonClicked(object val, bool windowClosed)
    {
      Result result = Result.Success;

      // result starts as Success, so this block always runs.
      if (result.IsSuccess)
      {
        // A non-string val is unboxed as the new review's key, and the shared review component is
        // reloaded in place. A string val skips the reload and leaves the component as it is.
        if (!(val is string))
        {
          IReview rev = (IReview)(CompList.GetByID(m_REV));

          if (rev != null)
          {
            rev.ReviewKey = (int)val;
            result = rev.LoadByKey();
            // CurrentRevType is refreshed before the base handler runs, so BaseAccessPath already
            // reflects the new review during base navigation.
            CurrentRevType = rev.ReviewType.ApplicationType.ApplicationType + "/" + rev.ReviewType.Code;
          }
        }
      }
      if (result.IsSuccess)
      {
        // Each later step runs only if every step before it succeeded. The first failure ends the
        // chain, and its result is returned.
        result = base.InfoNextButtonClicked(val, windowClosed);
      }
      if (result.IsSuccess)
      {
        // Queues tab and action button visibility again for the new review's type and status.
        result += SetAccessFromReviewType();
      }
      if (result.IsSuccess)
      {
        // InfoNextPrevCheckConstraints sends page commands for the new review's milestone
        // constraints rather than changing server controls.
        result = InfoNextPrevCheckConstraints();
      }
      if (result.IsSuccess)
      {
        // If the plan copy child is present, it is told to reset to the newly loaded ReviewKey.
        VisualDelegate planCopy = FindChild("Welririx.CDR.AssignedPlanCopyApplet");
        if (planCopy != null)
        {
          result += CallChildApplet(planCopy, "ResetReview", ReviewKey);
        }
      }
      if (result.IsSuccess)
      {
        // Attachment, application detail and review detail access are recomputed last, because
        // they depend on the new review's type, code and status.
        SetAccessOnAttachmentArea();
      }
      if (result.IsSuccess)
      {
        result = SetAccessOnApplicationDetailArea();
      }

      if (result.IsSuccess)
      {
        result = SetAccessOnReviewDetailArea();
      }

      return result;
    }

    /// <summary>
    /// Previous button was clicked
    /// </summary>
    /// <param name="val">current val</param>
    /// <param name="windowClosed">is windoe close</param>
    /// <returns>result</returns>
    public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
    {
      // Follows the same sequence as InfoNextButtonClicked, with the base previous handler in
      // place of the next one. Keep the two in step when changing either.
      Result result = Result.Success;

      if (result.IsSuccess)
      {
        if (!(val is string))
        {
          IReview rev = (IReview)(CompList.GetByID(m_REV));

          if (rev != null)
          {
            rev.ReviewKey = (int)val;
            result = rev.LoadByKey();
            CurrentRevType = rev.ReviewType.ApplicationType.ApplicationType + "/" + rev.ReviewType.Code;
          }
        }
      }

      if (result.IsSuccess)
      {
        result = base.InfoPreviousButtonClicked(val, windowClosed);
      }

      if (result.IsSuccess)
      {
        result += SetAccessFromReviewType();
      }

      if (result.IsSuccess)
      {
        result = InfoNextPrevCheckConstraints();
      }

      if (result.IsSuccess)
      {
        //setup the plan 
        VisualDelegate planCopy = FindChild("Welririx.CDR.AssignedPlanCopyApplet");
        if (planCopy != null)
        {
          result += CallChildApplet(planCopy, "ResetReview", ReviewKey);
        }
      }

      if (result.IsSuccess)
      {
        SetAccessOnAttachmentArea();
      }
      if (result.IsSuccess)
      {
        result = SetAccessOnApplicationDetailArea();
      }

      if (result.IsSuccess)
      {
        result = SetAccessOnReviewDetailArea();
      }

      return result;
    }

    #endregion Override Method

    #region Control Events

    /// <summary>
    /// update rule
    /// </summary>
    /// <returns>working result</returns>
    public Result UpdateRule()
    {
      // Saves the shared review component. The page gets an update-success command only when the
      // accumulated result is successful.
      Result result = Result.Success;

      IReview rev = (IReview)(CompList.GetByID(m_REV));

      if (rev != null)
      {
        result += rev.Update();
      }

      if (result.IsSuccess)
      {
        Page.AddCommand(new CmdUpdateRecordSuccess());
      }

      return result;
    }

    /// <summary>
    /// parse key 
    /// </summary>
    /// <param name="key">key to be parse</param>
    /// <returns>parse key</returns>
    private static int ParseKey(object key)
    {
        // Accepts a numeric string or a boxed int: "12" and 12 both yield 12. Any other boxed type
        // fails the cast with InvalidCastException.
        int ret;
        if (key.GetType() == typeof(string))
        {
            ret = int.Parse((string)key);
        }
        else if (key.GetType() == typeof(int))
        {
            ret = (int)key;
        }
        else
        {
            ret = (int)key;
        }

        return ret;
    }

    /// <summary>
    /// Display Parcel Info Viewer
    /// </summary>
    /// <returns>work result</returns>
    public Result OnParcelInfoViewer()
    {
      // Returns Success without opening anything when the review component is absent.
      Result result = Result.Success;

      IReview rev = (IReview)(CompList.GetByID(m_REV));
      if (rev == null)
      {
          return result;
      }

      // The review is loaded on demand before its application's linked objects are read.
      if (!rev.IsLoaded)
      {
          rev.LoadByKey();
      }

      object parcelKey = rev.UseApplication.Parcel.ParcelKey;

      // Keys of 1 or less count as no linked parcel. A key of 0 or 1 opens nothing; a key of 2 or
      // more opens the parcel viewer.
      if (ParseKey(parcelKey) > 1)
      {
          // The raising control's ID is saved under this instance's session key before the child
          // opens. No close callback is registered.
          VContext.Session[this.SessionPopupSource] = VContext.SourceID;
          result = CallChildApplet("Welririx.Property.ParcelViewerApplet", null, parcelKey);
      }

      return result;
    }

    /// <summary>
    /// Display Property Info Viewer
    /// </summary>
    /// <returns>work result</returns>
    public Result OnPropertyInfoViewer()
    {
      // Follows the parcel viewer flow: the lookup guard, loading on demand, the key rule of
      // greater than 1, the session entry, and no callback.
      Result result = Result.Success;

      IReview rev = (IReview)(CompList.GetByID(m_REV));
      if (rev == null)
      {
          return result;
      }

      if (!rev.IsLoaded)
      {
          rev.LoadByKey();
      }

      object propKey = rev.UseApplication.Property.PropertyKey;

      // Like the parcel key, the property key goes through ParseKey so that either a string or a
      // boxed int works.
      if (ParseKey(propKey) > 1)
      {
          VContext.Session[this.SessionPopupSource] = VContext.SourceID;
          result = CallChildApplet("Welririx.Property.PropertyViewerApplet", null, propKey);
      }

      return result;
    }

    /// <summary>
    /// Display Adress Info Viewer
    /// </summary>
    /// <returns>working result</returns>
    public Result OnAddressInfoViewer()
    {
      Result result = Result.Success;

      IReview rev = (IReview)(CompList.GetByID(m_REV));
      if (rev == null)
      {
          return result;
      }

      if (!rev.IsLoaded)
      {
          rev.LoadByKey();
      }

      // The address key is already an int, so ParseKey is not used here. The extra true argument
      // is passed to the address viewer together with the key.
      int addrKey = rev.UseApplication.Address.AddressKey;

      if (addrKey > 1)
      {
        VContext.Session[this.SessionPopupSource] = VContext.SourceID;
        result = CallChildApplet("Welririx.Property.AddressViewerApplet", null, addrKey, true);
      }
      return result;
    }

    /// <summary>
    /// Display review record results
    /// </summary>
    /// <returns>working result</returns>
    public Result OnPlanRecordResults()
    {
      // Opens record results for the shared review only when its key is above 1, with
      // ReloadInfoViewer registered as the child's callback.
      Result result = Result.Success;
      IReview rev = (IReview)CompList.GetByID(m_REV);
      if (rev != null && rev.ReviewKey > 1)
      {
        // IsZoomView must already be stored, which InitView does, because a missing value fails
        // the unboxing cast. In zoom view the child receives an extra true argument.
        bool isZoomView = (bool)GetStateValue("IsZoomView");


        if (isZoomView)
        {
          CallChildApplet("Welririx.CDR.Use.UseReviewRecordResultApplet", ReloadInfoViewer, rev.ReviewKey, true);
        }
        else
        {
          CallChildApplet("Welririx.CDR.Use.UseReviewRecordResultApplet", ReloadInfoViewer, rev.ReviewKey);
        }
      }

      return result;
    }

    public Result ReloadInfoViewer(params object[] val){
      // Refreshes the cached review after results are recorded without replacing the component.
      // Its child collections reload in a fixed order, then selected fields are copied from a
      // second review instance freshly loaded with the same key.
      Result result = Result.Success;
      IReview rev = (IReview)CompList.GetByID(m_REV);
      IReview newestRev = (IReview)NewComponent("Welririx.CDR.Use.Review");
      // Nothing reloads unless the review exists, the second instance was created, and the key is
      // above 1.
      if (rev != null && newestRev != null && rev.ReviewKey>1)
      {
        // The collections load in order, and each load runs only if all earlier loads succeeded.
        result += rev.UseApplication.ApplicationDetails.Load();

        if (result.IsSuccess)
        {
          result += rev.ReviewDetails.Load();
        }

        if (result.IsSuccess)
        {
          result += rev.ReviewAttachments.Load();
        }

        if (result.IsSuccess)
        {
          result += rev.ReviewProblems.Load();
        }

        if (result.IsSuccess)
        {
          result += rev.Log.Load();
        }

        // The fresh instance is loaded whatever the collection results were. Its fields are copied
        // only if its own load succeeds, and that load's result is not added to result.
        newestRev.ReviewKey = rev.ReviewKey;

        Result loadRevResult = newestRev.LoadByKey();

        if (loadRevResult.IsSuccess)
        {
          // Only these fields are copied. Every other property of the cached review keeps its old
          // value.
          rev.ResultDateTime = newestRev.ResultDateTime;
          rev.ResultBy = newestRev.ResultBy;
          rev.StartDateTime = newestRev.StartDateTime;
          rev.CompletedDateTime = newestRev.CompletedDateTime;
          rev.ActualTime = newestRev.ActualTime;
          rev.ReviewResult = newestRev.ReviewResult;
          rev.Comments = newestRev.Comments;
          rev.AssignedTo = newestRev.AssignedTo;
          rev.Department = newestRev.Department;
          rev.IsAssigned = newestRev.IsAssigned;
          rev.IssuedDateTime = newestRev.IssuedDateTime;
          rev.DueDate = newestRev.DueDate;
          rev.LastModifiedDateTime = newestRev.LastModifiedDateTime;
        }        
      }

      if(result.IsSuccess){
        // Grid states and the problems grid are refreshed only when the collection loads
        // succeeded.
        base.UpdateGridStates();
        RefreshReviewCodeViolationsGrid();
      }

      if (result.IsSuccess)
      {
        //setup the plan 
        VisualDelegate planCopy = FindChild("Welririx.CDR.AssignedPlanCopyApplet");
        if (planCopy != null)
        {
          result += CallChildApplet(planCopy, "ResetReview", ReviewKey);
        }
      }
      // The callback arguments are forwarded unchanged, so their first value decides whether the
      // application's reviews and the history grid reload. This call runs even after a failure
      // above.
      result += OnRecordResultCallback(val);
      return result;
    }

    /// <summary>
    /// This method calls Event Proccess method in Use_Review_Problem_Grid_Applet , so that it's grid will refresh when the grid list 
    /// is udpadted maually in Edit page.
    /// </summary>
    /// <returns>the work result</returns>
    private Result RefreshReviewCodeViolationsGrid()
    {
      // Every child delegate whose moniker is the problem grid applet gets a ReloadProblemsGrid
      // event call. Each call goes through a VisualContext built from this instance's ID and page
      // plus the child's ID and moniker, and all the results are added together.
      Result result = Result.Success;

      foreach (VisualDelegate applet in base.ChildDelegates)
      {
        if (applet.Moniker.Equals("Welririx.CDR.Use.UseReviewProblemGridApplet"))
        {
          result += VisualApplet.CallEventProc(new VisualContext(VContext.InstanceId, VContext.Page, null, applet.AppletID, applet.Moniker), "ReloadProblemsGrid", null, true);
        }
      }

      return result;
    }

    /// <summary>
    /// Display application viewer
    /// </summary>
    /// <returns>work result</returns>
    public Result OnApplicationViewer()
    {
      // Opens the application viewer only for an application key above 1. The child's result is
      // not returned.
      Result result = Result.Success;

      IReview rev = (IReview)(CompList.GetByID(m_REV));
      if (rev != null && rev.UseApplication.UseApplicationKey > 1)
      {
        CallChildApplet("Welririx.CDR.Use.UseApplicationViewerApplet", null, rev.UseApplication.UseApplicationKey);
      }

      return result;
    }

    /// <summary>
    /// application details tab
    /// </summary>
    /// <param name="keys">working param</param>
    /// <returns>work result</returns>
    public Result Rule_swpApplicationDetails(params object[] keys)
    {
      // keys[0] names the target tab and must be a string. Access is applied after the fill
      // because the details grid exists only once the tab content is loaded; a failed fill skips
      // that step.
      Result result = Result.Success;

      result = FillTab(VContext.SourceID, (string)keys[0],
        PagePath + "/UseReviewApplicationDetails.ascx");

      if (result.IsSuccess)
      {
        result = SetAccessOnApplicationDetailArea();
      }

      return result;
    }


    /// <summary>
    /// Review details tab
    /// </summary>
    /// <param name="keys">working param</param>
    /// <returns>work result</returns>
    public Result Rule_swpReviewDetails(params object[] keys)
    {
      // Same flow as the application details tab, using the review details control and
      // SetAccessOnReviewDetailArea.
      Result result = Result.Success;

      result = FillTab(VContext.SourceID, (string)keys[0],
        PagePath + "/UseReviewReviewDetails.ascx");

      if (result.IsSuccess)
      {
        result = SetAccessOnReviewDetailArea();
      }

      return result;
    }

    public Result Rule_swHistory(params object[] keys)
    {
      // Fills the history tab, then shows the record results link only if both the
      // application-type path and the status path allow Record Results. The status path is checked
      // only when the first one passes. The link is set even if the fill failed, and the fill
      // result is what is returned.
      Result result = FillTab(VContext.SourceID, (string)keys[0],
          PagePath + "/UseReviewHistory.ascx");

      // The shared review is read without a null check, so the review component must be present.
      IReview rev = CompList.GetById<IReview>(m_REV);
      String ReviewCode = rev.ReviewType.Code;
      String ApplicationType = rev.UseApplication.ApplicationType.ApplicationType;

      bool hasAccess;
      //set record results link property
      if (CurrentUser.HasAccess(new string[] { "CDR", "Use", "Application Types", ApplicationType, m_REV, ReviewCode, "View Review", "View History", "Record Results" }))
      {
        hasAccess = CurrentUser.HasAccess(new string[] { "CDR", "Use", "Status Codes", m_REV, "View Review", "View History", "Record Results", "Status", rev.UseApplication.UseApplicationStatus.Code });
      }
      else
      {
        hasAccess = false;
      }

      SetControlAttribute("recordResultsLink", "Visible", hasAccess);

      return result;
    }

    /// <summary>
    /// application detail tab
    /// </summary>
    /// <param name="keys">working param</param>
    /// <returns>work result</returns>
    public Result Rule_swpReview(params object[] keys)
    {
      // A plain fill with no access or constraint step afterwards.
      Result result = Result.Success;

      result = FillTab(VContext.SourceID, (string)keys[0],
        PagePath + "/UseReviewTab.ascx");

      return result;
    }

    /// <summary>
    /// Info tab
    /// </summary>
    /// <param name="keys">working param</param>
    /// <returns>work result</returns>
    public Result Rule_swpInfo(params object[] keys)
    {
      Result result = Result.Success;

      result = FillTab(VContext.SourceID, (string)keys[0],
        PagePath + "/UseReviewInfoTab.ascx");

      // The info tab's edit boxes must exist before InitialLoadCheckConstraints looks them up, so
      // the check runs only after a successful fill, and its result replaces the fill result.
      if (result.IsSuccess)
      {
        result = InitialLoadCheckConstraints("UseReviewInfoTab");

      }

      return result;
    }

    /// <summary>
    /// Results tab
    /// </summary>
    /// <param name="keys">working param</param>
    /// <returns>work result</returns>
    public Result Rule_swpResults(params object[] keys)
    {
      Result result = Result.Success;

      result = FillTab(VContext.SourceID, (string)keys[0],
        PagePath + "/UseReviewResultsTab.ascx");

      return result;
    }

    /// <summary>
    /// Plan Tracking tab
    /// </summary>
    /// <param name="keys">working param</param>
    /// <returns>work result</returns>
    public Result Rule_swpPlanTracking(params object[] keys)
    {
      Result result = Result.Success;

      result = FillTab(VContext.SourceID, (string)keys[0],
        PagePath + "/UseReviewPlanTrackingTab.ascx");

      return result;
    }

    /// <summary>
    /// Attachments tab
    /// </summary>
    /// <param name="keys">working param</param>
    /// <returns>work result</returns>
    public Result Rule_swpAttachments(params object[] keys)
    {
      Result result = Result.Success;

      result = FillTab(VContext.SourceID, (string)keys[0],
        PagePath + "/UseReviewAttachmentsTab.ascx");

      // Attachment access is applied after the fill. Its result is not folded into the returned
      // result.
      if (result.IsSuccess)
      {
        SetAccessOnAttachmentArea();
      }

      return result;
    }

    /// <summary>
    /// permission tab
    /// </summary>
    /// <param name="keys">working param</param>
    /// <returns>work result</returns>
    public Result Rule_swpPermission(params object[] keys)
    {
      Result result = Result.Success;

      // Fills the no-access tab's user control with no further steps.
      result = FillTab(VContext.SourceID, (string)keys[0],
        PagePath + "/UseReviewNoAccessTab.ascx");

      return result;
    }

    /// <summary>
    /// The function to find the grid status based on the grid id
    /// </summary>
    /// <param name="sGridID">Gird Id</param>
    /// <returns>Grid state if forund, else null</returns>
    private GridState FindGridState(string sGridID)
    {
      // A key matches when it equals the grid ID or contains '_' plus the ID, which covers
      // decorated names such as "inst_gridApplicationDetails". The value's type is compared by
      // full name, so only an exact GridState matches. If several keys match, the first one the
      // dictionary enumerator yields wins; null means none matched.
      string strFind = "_" + sGridID;
      IDictionaryEnumerator it = VContext.ControlValues.GetEnumerator();
      while (it.MoveNext())
      {
        if (it.Key.ToString() == sGridID || it.Key.ToString().IndexOf(strFind) != -1)
        {
          if (it.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState")
          {
            return (GridState)it.Value;
          }
        }
      }

      //If not found, return null
      return null;
    }

    /// <summary>
    /// Refresh the details gridview after the 'ApplicationDetail Applet' operation
    /// </summary>
    /// <param name="val">Additional params pass-in</param>
    /// <returns>The work result</returns>
    public Result UpdateDetailsGrid(params object[] val)
    {
      Result result = Result.Success;

      // Callback from the application detail applet that OnEditDetail opens. A missing grid state
      // is ignored and Success is returned.
      GridState state = FindGridState("gridApplicationDetails");
      if (state != null)
      {
          state.Refresh(true);
      }

      return result;
    }

    /// <summary>
    /// The event handler for the 'Add' button clicked.  Opens the ApplicationDetailsPopupApplet
    /// </summary>
    /// <returns>The working result</returns>
    public Result OnAddApplicationDetail()
    {
      Result result = Result.Success;

      // The review component must be in the list. The application's type key is passed to the
      // popup together with true.
      IUseApplication usrApp = ((IReview)CompList.GetByID(m_REV)).UseApplication;

      if (usrApp != null)
      {
          // The raising control's ID is recorded under this instance's session key, and
          // OnApplicationDetailPopupClosed handles the outcome.
          VContext.Session[this.SessionPopupSource] = VContext.SourceID;
          result = CallChildApplet(ApplicationDetailsPopupAppletMoniker, this.OnApplicationDetailPopupClosed, usrApp.ApplicationType.ApplicationTypeKey, true);
      }
      return result;
    }

    /// <summary>
    /// The event handler for the 'Add' button clicked.  Opens the ReviewDetailsPopupApplet
    /// </summary>
    /// <returns>The working result</returns>
    public Result OnAddReviewDetail()
{
    Result result = Result.Success;

    // get the review type
    IReviewType rt = ((IReview)CompList.GetByID(m_REV)).ReviewType;

    // The review type key is passed to the popup, and OnReviewDetailPopupClosed handles the
    // outcome.
    if (rt != null)
    {
        VContext.Session[this.SessionPopupSource] = VContext.SourceID;
        result = CallChildApplet(ReviewDetailsPopupAppletMoniker, this.OnReviewDetailPopupClosed, rt.ReviewTypeKey, true);
    }
    return result;

}

    /// <summary>
    /// The Popup Closed Event Handler
    /// </summary>
    /// <param name="val">Additional params pass-in</param>
    /// <returns>The work result</returns>
    public Result OnApplicationDetailPopupClosed(params object[] val)
    {
      Result result = Result.Success;
      int newAppDetailTypeKey;

      // Nothing happens unless the details grid state can be found, so the grid must have been
      // rendered.
      GridState gs = FindGridState("gridApplicationDetails");
      if (gs != null)
      {
          // see if there is anything returned from the call
          if ((val.Length > 2) && (val[2].ToString().Length > 0))
          {
              // val must not be null. val[2] carries the chosen detail type key; fewer than three
              // values, or an empty third value, means nothing was chosen.
              bool reload = false;
              // Example: a third value of "57" selects type 57. If the application already has a
              // detail of type 57, the loop sets reload and no detail is added.
              newAppDetailTypeKey = int.Parse(val[2].ToString());

              // get the current use application
              IUseApplication usrApp = ((IReview)CompList.GetByID(m_REV)).UseApplication;

              // see if detail with key already exist
              foreach (IApplicationDetail ad in usrApp.ApplicationDetails)
              {
                  if (ad.ApplicationDetailType.ApplicationDetailTypeKey == newAppDetailTypeKey)
                  {
                      reload = true;
                      break;
                  }
              }

              if (!reload)
              {
                  // The new detail is written inside its own transaction: committed when Add
                  // succeeds and rolled back otherwise. The Add result is what the method returns.
                  IApplicationDetail newAppDetail = (IApplicationDetail)NewComponent(ApplicationDetailMoniker);
              
                  // add it to the application
                  newAppDetail.ApplicationDetailType.ApplicationDetailTypeKey = newAppDetailTypeKey;
                  // The new detail is linked to the current application by its key before Add.
                  newAppDetail.UseApplication.UseApplicationKey = usrApp.UseApplicationKey;

                  result = newAppDetail.BeginTransaction();
                  result = newAppDetail.Add();
                  if (result.IsSuccess)
                  {
                      newAppDetail.CommitTransaction();

                      // we need to add it to the collection as well so it doesnt ask if the user wants to save on move!
                      usrApp.ApplicationDetails.Add(newAppDetail);

                      // Now refresh it
                      gs.Refresh(true);
                  }
                  else
                  {
                      newAppDetail.RollBackTransaction();
                  }
              }
          }
      }

      return result;
    }

    /// <summary>
    /// The Popup Closed Event Handler
    /// </summary>
    /// <param name="val">Additional params pass-in</param>
    /// <returns>The work result</returns>
    public Result OnReviewDetailPopupClosed(params object[] val)
    {
      Result result = Result.Success;
      int newRevDetailTypeKey;

      GridState gs = FindGridState("gridReviewDetails");
      if (gs != null)
      {
          // see if there is anything returned from the call
          if ((val.Length > 2) && (val[2].ToString().Length > 0))
          {
              IReview rev = (IReview)CompList.GetByID(m_REV);
              bool reload = false;
              // Unlike the application detail handler, the duplicate scan runs only for keys above
              // 1. A key of 1 or less skips the scan and goes straight to the add step.
              newRevDetailTypeKey = int.Parse(val[2].ToString());

              if (newRevDetailTypeKey > 1)
              {
                  // see if detail with key already exist
                  foreach (IReviewDetail revDetail in rev.ReviewDetails)
                  {
                      if (revDetail.ReviewDetailType.ReviewDetailTypeKey == newRevDetailTypeKey)
                      {
                          reload = true;
                          break;
                      }
                  }
              }

              if (!reload)
              {
                  IReviewDetail newRevDetail = (IReviewDetail)NewComponent(ReviewDetailMoniker);
              
                  // add it to the review
                  newRevDetail.ReviewDetailType.ReviewDetailTypeKey = newRevDetailTypeKey;
                  // The new detail is linked to the shared review by its key.
                  newRevDetail.Review.ReviewKey = rev.ReviewKey;

                  // Transaction handling matches the application detail case: on success, commit,
                  // append to rev.ReviewDetails and refresh; on failure, roll back.
                  result = newRevDetail.BeginTransaction();
                  result = newRevDetail.Add();
                  if (result.IsSuccess)
                  {
                      newRevDetail.CommitTransaction();

                      // we need to add it to the collection as well so it doesnt ask if the user wants to save on move!
                      rev.ReviewDetails.Add(newRevDetail);

                      // Now refresh it
                      gs.Refresh(true);
                  }
                  else
                  {
                      newRevDetail.RollBackTransaction();
                  }
              }
          }
      }

      return result;
    }
    ///<summary>
    ///edit the gird 
    ///</summary>
    ///<returns>work result</returns>
    public Result OnEditDetail()
    {
      // Opens the application detail applet with the current application object, and
      // UpdateDetailsGrid refreshes the grid when it calls back. The review component must be in
      // the list.
      Result result = Result.Success;
      IUseApplication usrApp = ((IReview)CompList.GetByID(m_REV)).UseApplication;

      if (usrApp != null)
      {
        CallChildApplet("Welririx.CDR.Use.UseApplicationDetailApplet", UpdateDetailsGrid, usrApp);
      }

      return result;
    }

   /// <summary>
   /// Delete the select row in the given grid
   /// </summary>
   /// <param name="gs">The state of the grid</param>
   /// <returns>The working result</returns>
    protected override Result DeleteGridRows(GridState gs)
    {
        // Deletes are checked row by row. Each deleted key is loaded, its detail type's access
        // item supplies the access path, and a row is deleted only when the type path's Delete
        // right and the status path both allow it. Grids other than the two detail grids fall
        // through to the base implementation.
        Result result = Result.Success;

        // we need to make sure that the user has access to delete these rows
        if (gs.ID.IndexOf("gridApplicationDetails") != -1)
        {
            // Rows that fail to load are skipped without a message.
            foreach (int appPk in gs.DeletedKeys)
            {
                // need to load the object here, so that we can check the access
                IApplicationDetail appDetail = (IApplicationDetail)NewComponent(ApplicationDetailMoniker);
                appDetail.ApplicationDetailKey = appPk;
                result = appDetail.LoadByKey();

                if (result.IsSuccess)
                {
                    // determine application detail type access id
                    int accId = appDetail.ApplicationDetailType.AccessItem.AccessId;
                    // Access IDs 0 and 1 are treated as having no configured access item, so the
                    // row is refused with a validation message.
                    if (accId != 0 && accId != 1)
                    {
                        string accPath;
                        result = CurrentUser.GetAccPath(accId, out accPath);
                        if (result.IsSuccess)
                        {
                            // remove the last node
                            int lastMarker = accPath.LastIndexOf("/");
                            // Example: the access path "A/B/View" loses its last segment and
                            // becomes "A/B". Appending "/Delete" then gives "A/B/Delete".
                            accPath = accPath.Remove(lastMarker, accPath.Length - lastMarker);

                            // The second path adds the current application status, so the same
                            // detail type can be deletable in one status and not in another.
                            if (CurrentUser.HaveAccRight(accPath + "/Delete",   "CDR/Use/Status Codes/Application Detail/Delete/Status/" + appDetail.UseApplication.UseApplicationStatus.Code))
                            {
                                // ok alright, user can delete this, delete next as long as it can
                                result += appDetail.Delete();
                            }
                            else
                            {
                                // A refusal is reported as a validation message on the grid rather
                                // than stopping the loop, so the remaining rows are still
                                // processed.
                                SetValidationMessage(gs.ID,"User does not have access to delete " + appDetail.ApplicationDetailType.Description + " application details.");
                            }
                        }
                        else
                        {
                            // A failed path lookup shows a message box, and the loop moves on to
                            // the next row.
                            OpenMessageBox("There was an error getting the access path from the access id.");
                        }
                    }
                    else
                    {
                        SetValidationMessage(gs.ID,"User does not have access to delete " + appDetail.ApplicationDetailType.Description + " application details.");
                    }
                }
            }

            // The grid is refreshed once after all rows, whether or not any row was deleted.
            gs.Refresh(true);
        }
        else if (gs.ID.IndexOf("gridReviewDetails") != -1)
        {
            // Same flow as for application details, using the review detail's type access item and
            // the review detail status path.
            foreach (int pk in gs.DeletedKeys)
            {
                // need to load the object here, so that we can check the access
                IReviewDetail rd = (IReviewDetail)NewComponent(ReviewDetailMoniker);
                rd.ReviewDetailKey = pk;
                result = rd.LoadByKey();

                if (result.IsSuccess)
                {
                    // determine review detail type access id
                    int accId = rd.ReviewDetailType.AccessItem.AccessId;
                    if (accId != 0 && accId != 1)
                    {
                        string accPath;
                        result = CurrentUser.GetAccPath(accId, out accPath);
                        if (result.IsSuccess)
                        {
                            // remove the last node
                            int lastMarker = accPath.LastIndexOf("/");
                            accPath = accPath.Remove(lastMarker, accPath.Length - lastMarker);

                          if (CurrentUser.HaveAccRight(accPath + "/Delete", "CDR/Use/Status Codes/Review/Review Detail/Delete/Status/" + rd.Review.UseApplication.UseApplicationStatus.Code))
                            {
                                // ok alright, user can delete this, delete next as long as it can
                                result += rd.Delete();
                            }
                            else
                            {
                              SetValidationMessage(gs.ID, "User does not have access to delete " + rd.ReviewDetailType.Description + " review details.");
                            }
                        }
                        else
                        {
                            OpenMessageBox("There was an error getting the access path from the access id.");
                        }
                    }
                    else
                    {
                      SetValidationMessage(gs.ID, "User does not have access to delete " + rd.ReviewDetailType.Description + " review details.");
                    }
                }
            }

            gs.Refresh(true);
        }
        else
        {
            result = base.DeleteGridRows(gs);
        }

        return result;
    }

    #endregion Control Events

    #region Private Method

    /// <summary>
    /// Set access on attachment area
    /// </summary>
    /// <returns>work result</returns>
    private Result SetAccessOnAttachmentArea()
    {
      // The empty defaults make the check below false when the review component is missing, so no
      // access is set in that case.
      Result result = Result.Success;
      string ApplicationType = "";
      string ReviewCode = "";
      string revStatus = "";

      IReview rev = (IReview)CompList.GetByID(m_REV);

      if (rev != null)
      {
        ApplicationType = rev.UseApplication.ApplicationType.ApplicationType;
        ReviewCode = rev.ReviewType.Code;
        revStatus = rev.UseApplication.UseApplicationStatus.Code;
      }

      // All three values must be non-blank after trimming; otherwise the attachment control is
      // left untouched.
      if (!string.IsNullOrEmpty(ApplicationType.Trim()) && !string.IsNullOrEmpty(ReviewCode.Trim()) && !string.IsNullOrEmpty(revStatus.Trim()))
      {
        // Each right needs both the type path and the status path. The non-short-circuit &
        // evaluates both HasAccess calls every time.
        bool viewAttachmentsAccess = CurrentUser.HasAccess(new string[] { "CDR", "Use", "Application Types", ApplicationType, m_REV, ReviewCode, "View Review", "View Attachments", "View Attachments" }) & CurrentUser.HasAccess(new string[] { "CDR", "Use", "Status Codes", m_REV, "View Review", "View Attachments", "View", "Status", revStatus });
        bool deleteAttachmentsAccess = CurrentUser.HasAccess(new string[] { "CDR", "Use", "Application Types", ApplicationType, m_REV, ReviewCode, "View Review", "View Attachments", "Delete" }) & CurrentUser.HasAccess(new string[] { "CDR", "Use", "Status Codes", m_REV, "View Review", "View Attachments", "Delete", "Status", revStatus });
        bool addAttachmentsAccess = CurrentUser.HasAccess(new string[] { "CDR", "Use", "Application Types", ApplicationType, m_REV, ReviewCode, "View Review", "View Attachments", "Add" }) & CurrentUser.HasAccess(new string[] { "CDR", "Use", "Status Codes", m_REV, "View Review", "View Attachments", "Add", "Status", revStatus });
        

        // When the attachment control exists on the server, its access IDs are set directly, with
        // 0 to grant and -1 to deny. Example: view allowed and delete denied give ViewAccessId 0
        // and DeleteAccessId -1.
        AttachmentsCtl attachmentsCtl = (AttachmentsCtl)FindControl(GetDecoratedName("AttachmentsCtl1"));
        if (null != attachmentsCtl)
        {
          attachmentsCtl.ViewAccessId = viewAttachmentsAccess ? 0 : -1;
          attachmentsCtl.DeleteAccessId = deleteAttachmentsAccess ? 0 : -1;
          attachmentsCtl.AddAccessId = addAttachmentsAccess ? 0 : -1;
        }
        else
        {
          // Without a server control, the three flags are sent as page commands, followed by a
          // RefreshButtonAccess call on the same control.
          result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("AttachmentsCtl1"), "CanView", viewAttachmentsAccess));
          result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("AttachmentsCtl1"), "CanDelete", deleteAttachmentsAccess));
          result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("AttachmentsCtl1"), "CanAdd", addAttachmentsAccess));
          result += Page.AddCommand(new CmdInvokeMethod(GetDecoratedName("AttachmentsCtl1"), "RefreshButtonAccess"));
        }
      }

      return result;
    }

    /// <summary>
    /// Set access control on application detail grid
    /// </summary>
    /// <returns>work result</returns>
    private Result SetAccessOnApplicationDetailArea()
    {
      // Follows the attachment pattern for the application details grid. Both paths must grant
      // each right, and nothing changes unless type, code and status are all non-blank.
      Result result = Result.Success;
      string ApplicationType = "";
      string ReviewCode = "";
      string revStatus = "";

      IReview rev = (IReview)CompList.GetByID(m_REV);

      if (rev != null)
      {
        ApplicationType = rev.UseApplication.ApplicationType.ApplicationType;
        ReviewCode = rev.ReviewType.Code;
        revStatus = rev.UseApplication.UseApplicationStatus.Code;
      }

      if (!string.IsNullOrEmpty(ApplicationType.Trim()) && !string.IsNullOrEmpty(ReviewCode.Trim()) && !string.IsNullOrEmpty(revStatus.Trim()))
      {
        bool viewAppDetailsAccess = CurrentUser.HasAccess(new string[] { "CDR", "Use", "Application Types", ApplicationType, m_REV, ReviewCode, "View Review", "View Application Details", "View Application Details" })
            & CurrentUser.HasAccess(new string[] { "CDR", "Use", "Status Codes", m_REV, "View Review", "View Application Details", "View", "Status", revStatus });
        bool deleteAppDetailsAccess = CurrentUser.HasAccess(new string[] { "CDR", "Use", "Application Types", ApplicationType, m_REV, ReviewCode, "View Review", "View Application Details", "Delete" })
            & CurrentUser.HasAccess(new string[] { "CDR", "Use", "Status Codes", m_REV, "View Review", "View Application Details", "Delete", "Status", revStatus });
        bool addAppDetailsAccess = CurrentUser.HasAccess(new string[] { "CDR", "Use", "Application Types", ApplicationType, m_REV, ReviewCode, "View Review", "View Application Details", "Add" })
            & CurrentUser.HasAccess(new string[] { "CDR", "Use", "Status Codes", m_REV, "View Review", "View Application Details", "Add", "Status", revStatus });
        
        string appdetail = "gridApplicationDetails";

        // A server-side grid takes access IDs: 0 for allowed, -1 for denied.
        Grid control = (Grid)FindControl(GetDecoratedName(appdetail));
        if (null != control)
        {
          control.ViewAccessID = viewAppDetailsAccess ? 0 : -1;
          control.DeleteAccessID = deleteAppDetailsAccess ? 0 : -1;
          control.AddAccessID = addAppDetailsAccess ? 0 : -1;
        }
        else 
        {
          // Without a server grid, the stored grid state is found by decorated name and gets
          // CanDelete and CanAdd, while view access shows or hides the wrapper whose name has the
          // suffix "_Outer". If no state is found, nothing changes.
          GridState appState = GetControlValueContaining<GridState>(GetDecoratedName(appdetail));
          if (null != appState)
          {
            appState.CanDelete = deleteAppDetailsAccess;
            appState.CanAdd = addAppDetailsAccess;
            result += ShowControl(GetDecoratedName(appdetail) + "_Outer", viewAppDetailsAccess);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Set access control on review detail grid
    /// </summary>
    /// <returns>work result</returns>
    private Result SetAccessOnReviewDetailArea()
    {
      // Same structure as the application detail area, with the review details paths and the
      // gridReviewDetails grid.
      Result result = Result.Success;
      string ApplicationType = "";
      string ReviewCode = "";
      string revStatus = "";

      IReview rev = (IReview)CompList.GetByID(m_REV);

      if (rev != null)
      {
        ApplicationType = rev.UseApplication.ApplicationType.ApplicationType;
        ReviewCode = rev.ReviewType.Code;
        revStatus = rev.UseApplication.UseApplicationStatus.Code;
      }

      if (!string.IsNullOrEmpty(ApplicationType.Trim()) && !string.IsNullOrEmpty(ReviewCode.Trim()) && !string.IsNullOrEmpty(revStatus.Trim()))
      {
        bool viewRevDetailsAccess   = CurrentUser.HasAccess(new string[] { "CDR", "Use", "Application Types", ApplicationType, m_REV, ReviewCode, "View Review", "View Review Details", "View Review Details" })
            & CurrentUser.HasAccess(new string[] { "CDR", "Use", "Status Codes", m_REV, "View Review", "View Review Details", "View", "Status", revStatus });
        bool deleteRevDetailsAccess = CurrentUser.HasAccess(new string[] { "CDR", "Use", "Application Types", ApplicationType, m_REV, ReviewCode, "View Review", "View Review Details", "Delete" })
            & CurrentUser.HasAccess(new string[] { "CDR", "Use", "Status Codes", m_REV, "View Review", "View Review Details", "Delete", "Status", revStatus });
        bool addRevDetailsAccess    = CurrentUser.HasAccess(new string[] { "CDR", "Use", "Application Types", ApplicationType, m_REV, ReviewCode, "View Review", "View Review Details", "Add" })
            & CurrentUser.HasAccess(new string[] { "CDR", "Use", "Status Codes", m_REV, "View Review", "View Review Details", "Add", "Status", revStatus });
        
        string revdetail = "gridReviewDetails";

        Grid control = (Grid)FindControl(GetDecoratedName(revdetail));
        if (null != control)
        {
          control.ViewAccessID = viewRevDetailsAccess ? 0 : -1;
          control.DeleteAccessID = deleteRevDetailsAccess ? 0 : -1;
          control.AddAccessID = addRevDetailsAccess ? 0 : -1;
        }
        else 
        {
          GridState revState = GetControlValueContaining<GridState>(GetDecoratedName(revdetail));
          if (null != revState)
          {
            revState.CanDelete = deleteRevDetailsAccess;
            revState.CanAdd = addRevDetailsAccess;
            result += ShowControl(GetDecoratedName(revdetail) + "_Outer", viewRevDetailsAccess);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// set access from review type
    /// </summary>
    /// <returns>work result</returns>
    private Result SetAccessFromReviewType()
    {
      // The application type is read from the review type, not from the application. The pair is
      // stored as CurrentRevType before tab and action button access are computed from it.
      Result result = Result.Success;

      IReview rev = (IReview)CompList.GetByID(m_REV);

      if (rev != null)
      {
        string apType = rev.ReviewType.ApplicationType.ApplicationType;

        string revType = rev.ReviewType.Code;

        CurrentRevType = apType + "/" + revType;

        result += SetAccessOnTabPanes(apType, revType);

        result += SetAccessOnActionButtons(apType, revType);
      }

      return result;
    }

    /// <summary>
    /// set access on tab changed
    /// </summary>
    /// <returns>work result</returns>
    private Result SetAccessOnTabSwap()
    {
      Result result = Result.Success;

      return result;
    }

    /// <summary>
    /// set access on grid items 
    /// </summary>
    /// <param name="apType">ap type</param>
    /// <param name="revType">review code</param>
    /// <returns>work result</returns>
    private Result SetAccessGridItems(string apType, string revType)
    {
      Result result = Result.Success;
      return result;
    }

    /// <summary>
    /// Set access on grid items
    /// </summary>
    /// <param name="apType">ap type</param>
    /// <param name="revType">review code</param>
    /// <returns>Work result</returns>
    private Result SetAccessGridItemsInOnLoad(string apType, string revType)
    {
      Result result = Result.Success;

      return result;
    }

    /// <summary>
    /// set access on tab panes
    /// </summary>
    /// <param name="apType">ap type</param>
    /// <param name="revType">review type</param>
    /// <returns>work result</returns>
    private Result SetAccessOnTabPanes(string apType, string revType)
    {
      // Each tab gets one show or hide command decided by a pair of rights: the path under this
      // application type and review code, and the status-code path for the application's current
      // status. isTabVisible records whether any tab was shown.
      Result result = Result.Success;
      bool hasAccess;

      string apReview = "CDR/Use/Application Types/" + apType + "/Review/" + revType + "/View Review/";
      bool isTabVisible = false;

      IReview rev = (IReview)CompList.GetByID(m_REV);
      // Requires the review component in the list. Its application supplies the status code for
      // every status path.
      IUseApplication ua = rev.UseApplication;

      //code for new security model
      hasAccess = CurrentUser.HaveAccRight(apReview + "View Plan Copy/View Plan Copy", "CDR/Use/Status Codes/Review/View Review/View Plan Copy/View/Status/" + ua.UseApplicationStatus.Code);
      result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tpgPlanTracking", hasAccess));
      if (hasAccess)
      {
        isTabVisible = true;
      }

      hasAccess = CurrentUser.HaveAccRight(apReview + "View Review Details/View Review Details", "CDR/Use/Status Codes/Review/View Review/View Review Details/View/Status/" + ua.UseApplicationStatus.Code);
      // Review details are on tpgReviewDetailsPage, and application details are on
      // tpgApplDetailsPage.
      result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tpgReviewDetailsPage", hasAccess));
      if (hasAccess)
      {
        isTabVisible = true;
      }

      hasAccess = CurrentUser.HaveAccRight(apReview + "View Application Details/View Application Details", "CDR/Use/Status Codes/Review/View Review/View Application Details/View/Status/" + ua.UseApplicationStatus.Code);
      result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tpgApplDetailsPage", hasAccess));
      if (hasAccess)
      {
        isTabVisible = true;
      }

      hasAccess = CurrentUser.HaveAccRight(apReview + "View Attachments/View Attachments", "CDR/Use/Status Codes/Review/View Review/View Attachments/View/Status/" + ua.UseApplicationStatus.Code);
      // Attachments use tabPage6, the log uses tabPage7 and problems use tabPage5. Their paths
      // differ in depth, and the log and problems paths repeat their segment three times.
      result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tabPage6", hasAccess));
      if (hasAccess)
      {
        isTabVisible = true;
      }

      hasAccess = CurrentUser.HaveAccRight(apReview + "View Log/View Log/View Log", "CDR/Use/Status Codes/Review/View Review/View Log/View Log/View/Status/" + ua.UseApplicationStatus.Code);
      result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tabPage7", hasAccess));
      if (hasAccess)
      {
        isTabVisible = true;
      }

      hasAccess = CurrentUser.HaveAccRight(apReview + "View Problems/View Problems/View Problems", "CDR/Use/Status Codes/Review/View Review/View Problems/View Problems/View/Status/" + ua.UseApplicationStatus.Code);
      result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tabPage5", hasAccess));
      if (hasAccess)
      {
        isTabVisible = true;
      }

      hasAccess = CurrentUser.HaveAccRight(apReview + "View Results/View Results", "CDR/Use/Status Codes/Review/View Review/View Results/View/Status/" + ua.UseApplicationStatus.Code);
      // Results use tabPage4.
      result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tabPage4", hasAccess));
      if (hasAccess)
      {
        isTabVisible = true;
      }

      // The site tab, tabPage3, can be granted by rights and still be hidden by a constraint. When
      // the application's process state is above 1 and the site tab constraint at that milestone
      // says Hidden, access is turned off.
      hasAccess = CurrentUser.HaveAccRight(apReview + "View Site Property/View Site Property", "CDR/Use/Status Codes/Review/View Review/View Site Property/View/Status/" + ua.UseApplicationStatus.Code);

      // add the constraints check here for review site tab as well
      if (hasAccess)
      {
          if (ua.ProcessState.ProcessStateKey > 1)
          {
              IConstraint ieConstraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Use.Constraint", null, CurrentUser);

              if (ieConstraint != null)
              {
                  DBOperativeCollection dbopFilter = new DBOperativeCollection();

                  dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerSiteTab));
                  dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, ua.ProcessState.ProcessStateKey));

                  result = ieConstraint.Load(dbopFilter);

                  // A missing constraint record or a failed load leaves the rights decision
                  // unchanged. Only a found Hidden setting hides the tab.
                  if (result.IsSuccess && !result.IsNoDataFound)
                  {
                      if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                      {
                          hasAccess = false;
                      }
                  }
              }
          }
      }

      result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tabPage3", hasAccess));
      if (hasAccess)
      {
        isTabVisible = true;
      }

      // Application information uses tabPage2, and the use review uses tabPage1.
      hasAccess = CurrentUser.HaveAccRight(apReview + "View Application Information/View Application Information", "CDR/Use/Status Codes/Review/View Review/View Application Information/View/Status/" + ua.UseApplicationStatus.Code);
      result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tabPage2", hasAccess));
      if (hasAccess)
      {
        isTabVisible = true;
      }

      hasAccess = CurrentUser.HaveAccRight(apReview + "View Use Review/View Use Review", "CDR/Use/Status Codes/Review/View Review/View Use Review/View/Status/" + ua.UseApplicationStatus.Code);
      result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tabPage1", hasAccess));
      if (hasAccess)
      {
        isTabVisible = true;
      }

      // History uses the array form of HasAccess with short-circuit &&, so the status path is
      // checked only when the type path passes.
      hasAccess = CurrentUser.HasAccess(new string[] { "CDR", "Use", "Application Types", apType, m_REV, revType, "View Review", "View History", "View History" })
        && CurrentUser.HasAccess(new string[] { "CDR", "Use", "Status Codes", m_REV, "View Review", "View History", "View", "Status", ua.UseApplicationStatus.Code });
      result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tabHistory", hasAccess));
      if (hasAccess)
      {
        isTabVisible = true;
      }

      // When at least one tab is shown, the placeholder tabPageHidden is hidden. When none is
      // shown, the placeholder is shown and made current, and the reports button is disabled.
      if (isTabVisible)
      {
        result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tabPageHidden", false));
      }
      else
      {
        result += Page.AddCommand(new CmdShowTab("tpReviewApplInfo", "tabPageHidden", true));
        SetCurrentTab(GetDecoratedName("tpReviewApplInfo"), "tabPageHidden");
        result += Page.AddCommand(new CmdSetInternalButtonDisabled("btReports", true));
      }

      return result;
    }

    /// <summary>
    /// set access on action buttons
    /// </summary>
    /// <param name="apType">Ap type</param>
    /// <param name="revType">Review code type</param>
    /// <returns>Work result</returns>
    private Result SetAccessOnActionButtons(string apType, string revType)
    {
      Result result = Result.Success;

      // Only one action menu entry depends on access here: mcPlanRecordResults inside btAction. It
      // is shown when both the Action Menu/Record Results path and the matching status path allow
      // it.
      string apReview = "CDR/Use/Application Types/" + apType + "/Review/" + revType + "/View Review/Action Menu/";

      bool hasAccess;

      IReview rev = (IReview)CompList.GetByID(m_REV);
      IUseApplication ua = rev.UseApplication;

      hasAccess = CurrentUser.HaveAccRight(apReview + "Record Results", "CDR/Use/Status Codes/Review/View Review/Action Menu/Record Results/Status/" + ua.UseApplicationStatus.Code);
      result += Page.AddCommand(new CmdSetActionButtonCommandsVisibility("btAction", true, "mcPlanRecordResults", hasAccess));

      return result;
    }

    /// <summary>
    /// Event handler for asset control
    /// </summary>
    /// <returns>work result</returns>
    public Result OnAssetInfoViewer()
    {
      // The application is loaded on demand, and an asset key of 1 or less opens nothing.
      Result result = Result.Success;
      IReview rev = (IReview)(CompList.GetByID(m_REV));
      if (rev != null)
      {
        if (!rev.UseApplication.IsLoaded)
          rev.UseApplication.LoadByKey();

        int key = rev.UseApplication.Asset.AssetKey;
        if (key > 1)
        {
          // When both linear offsets are at or below zero, the plain asset viewer opens; a
          // positive offset opens the roadway viewer with the from and to feet. Example: 0 and 0
          // give the asset viewer, while 0 and 150.5 give the roadway viewer.
          if (rev.UseApplication.LinearFromFeet <= 0.0 && rev.UseApplication.LinearToFeet <= 0.0)
            result = CallChildApplet("Welririx.AssetManagement.AssetInfoViewerApplet", null, rev.UseApplication.Asset.AssetKey);
          else
            result = CallChildApplet("Welririx.AssetManagement.Roadway.RoadwayInfoViewerApplet", null, rev.UseApplication.Asset.AssetKey, rev.UseApplication.LinearFromFeet, rev.UseApplication.LinearToFeet, true);
        }
      }
      return result;
    }

    ///<summary>Does record results handler, for review
    ///</summary>
    /// <returns>The working result</returns>
    public Result OnRecordResult() 
    {
      Result result = Result.Success;

      // The history grid state must exist because it is refreshed right away without a null check.
      // The refresh happens before the selection is read.
      GridState gs = GetControlValContaining<GridState>(HistoryGridKey);
      gs.Refresh(true);

      if (gs.SelectedKeys != null && gs.SelectedKeys.Length > 0)
      {
          // One selected row opens the single-review applet with that row's ReviewKey cell. Two or
          // more rows open the group applet with all selected keys. Both use ReloadInfoViewer as
          // the callback.
          if (gs.SelectedKeys.Length == 1)
          {
              CallChildApplet("Welririx.CDR.Use.UseReviewRecordResultApplet", ReloadInfoViewer, gs.SelectedRows[0].Cells["ReviewKey"].Value);
          }
          else
          {
              CallChildApplet("Welririx.CDR.Use.UseReviewRecordResultGroupApplet", ReloadInfoViewer, gs.SelectedKeys);
          }
      }
      else
      {
          // No selection, including a null SelectedKeys, shows the localized no-selection message.
          OpenMessageBox(LoadLocalString(NoSelectedReviewsLocalizedKey));
      }

      return result;
    }

    /// <summary>
    /// Reloads the reviews and the history grid after results were recorded
    /// </summary>
    /// <param name="values">the first value tells whether results were recorded</param>
    /// <returns>the working result</returns>
    public Result OnRecordResultCallback(params object[] values) 
    {
        Result result = Result.Success;

        // Only a first value that converts to true triggers the reload, e.g. true or "True".
        // False, an empty array or null return Success unchanged.
        if (values != null && values.Length > 0 && Convert.ToBoolean(values[0]))
        {
            IReview rev = CompList.GetById<IReview>(m_REV);
            // Reloads the application's review list, then refreshes the history grid if its state
            // can be found.
            result = rev.UseApplication.Reviews.Load();

            if (result.IsSuccess)
            {
                try
                {
                    GridState gs = GetControlValContaining<GridState>(HistoryGridKey);

                    if (gs != null)
                        result = gs.Refresh(true);
                }
                catch (Exception noGridState)
                {
                    // Any exception from the grid lookup or refresh becomes an error Result with
                    // code -1 and the exception attached, instead of propagating.
                    result = new Result(-1, ResultSeverity.Error, "Could not find history gridstate.", noGridState);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// initial load check constraint
    /// </summary>
    /// <param name="loadingPage">the name of the the page to be check</param>
    /// <returns>the working result</returns>
    private Result InitialLoadCheckConstraints(string loadingPage)
    {
      // Applies milestone constraints to server-side controls of a tab that was just loaded. Each
      // constraint is loaded by control type and the application's process state key. Hidden sets
      // Visible to false, ReadOnly sets Enabled to false, and Show or a missing record leaves the
      // control as rendered. Nothing runs for process state keys of 1 or less.
      Result result = Result.Success;

      IReview rev = (IReview)CompList.GetByID(m_REV);

      if (rev != null)
      {
          if (rev.UseApplication.ProcessState.ProcessStateKey > 1)
          {
              IConstraint ieConstraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Use.Constraint", null, CurrentUser);

              if (ieConstraint != null)
              {
                  // Each control type below reuses one constraint component. The filter is rebuilt
                  // and the component cleared before every load, so an earlier setting cannot
                  // carry over.
                  DBOperativeCollection dbopFilter = new DBOperativeCollection();

                  //iniate Use Review Viewer Info tab controls
                  if (loadingPage == "UseReviewInfoTab")
                  {
                      // Targets the calculated valuation box ebCalculatedValuation. Controls
                      // missing from the tab are skipped by the null checks.
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabCalculatedValuation));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      // IsNoDataFound still counts as success, so it is tested separately. A
                      // control type with no constraint record is left alone.
                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              EditBox calculatedValuation = (EditBox)FindControl(GetDecoratedName("ebCalculatedValuation"));

                              if (null != calculatedValuation)
                              {
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          calculatedValuation.Visible = false;
                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          calculatedValuation.Enabled = false;
                                          break;
                                  }
                              }
                          }
                      }

                      dbopFilter = new DBOperativeCollection();
                      ieConstraint.Clear();
                      // The declared valuation box follows the same pattern.
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabDeclaredValuation));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              EditBox declaredValuation = (EditBox)FindControl(GetDecoratedName("ebDeclaredValuation"));

                              if (null != declaredValuation)
                              {
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          declaredValuation.Visible = false;
                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          declaredValuation.Enabled = false;
                                          break;
                                  }
                              }
                          }
                      }

                      dbopFilter = new DBOperativeCollection();
                      ieConstraint.Clear();
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabUseArea));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              EditBox useArea = (EditBox)FindControl(GetDecoratedName("ebUseArea"));

                              if (null != useArea)
                              {
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          useArea.Visible = false;
                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          useArea.Enabled = false;
                                          break;
                                  }
                              }
                          }
                      }

                      dbopFilter = new DBOperativeCollection();
                      ieConstraint.Clear();
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabWorkType));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              // The work type code box can be hidden or disabled, while its
                              // description box ebWorkTypeDesc is only ever hidden.
                              EditBox workType = (EditBox)FindControl(GetDecoratedName("ebWorkType"));

                              if (null != workType)
                              {
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          workType.Visible = false;
                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          workType.Enabled = false;
                                          break;
                                  }
                              }

                              // The description box changes only for Hidden; ReadOnly leaves it
                              // enabled.
                              EditBox workTypeDesc = (EditBox)FindControl(GetDecoratedName("ebWorkTypeDesc"));

                              if (null != workTypeDesc)
                              {
                                  if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                                  {
                                      workTypeDesc.Visible = false;
                                  }
                              }
                          }
                      }

                      dbopFilter = new DBOperativeCollection();
                      ieConstraint.Clear();
                      // The application name and number constraint targets only the
                      // ebApplicationName box.
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabApNameAndNumber));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              EditBox apName = (EditBox)FindControl(GetDecoratedName("ebApplicationName"));

                              if (null != apName)
                              {
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          apName.Visible = false;
                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          apName.Enabled = false;
                                          break;
                                  }
                              }
                          }
                      }

                      dbopFilter = new DBOperativeCollection();
                      ieConstraint.Clear();
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabNoOfPlans));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              EditBox noOfPlans = (EditBox)FindControl(GetDecoratedName("ebNoOfPlans"));

                              if (null != noOfPlans)
                              {
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          noOfPlans.Visible = false;
                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          noOfPlans.Enabled = false;
                                          break;
                                  }
                              }
                          }
                      }

                      dbopFilter = new DBOperativeCollection();
                      ieConstraint.Clear();
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabNoOfPages));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              EditBox noOfPages = (EditBox)FindControl(GetDecoratedName("ebNoOfPages"));
                              
                              if (null != noOfPages)
                              {
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          noOfPages.Visible = false;
                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          noOfPages.Enabled = false;
                                          break;
                                  }
                              }
                          }
                      }

                      dbopFilter = new DBOperativeCollection();
                      ieConstraint.Clear();
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabPriority));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              EditBox priority = (EditBox)FindControl(GetDecoratedName("ebPriority"));
                              
                              if (null != priority)
                              {
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          priority.Visible = false;
                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          priority.Enabled = false;
                                          break;
                                  }
                              }

                              // As with work type, the priority description is hidden together
                              // with the code but never disabled.
                              EditBox priorityDesc = (EditBox)FindControl(GetDecoratedName("ebPriorityDesc"));

                              if (null != priorityDesc)
                              {
                                  if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                                  {
                                      priorityDesc.Visible = false;
                                  }
                              }
                          }
                      }

                      dbopFilter = new DBOperativeCollection();
                      ieConstraint.Clear();
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabOccPermitInd));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              // The occupancy permit indicator constraint targets the occupancy
                              // type box and hides its description along with it.
                              EditBox occupancyType = (EditBox)FindControl(GetDecoratedName("ebOccupancyType"));
                            
                              if (null != occupancyType)
                              {
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          occupancyType.Visible = false;
                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          occupancyType.Enabled = false;
                                          break;
                                  }
                              }

                              EditBox occupancyTypeDesc = (EditBox)FindControl(GetDecoratedName("ebOccupancyTypeDesc"));

                              if (null != occupancyTypeDesc)
                              {
                                  if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                                  {
                                      occupancyTypeDesc.Visible = false;
                                  }
                              }
                          }
                      }

                      dbopFilter = new DBOperativeCollection();
                      ieConstraint.Clear();
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabComment));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              // Comments use an HTMLComments control rather than an EditBox, so a
                              // control of another type under this name would fail the cast.
                              HTMLComments comments = (HTMLComments)FindControl(GetDecoratedName("ebComments"));

                              if (null != comments)
                              {
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          comments.Visible = false;
                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          comments.Enabled = false;
                                          break;
                                  }
                              }
                          }
                      }

                      dbopFilter = new DBOperativeCollection();
                      ieConstraint.Clear();
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabStartDate));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              EditBox startDate = (EditBox)FindControl(GetDecoratedName("ebStartDate"));

                              if (null != startDate)
                              {
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          startDate.Visible = false;
                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          startDate.Enabled = false;
                                          break;
                                  }
                              }
                          }
                      }

                      dbopFilter = new DBOperativeCollection();
                      ieConstraint.Clear();
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabEndDate));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              EditBox endDate = (EditBox)FindControl(GetDecoratedName("ebEndDate"));

                              if (null != endDate)
                              {
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          endDate.Visible = false;
                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          endDate.Enabled = false;
                                          break;
                                  }
                              }
                          }
                      }
                  }
                  //iniate Use Review Viewer Site Tab controls
                  else if (loadingPage == "UseReviewSiteTab")
                  {
                      // One site tab constraint covers address, parcel, property ID and location
                      // together, plus the asset box when it is present.
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerSiteTab));
                      dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                      result = ieConstraint.Load(dbopFilter);

                      if (result.IsSuccess && !result.IsNoDataFound)
                      {
                          if (ieConstraint.Setting != CDRConstraintsEnum.Show)
                          {
                              EditBox address = (EditBox)FindControl(GetDecoratedName("ebAddress"));
                              EditBox parcel = (EditBox)FindControl(GetDecoratedName("ebParcel"));
                              EditBox propertyId = (EditBox)FindControl(GetDecoratedName("ebPropertyID"));
                              EditBox loc = (EditBox)FindControl(GetDecoratedName("ebApplLocation"));

                              // All four site boxes must be found; if any one is missing, no site
                              // control changes. The asset box is optional because InitialLoad may
                              // already have hidden it.
                              if ((null != address) && (null != parcel) && (null != propertyId) && (null != loc))
                              {
                                  EditBox assetControl = (EditBox)FindControl(GetDecoratedName("ebAsset"));
                                  
                                  switch (ieConstraint.Setting)
                                  {
                                      case CDRConstraintsEnum.Hidden:
                                          address.Visible = false;
                                          parcel.Visible = false;
                                          propertyId.Visible = false;
                                          loc.Visible = false;

                                          if (null != assetControl)
                                          {
                                              assetControl.Visible = false;
                                          }

                                          break;
                                      case CDRConstraintsEnum.ReadOnly:
                                          address.Enabled = false;
                                          parcel.Enabled = false;
                                          propertyId.Enabled = false;
                                          loc.Enabled = false;

                                          if (null != assetControl)
                                          {
                                              assetControl.Enabled = false;
                                          }

                                          break;
                                  }
                              }
                          }
                      }
                  }
              }
          }
      }

      return result;
    }

    /// <summary>
    /// check the info and site tab constraints after moving to the next or previous review
    /// </summary>
    /// <returns>the work result</returns>
    private Result InfoNextPrevCheckConstraints()
    {
        // After next or previous, the same constraint records are evaluated again for the new
        // review, this time as client commands. Hidden sends Visible false, any other found
        // setting sends Visible true, and every control is marked not required. ReadOnly is not
        // applied here. A control type with no record gets no command and keeps its current client
        // state.
        Result result = Result.Success;

        IReview rev = (IReview)CompList.GetByID(m_REV);

        if (rev != null)
        {
            // Process state keys of 1 or less take the else branch, which makes every info and
            // site control visible and not required.
            if (rev.UseApplication.ProcessState.ProcessStateKey > 1)
            {
                IConstraint ieConstraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Use.Constraint", null, CurrentUser);

                if (ieConstraint != null)
                {
                    DBOperativeCollection dbopFilter = new DBOperativeCollection();

                    // this is added here to check the Calculated Valuation Control
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabCalculatedValuation));
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                    result = ieConstraint.Load(dbopFilter);

                    // A missing record sends no command, so the field keeps whatever the previous
                    // review left on the client.
                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCalculatedValuation"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCalculatedValuation"), "Visible", false));
                        }
                        else
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCalculatedValuation"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCalculatedValuation"), "Visible", true));
                        }
                    }

                    dbopFilter = new DBOperativeCollection();
                    ieConstraint.Clear();

                    // this is added here to check the Declared Valuation Control
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabDeclaredValuation));
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                    result = ieConstraint.Load(dbopFilter);

                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebDeclaredValuation"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebDeclaredValuation"), "Visible", false));
                        }
                        else
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebDeclaredValuation"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebDeclaredValuation"), "Visible", true));
                        }
                    }

                    dbopFilter = new DBOperativeCollection();
                    ieConstraint.Clear();

                    // this is added here to check the use area 
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabUseArea));
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                    result = ieConstraint.Load(dbopFilter);

                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebUseArea"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebUseArea"), "Visible", false));
                        }
                        else
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebUseArea"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebUseArea"), "Visible", true));
                        }
                    }

                    dbopFilter = new DBOperativeCollection();
                    ieConstraint.Clear();

                    // this is added here to check the work type control 
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabWorkType));
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                    result = ieConstraint.Load(dbopFilter);

                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        // The work type and its description always move together here, both for
                        // visibility and for Required.
                        if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkType"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkType"), "Visible", false));

                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkTypeDesc"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkTypeDesc"), "Visible", false));
                        }
                        else
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkType"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkType"), "Visible", true));

                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkTypeDesc"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkTypeDesc"), "Visible", true));
                        }
                    }

                    dbopFilter = new DBOperativeCollection();
                    ieConstraint.Clear();

                    // this is added here to check the application name control 
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabApNameAndNumber));
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                    result = ieConstraint.Load(dbopFilter);

                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplicationName"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplicationName"), "Visible", false));
                        }
                        else
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplicationName"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplicationName"), "Visible", true));
                        }
                    }

                    dbopFilter = new DBOperativeCollection();
                    ieConstraint.Clear();

                    // this is added here to check the no of plans control 
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabNoOfPlans));
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                    result = ieConstraint.Load(dbopFilter);

                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPlans"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPlans"), "Visible", false));
                        }
                        else
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPlans"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPlans"), "Visible", true));
                        }
                    }

                    dbopFilter = new DBOperativeCollection();
                    ieConstraint.Clear();

                    // this is added here to check the no of pages control 
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabNoOfPages));
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                    result = ieConstraint.Load(dbopFilter);

                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPages"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPages"), "Visible", false));
                        }
                        else
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPages"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPages"), "Visible", true));
                        }
                    }

                    dbopFilter = new DBOperativeCollection();
                    ieConstraint.Clear();

                    // this is added here to check the priority control 
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabPriority));
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                    result = ieConstraint.Load(dbopFilter);

                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Visible", false));

                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Visible", false));
                        }
                        else
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Visible", true));

                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Visible", true));
                        }
                    }

                    dbopFilter = new DBOperativeCollection();
                    ieConstraint.Clear();

                    // this is added here to check the occupancy indicator control 
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabOccPermitInd));
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                    result = ieConstraint.Load(dbopFilter);

                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyType"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyType"), "Visible", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyTypeDesc"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyTypeDesc"), "Visible", false));
                        }
                        else
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyType"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyType"), "Visible", true));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyTypeDesc"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyTypeDesc"), "Visible", true));
                        }
                    }

                    dbopFilter = new DBOperativeCollection();
                    ieConstraint.Clear();

                    // this is added here to check the comments control 
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerInfoTabComment));
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                    result = ieConstraint.Load(dbopFilter);

                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Visible", false));
                        }
                        else
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Visible", true));
                        }
                    }

                    dbopFilter = new DBOperativeCollection();
                    ieConstraint.Clear();

                    // this is added here to check the use review viewer site tab
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.ConstraintControlType", ComparisonOperator.Equals, CDRConstraintControlEnum.UseReviewViewerSiteTab));
                    dbopFilter.Add(new IDOperativeByCommonID("CDR.Use", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equals, rev.UseApplication.ProcessState.ProcessStateKey));

                    // The site tab constraint toggles address, parcel, property ID and location
                    // together. Location only ever receives Visible.
                    result = ieConstraint.Load(dbopFilter);

                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        if (ieConstraint.Setting == CDRConstraintsEnum.Hidden)
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Visible", false));

                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Visible", false));

                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Visible", false));

                            // Check to see if the user has asset
                            if (HasAsset)
                            {
                                // Asset commands are sent only with asset access, so a box hidden
                                // in InitialLoad stays hidden.
                                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAsset"), "Required", false));
                                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAsset"), "Visible", false));
                            }

                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplLocation"), "Visible", false));
                        }
                        else
                        {
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Visible", true));

                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Visible", true));

                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Required", false));
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Visible", true));

                            // Check to see if the user has asset
                            if (HasAsset)
                            {
                                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAsset"), "Required", false));
                                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAsset"), "Visible", true));
                            }
                            result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplLocation"), "Visible", true));
                        }
                    }
                }
            }
            else
            {
                // this piece is needed for the calculated valuation control
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCalculatedValuation"), "Required", false));
                // Without a milestone, every constraint-controlled field is reset to visible and
                // not required, so nothing hidden by a previous review's constraints stays hidden.
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCalculatedValuation"), "Visible", true));

                // this piece is needed for the declared valuation control
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebDeclaredValuation"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebDeclaredValuation"), "Visible", true));

                // this piece is needed for the use area
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebUseArea"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebUseArea"), "Visible", true));

                // this piece is needed for the application name
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplicationName"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplicationName"), "Visible", true));

                // this piece is needed for the no of plans
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPlans"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPlans"), "Visible", true));

                // this piece is needed for the no of pages
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPages"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPages"), "Visible", true));

                // this piece is needed for the priority
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Visible", true));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Visible", true));

                // this piece is needed for the occupancy indicator
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyType"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyType"), "Visible", true));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyTypeDesc"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyTypeDesc"), "Visible", true));

                // this piece is needed for the comments
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Visible", true));

                // this piece is needed for the site controls
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Visible", true));

                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Visible", true));

                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Required", false));
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Visible", true));

                // Check to see if the user has asset
                if (HasAsset)
                {
                    result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAsset"), "Required", false));
                    result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAsset"), "Visible", true));
                }
                
                // Location receives only a visibility command, as in the constraint branches
                // above.
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplLocation"), "Visible", true));
            }
        }

        return result;
    }

#endregion Private Method
#endregion Methods 
  }
}
