namespace Welririx.CDR
{
	/// <summary>
	/// The product families of community development.
	/// </summary>
	public enum CDRProductFamily
	{
		Building = 1,
		Use = 2,
		CodeEnforcement = 3
	}

	/// <summary>
	/// The kinds of filter code groups: what a group narrows, or what kind of code is validated.
	/// </summary>
	public enum CDRFilterCodeGroupType
	{
		ByReviewType = 1,
		ReviewResult = 2,
		UseReviewResult = 3
	}

	/// <summary>
	/// What a milestone constraint does to its control.
	/// </summary>
	public enum CDRConstraintsEnum
	{
		Show = 0,
		Hidden = 1,
		ReadOnly = 2
	}

	/// <summary>
	/// The controls of the review viewer that milestone constraints apply to.
	/// </summary>
	public enum CDRConstraintControlEnum
	{
		UseReviewViewerSiteTab = 1,
		UseReviewViewerInfoTabCalculatedValuation = 2,
		UseReviewViewerInfoTabDeclaredValuation = 3,
		UseReviewViewerInfoTabUseArea = 4,
		UseReviewViewerInfoTabApNameAndNumber = 5,
		UseReviewViewerInfoTabNoOfPlans = 6,
		UseReviewViewerInfoTabNoOfPages = 7,
		UseReviewViewerInfoTabPriority = 8,
		UseReviewViewerInfoTabOccPermitInd = 9,
		UseReviewViewerInfoTabComment = 10,
		UseReviewViewerInfoTabWorkType = 11,
		UseReviewViewerInfoTabStartDate = 12,
		UseReviewViewerInfoTabEndDate = 13
	}
}

namespace Welririx.CDR.Use
{
	/// <summary>
	/// What recording a review result leads to.
	/// </summary>
	public enum UseReviewResultAction
	{
		None = 0,
		ReReview = 1,
		Resolve = 2
	}
}
