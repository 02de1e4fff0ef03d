/*
 * Turns literal search text into regular expressions by escaping it and then applying the
 * configured regex/replacement rewrites in order, and matches input against the result. Exact and
 * contains checks ignore case. CompareWithOptions instead builds its pattern from SearchOptions,
 * handling case, escaping and whole-word matching itself without the configured rules. The rules
 * are loaded once by the static constructor and shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Configuration;

namespace LANRITOR.Common
{
    public static class StringComparisonHelper
    {
        private class ComparisonRule
        {
            private string regex;
            public string Regex
            {
                get
                {
                    return regex;
                }
                set
                {
                    regex = value;
                }
            }

            private string replacement;
            public string Replacement
            {
                get
                {
                    return replacement;
                }
                set
                {
                    replacement = value;
                }
            }

            public ComparisonRule(string regex, string replacement)
            {
                this.regex = regex;
                this.replacement = replacement;
            }
        }

        private static List<ComparisonRule> rules;

        /// <summary>
        /// A missing section leaves the rule list empty; a failure while loading is traced and
        /// keeps any rules read before it, so callers still get plain escaped matching.
        /// </summary>
        static StringComparisonHelper()
        {
            rules = new List<ComparisonRule>();
            try
            {
                ComparisonRulesSection section = (ComparisonRulesSection)ConfigurationManager.GetSection("ComparisonRules");
                if (section == null) return;

                foreach (ComparisonRuleElement element in section.Rules)
                {
                    rules.Add(new ComparisonRule(element.Regex, element.Replacement));
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("Failed to load ComparisonRules configuration section: " + ex);
            }
        }

        public static string BuildRegularExpressionStringFromCompareToString(string stringToCompareTo)
        {
            // Null is turned away here because Regex.Escape does not accept null.
            if (stringToCompareTo == null) throw new ApplicationException("Cannot build regular expression from null string");
            stringToCompareTo = Regex.Escape(stringToCompareTo);
            foreach (var rule in rules)
            {
                // Each rule runs on the escaped text and on the previous rule's output; for
                // example "a.b" is already "a\.b" when the rules see it.
                stringToCompareTo = Regex.Replace(stringToCompareTo, rule.Regex, rule.Replacement);
            }
            return stringToCompareTo;
        }

        public static Regex BuildRegularExpressionFromCompareToString(string stringToCompareTo)
        {
            return new Regex(BuildRegularExpressionStringFromCompareToString(stringToCompareTo));
        }

        public static bool CompareStrings(string inputString, string stringToCompareTo)
        {
            // Anchoring at both ends means the whole input must match, ignoring case: "abc"
            // matches "ABC" but not "abcd", unless a rule changes the pattern.
            return Regex.IsMatch(inputString, "^" + BuildRegularExpressionStringFromCompareToString(stringToCompareTo) + "$", RegexOptions.IgnoreCase);
        }

        public static bool ContainsString(string inputString, string stringToCompareTo)
        {
            // Unanchored, so the text may occur anywhere in the input.
            return Regex.IsMatch(inputString, BuildRegularExpressionStringFromCompareToString(stringToCompareTo), RegexOptions.IgnoreCase);
        }

        public static bool CompareWithOptions(SearchOptions searchOptions, string inputString)
        {
            string regularExpression = searchOptions.SearchString;
            RegexOptions regexOptions = RegexOptions.Singleline; // since contains supports inline break chars
            // Case matters only when MatchCase is set.
            if (searchOptions.MatchCase == false)
                regexOptions = RegexOptions.IgnoreCase | RegexOptions.Singleline;
            // Only literal text is escaped; a regular expression search string is used as given.
            if (searchOptions.UseRegularExpression == false)
                regularExpression = Regex.Escape(regularExpression);
            if (searchOptions.MatchWholeWord)
            {
                regularExpression = "(?:" + regularExpression + ")";
                // The non-capturing group keeps any alternation in the pattern together. The text
                // then matches as the whole input, between two non-word characters, at the start
                // before a non-word character, or at the end after one. For "cat", "a cat."
                // matches but "cats" does not.
                regularExpression = "(^" + regularExpression + "$)|(\\W" + regularExpression + "\\W)|(^" + regularExpression + "\\W)|(\\W" + regularExpression + "$)";
            }
            return Regex.IsMatch(inputString, regularExpression, regexOptions);
        }
    }
}
