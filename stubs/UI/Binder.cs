// Stand-in for the maker's web platform (Welririx.UI.Web): reads and writes component members by
// path, for the controls' Bind attributes and the grids' columns.
using System;
using System.Globalization;
using System.Reflection;
using Welririx.Core.Business;

namespace Welririx.UI.Web
{
	/// <summary>Reads and writes a member path such as "ReviewType.Code" of an object.</summary>
	public static class Binder
	{
		private static PropertyInfo Property(object target, string name)
		{
			return target == null ? null : target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
		}

		public static object Get(object target, string path)
		{
			foreach (string seg in path.Split('.'))
			{
				PropertyInfo p = Property(target, seg);
				if (p == null) return null;
				target = p.GetValue(target, null);
			}
			return target;
		}

		public static void Set(object target, string path, object value)
		{
			string[] segs = path.Split('.');
			for (int i = 0; i < segs.Length - 1 && target != null; i++)
			{
				PropertyInfo p = Property(target, segs[i]);
				target = p == null ? null : p.GetValue(target, null);
			}
			PropertyInfo last = Property(target, segs[segs.Length - 1]);
			if (last == null || !last.CanWrite) return;
			last.SetValue(target, Convert(value, last.PropertyType), null);
			BusinessComponent comp = target as BusinessComponent;
			if (comp != null && string.Equals(comp.Map.IdProperty, last.Name, StringComparison.OrdinalIgnoreCase))
			{
				comp.ResolveID();
			}
		}

		/// <summary>A posted or typed value as the given type; blank text is the type's empty value.</summary>
		public static object Convert(object value, Type type)
		{
			Type inner = Nullable.GetUnderlyingType(type);
			Type t = inner ?? type;
			if (value != null && t.IsInstanceOfType(value)) return value;
			string text = Welririx.Core.Converter.CastToString(value).Trim();
			if (t == typeof(string)) return Welririx.Core.Converter.CastToString(value);
			if (text.Length == 0) return inner != null || !t.IsValueType ? null : t == typeof(DateTime) ? DateTime.MinValue : Activator.CreateInstance(t);
			if (t == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture);
			if (t == typeof(bool)) return text == "true" || text == "on" || text == "1";
			if (t.IsEnum) return Enum.Parse(t, text, true);
			if (t == typeof(object)) return text;
			return System.Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
		}

		/// <summary>A value as the text a control shows: dates without a time show the date only.</summary>
		public static string Format(object value)
		{
			if (value == null) return "";
			if (value is DateTime)
			{
				DateTime d = (DateTime)value;
				if (d == DateTime.MinValue) return "";
				return d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : d.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
			}
			if (value is double) return ((double)value).ToString(CultureInfo.InvariantCulture);
			if (value is IComponent) return Format(((IComponent)value).PrimaryKey);
			string s = Welririx.Core.Converter.CastToString(value);
			return s.Trim().Length == 0 ? "" : s;
		}
	}
}
