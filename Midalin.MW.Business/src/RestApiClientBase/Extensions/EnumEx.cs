using System;
using System.ComponentModel;
namespace Midalin.MW.Business.RestApiClientBase.Extensions
{
    public static class EnumEx
    {
        /// <summary>
        /// Determines whether an enum has desciption defined
        /// </summary>
        /// <typeparam name="T">Type of the enum</typeparam>
        /// <param name="description"></param>
        /// <returns></returns>
        public static bool HasDescription<T>(string description)
        {
            Type type = typeof(T);
            if (!type.IsEnum) throw new InvalidOperationException();
            foreach (var field in type.GetFields())
            {
                DescriptionAttribute attribute = Attribute.GetCustomAttribute(field,
                    typeof(DescriptionAttribute)) as DescriptionAttribute;
                if (attribute != null)
                {
                    if (attribute.Description == description)
                        return true;
                }
            }
            return false;
        }

        public static string GetEnumDescription(this Enum value)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().
                GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }
        /// <summary>
        /// Given description, find enum value. Will raise exception if no default, nullable<enum> or null if enum casting issue and default return is requested.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="description"></param>
        /// <returns></returns>
        public static T GetValueFromDescription<T>(string description,
            bool nullReturnOnError = false)
        {
            Type type = typeof(T);
            if (!type.IsEnum) throw new InvalidOperationException();
            foreach (var field in type.GetFields())
            {
                DescriptionAttribute attribute = Attribute.GetCustomAttribute(field,
                    typeof(DescriptionAttribute)) as DescriptionAttribute;
                if (attribute != null)
                {
                    if (attribute.Description == description)
                    {
                        //Good attribute, if enum is good, then we are good to go.
                        return (T)field.GetValue(null);
                    }
                }
                else
                {
                    if (field.Name == description)
                    {
                        return (T)field.GetValue(null);
                    }
                    
                }
            }
            //Must return always.
            if (nullReturnOnError)
                return default(T);

            throw new ArgumentException("Not found.", nameof(description));
        }
    }
}
