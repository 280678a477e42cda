using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// A component keyed by its code, with a description: a status, department, resolution or code
	/// violation type.
	/// </summary>
	public abstract class CodeComponent : BusinessComponent
	{
		public string Code { get { return Get<string>("Code"); } set { Set("Code", value); } }
		public string Description { get { return Get<string>("Description"); } set { Set("Description", value); } }
	}

	/// <summary>
	/// A milestone constraint: what happens to a control of the review viewer while the application
	/// is in a process state.
	/// </summary>
	public interface IConstraint : IComponent
	{
		CDRConstraintControlEnum ConstraintControlType { get; set; }
		ProcessState Milestone { get; }
		CDRConstraintsEnum Setting { get; set; }
	}

	/// <summary>
	/// A milestone constraint (table CONSTRAINTS).
	/// </summary>
	public class Constraint : BusinessComponent, IConstraint
	{
		static Constraint()
		{
			new EntityMap(typeof(Constraint), "Constraint", "CONSTRAINTS")
				.Key<int>("ConstraintKey", "CONSTRAINTKEY").Field<CDRConstraintControlEnum>("ConstraintControlType", "CONTROLTYPE")
				.Ref<ProcessState>("Milestone", "PROCESSSTATEKEY").Field<CDRConstraintsEnum>("Setting", "SETTING");
		}

		public CDRConstraintControlEnum ConstraintControlType { get { return Get<CDRConstraintControlEnum>("ConstraintControlType"); } set { Set("ConstraintControlType", value); } }
		public ProcessState Milestone { get { return Ref<ProcessState>("Milestone"); } }
		public CDRConstraintsEnum Setting { get { return Get<CDRConstraintsEnum>("Setting"); } set { Set("Setting", value); } }
	}

	/// <summary>
	/// A group of applications (table APPLICATIONGROUP) of a product family.
	/// </summary>
	public class ApplicationGroup : BusinessComponent
	{
		static ApplicationGroup()
		{
			new EntityMap(typeof(ApplicationGroup), "ApplicationGroup", "APPLICATIONGROUP")
				.Key<int>("ApplicationGroupKey", "APGROUPKEY").Field<string>("ApplicationGroupName", "APGROUPNAME")
				.Field<CDRProductFamily>("ProductFamily", "PRODUCTFAMILY");
		}

		public int ApplicationGroupKey { get { return Get<int>("ApplicationGroupKey"); } set { Set("ApplicationGroupKey", value); } }
		public string ApplicationGroupName { get { return Get<string>("ApplicationGroupName"); } set { Set("ApplicationGroupName", value); } }
	}

	/// <summary>
	/// Application groups.
	/// </summary>
	public class ApplicationGroupCollection : ComponentCollection<ApplicationGroup>
	{
	}
}

namespace Welririx.CDR
{
	using Welririx.Core.Business;

	/// <summary>
	/// The setup of a product family.
	/// </summary>
	public interface ITemplateSetup : IComponent
	{
		CDRProductFamily CDRProductFamily { get; set; }
		bool ShowAsset { get; set; }
	}

	/// <summary>
	/// The setup of a product family (table TEMPLATESETUP), keyed by the family.
	/// </summary>
	public class TemplateSetup : BusinessComponent, ITemplateSetup
	{
		static TemplateSetup()
		{
			new EntityMap(typeof(TemplateSetup), "TemplateSetup", "TEMPLATESETUP")
				.Key<CDRProductFamily>("CDRProductFamily", "PRODUCTFAMILY").Field<bool>("ShowAsset", "SHOWASSET");
		}

		public CDRProductFamily CDRProductFamily { get { return Get<CDRProductFamily>("CDRProductFamily"); } set { Set("CDRProductFamily", value); } }
		public bool ShowAsset { get { return Get<bool>("ShowAsset"); } set { Set("ShowAsset", value); } }
	}
}
