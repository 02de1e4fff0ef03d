/*
 * Adds string helpers: base64 encoding, tagging a PDF file name with a random GUID between tilde
 * markers and stripping it again, path and case clean-up, checks for XML, JSON, dates and e-mail
 * addresses, currency formatting, and JSON deserialization into response types. AddGuid and
 * RemoveGuid share the same marker fields, so RemoveGuid cuts a name at the first tilde AddGuid
 * inserted.
 */
using System;
using System.Net.Mail;
using System.Text;
using System.Xml;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response; 
using System.Globalization;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Midalin.MW.Business.UnifiedAV.Extensions
{
    public static class StringExtensions
    {
        #region PRIVATE MEMBERS
        /// <summary>
        /// Both markers are the same character, so RemoveGuid can only find the first one and cuts
        /// there.
        /// </summary>
        private  static string startingChar = "~";
        private  static string closingChar   = "~";
        private  static string replacementChar   = "=";

        #endregion
        #region Public Methods

        /// <summary>
        /// The text is encoded as UTF-8 bytes before base64. Example: "abc" gives "YWJj".
        /// </summary>
        public static string ToBase64String(this string source)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(source));
        }

        public static string AddGuid(this string data)
        {
            // Drops any ".pdf" and appends the marked GUID and the extension again. Example:
            // "report.pdf" gives "report~<32 upper-case hex digits>~.pdf".
            return string.Format("{0}{1}{2}{3}.pdf", data.Replace(".pdf", string.Empty),startingChar, Guid.NewGuid().ToString("N").ToUpper(), closingChar);
        }

        public static string AddGuid(this string data, int Id)
        {
            // The Id goes between the first marker and the GUID. Example: "a.pdf" with 7 gives
            // "a~7_<GUID>~.pdf".
            return string.Format("{0}{1}{2}_{3}{4}.pdf", data.Replace(".pdf", string.Empty), startingChar,Id,  Guid.NewGuid().ToString("N").ToUpper(), closingChar);
        }

        public static string RemoveGuid(this string data)
        {
            if (data.Contains(startingChar))
            {
                int endSubString = data.IndexOf(startingChar);
                // A marker at position 0 leaves the text unchanged. Otherwise everything from the
                // marker on goes, the extension included. Example: "report~AB12~.pdf" gives
                // "report".
                if (endSubString > 0)
                    return data.Substring(0, endSubString);
            }

            return data;

        }

        /// <summary>
        /// Keeps only the text after the last backslash. "C:\dir\f.pdf" gives "f.pdf".
        /// </summary>
        public static string RemovePathFromSting(this string data)
        {
            if (data.Contains(@"\"))
            {
                int endSubString = data.LastIndexOf(@"\");
                // Each backslash becomes one "=", so the text keeps its length and the index found
                // above still points just past the last separator.
                data = data.Replace(@"\", replacementChar);
                if (endSubString >= 0)
                    return data.Substring(endSubString + 1);
            }

            return data;
        }

        /// <summary>
        /// Checks string value and returns true if string is null or void.
        /// </summary>
        public static bool IsNullOrUndefined(this string data)
        {
            // "undefined" matches in any case, so "Undefined" and "UNDEFINED" also return true.
            if (string.IsNullOrEmpty(data) || string.IsNullOrWhiteSpace(data) || data.ToLower() == "undefined")
            {
                return true;
            }
            return false;
        }

        public static string UpperCaseFirstLetter(this string input)
        {
            char[] a = input.ToCharArray();
            if (a.Length >= 1)
                if (char.IsLower(a[0]))
                    a[0] = char.ToUpper(a[0]);
            // Only a character right after a space character is upper-cased. Example: "hello big
            // world" gives "Hello Big World", while a letter after a tab or hyphen is left as it
            // is.
            for (int j = 1; j < a.Length; j++)
            {
                if (a[j - 1] == ' ')
                    if (char.IsLower(a[j]))
                        a[j] = char.ToUpper(a[j]);
            }
            return new string(a);
        }

        public static bool IsValidXml(this string input)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(input) &&!string.IsNullOrEmpty(input))
                {
                    var xml = new XmlDocument();
                    // Any parse error is caught below and turned into false. Blank input never
                    // reaches the parser.
                    xml.LoadXml(input);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsValidJson(this string input)
        {
            // Trim runs before the try, so a null input throws instead of returning false.
            input = input.Trim();
            try
            {
                var result = JToken.Parse(input);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsDateTime(this string data)
        {
            DateTime dateTime;
            // Parses with the current culture, so the same text can pass or fail on machines with
            // different regional settings.
            return DateTime.TryParse(data, out dateTime);
        }

        public static DateTime ToDateTime(this string data)
        {
            DateTime parsedTime = DateTime.Now;
            // TryParse always assigns its out parameter, so text that cannot be parsed yields
            // DateTime.MinValue, not the current time.
            DateTime.TryParse(data, out parsedTime);
            return parsedTime;
        }

        public static string ToCurrencyFormat(this string data, CultureInfo cultureInfo)
        {
            decimal parsedDecimal;
            // The number is parsed with the current culture and formatted with the given one.
            // Example: "12.5" with en-US gives "$12.50".
            if(Decimal.TryParse(data, out parsedDecimal))
            {
                return parsedDecimal.ToString("C", cultureInfo);
            }
            // A format specifier applied to a string argument has no effect, so text that cannot
            // be parsed comes back unchanged.
            return string.Format("{0:c}", data);
        }

        public static bool IsValidEmailFormat(this string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

        public static T ConvertJSonToObject<T>(this string jsonString) where T : ISyberaResponse           
        {
            // Json.NET errors are not caught here and reach the caller.
            return JsonConvert.DeserializeObject<T>(jsonString);
        }

        public static IEnumerable<T> ConvertJsonToEnumerableObject<T>(this string jsonString) where T : ISyberaResponse
        {
            try
            {
                // Any deserialization error gives an empty list. JSON null deserializes to null
                // rather than an empty list.
                return JsonConvert.DeserializeObject<IEnumerable<T>>(jsonString);
            }
            catch (Exception)
            {
                // ignore this and return empty List
            }

            return new List<T>();
        }

        #endregion
    }
}
