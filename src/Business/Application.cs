using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.CDR.Use
{
	#region Interfaces

	/// <summary>
	/// A use application: the permit application that reviews belong to.
	/// </summary>
	public interface IUseApplication : IComponent
	{
		int UseApplicationKey { get; set; }
		string ApplicationNumber { get; set; }
		string ApplicationName { get; set; }
		IApplicationType ApplicationType { get; }
		UseApplicationStatus UseApplicationStatus { get; }
		ProcessState ProcessState { get; }
		Parcel Parcel { get; }
		Welririx.Property.Property Property { get; }
		Address Address { get; }
		Asset Asset { get; }
		double LinearFromFeet { get; set; }
		double LinearToFeet { get; set; }
		DateTime? ExpireDateTime { get; set; }
		IApplicationDetailCollection ApplicationDetails { get; }
		IReviewCollection Reviews { get; }
		Result LoadByID();
		Result AddReview(IReview review);
		Result ProcessNextState();
	}

	/// <summary>
	/// A type of use application.
	/// </summary>
	public interface IApplicationType : IComponent
	{
		int ApplicationTypeKey { get; set; }
		string ApplicationType { get; set; }
	}

	#endregion

	/// <summary>
	/// A use application (table APUSE), found by its key or by its number.
	/// </summary>
	public class UseApplication : BusinessComponent, IUseApplication
	{
		#region Constants
		/// <summary>The code of a failed AddReview whose review type is not the application type's.</summary>
		public const long m_InvalidReviewType = 4238004;
		#endregion

		static UseApplication()
		{
			new EntityMap(typeof(UseApplication), "UseApplication", "APUSE")
				.Key<int>("UseApplicationKey", "APUSEKEY").Field<string>("ApplicationNumber", "APNO").Id("ApplicationNumber")
				.Field<string>("ApplicationName", "APNAME").Field<string>("Location", "LOCATION")
				.Ref<UseApplicationType>("ApplicationType", "APTYPEKEY").Ref<UseApplicationStatus>("UseApplicationStatus", "STATUSCODE")
				.Ref<ProcessState>("ProcessState", "PROCESSSTATEKEY").Ref<Parcel>("Parcel", "PARCELKEY")
				.Ref<Welririx.Property.Property>("Property", "PROPERTYKEY").Ref<Address>("Address", "ADDRKEY").Ref<Asset>("Asset", "ASSETKEY")
				.Field<double>("LinearFromFeet", "LINEARFROM").Field<double>("LinearToFeet", "LINEARTO")
				.Field<DateTime?>("ExpireDateTime", "EXPIREDTTM").Field<double>("CalculatedValuation", "CALCVALUE")
				.Field<double>("DeclaredValuation", "DECLVALUE").Field<double>("UseArea", "USEAREA").Field<int>("NoOfPlans", "NOOFPLANS")
				.Field<int>("NoOfPages", "NOOFPAGES").Field<string>("Priority", "PRIORITY").Field<string>("OccupancyType", "OCCTYPE")
				.Field<string>("WorkType", "WORKTYPE").Field<DateTime>("StartDate", "STARTDATE").Field<DateTime>("EndDate", "ENDDATE")
				.Field<string>("Comments", "COMMENTS").Ref<ApplicationGroup>("ApplicationGroup", "APGROUPKEY")
				.Children<ApplicationDetailCollection>("ApplicationDetails", "APUSEKEY").Children<ReviewCollection>("Reviews", "APUSEKEY");
		}

		#region Properties
		public int UseApplicationKey { get { return Get<int>("UseApplicationKey"); } set { Set("UseApplicationKey", value); } }
		public string ApplicationNumber { get { return Get<string>("ApplicationNumber"); } set { Set("ApplicationNumber", value); } }
		public string ApplicationName { get { return Get<string>("ApplicationName"); } set { Set("ApplicationName", value); } }
		public string Location { get { return Get<string>("Location"); } set { Set("Location", value); } }
		public IApplicationType ApplicationType { get { return Ref<UseApplicationType>("ApplicationType"); } }
		public UseApplicationStatus UseApplicationStatus { get { return Ref<UseApplicationStatus>("UseApplicationStatus"); } }
		public ProcessState ProcessState { get { return Ref<ProcessState>("ProcessState"); } }
		public Parcel Parcel { get { return Ref<Parcel>("Parcel"); } }
		public Welririx.Property.Property Property { get { return Ref<Welririx.Property.Property>("Property"); } }
		public Address Address { get { return Ref<Address>("Address"); } }
		public Asset Asset { get { return Ref<Asset>("Asset"); } }
		public double LinearFromFeet { get { return Get<double>("LinearFromFeet"); } set { Set("LinearFromFeet", value); } }
		public double LinearToFeet { get { return Get<double>("LinearToFeet"); } set { Set("LinearToFeet", value); } }
		public DateTime? ExpireDateTime { get { return Get<DateTime?>("ExpireDateTime"); } set { Set("ExpireDateTime", value); } }
		public double CalculatedValuation { get { return Get<double>("CalculatedValuation"); } set { Set("CalculatedValuation", value); } }
		public double DeclaredValuation { get { return Get<double>("DeclaredValuation"); } set { Set("DeclaredValuation", value); } }
		public double UseArea { get { return Get<double>("UseArea"); } set { Set("UseArea", value); } }
		public int NoOfPlans { get { return Get<int>("NoOfPlans"); } set { Set("NoOfPlans", value); } }
		public int NoOfPages { get { return Get<int>("NoOfPages"); } set { Set("NoOfPages", value); } }
		public string Priority { get { return Get<string>("Priority"); } set { Set("Priority", value); } }
		public string OccupancyType { get { return Get<string>("OccupancyType"); } set { Set("OccupancyType", value); } }
		public string WorkType { get { return Get<string>("WorkType"); } set { Set("WorkType", value); } }
		public DateTime StartDate { get { return Get<DateTime>("StartDate"); } set { Set("StartDate", value); } }
		public DateTime EndDate { get { return Get<DateTime>("EndDate"); } set { Set("EndDate", value); } }
		public string Comments { get { return Get<string>("Comments"); } set { Set("Comments", value); } }
		public IApplicationDetailCollection ApplicationDetails { get { return Children<ApplicationDetailCollection>("ApplicationDetails"); } }
		public IReviewCollection Reviews { get { return Children<ReviewCollection>("Reviews"); } }
		#endregion

		#region Methods

		/// <summary>
		/// Adds a review to the application: the review type must be one of the application type's
		/// (found by its code when the review has no type key), the review gets the issued date and
		/// the next number of its type, and is stored.
		/// </summary>
		/// <param name="review">The review to add.</param>
		/// <returns>Success, or a failure with code 4238004 when the review type is not valid.</returns>
		public Result AddReview(IReview review)
		{
			Result result = Result.Success;
			if (!IsLoaded)
			{
				result = HasKey ? LoadByKey() : LoadByID();
				if (!IsLoaded)
				{
					return new Result(4238003, ResultSeverity.Error, "The application " + ApplicationNumber + " does not exist.");
				}
			}

			IReviewType type = review.ReviewType;
			int typeKey = type.ReviewTypeKey;
			string code = type.Code.Trim();
			ReviewType found = new ReviewType();
			found.User = User;
			if (typeKey > 1)
			{
				found.ReviewTypeKey = typeKey;
				found.LoadByKey();
			}
			else
			{
				found.Code = code;
				found.ApplicationType.ApplicationTypeKey = ApplicationType.ApplicationTypeKey;
				found.Load();
			}
			if (!found.IsLoaded || found.ApplicationType.ApplicationTypeKey != ApplicationType.ApplicationTypeKey)
			{
				return new Result(m_InvalidReviewType, ResultSeverity.Error, "The review type " + code + " is not a review type of this application type.");
			}

			Review target = (Review)review;
			target.ReviewType = found;
			target.UseApplication = this;
			target.IssuedDateTime = DateTime.Now;
			target.ReviewTypeNumber = NextReviewTypeNumber(found.ReviewTypeKey);
			target.IsAssigned = target.AssignedTo.EmployeeID.Trim().Length > 0;
			if (target.ReviewResult.Code.Trim().Length > 0 && target.ResultDateTime == DateTime.MinValue)
			{
				target.ResultDateTime = DateTime.Now;
			}
			result += target.Add();
			if (result.IsSuccess)
			{
				Reviews.Load();
			}
			return result;
		}

		/// <summary>
		/// The number the next review of a type gets on this application.
		/// </summary>
		private int NextReviewTypeNumber(int reviewTypeKey)
		{
			int number = 0;
			ReviewCollection reviews = new ReviewCollection();
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("CDR.Use", "Review.UseApplication", ComparisonOperator.Equal, UseApplicationKey));
			ops.Add(new IDOperativeByCommonID("CDR.Use", "Review.ReviewType", ComparisonOperator.Equal, reviewTypeKey));
			reviews.Load(ops);
			foreach (IReview r in reviews)
			{
				number = Math.Max(number, r.ReviewTypeNumber);
			}
			return number + 1;
		}

		/// <summary>
		/// Moves the application to the next state of its process flow and to that state's status.
		/// An application in the last state stays there (no data found).
		/// </summary>
		public Result ProcessNextState()
		{
			if (!IsLoaded)
			{
				Result loaded = HasKey ? LoadByKey() : LoadByID();
				if (!IsLoaded) return loaded;
			}
			ProcessState next = ProcessState.NextState;
			if (next.ProcessStateKey <= 1)
			{
				return Result.NoDataFound;
			}
			SetRef("ProcessState", next);
			SetRef("UseApplicationStatus", next.Status);
			return Update();
		}

		#endregion
	}

	/// <summary>
	/// Use applications.
	/// </summary>
	public class UseApplicationCollection : ComponentCollection<UseApplication>
	{
	}

	/// <summary>
	/// A type of use application (table APPLICATIONTYPE).
	/// </summary>
	public class UseApplicationType : BusinessComponent, IApplicationType
	{
		static UseApplicationType()
		{
			new EntityMap(typeof(UseApplicationType), "ApplicationType", "APPLICATIONTYPE")
				.Key<int>("ApplicationTypeKey", "APTYPEKEY").Field<string>("ApplicationType", "APTYPE");
		}

		public int ApplicationTypeKey { get { return Get<int>("ApplicationTypeKey"); } set { Set("ApplicationTypeKey", value); } }
		public string ApplicationType { get { return Get<string>("ApplicationType"); } set { Set("ApplicationType", value); } }
	}

	/// <summary>
	/// A status of use applications (table APSTATUS), keyed by its code.
	/// </summary>
	public class UseApplicationStatus : CodeComponent
	{
		static UseApplicationStatus()
		{
			new EntityMap(typeof(UseApplicationStatus), "UseApplicationStatus", "APSTATUS")
				.Key<string>("Code", "STATUSCODE").Field<string>("Description", "DESCRIPTION");
		}
	}

	/// <summary>
	/// A state (milestone) of the process flow of applications (table PROCESSSTATE): the state that
	/// follows it and the status an application in it has.
	/// </summary>
	public class ProcessState : BusinessComponent
	{
		static ProcessState()
		{
			new EntityMap(typeof(ProcessState), "ProcessState", "PROCESSSTATE")
				.Key<int>("ProcessStateKey", "PROCESSSTATEKEY").Field<string>("Name", "NAME")
				.Ref<ProcessState>("NextState", "NEXTSTATEKEY").Ref<UseApplicationStatus>("Status", "STATUSCODE");
		}

		public int ProcessStateKey { get { return Get<int>("ProcessStateKey"); } set { Set("ProcessStateKey", value); } }
		public string Name { get { return Get<string>("Name"); } set { Set("Name", value); } }
		public ProcessState NextState { get { return Ref<ProcessState>("NextState"); } }
		public UseApplicationStatus Status { get { return Ref<UseApplicationStatus>("Status"); } }
	}
}
