using System;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Use
{
	#region Interfaces

	/// <summary>
	/// A type of review of an application type.
	/// </summary>
	public interface IReviewType : IComponent
	{
		int ReviewTypeKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
		IApplicationType ApplicationType { get; }
		Result Load();
		Result ValidateReviewType();
	}

	/// <summary>
	/// Review types.
	/// </summary>
	public interface IReviewTypeCollection : IComponentCollection
	{
		Result FindByKey<TI>(object key, ref TI found) where TI : class;
	}

	/// <summary>
	/// A review result code and what recording it leads to.
	/// </summary>
	public interface IReviewResult : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
		UseReviewResultAction ResultAction { get; set; }
		ProblemResolution AutoResolveProblem { get; }
		DateTime? EffectiveDate { get; set; }
		DateTime? ExpireDate { get; set; }
	}

	/// <summary>
	/// Review result codes.
	/// </summary>
	public interface IReviewResultCollection : IComponentCollection
	{
		Result FindByKey<TI>(object key, ref TI found) where TI : class;
	}

	/// <summary>
	/// The link of a result code to a filter group.
	/// </summary>
	public interface IReviewResultGroupLink : IComponent
	{
		IReviewResult ReviewResult { get; }
		IFilterGroup FilterGroup { get; }
	}

	/// <summary>
	/// Links of result codes to filter groups.
	/// </summary>
	public interface IReviewResultGroupLinkCollection : IComponentCollection
	{
	}

	/// <summary>
	/// A group of codes that narrows the codes offered for the review types linked to it.
	/// </summary>
	public interface IFilterGroup : IComponent
	{
		int FilterGroupKey { get; set; }
		string Name { get; set; }
		bool ShowAllCode { get; set; }
		CDRFilterCodeGroupType GroupType { get; set; }
		FilterGroupReviewTypeCollection ReviewTypeLinks { get; }
	}

	/// <summary>
	/// Filter groups.
	/// </summary>
	public interface IFilterGroupCollection : IComponentCollection
	{
		Result FindByKey<TI>(object key, ref TI found) where TI : class;
	}

	#endregion

	/// <summary>
	/// A review type (table USEREVIEWTYPE), by its key, or by its code and application type.
	/// </summary>
	public class ReviewType : BusinessComponent, IReviewType
	{
		static ReviewType()
		{
			new EntityMap(typeof(ReviewType), "ReviewType", "USEREVIEWTYPE")
				.Key<int>("ReviewTypeKey", "REVIEWTYPEKEY").Field<string>("Code", "CODE").Id("Code").Field<string>("Description", "DESCRIPTION")
				.Ref<UseApplicationType>("ApplicationType", "APTYPEKEY");
		}

		public int ReviewTypeKey { get { return Get<int>("ReviewTypeKey"); } set { Set("ReviewTypeKey", value); } }
		public string Code { get { return Get<string>("Code"); } set { Set("Code", value); } }
		public string Description { get { return Get<string>("Description"); } set { Set("Description", value); } }
		public IApplicationType ApplicationType { get { return Ref<UseApplicationType>("ApplicationType"); } }

		/// <summary>
		/// Loads the review type with the code and application type that are set.
		/// </summary>
		public Result Load()
		{
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("CDR.Use", "ReviewType.Code", ComparisonOperator.Equal, Code.Trim()));
			ops.Add(new IDOperativeByCommonID("CDR.Use", "ReviewType.ApplicationType", ComparisonOperator.Equal, ApplicationType.ApplicationTypeKey));
			return Load(ops);
		}

		/// <summary>
		/// Checks that the review type with the key that is set exists and belongs to the application
		/// type that is set.
		/// </summary>
		/// <returns>Success, or a failure with code 4238004.</returns>
		public Result ValidateReviewType()
		{
			int applicationTypeKey = ApplicationType.ApplicationTypeKey;
			Result result = LoadByKey();
			if (!IsLoaded || (applicationTypeKey > 1 && ApplicationType.ApplicationTypeKey != applicationTypeKey))
			{
				return new Result(UseApplication.m_InvalidReviewType, ResultSeverity.Error, "The review type is not a review type of the application type.");
			}
			return result;
		}
	}

	/// <summary>
	/// Review types.
	/// </summary>
	public class ReviewTypeCollection : ComponentCollection<ReviewType>, IReviewTypeCollection
	{
	}

	/// <summary>
	/// A review result code (table USEREVIEWRESULT), keyed by its code.
	/// </summary>
	public class ReviewResult : BusinessComponent, IReviewResult
	{
		static ReviewResult()
		{
			new EntityMap(typeof(ReviewResult), "ReviewResult", "USEREVIEWRESULT")
				.Key<string>("Code", "CODE").Field<string>("Description", "DESCRIPTION")
				.Field<UseReviewResultAction>("ResultAction", "RESULTACTION").Ref<ProblemResolution>("AutoResolveProblem", "AUTORESOLVECODE")
				.Field<DateTime?>("EffectiveDate", "EFFECTIVEDATE").Field<DateTime?>("ExpireDate", "EXPIREDATE");
		}

		public string Code { get { return Get<string>("Code"); } set { Set("Code", value); } }
		public string Description { get { return Get<string>("Description"); } set { Set("Description", value); } }
		public UseReviewResultAction ResultAction { get { return Get<UseReviewResultAction>("ResultAction"); } set { Set("ResultAction", value); } }
		public ProblemResolution AutoResolveProblem { get { return Ref<ProblemResolution>("AutoResolveProblem"); } }
		public DateTime? EffectiveDate { get { return Get<DateTime?>("EffectiveDate"); } set { Set("EffectiveDate", value); } }
		public DateTime? ExpireDate { get { return Get<DateTime?>("ExpireDate"); } set { Set("ExpireDate", value); } }
	}

	/// <summary>
	/// Review result codes.
	/// </summary>
	public class ReviewResultCollection : ComponentCollection<ReviewResult>, IReviewResultCollection
	{
	}

	/// <summary>
	/// The link of a result code to a filter group (table REVIEWRESULTGROUPLINK).
	/// </summary>
	public class ReviewResultGroupLink : BusinessComponent, IReviewResultGroupLink
	{
		static ReviewResultGroupLink()
		{
			new EntityMap(typeof(ReviewResultGroupLink), "ReviewResultGroupLink", "REVIEWRESULTGROUPLINK")
				.Key<int>("LinkKey", "LINKKEY").Ref<ReviewResult>("ReviewResult", "RESULTCODE").Ref<FilterGroup>("FilterGroup", "FILTERGROUPKEY");
		}

		public IReviewResult ReviewResult { get { return Ref<ReviewResult>("ReviewResult"); } }
		public IFilterGroup FilterGroup { get { return Ref<FilterGroup>("FilterGroup"); } }
	}

	/// <summary>
	/// Links of result codes to filter groups.
	/// </summary>
	public class ReviewResultGroupLinkCollection : ComponentCollection<ReviewResultGroupLink>, IReviewResultGroupLinkCollection
	{
	}

	/// <summary>
	/// A filter group (table FILTERGROUP) and the review types it is linked to.
	/// </summary>
	public class FilterGroup : BusinessComponent, IFilterGroup
	{
		static FilterGroup()
		{
			new EntityMap(typeof(FilterGroup), "FilterGroup", "FILTERGROUP")
				.Key<int>("FilterGroupKey", "FILTERGROUPKEY").Field<string>("Name", "NAME").Field<bool>("ShowAllCode", "SHOWALLCODE")
				.Field<CDRFilterCodeGroupType>("GroupType", "GROUPTYPE").Children<FilterGroupReviewTypeCollection>("ReviewTypeLinks", "FILTERGROUPKEY");
		}

		public int FilterGroupKey { get { return Get<int>("FilterGroupKey"); } set { Set("FilterGroupKey", value); } }
		public string Name { get { return Get<string>("Name"); } set { Set("Name", value); } }
		public bool ShowAllCode { get { return Get<bool>("ShowAllCode"); } set { Set("ShowAllCode", value); } }
		public CDRFilterCodeGroupType GroupType { get { return Get<CDRFilterCodeGroupType>("GroupType"); } set { Set("GroupType", value); } }
		public FilterGroupReviewTypeCollection ReviewTypeLinks { get { return Children<FilterGroupReviewTypeCollection>("ReviewTypeLinks"); } }
	}

	/// <summary>
	/// Filter groups.
	/// </summary>
	public class FilterGroupCollection : ComponentCollection<FilterGroup>, IFilterGroupCollection
	{
	}

	/// <summary>
	/// The link of a filter group to a review type (table FILTERGROUPREVTYPE).
	/// </summary>
	public class FilterGroupReviewType : BusinessComponent
	{
		static FilterGroupReviewType()
		{
			new EntityMap(typeof(FilterGroupReviewType), "FilterGroupReviewType", "FILTERGROUPREVTYPE")
				.Key<int>("LinkKey", "LINKKEY").Field<int>("FilterGroup", "FILTERGROUPKEY").Ref<ReviewType>("ReviewType", "REVIEWTYPEKEY");
		}

		public IReviewType ReviewType { get { return Ref<ReviewType>("ReviewType"); } }
	}

	/// <summary>
	/// The review types of a filter group.
	/// </summary>
	public class FilterGroupReviewTypeCollection : ComponentCollection<FilterGroupReviewType>
	{
	}

	/// <summary>
	/// Checks of codes against the filter groups of review types.
	/// </summary>
	public static class CDRUtils
	{
		/// <summary>
		/// A result code is valid for a review type when it exists and is in effect and, where filter
		/// groups of that review type exist and none shows all codes, belongs to one of them.
		/// </summary>
		public static bool ValidateFilterCode(CDRProductFamily family, CDRFilterCodeGroupType codeType, int reviewTypeKey, string code, IAccessUser user)
		{
			ReviewResult result = new ReviewResult();
			result.User = user;
			result.Code = (code ?? "").Trim();
			result.LoadByKey();
			DateTime now = ServerApplication.GetDateNow();
			if (!result.IsLoaded || result.EffectiveDate > now || result.ExpireDate <= now)
			{
				return false;
			}

			FilterGroupCollection groups = new FilterGroupCollection();
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("CDR.Use", "FilterGroup.GroupType", ComparisonOperator.Equal, CDRFilterCodeGroupType.ByReviewType));
			ops.Add(new IDOperativeByCommonID("CDR.Use", "FilterGroup.ReviewTypeLinks.ReviewType", ComparisonOperator.Equal, reviewTypeKey));
			groups.Load(ops);
			if (groups.Count == 0)
			{
				return true;
			}

			foreach (IFilterGroup group in groups)
			{
				if (group.ShowAllCode)
				{
					return true;
				}
			}

			ReviewResultGroupLinkCollection links = new ReviewResultGroupLinkCollection();
			DBOperativeCollection linkOps = new DBOperativeCollection();
			DBOperativeCollection inGroups = new DBOperativeCollection();
			foreach (IFilterGroup group in groups)
			{
				inGroups.Add(new IDOperativeByCommonID("CDR.Use", "ReviewResultGroupLink.FilterGroup", ComparisonOperator.Equal, group.FilterGroupKey));
			}
			linkOps.Add(new IDOpNestCollection(inGroups, Concatinator.Or, Concatinator.And));
			linkOps.Add(new IDOperativeByCommonID("CDR.Use", "ReviewResultGroupLink.ReviewResult", ComparisonOperator.Equal, result.Code));
			links.Load(linkOps);
			return links.Count > 0;
		}
	}
}
