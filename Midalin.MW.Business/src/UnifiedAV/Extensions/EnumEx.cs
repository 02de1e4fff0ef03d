/*
 * Maps enum members to and from the text of their DescriptionAttribute by reflecting over the
 * enum's public fields. GetEnumDescription turns a value into text, and the two generic methods go
 * the other way; both throw InvalidOperationException when T is not an enum.
 */
using System;
using System.ComponentModel;

namespace Midalin.MW.Business.UnifiedAV.Extensions
{
	public static class EnumEx
	{
		public static bool HasDescription<T>(string description)
		{
			Type type = typeof(T);
			if (!type.IsEnum) { throw new InvalidOperationException(); }

			foreach (var field in type.GetFields())
			{
				if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
				{
					if (attribute.Description == description) return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The field is looked up by value.ToString(), so value must be a single declared member.
		/// Returns the first description, or the member name when none is set.
		/// </summary>
		public static string GetEnumDescription(this Enum value)
		{
			var attributes =
				(DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(
					typeof(DescriptionAttribute), false);

			return attributes != null && attributes.Length > 0 ? attributes[0].Description : value.ToString();
		}

		/// <summary>
		/// A member with a description matches only on that text, and one without matches only on
		/// its name. For example, a member Foo marked "foo-bar" is found by "foo-bar" but not by
		/// "Foo". With nullReturnOnError, a miss returns default(T), which is the enum's zero
		/// value.
		/// </summary>
		public static T GetValueFromDescription<T>(string description, bool nullReturnOnError = false)
		{
			Type type = typeof(T);
			if (!type.IsEnum) { throw new InvalidOperationException(); }

			foreach (var field in type.GetFields())
			{
				if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
				{
					if (attribute.Description == description)
						return (T)field.GetValue(null);
				}
				else
				{
					if (field.Name == description)
						return (T)field.GetValue(null);
				}
			}

			if (nullReturnOnError) return default(T);
			throw new ArgumentException("Not found.", nameof(description));
		}
	}
}
