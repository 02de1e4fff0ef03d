using System;
using System.Net.Mail;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Data;
using log4net;

namespace Midalin.MW.Business.RestApiClientBase.Extensions
{
    public static class StringExtensions
    {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private static String startingChar = "~";
        private static String closingChar = "~";
        private static String replacementChar = "=";



        /// <summary>
        /// Return Base64 encoding of the string
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string ToBase64String(this string source)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(source));
        }
        public static string AddGuid(this String data)
        {
            return $"{data.Replace(".pdf", string.Empty)}{startingChar}{Guid.NewGuid().ToString("N").ToUpper()}{closingChar}.pdf";
        }
        public static string AddGuid(this String data, int Id)
        {
            return $"{data.Replace(".pdf", string.Empty)}{startingChar}{Id}_{Guid.NewGuid().ToString("N").ToUpper()}{closingChar}.pdf";
        }
        public static String RemoveGuid(this string data)
        {
            if (data.Contains(startingChar))
            {
                int i = data.IndexOf(startingChar);
                if (i > 0)
                {
                    return data.Substring(0, i);
                }
            }
            return data;
        }
        public static String RemovePathFromSting(this String data)
        {
            if (data.Contains(@"\"))
            {
                int i = data.LastIndexOf(@"\");
                data = data.Replace(@"\", replacementChar);
                if (i >= 0)
                {
                    return data.Substring(i + 1);
                }
            }
            return data;
        }
        public static Boolean IsNullOrUndefined(this string data)
        {
            if (String.IsNullOrEmpty(data)
                || String.IsNullOrWhiteSpace(data)
                || data.ToLower() == "undefined")
                return true;
            return false;
        }
        public static string UpperCaseFirstLetter(this String input)
        {
            char[] letters = input.ToCharArray();
            if ((letters.Length >= 1) && (Char.IsLower(letters[0])))
            {
                letters[0] = Char.ToUpper(letters[0]);
            }
            for (int i = 1; i < letters.Length; ++i)
            {
                if ((letters[i - 1] == ' ') && Char.IsLower(letters[i]))
                {
                    letters[i] = Char.ToUpper(letters[i]);
                }
            }
            return new String(letters);
        }
        public static Boolean IsValidXml(this String input)
        {
            try
            {
                if (!(String.IsNullOrWhiteSpace(input) || String.IsNullOrEmpty(input)))
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(input);
                    return true;
                }
            }
            catch (Exception) { }
            return false;
        }
        public static Boolean IsValidJson(this String input)
        {
            input = input.Trim();
            try
            {
                JToken.Parse(input);
                return true;
            }
            catch (Exception) { }
            return false;
        }
        public static Boolean IsDateTime(this String data)
        {
            DateTime result;
            return (DateTime.TryParse(data, out result));
        }

        /// <summary>
        /// Returns the string as DateTime or todays date if it cannot be parsed.
        /// </summary>
        public static DateTime ToDateTime(this String data)
        {
            DateTime result = DateTime.Now;
            if (!DateTime.TryParse(data, out result))
                result = DateTime.Now;
            return result;
        }

        public static String ToCurrencyFormat(this String data, CultureInfo cultureInfo)
        {
            decimal result;
            if (decimal.TryParse(data, out result))
                return result.ToString("C", cultureInfo);
            return String.Format("{0:c}", data);
        }

        public static Boolean IsValidEmailFormat(this string email)
        {
            try
            {
                MailAddress address = new MailAddress(email);
                return address.Address == email;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// WARNING : When using this method, to get back a json compatible class, each class must
        /// have a default (no params) constructor, and the class may not be fully deserialized without
        /// knowing all of the parameters returned in the jsonString. This only give a new object set to default values.
        /// </summary>
        public static T ConvertJSonToObject<T>(this String jsonString)
        {
            return JsonConvert.DeserializeObject<T>(jsonString);
        }

        /// <summary>
        /// WARNING : When using this method, to get back a json compatible class, each class must
        /// have a default (no params) constructor, and the class may not be fully deserialized without
        /// knowing all of the parameters returned in the jsonString. This only give a new object set to default values.
        /// </summary>
        public static IEnumerable<T> ConvertJsonToEnumerableObject<T>(this string jsonString)
        {
            try
            {
                return JsonConvert.DeserializeObject<IEnumerable<T>>(jsonString);
            }
            catch (Exception e)
            {
                logger.Error("An error has occurred converting Json to Enumerable Object. Error: " + e);
            }
            return new List<T>();
        }
    }
}
