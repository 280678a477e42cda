// Stand-in for the maker's platform (Welririx.Core): the outcome of an operation.
using System;

namespace Welririx.Core
{
	/// <summary>How bad a result is.</summary>
	public enum ResultSeverity { Success = 0, Information = 1, Warning = 2, Error = 3, Exception = 4 }

	/// <summary>
	/// The outcome of an operation: success, or a failure with its code and description. A load that
	/// finds nothing is a success with IsNoDataFound. Results add up: the sum fails when a part fails.
	/// </summary>
	public class Result
	{
		public long Code { get; private set; }
		public ResultSeverity Severity { get; private set; }
		public string Description { get; private set; }
		public Exception Exception { get; private set; }
		public bool IsNoDataFound { get; private set; }

		public Result(long code, ResultSeverity severity, string description) : this(code, severity, description, null) { }
		public Result(long code, ResultSeverity severity, string description, Exception exception)
		{
			Code = code; Severity = severity; Description = description ?? ""; Exception = exception;
		}
		public Result(object source, long code, ResultSeverity severity, string description) : this(code, severity, description, null) { }

		/// <summary>A new success.</summary>
		public static Result Success { get { return new Result(0, ResultSeverity.Success, ""); } }

		/// <summary>A success that found no data.</summary>
		public static Result NoDataFound { get { Result r = Success; r.IsNoDataFound = true; return r; } }

		/// <summary>A failure with the given code and text.</summary>
		public static Result Failure(long code, string description)
		{
			return new Result(code, ResultSeverity.Error, description);
		}

		public bool HasFailed { get { return Severity >= ResultSeverity.Error; } }
		public bool IsSuccess { get { return !HasFailed; } }

		public static Result operator +(Result a, Result b)
		{
			if (a == null) return b ?? Success;
			if (b == null) return a;
			Result worst = a.HasFailed || !b.HasFailed && a.Severity >= b.Severity ? a : b;
			Result sum = new Result(worst.Code, worst.Severity, worst.Description, worst.Exception);
			sum.IsNoDataFound = a.IsNoDataFound || b.IsNoDataFound;
			return sum;
		}

		public override string ToString() { return IsSuccess ? "Success" : Code + ": " + Description; }
	}

	/// <summary>Default values that stand for "not set".</summary>
	public static class NullDefault
	{
		public const string StringDefault = "";
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
		public const int IntDefault = 0;
	}

	/// <summary>Lenient conversions of values read from pages and components.</summary>
	public static class Converter
	{
		public static string CastToString(object value)
		{
			if (value == null || value is DBNull) return "";
			if (value is bool) return (bool)value ? "true" : "false";
			return value.ToString();
		}

		public static int CastToInt(object value)
		{
			if (value == null || value is DBNull) return 0;
			if (value is int) return (int)value;
			int i;
			if (value is string) return int.TryParse(((string)value).Trim(), out i) ? i : 0;
			try { return Convert.ToInt32(value); } catch { return 0; }
		}
	}
}
