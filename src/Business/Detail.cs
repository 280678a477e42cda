using System;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.CDR.Use
{
	#region Interfaces

	/// <summary>
	/// A detail of a review, of a review detail type.
	/// </summary>
	public interface IReviewDetail : IComponent
	{
		int ReviewDetailKey { get; set; }
		ReviewDetailType ReviewDetailType { get; }
		IReview Review { get; }
		string Description { get; set; }
		Result AddReviewDetail();
	}

	/// <summary>
	/// The details of a review.
	/// </summary>
	public interface IReviewDetailCollection : IComponentCollection
	{
	}

	/// <summary>
	/// The log of a review detail.
	/// </summary>
	public interface IReviewDetailLogCollection : IComponentCollection
	{
		/// <summary>The key of the review detail whose log Load reads.</summary>
		int ReviewDetail { get; set; }
	}

	/// <summary>
	/// A detail of an application, of an application detail type.
	/// </summary>
	public interface IApplicationDetail : IComponent
	{
		int ApplicationDetailKey { get; set; }
		ApplicationDetailType ApplicationDetailType { get; }
		IUseApplication UseApplication { get; }
		string Description { get; set; }
		Result AddApplicationDetail();
	}

	/// <summary>
	/// The details of an application.
	/// </summary>
	public interface IApplicationDetailCollection : IComponentCollection
	{
	}

	#endregion

	/// <summary>
	/// A detail of a review or an application: its text, added in a transaction of its own.
	/// </summary>
	public abstract class DetailComponent : BusinessComponent
	{
		public string Description { get { return Get<string>("Description"); } set { Set("Description", value); } }

		/// <summary>
		/// Adds the detail, with the type's description when it has no text, in one transaction.
		/// </summary>
		protected Result AddDetail(string typeDescription)
		{
			if (Description.Trim().Length == 0)
			{
				Description = typeDescription;
			}
			BeginTransaction();
			Result result = Add();
			if (result.IsSuccess) CommitTransaction(); else RollBackTransaction();
			return result;
		}
	}

	/// <summary>
	/// A type of review detail (table REVIEWDETAILTYPE) and the access item that guards it.
	/// </summary>
	public class ReviewDetailType : BusinessComponent
	{
		static ReviewDetailType()
		{
			new EntityMap(typeof(ReviewDetailType), "ReviewDetailType", "REVIEWDETAILTYPE")
				.Key<int>("ReviewDetailTypeKey", "REVIEWDETAILTYPEKEY").Field<string>("Description", "DESCRIPTION")
				.Ref<ReviewType>("ReviewType", "REVIEWTYPEKEY").Ref<AccessItem>("AccessItem", "ACCESSID");
		}

		public int ReviewDetailTypeKey { get { return Get<int>("ReviewDetailTypeKey"); } set { Set("ReviewDetailTypeKey", value); } }
		public string Description { get { return Get<string>("Description"); } set { Set("Description", value); } }
		public IReviewType ReviewType { get { return Ref<ReviewType>("ReviewType"); } }
		public AccessItem AccessItem { get { return Ref<AccessItem>("AccessItem"); } }
	}

	/// <summary>
	/// Review detail types.
	/// </summary>
	public class ReviewDetailTypeCollection : ComponentCollection<ReviewDetailType>
	{
	}

	/// <summary>
	/// A detail of a review (table USEREVIEWDETAIL).
	/// </summary>
	public class ReviewDetail : DetailComponent, IReviewDetail
	{
		static ReviewDetail()
		{
			new EntityMap(typeof(ReviewDetail), "ReviewDetail", "USEREVIEWDETAIL")
				.Key<int>("ReviewDetailKey", "REVIEWDETAILKEY").Ref<Review>("Review", "APUSEREVIEWKEY")
				.Ref<ReviewDetailType>("ReviewDetailType", "REVIEWDETAILTYPEKEY").Field<string>("Description", "DESCRIPTION");
		}

		public int ReviewDetailKey { get { return Get<int>("ReviewDetailKey"); } set { Set("ReviewDetailKey", value); } }
		public ReviewDetailType ReviewDetailType { get { return Ref<ReviewDetailType>("ReviewDetailType"); } }
		public IReview Review { get { return Ref<Review>("Review"); } }

		/// <summary>
		/// Adds the detail to its review, with its type's description, in one transaction.
		/// </summary>
		public Result AddReviewDetail()
		{
			return AddDetail(ReviewDetailType.Description);
		}
	}

	/// <summary>
	/// Review details.
	/// </summary>
	public class ReviewDetailCollection : ComponentCollection<ReviewDetail>, IReviewDetailCollection
	{
	}

	/// <summary>
	/// An entry of a review detail's log (table USEREVIEWDETAILLOG).
	/// </summary>
	public class ReviewDetailLog : BusinessComponent
	{
		static ReviewDetailLog()
		{
			new EntityMap(typeof(ReviewDetailLog), "ReviewDetailLog", "USEREVIEWDETAILLOG")
				.Key<int>("LogKey", "LOGKEY").Field<int>("ReviewDetail", "REVIEWDETAILKEY").Field<DateTime>("LogDateTime", "LOGDTTM")
				.Ref<Employee>("ChangedBy", "CHANGEDBY").Field<string>("Description", "DESCRIPTION");
		}

		public int LogKey { get { return Get<int>("LogKey"); } set { Set("LogKey", value); } }
		public DateTime LogDateTime { get { return Get<DateTime>("LogDateTime"); } set { Set("LogDateTime", value); } }
		public Employee ChangedBy { get { return Ref<Employee>("ChangedBy"); } }
		public string Description { get { return Get<string>("Description"); } set { Set("Description", value); } }
	}

	/// <summary>
	/// The log of a review detail.
	/// </summary>
	public class ReviewDetailLogCollection : ComponentCollection<ReviewDetailLog>, IReviewDetailLogCollection
	{
		/// <summary>The key of the review detail whose log Load reads.</summary>
		public int ReviewDetail
		{
			get { return ParentKey; }
			set { ParentKey = value; ParentColumn = "REVIEWDETAILKEY"; }
		}
	}

	/// <summary>
	/// A type of application detail (table APPDETAILTYPE) and the access item that guards it.
	/// </summary>
	public class ApplicationDetailType : BusinessComponent
	{
		static ApplicationDetailType()
		{
			new EntityMap(typeof(ApplicationDetailType), "ApplicationDetailType", "APPDETAILTYPE")
				.Key<int>("ApplicationDetailTypeKey", "APPDETAILTYPEKEY").Field<string>("Description", "DESCRIPTION")
				.Ref<UseApplicationType>("ApplicationType", "APTYPEKEY").Ref<AccessItem>("AccessItem", "ACCESSID");
		}

		public int ApplicationDetailTypeKey { get { return Get<int>("ApplicationDetailTypeKey"); } set { Set("ApplicationDetailTypeKey", value); } }
		public string Description { get { return Get<string>("Description"); } set { Set("Description", value); } }
		public IApplicationType ApplicationType { get { return Ref<UseApplicationType>("ApplicationType"); } }
		public AccessItem AccessItem { get { return Ref<AccessItem>("AccessItem"); } }
	}

	/// <summary>
	/// Application detail types.
	/// </summary>
	public class ApplicationDetailTypeCollection : ComponentCollection<ApplicationDetailType>
	{
	}

	/// <summary>
	/// A detail of an application (table APUSEDETAIL).
	/// </summary>
	public class ApplicationDetail : DetailComponent, IApplicationDetail
	{
		static ApplicationDetail()
		{
			new EntityMap(typeof(ApplicationDetail), "ApplicationDetail", "APUSEDETAIL")
				.Key<int>("ApplicationDetailKey", "APPDETAILKEY").Ref<UseApplication>("UseApplication", "APUSEKEY")
				.Ref<ApplicationDetailType>("ApplicationDetailType", "APPDETAILTYPEKEY").Field<string>("Description", "DESCRIPTION");
		}

		public int ApplicationDetailKey { get { return Get<int>("ApplicationDetailKey"); } set { Set("ApplicationDetailKey", value); } }
		public ApplicationDetailType ApplicationDetailType { get { return Ref<ApplicationDetailType>("ApplicationDetailType"); } }
		public IUseApplication UseApplication { get { return Ref<UseApplication>("UseApplication"); } }

		/// <summary>
		/// Adds the detail to its application, with its type's description, in one transaction.
		/// </summary>
		public Result AddApplicationDetail()
		{
			return AddDetail(ApplicationDetailType.Description);
		}
	}

	/// <summary>
	/// Application details.
	/// </summary>
	public class ApplicationDetailCollection : ComponentCollection<ApplicationDetail>, IApplicationDetailCollection
	{
	}
}
