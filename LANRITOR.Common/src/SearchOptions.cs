using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using LANRITOR.Common.Properties;

namespace LANRITOR.Common
{
    /// <summary>
    /// Represents the search options available for text-based filters.
    /// </summary>
    [Serializable]
    public class SearchOptions
    {
        public bool ContainsOrDoesNotContain { get; set; }
        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }
        public bool UseRegularExpression { get; set; }

        [XmlElement(IsNullable = true)]
        public bool? SingleLine { get; set; }
        public string SearchString { get; set; }

        public SearchOptions()
        {
        }

        public SearchOptions(string searchString, bool containsOrDoesNotContain, bool matchCase, bool matchWholeWord, bool useRegularExpression, bool? singleLine)
        {
            this.SearchString = searchString;
            this.ContainsOrDoesNotContain = containsOrDoesNotContain;
            this.MatchCase = matchCase;
            this.MatchWholeWord = matchWholeWord;
            this.UseRegularExpression = useRegularExpression;
            this.SingleLine = singleLine;
        }

        public string ToXmlString()
        {
            return ToXmlString(this);
        }

        public static string ToXmlString(SearchOptions searchOptions)
        {
            if (searchOptions == null) return null;
            var serializer = new XmlSerializer(typeof(SearchOptions));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, searchOptions);
                return writer.ToString();
            }
        }

        public static SearchOptions FromXmlString(string xml)
        {
            if (string.IsNullOrEmpty(xml)) return null;
            var serializer = new XmlSerializer(typeof(SearchOptions));
            using (var reader = new StringReader(xml))
            {
                return (SearchOptions)serializer.Deserialize(reader);
            }
        }

        public SearchOptions Copy()
        {
            return FromXmlString(ToXmlString(this));
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (!(obj is SearchOptions)) return false;
            SearchOptions options = (SearchOptions)obj;
            if (options.SearchString != SearchString) return false;
            if (options.UseRegularExpression != UseRegularExpression) return false;
            if (options.SingleLine != SingleLine) return false;
            if (options.MatchWholeWord != MatchWholeWord) return false;
            if (options.MatchCase != MatchCase) return false;
            if (options.ContainsOrDoesNotContain != ContainsOrDoesNotContain) return false;
            return true;
        }

        public static bool AreEqual(SearchOptions options1, SearchOptions options2)
        {
            if (options1 == null && options2 != null) return false;
            if (options1 != null && options2 == null) return false;
            if (options1 == null && options2 == null) return true;
            return options1.Equals(options2);
        }

        public override int GetHashCode()
        {
            return ("S_" + SearchString + "U_" + UseRegularExpression.ToString() + "SL_" + SingleLine + "MWH_" + MatchWholeWord.ToString() + "MC_" + MatchCase.ToString() + "C_" + ContainsOrDoesNotContain.ToString()).GetHashCode();
        }

        public bool IsMatch(string input)
        {
            if (UseRegularExpression)
            {
                if (SingleLine != null)
                {
                    RegexOptions options = (SingleLine.Value ? RegexOptions.Singleline : RegexOptions.Multiline);
                    return Regex.IsMatch(input, SearchString, options);
                }
                else
                {
                    return Regex.IsMatch(input, SearchString);
                }
            }
            else
            {
                if (ContainsOrDoesNotContain)
                {
                    return StringComparisonHelper.CompareWithOptions(this, input);
                }
                else
                {
                    return !StringComparisonHelper.CompareWithOptions(this, input);
                }
            }
        }

        // used in FilterDefinition.ToString
        public override string ToString()
        {
            StringBuilder searchConditionText = new StringBuilder();

            //
            // why are we doing this?
            // Because filter definition is a legacy from the WinForms client, which did not support localization
            // it stores strings persisted in the database in English. When we changed FilterDefinition.ToString
            // in the WPF client to output filter descriptions in a different language, it caused problems with 
            // the WinForms client, which expected ToString to output in English. So we created a patch so that 
            // filters are always stored in English in the database. However FilterDefinition gets passed around
            // as an in-memory object, for things like computing filter info to navigate to incident details, etc.
            // Rather than spend time ensuring that all FilterDefinition objects are English when they get persisted
            // to the database, we decided the effective bandaid solution is to not allow people to change the
            // culture, so all data will be persisted in English.
            //
            // But this opens up a new problem. What happens if a developer is debugging using enUS. FilterDefinition
            // ToString always outputs in enUS. Initially we thought the solution was to simply change the culture
            // when we want the filter definition outputted in a list on the report criteria page so the user
            // sees it in their culture's language. But the developers are the most common scenario, they will 
            // always see the data in enUS. Ugh! That sucks. So let's override the culture at some specific places
            // in the code when we want ToString to return in the user culture. That way, support can set there
            // UI culture to enPSEUDO and go to the report criteria page to see the filter string in their language.
            // And, it will always be culture-independent enough for filter definitions to get persisted to the
            // database in the legacy English. Yay! Gosh I'm getting tired of documenting this.
            //
            var previousCulture = Resources.Culture;
            Resources.Culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                if (UseRegularExpression == true) // regex
                {
                    searchConditionText.Append(" " + Resources.UseRegularExpression);
                    searchConditionText.Append(" '" + this.SearchString + "'");
                    if (this.SingleLine != null)
                    {
                        searchConditionText.Append(" " + Resources.WithOptions);
                        if (this.SingleLine.Value)
                            searchConditionText.Append(" '" + Resources.Singleline + "'");
                        else
                            searchConditionText.Append(" '" + Resources.Multiline + "'");
                    }
                }
                else // contains text
                {
                    if (ContainsOrDoesNotContain == true)
                        searchConditionText.Append(" " + Resources.Contains);
                    else
                        searchConditionText.Append(" " + Resources.DoesNotContain);
                    searchConditionText.Append(" '" + this.SearchString + "'");
                    if (MatchCase || MatchWholeWord)
                        searchConditionText.Append(" " + Resources.WithOptions);
                    if (MatchCase)
                        searchConditionText.Append(" '" + Resources.MatchCase + "'");
                    if (MatchCase && MatchWholeWord)
                        searchConditionText.Append(", ");
                    if (MatchWholeWord)
                        searchConditionText.Append(" '" + Resources.MatchWholeWord + "'");
                }
            }
            finally
            {
                Resources.Culture = previousCulture;
            }
            return searchConditionText.ToString();
        }
    }
}
